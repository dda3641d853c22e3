// Stand-in for the GIF recorder (PygmyMonkey.GifCreator): RecorderParameters, named by the first commit's ITexture.
namespace PygmyMonkey.GifCreator
{
	public class RecorderParameters { }
}
