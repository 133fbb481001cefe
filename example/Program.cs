using System;
using BSLogs;

namespace BSLogsExample
{
	/// <summary>
	/// Logs a line at each level, an exception, a scope and a prefixed line to the coloured console
	/// and to example.log.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Logger.RegisterLogger(new ColorConsoleLogger());
			Logger.RegisterLogger(new FileLogger("example.log"));

			Logger.Info("Started");
			Logger.Warning("Disk {0}% full", 91);
			Logger.Error("Lost connection");
			Logger.Trace("Tick {0}", 1);
			try
			{
				throw new InvalidOperationException("Not ready");
			}
			catch (Exception exp)
			{
				Logger.Error(exp);
			}
			using (Logger.InScope("Load"))
			{
				Logger.CreateInstance("Net").Info("Connected to {0}", "localhost");
			}
		}
	}
}
