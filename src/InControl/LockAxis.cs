/*
 * Axis locking options; None is zero, so an unset value means None.
 */
namespace InControl
{
	public enum LockAxis
	{
		None,
		Horizontal,
		Vertical
	}
}
