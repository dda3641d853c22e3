/*
 * Two sprite shapes; Oval is zero and therefore the default.
 */
namespace InControl
{
	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
