/*
 * Drives a companion plane that mirrors the player. UpdateInternal takes a world position from its
 * caller, and follows the player's rotation while the spline camera runs or the player's lerp
 * timer is nonzero. It also copies the player's plane-model rotation onto its own model and places
 * its shadow. OnActivate syncs rotation, shows the shadow only above graphics quality 0, and
 * enables and spawns its weapons only when the cannon is enabled. OnDamage plays an explosion and
 * deactivates the whole plane.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class SidePlane : MonoBehaviour
{
    public explosion m_explosion = (explosion)null;
    public Transform plane_model = (Transform)null;
    public Transform shadow = (Transform)null;
    public Vector3 shadow_offset = Vector3.zero;
    private weapons m_active_weapons;
    private Transform m_transform;

    public SidePlane()
    {
        this.shadow_offset = Vector3.zero;
    }

    public virtual void Awake()
    {
        // The weapons component may be absent; OnActivate and SetShootDelay check for it before
        // use.
        this.m_active_weapons = (weapons)this.gameObject.GetComponent(typeof(weapons));
        this.m_transform = this.transform;
    }

    public virtual void UpdateInternal(Vector3 side_pos)
    {
        this.m_transform.position = side_pos;
        if ((camera_movement.s_spline_cam || player_controller.s_lerp_timer != 0))
        {
            this.m_transform.rotation = player_controller.s_player_transform.rotation;
        }
        this.plane_model.rotation = player_controller.s_instance.GetPlaneModelTransform().rotation;
        if (((UnityEngine.Object)this.shadow) && this.shadow.gameObject.active)
        {
            // The shadow follows this plane horizontally, shifted by the player's shadow_offset.
            // Its height is set to that offset's y rather than added to it.
            Vector3 position = this.m_transform.position + player_controller.s_instance.shadow_offset;
            position.y = player_controller.s_instance.shadow_offset.y;
            this.shadow.position = position;
        }
    }

    public virtual void OnActivate()
    {
        this.m_transform.rotation = player_controller.s_player_transform.rotation;
        if (((UnityEngine.Object)this.shadow))    this.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;

        if (((UnityEngine.Object)this.m_active_weapons))
        {
            if (PlayerSpecialWeapon.IsCannonEnabled() )
            {
                this.m_active_weapons.enabled = true;
                this.m_active_weapons.OnSpawn();
            }
            else
            	this.m_active_weapons.enabled = false;
        }
    }

    public virtual void SetShootDelay(float _shoot_delay)
    {
        if (((UnityEngine.Object)this.m_active_weapons))
        {
            this.m_active_weapons.SetShootDelay(_shoot_delay);
        }
    }

    public virtual void OnDamage(float damage)
    {
        if (((UnityEngine.Object)this.m_explosion))
        {
            this.m_explosion.OnExplosion(this.m_transform.position);
        }
        // Deactivates this object and all its children, which stops their updates until they are
        // reactivated.
        this.gameObject.SetActiveRecursively(false);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
    }

    public new virtual void Main()
    {
    }
}
