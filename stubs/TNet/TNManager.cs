// Stand-in for the networking library's TNManager: one local player, in-process connection to this machine's own server only.
using System.Net;
using UnityEngine;
using TNet;

public static class TNManager
{
    const int LocalID = 1;
    static TNet.Player local = new TNet.Player(LocalID, "Guest");
    static readonly TNet.List<TNet.Player> others = new TNet.List<TNet.Player>();
    static int host = LocalID, nextID = LocalID + 1;

    static TNManager() { Host.Resetting += Clear; }
    static void Clear()
    {
        local = new TNet.Player(LocalID, "Guest");
        others.Clear();
        host = LocalID;
        nextID = LocalID + 1;
        isConnected = false;
        isTryingToConnect = false;
        channelID = -1;
        channelClosed = false;
        playerLimit = 0;
    }

    public static bool isConnected { get; private set; }
    public static bool isTryingToConnect { get; private set; }
    // Offline the local player is its own host, so after Disconnect `isHosting` still holds for the caller that stops the server.
    public static bool isHosting { get { return !isConnected || host == local.id; } }
    public static int hostID { get { return host; } }

    public static TNet.Player player { get { return local; } }
    public static int playerID { get { return local.id; } }
    public static string playerName { get { return local.name; } }
    // The other players in the channel (the local one is not listed).
    public static TNet.List<TNet.Player> players { get { return others; } }
    public static int ping { get { return 0; } } // in-process: no round trip

    // Recorded state; read by tests.
    public static int channelID { get; private set; } = -1;
    public static bool channelClosed { get; private set; }
    public static int playerLimit { get; private set; }

    public static TNet.Player GetPlayer(int id)
    {
        if (id == local.id) return local;
        foreach (var p in others) if (p.id == id) return p;
        return null;
    }

    // "host[:port]": only this machine's running server answers.
    public static void Connect(string address)
    {
        isTryingToConnect = true;
        string error = Refusal(address);
        isTryingToConnect = false;
        if (error == null)
        {
            isConnected = true;
            host = local.id;
            Host.SendToAll("OnNetworkConnect", true, "");
        }
        else Host.SendToAll("OnNetworkConnect", false, error);
    }

    static string Refusal(string address)
    {
        address = (address ?? "").Trim();
        string name = address;
        int port = -1;
        int colon = address.LastIndexOf(':');
        if (colon >= 0)
        {
            name = address.Substring(0, colon);
            if (!int.TryParse(address.Substring(colon + 1), out port)) return "Invalid address: " + address;
        }
        bool self = name == "localhost" || name == TNet.Tools.localAddress.ToString();
        IPAddress ip;
        if (!self && IPAddress.TryParse(name, out ip)) self = IPAddress.IsLoopback(ip);
        if (!self) return "Unable to connect to " + address;
        if (!TNServerInstance.isActive) return "No server is running at " + address;
        if (port >= 0 && port != TNServerInstance.port) return "No server is listening on port " + port;
        return null;
    }

    public static void Disconnect()
    {
        if (!isConnected) return;
        isConnected = false;
        channelID = -1;
        others.Clear();
        host = local.id;
        Host.SendToAll("OnNetworkDisconnect");
    }

    // Loads the channel's level, then the new scene's objects get OnNetworkJoinChannel.
    public static void JoinChannel(int id, string levelName)
    {
        if (!isConnected) { Host.SendToAll("OnNetworkJoinChannel", false, "Not connected"); return; }
        channelID = id;
        channelClosed = false;
        playerLimit = 0;
        others.Clear();
        host = local.id;
        if (string.IsNullOrEmpty(levelName)) { Host.SendToAll("OnNetworkJoinChannel", true, null); return; }
        bool deferred = Loop.inFrame; // inside a frame the engine loads at the frame's end
        Application.LoadLevel(levelName);
        if (!deferred) { Host.SendToAll("OnNetworkJoinChannel", true, null); return; }
        var notice = new GameObject("TNet join notice").AddComponent<JoinNotice>();
        notice.frame = Time.frameCount;
        notice.channel = id;
        Object.DontDestroyOnLoad(notice.gameObject);
    }

    // Waits for the deferred load, then tells the new scene (in the next frame, after its Start).
    class JoinNotice : MonoBehaviour
    {
        internal int frame, channel;
        void Update()
        {
            if (Time.frameCount <= frame) return;
            Destroy(gameObject);
            if (isConnected && channelID == channel) Host.SendToAll("OnNetworkJoinChannel", true, null);
        }
    }

    public static void LeaveChannel()
    {
        channelID = -1;
        others.Clear();
        host = local.id;
    }
    public static void CloseChannel() { channelClosed = true; }
    public static void SetPlayerLimit(int max) { playerLimit = max; }
    // In-process there is no connection to time out and no UDP socket.
    public static void SetTimeout(int seconds) { }
    public static void StartUDP(int port) { }

    // Everyone in the channel loads the level; here that is the local player.
    public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

    public static GameObject Create(GameObject prefab, Vector3 pos, Quaternion rot, bool persistent = true)
    {
        if (prefab == null) return null;
        var go = (GameObject)Object.Instantiate(prefab, pos, rot);
        var t = go.GetComponent<TNObject>() ?? go.AddComponent<TNObject>();
        t.ownerID = local.id;
        return go;
    }

    public static void Destroy(GameObject go) { if (go != null) Object.Destroy(go); }

    // Another device's player joins / leaves the channel (the tests' and the start's join and leave lines).
    // Joining needs a channel that is open and not full; returns null otherwise. `asHost` makes the newcomer the channel's host.
    public static TNet.Player AddPlayer(string name, bool asHost = false)
    {
        if (!isConnected || channelID < 0 || channelClosed || (playerLimit > 0 && others.Count + 1 >= playerLimit)) return null;
        var p = new TNet.Player(nextID++, name);
        others.Add(p);
        if (asHost) host = p.id;
        Host.SendToAll("OnNetworkPlayerJoin", p);
        return p;
    }

    public static void RemovePlayer(TNet.Player p)
    {
        if (p == null || !others.Remove(p)) return;
        if (host == p.id) host = local.id;
        Host.SendToAll("OnNetworkPlayerLeave", p);
    }
}
