// Stand-in for the networking library's TNServerInstance: a local game server that only this process can reach.
using UnityEngine;

public static class TNServerInstance
{
    static TNServerInstance() { Host.Resetting += () => { isActive = false; isPrivate = false; port = 0; serverName = "Game Server"; }; }

    public static bool isActive { get; private set; }
    public static string serverName = "Game Server";
    // Recorded; read by TNManager.Connect and the lobby list.
    public static int port { get; private set; }
    public static bool isPrivate { get; private set; }

    // tcpPort is the one clients connect to; the UDP and lobby ports are not used in-process, nor is the save file.
    public static bool Start(int tcpPort, int udpPort, int lobbyPort, string fileName)
    {
        if (isActive) return false;
        isActive = true;
        isPrivate = false;
        port = tcpPort;
        return true;
    }

    // The local client loses its connection along with the server.
    public static void Stop(string fileName)
    {
        if (!isActive) return;
        if (TNManager.isConnected) TNManager.Disconnect();
        isActive = false;
        isPrivate = false;
        port = 0;
    }

    // A private server is no longer listed by the lobby.
    public static void MakePrivate() { if (isActive) isPrivate = true; }
}
