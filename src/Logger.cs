using System;
using System.Diagnostics;

public static class Logger
{
	public static void Log(LogLevel level, string message, string method, string source, int line)
	{
		// DateTime.Now is local time; output goes only to attached Trace listeners.
		Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}.{3}:{4} {5}", DateTime.Now, level, source, method, line, message));
	}
}
