/*
 * Relays an OnPlayerTriggerEnter message to an assigned GameObject, to this object's parent, or to
 * both.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class ReflectOnPlayerTriggerEnter : MonoBehaviour
{
    public GameObject receiver = (GameObject)null;
    public bool receiver_parent = false;

    public virtual void OnPlayerTriggerEnter()
    {
        if (((UnityEngine.Object)this.receiver))
        {
            this.receiver.SendMessage("OnPlayerTriggerEnter");
        }
        // This check is independent of the receiver check, so both targets get the message when
        // both are set. While the flag is on, this object must have a parent transform.
        if (this.receiver_parent)
        {
            this.transform.parent.SendMessage("OnPlayerTriggerEnter");
        }
    }

    public new virtual void Main()
    {
    }
}
