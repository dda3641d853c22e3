/*
 * Three member-selection modes, OptIn, OptOut and Default, with implicit values zero to two.
 */
namespace FullSerializer {
public enum fsMemberSerialization {
    OptIn,
    OptOut,
    Default
}
}
