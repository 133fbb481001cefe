/*
 * Writes each message as a console line coloured by its type, then puts back the console's
 * previous colours.
 */
using System;

namespace BSLogs
{
	public class ColorConsoleLogger : ILogger
	{
		private readonly object m_syncObject = new object();
		
		public void OutMessage(Logger.MessageType messageType, string message)
		{
			// The lock keeps one message's colour change, write and restore together against other
			// calls through this instance.
			lock (m_syncObject)
			{
				ConsoleColor prev = Console.BackgroundColor;
				ConsoleColor prevF = Console.ForegroundColor;

				// Warning is dark yellow and Error dark red; Info, Trace and any other value fall
				// to white, all on black.
				switch (messageType)
				{
					case Logger.MessageType.Warning:
						Console.BackgroundColor = ConsoleColor.Black;
						Console.ForegroundColor = ConsoleColor.DarkYellow;
						break;
					case Logger.MessageType.Error:
						Console.BackgroundColor = ConsoleColor.Black;
						Console.ForegroundColor = ConsoleColor.DarkRed;
						break;
					default:
						Console.BackgroundColor = ConsoleColor.Black;
						Console.ForegroundColor = ConsoleColor.White;
						break;
				}
				Console.WriteLine(message);
				Console.BackgroundColor = prev;
				Console.ForegroundColor = prevF;
			}
		}
	}
}
