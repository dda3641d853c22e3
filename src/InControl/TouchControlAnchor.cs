/*
 * Nine anchors listed column by column: left, then center, then right.
 */
namespace InControl
{
	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,

		TopCenter,
		Center,
		BottomCenter,

		TopRight,
		CenterRight,
		BottomRight
	}
}
