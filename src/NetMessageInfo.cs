/*
 * Per-message metadata handed to entities during network serialization.
 */
using UnityEngine;

public class NetMessageInfo
{
    public int timestamp = 0;
    public string senderGameKitId = string.Empty;
    public int senderNetIDHash = 0;
}
