/*
 * Appends each message to the file GpsTrackerLogs.txt, on a relative path, as a timestamp line,
 * the message and a line of asterisks.
 */
using System;
using System.IO;

namespace gps2
{
	public class logs
	{
		public static void LogToFile(string log)
		{
			string path = "GpsTrackerLogs.txt";
			using StreamWriter streamWriter = new StreamWriter(path, append: true);
			streamWriter.WriteLine(DateTime.Now);
			streamWriter.WriteLine(log);
			streamWriter.WriteLine("**************************************************");
		}
	}
}
