using UnityEngine;

/// <summary>
/// A network session as NetService drives it: the transport (Unity networking, GameKit) is the
/// subclass. NetService adds one as a component of its own object and forwards its calls to it.
/// </summary>
public abstract class NetConnection : MonoBehaviour
{
    public enum SessionMode { Server, Client, OnlineAutoMatch, OnlineInvite }

    protected SessionMode _sessionMode;
    protected bool _isConnected;

    public SessionMode sessionMode
    {
        get { return _sessionMode; }
    }

    public bool isConnected
    {
        get { return _isConnected; }
    }

    public bool isServer
    {
        get { return _sessionMode == SessionMode.Server; }
    }

    /// <summary>This peer's id in the session (its address on the LAN).</summary>
    public abstract string netID { get; }

    public abstract string serverNetID { get; }

    /// <summary>False when the session can't start.</summary>
    public abstract bool StartSession(SessionMode smode);

    public abstract void CloseSession();

    /// <summary>Keeps the peers already in and lets no new one join.</summary>
    public abstract void BlockIncomingConnections();

    public abstract void BroadcastMessageToEveryone(Component destObject, string functionName, string data, bool reliable);

    public abstract void SendMessageToServer(Component destObject, string functionName, string data, bool reliable);

    public abstract void SendMessageToOthers(Component destObject, string functionName, string data, bool reliable);
}
