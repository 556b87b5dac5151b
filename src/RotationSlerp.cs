/*
 * Eases animated_object's rotation from a start rotation to an end rotation over anim_length
 * seconds using a smoothstep-weighted slerp, then deactivates its own GameObject. Start records
 * the animated object's initial rotation as the default start. StartMovement aims from that
 * default toward this component's own transform rotation, and InvertMovement goes from this
 * transform's rotation back to the default. Both zero the elapsed time, so the next Update begins
 * the easing again.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class RotationSlerp : MonoBehaviour
{
    public Transform animated_object = (Transform)null;
    public float anim_length = 1;
    private Quaternion default_start_rot = Quaternion.identity;
    private Quaternion start_rot = Quaternion.identity;
    private Quaternion end_rot = Quaternion.identity;
    private float anim_time = 0f;

    public RotationSlerp()
    {
        this.anim_length = 1f;
        this.default_start_rot = Quaternion.identity;
        this.start_rot = Quaternion.identity;
        this.end_rot = Quaternion.identity;
    }

    public virtual void Start()
    {
        if (this.animated_object)
        {
            this.default_start_rot = this.animated_object.rotation;
            this.StartMovement();
        }
        // Without an animated_object, anim_time is still zeroed, so Update only waits out the
        // animation length.
        this.anim_time = 0;
    }

    public virtual void Update()
    {
        if (!(this.anim_time >= this.anim_length))
        {
            if (this.animated_object)
            {
                // Example: with anim_length 1 and anim_time 0.5, SmoothStep returns 0.5, halfway
                // between start_rot and end_rot. Near both ends the rate of turn slows toward
                // zero.
                this.animated_object.rotation = Quaternion.Slerp(this.start_rot, this.end_rot, Mathf.SmoothStep(0f, 1, this.anim_time / this.anim_length));
            }
            this.anim_time += Time.deltaTime;
        }
        else
        {
            this.gameObject.active = false;
        }
    }

    public virtual void StartMovement()
    {
        this.anim_time = 0;
        this.start_rot = this.default_start_rot;
        this.end_rot = this.transform.rotation;
    }

    public virtual void InvertMovement()
    {
        this.anim_time = 0;
        this.end_rot = this.default_start_rot;
        this.start_rot = this.transform.rotation;
    }

    public new virtual void Main()
    {
    }
}
