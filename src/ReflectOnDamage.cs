/*
 * Forwards OnDamage calls received by this object to an assigned destroyable component.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class ReflectOnDamage : MonoBehaviour
{
    public destroyable receiver = (destroyable)null;

    public virtual void OnDamage(float _damage)
    {
        // Damage is dropped when the receiver is unset or destroyed, or when its GameObject is
        // inactive.
        if (((UnityEngine.Object)this.receiver) && this.receiver.gameObject.active)
        {
            this.receiver.OnDamage(_damage);
        }
    }

    public new virtual void Main()
    {
    }
}
