/*
 * Encodes floats, ints, vectors and quaternions into a growable byte array. Each Serialize copies
 * the value's raw bytes at the current index and advances it, and size reports the bytes written
 * so far. Reset rewinds to zero so the same buffer is reused without reallocating.
 */
using UnityEngine;

public class NetWriteBitStream : NetBitStream {
    private byte[] _bytes;
    private int _index;
    /// <summary>
    /// These one-, three- and four-element scratch arrays let Buffer.BlockCopy, which copies
    /// between arrays, take a value's raw bytes without allocating on every call.
    /// </summary>
    private float[] _oneFloatArray;
    private float[] _oneVector3Array;
    private float[] _oneQuatArray;
    private int[] _oneIntArray;

    public NetWriteBitStream() {
        _bytes = new byte[256];
        _index = 0;

        _oneFloatArray = new float[1];
        _oneVector3Array = new float[3];
        _oneQuatArray = new float[4]; // 4 floats for quaternion components

        _oneIntArray = new int[1];

        _isWriting = true;
    }

    /// <summary>
    /// Only the write position is rewound; old bytes stay in the array until later writes overwrite
    /// them.
    /// </summary>
    public void Reset() {
        _index = 0;
    }

    public byte[] bytes {
        get { return _bytes; }
    }

    public int size {
        get { return _index; }
    }

    // Resize the byte array if necessary
    private void ResizeIfNecessary(int size) {
        // Grows by a single doubling. For example, a 256-byte buffer with _index 250 that receives
        // a 16-byte quaternion becomes 512 bytes. One doubling is enough because each request is
        // at most 16 bytes and the buffer starts at 256.
        if (size + _index > _bytes.Length) {
            byte[] tmp = new byte[_bytes.Length * 2];
            System.Buffer.BlockCopy(_bytes, 0, tmp, 0, _bytes.Length);
            _bytes = tmp;
        }
    }

    // Serialize a float value
    public override void Serialize(ref float val) {
        int copyFloatBytes = sizeof(float);

        ResizeIfNecessary(copyFloatBytes);

        _oneFloatArray[0] = val;
        System.Buffer.BlockCopy(_oneFloatArray, 0, _bytes, _index, copyFloatBytes);

        _index += copyFloatBytes;
    }

    // Serialize an int value
    public override void Serialize(ref int val) {
        int copyIntBytes = sizeof(int);

        ResizeIfNecessary(copyIntBytes);

        _oneIntArray[0] = val;
        System.Buffer.BlockCopy(_oneIntArray, 0, _bytes, _index, copyIntBytes);

        _index += copyIntBytes;
    }

    // Serialize a Vector3 value (3 floats)
    public override void Serialize(ref Vector3 val) {
        int copyVec3Bytes = sizeof(float) * 3;

        ResizeIfNecessary(copyVec3Bytes);

        _oneVector3Array[0] = val.x;
        _oneVector3Array[1] = val.y;
        _oneVector3Array[2] = val.z;

        System.Buffer.BlockCopy(_oneVector3Array, 0, _bytes, _index, copyVec3Bytes);

        _index += copyVec3Bytes;
    }

    // Serialize a Quaternion value (4 floats)
    public override void Serialize(ref Quaternion val) {
        int copyVec4Bytes = sizeof(float) * 4; // Quaternion size is 4 floats

        ResizeIfNecessary(copyVec4Bytes);

        _oneQuatArray[0] = val.x;
        _oneQuatArray[1] = val.y;
        _oneQuatArray[2] = val.z;
        _oneQuatArray[3] = val.w;

        System.Buffer.BlockCopy(_oneQuatArray, 0, _bytes, _index, copyVec4Bytes);

        _index += copyVec4Bytes;
    }
}
