// Stand-in for the networking library's small shared types: Player, List<T>, Tools.localAddress, UdpProtocol.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TNet
{
    // One connected player: the local one or one a test added.
    public class Player
    {
        public int id;
        public string name;
        public Player(int id, string name) { this.id = id; this.name = name; }
    }

    // The library's list: a plain list that also answers `size`.
    public class List<T> : System.Collections.Generic.List<T>
    {
        public int size { get { return Count; } }
    }

    public static class Tools
    {
        static IPAddress local;

        // This machine's own IPv4 address, read from the network interfaces (nothing is sent);
        // the loopback address when no other interface is up.
        public static IPAddress localAddress
        {
            get
            {
                if (local != null) return local;
                local = IPAddress.Loopback;
                try
                {
                    foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                        foreach (var a in ni.GetIPProperties().UnicastAddresses)
                            if (a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address)) return local = a.Address;
                    }
                }
                catch (NetworkInformationException) { }
                return local;
            }
        }
    }

    public class UdpProtocol
    {
        public static bool useMulticasting;
        static UdpProtocol() { UnityEngine.Host.Resetting += () => useMulticasting = false; }
    }
}
