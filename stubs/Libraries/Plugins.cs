// Stand-ins for Plugin.Multilingual (the device culture), and plain stand-ins for hosts and devices
// that are not rebuilt: Plugin.Share (the device browser: prints and keeps each URL), Plugin.Geolocator
// (a GPS device with no fix) and Microsoft.AppCenter (analytics: Start does nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static Multilingual Current { get; } = new Multilingual();
    }

    public class Multilingual
    {
        public CultureInfo DeviceCultureInfo => CultureInfo.InstalledUICulture;
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static DeviceBrowser Current { get; } = new DeviceBrowser();
    }

    public class DeviceBrowser
    {
        public List<string> OpenedUrls { get; } = new List<string>();

        public Task<bool> OpenBrowser(string url)
        {
            Console.WriteLine("[browser] " + url);
            OpenedUrls.Add(url);
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public Position Position { get; set; }
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }

    /// <summary>
    /// A GPS device that never gets a fix: no last position, and a request times out.
    /// </summary>
    public class Geolocator
    {
        public double DesiredAccuracy { get; set; }

        public event EventHandler<PositionEventArgs> PositionChanged;

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult<Position>(null);

        public async Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            await Task.Delay(timeout ?? Timeout.InfiniteTimeSpan);
            throw new TaskCanceledException("No position fix");
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
