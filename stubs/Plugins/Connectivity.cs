// Stand-in for the Xam.Plugin.Connectivity plugin (Plugin.Connectivity): only IsConnected is used.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        /// <summary>Off in airplane mode, else on when some network interface (loopback too: the back end runs here) is up.</summary>
        public bool IsConnected => !Stubs.Phone.AirplaneMode
            && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || (n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down));
    }
}
