/*
 * Passes each message, whatever its type, to the Kernel32 OutputDebugString function, where an
 * attached debugger can show it.
 */
using System.Runtime.InteropServices;

namespace BSLogs
{
	public class DbgOutLogger : ILogger
	{
		[DllImport("Kernel32.dll", EntryPoint = "OutputDebugString")]
		private static extern int OutputDebugString(string message);

		public void OutMessage(Logger.MessageType messageType, string message)
		{
			OutputDebugString(message);
		}
	}
}
