/*
 * Two units, Percent and Pixels; Percent is zero and so the default.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
