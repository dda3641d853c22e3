/*
 * Declares a contract exposing a converter's model type and its version information.
 */
namespace FullSerializer {
public interface fsIAotConverter {
    System.Type ModelType { get; }
    fsAotVersionInfo VersionInfo { get; }
}
}
