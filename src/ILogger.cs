/*
 * Contract through which Logger hands each formatted message and its type to an output.
 */
namespace BSLogs
{
	public interface ILogger
	{
		void OutMessage(Logger.MessageType messageType, string message);
	}
}
