// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity), which no registry here serves: the state
// comes from the machine's network interfaces, reachability from a real connection attempt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Desktop,
        Wimax,
        Other,
        Bluetooth
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        Task<bool> IsReachable(string host, int msTimeout = 5000);
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; } = new MachineConnectivity();
    }

    class MachineConnectivity : IConnectivity
    {
        public MachineConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public IEnumerable<ConnectionType> ConnectionTypes =>
            NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionType.WiFi
                    : n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2 ? ConnectionType.Cellular
                    : ConnectionType.Desktop)
                .Distinct()
                .ToList();

        public async Task<bool> IsReachable(string host, int msTimeout = 5000)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    // Tries a TCP connection to port 80 within msTimeout; Plugin.Connectivity's
                    // Android IsReachable instead asks the platform whether the host's address
                    // answers.
                    var connect = client.ConnectAsync(host, 80);
                    return await Task.WhenAny(connect, Task.Delay(msTimeout)) == connect && client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
