/*
 * Writes each message as a plain console line, ignoring its type, one call at a time per instance.
 */
using System;

namespace BSLogs
{
	public class ConsoleLogger : ILogger
	{
		private readonly object m_syncObject = new object();
		
		public void OutMessage(Logger.MessageType messageType, string message)
		{
			lock(m_syncObject)
			{
				Console.WriteLine(message);
			}
		}
	}
}
