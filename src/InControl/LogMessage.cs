/*
 * Value type pairing text with a severity; assignment copies both fields.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
