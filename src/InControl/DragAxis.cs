/*
 * Drag directions; Both is zero, so an unset field means both axes.
 */
namespace InControl
{
	public enum DragAxis
	{
		Both,
		Horizontal,
		Vertical
	}
}
