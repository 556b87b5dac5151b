/*
 * Keeps a shadow transform aligned with this object. Each LateUpdate copies this object's position
 * to the shadow but pins the shadow's height to the y of shadow_pos. OnSpawn re-enables the
 * component, and OnDestroyMy disables it and hides the shadow object.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class Shadow : MonoBehaviour
{
    public Transform shadow = (Transform)null;
    public Vector3 shadow_pos = Vector3.zero;
    private Transform m_transform;
    /// <summary>
    /// A static scratch vector shared by every instance to build the shadow position without a
    /// local.
    /// </summary>
    [NonSerialized]
    public static Vector3 s_shadow_pos;

    public Shadow()
    {
        this.shadow_pos = Vector3.zero;
    }

    public virtual void Awake()
    {
        this.m_transform = this.transform;
    }

    public virtual void OnSpawn()
    {
        this.enabled = true;
    }

    public virtual void LateUpdate()
    {
        if (((UnityEngine.Object)this.shadow))
        {
            Shadow.s_shadow_pos = this.m_transform.position;
            Shadow.s_shadow_pos.y = this.shadow_pos.y;
            this.shadow.position = Shadow.s_shadow_pos;
        }
    }

    public virtual void OnDestroyMy()
    {
        this.enabled = false;
        if (((UnityEngine.Object)this.shadow))
        {
            this.shadow.gameObject.active = false;
        }
    }

    public new virtual void Main()
    {
    }
}
