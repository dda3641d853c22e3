/*
 * Three severities ordered Info, Warning, Error, with values zero to two.
 */
namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
