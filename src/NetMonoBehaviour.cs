using UnityEngine;

/// Base class for newtork capable monobehaviours. Implements the serializing functions and hold the IDHash.
/// The IDHash is used by NetService to assign objects to network messages that are comming in.
public class NetMonoBehaviour : MonoBehaviour
{
    /// Network ID Hash
    public int netIDHash;
    /// <summary>
    /// Not read or written by NetService.
    /// </summary>
    public int _lastNetworkUpdateTick;

    /// Overridable notification when network data is serialized.
    /// Does nothing by default.
    public virtual void OnSerializeNetworkData(NetBitStream stream, NetMessageInfo info)
    {
    }
}
