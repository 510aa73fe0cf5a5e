/*
 * Starts the message loop with the GPS monitor form as the main window.
 */
using System;
using System.Windows.Forms;

namespace gps2
{
	internal class Program
	{
		[MTAThread]
		private static void Main()
		{
			Application.Run(new GPSmonitor());
		}
	}
}
