// Stand-in for the networking library's lobby: TNLobbyClient/TNUdpLobbyClient and ServerList; it finds this machine's own server and those a test adds.
using System.Net;
using UnityEngine;

namespace TNet
{
    public class ServerList
    {
        public class Entry
        {
            public string name;
            public int playerCount;
            public IPEndPoint internalAddress;
            public IPEndPoint externalAddress;
        }
        public List<Entry> list = new List<Entry>();
    }
}

public class TNLobbyClient : MonoBehaviour
{
    public int remotePort = 5129;

    // Test helper: servers of other machines on the LAN (none unless a test adds one); they cannot be reached in-process.
    public static readonly System.Collections.Generic.List<TNet.ServerList.Entry> otherServers = new System.Collections.Generic.List<TNet.ServerList.Entry>();
    static TNLobbyClient() { Host.Resetting += () => otherServers.Clear(); }

    // Built on each read from the running, non-private local server.
    public static TNet.ServerList knownServers
    {
        get
        {
            var s = new TNet.ServerList();
            if (TNServerInstance.isActive && !TNServerInstance.isPrivate)
            {
                var at = new IPEndPoint(TNet.Tools.localAddress, TNServerInstance.port);
                s.list.Add(new TNet.ServerList.Entry
                {
                    name = TNServerInstance.serverName,
                    playerCount = TNManager.isConnected ? TNManager.players.Count + 1 : 0,
                    internalAddress = at,
                    externalAddress = at,
                });
            }
            s.list.AddRange(otherServers);
            return s;
        }
    }
}

public class TNUdpLobbyClient : TNLobbyClient { }
