/*
 * Lists the three kinds a LogMessage's type field can take.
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
