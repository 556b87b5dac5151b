using UnityEngine;

/// Allows for writing of primitive data types and structs into a bit level stream.
abstract public class NetBitStream
{
    /// <summary>
    /// The isWriting flag tells a shared Serialize method whether it is filling values in or
    /// writing them out.
    /// </summary>
    protected NetBitStream()
    {
    }

    internal bool _isWriting = false;

    public bool isWriting { get { return _isWriting; } }

    /// <summary>
    /// Passed by ref so the same call reads into the variable or writes from it, depending on the
    /// stream direction.
    /// </summary>
    abstract public void Serialize(ref float val);
    abstract public void Serialize(ref int val);
    abstract public void Serialize(ref Vector3 val);
    abstract public void Serialize(ref Quaternion val);
}
