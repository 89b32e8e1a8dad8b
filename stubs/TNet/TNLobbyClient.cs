// Stand-in for the networking library's lobby: TNLobbyClient/TNUdpLobbyClient and ServerList; the only server it finds is this machine's own.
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
            return s;
        }
    }
}

public class TNUdpLobbyClient : TNLobbyClient { }
