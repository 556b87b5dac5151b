/*
 * Passes this collider's OnTriggerEnter on to an assigned GameObject, with the entering collider
 * as the argument. Nothing happens when no receiver is set.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class ReflectOnTriggerEnter : MonoBehaviour
{
    public GameObject receiver = (GameObject)null;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (((UnityEngine.Object)this.receiver))
        {
            this.receiver.SendMessage("OnTriggerEnter", other);
        }
    }

    public new virtual void Main()
    {
    }
}
