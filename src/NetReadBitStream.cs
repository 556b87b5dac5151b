/*
 * Decodes values from a byte array in sequence: Assign sets the array and start offset, then each
 * Serialize overload reads at the current index and advances it by the bytes consumed. Calls must
 * therefore follow the same order the writer used.
 */
using UnityEngine;
using System;

public class NetReadBitStream : NetBitStream {
    private int _index;
    private byte[] _bytes;

    public NetReadBitStream() {
        _index = 0;
        _bytes = null;
        _isWriting = false;
    }

    /// <summary>
    /// Until Assign is called _bytes is null, so this getter and every Serialize need Assign to run
    /// first.
    /// </summary>
    public bool isEof {
        get {
            return _index >= _bytes.Length;
        }
    }

    public void Assign(byte[] bytes, int startIndex) {
        _bytes = bytes;
        _index = startIndex;
    }

    public override void Serialize(ref float val) {
        val = System.BitConverter.ToSingle(_bytes, _index);
        _index += 4;
    }

    public override void Serialize(ref int val) {
        val = System.BitConverter.ToInt32(_bytes, _index);
        _index += sizeof(int); // Advance by the size of an int
    }

    public override void Serialize(ref Vector3 val) {
        Serialize(ref val.x);
        Serialize(ref val.y);
        Serialize(ref val.z);
    }

    public override void Serialize(ref Quaternion val) {
        Serialize(ref val.x);
        Serialize(ref val.y);
        Serialize(ref val.z);
        Serialize(ref val.w); // Quaternion has 4 components
    }
}
