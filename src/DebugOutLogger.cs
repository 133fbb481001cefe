using System.Diagnostics;

namespace BSLogs
{
	public class DebugOutLogger : ILogger
	{
#if DEBUG
		public void OutMessage(Logger.MessageType messageType, string message)
		{
			Debug.WriteLine(message);
		}
#else
		public void OutMessage(Logger.MessageType messageType, string message)
		{
		}
#endif
	}
}
