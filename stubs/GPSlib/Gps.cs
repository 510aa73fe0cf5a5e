// Stand-in for the GPS device and its driver library (GPSlib), which can't be had here: it is not
// a device driver. After Open it reads fixes from a text file named by the setting GpsTrackFile
// (relative to the program's folder) and, as a device does, raises DeviceStateChanged and then
// LocationChanged for each fix from a background thread, every GpsFixInterval milliseconds.
// A line of the file is one fix: "latitude longitude [satellites-in-solution satellites-in-view]",
// with '.' as the decimal mark; blank lines are skipped.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GPSlib
{
    public enum GpsDeviceState
    {
        Off,
        On
    }

    public class DeviceStateChangedEventArgs : EventArgs
    {
        public DeviceStateChangedEventArgs(GpsDeviceState state)
        {
            DeviceState = state;
        }

        public GpsDeviceState DeviceState { get; private set; }
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(GpsPosition position)
        {
            Position = position;
        }

        public GpsPosition Position { get; private set; }
    }

    public class Gps
    {
        // Read when the first Gps is made, before a SOAP client hands the configuration over to
        // System.Web (under Mono it no longer sees the program's settings after that).
        private static readonly string TrackFile;
        private static readonly int Interval;

        static Gps()
        {
            TrackFile = ConfigurationManager.AppSettings["GpsTrackFile"];
            Interval = int.Parse(ConfigurationManager.AppSettings["GpsFixInterval"] ?? "1000");
        }

        private ManualResetEvent stop;

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        public event EventHandler<LocationChangedEventArgs> LocationChanged;

        public bool Opened { get; private set; }

        public void Open()
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TrackFile));
            ManualResetEvent stopped = stop = new ManualResetEvent(false);
            Opened = true;
            new Thread(() => Run(lines, Interval, stopped)) { IsBackground = true }.Start();
        }

        public void Close()
        {
            Opened = false;
            if (stop != null) stop.Set();
        }

        private void Run(string[] lines, int interval, ManualResetEvent stopped)
        {
            if (stopped.WaitOne(0)) return;
            DeviceStateChanged?.Invoke(this, new DeviceStateChangedEventArgs(GpsDeviceState.On));
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0) continue;
                if (stopped.WaitOne(interval)) return;
                LocationChanged?.Invoke(this, new LocationChangedEventArgs(GpsPosition.Parse(line)));
            }
        }
    }

    public class GpsPosition
    {
        private int[] inSolution;
        private int[] inView;

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public bool LatitudeValid { get; private set; }
        public bool LongitudeValid { get; private set; }
        public bool SatellitesInSolutionValid { get { return inSolution != null; } }
        public bool SatellitesInViewValid { get { return inView != null; } }
        public bool SatelliteCountValid { get { return inSolution != null; } }
        public int SatelliteCount { get { return inSolution == null ? 0 : inSolution.Length; } }

        public int[] GetSatellitesInSolution()
        {
            return inSolution;
        }

        public int[] GetSatellitesInView()
        {
            return inView;
        }

        internal static GpsPosition Parse(string line)
        {
            string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            GpsPosition p = new GpsPosition();
            double value;
            if (parts.Length > 0 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                p.Latitude = value;
                p.LatitudeValid = true;
            }
            if (parts.Length > 1 && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                p.Longitude = value;
                p.LongitudeValid = true;
            }
            if (parts.Length > 3)
            {
                p.inSolution = Satellites(int.Parse(parts[2]));
                p.inView = Satellites(int.Parse(parts[3]));
            }
            return p;
        }

        private static int[] Satellites(int count)
        {
            int[] ids = new int[count];
            for (int i = 0; i < count; i++) ids[i] = i + 1;
            return ids;
        }
    }
}
