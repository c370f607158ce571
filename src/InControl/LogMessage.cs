/*
 * Pairs a log message's text with its Info, Warning or Error type.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
