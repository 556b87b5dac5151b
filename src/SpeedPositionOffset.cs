/*
 * Shifts this object locally in proportion to how fast its parent moves. LateUpdate estimates the
 * parent's velocity from its change in position and projects it onto the parent's forward and
 * right axes, weighted by axis_weight. It integrates the result into an offset that decays at
 * offset_dumping per second and is clamped per axis between offset_min and offset_max. That offset
 * becomes this transform's localPosition.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class SpeedPositionOffset : MonoBehaviour
{
    public float offset_dumping = 1;
    public Vector3 axis_weight = new Vector3(0f, 0f, 1f);
    public Vector3 offset_min = new Vector3(0f, 0f, 0f);
    public Vector3 offset_max = new Vector3(0f, 0f, 50f);
    private Vector3 m_prev_pos = Vector3.zero;
    private Vector3 m_offset = Vector3.zero;
    private Vector3 m_movement_speed = Vector3.zero;
    private Transform m_parent_transform;
    private Transform m_transform;

    public SpeedPositionOffset()
    {
        this.offset_dumping = 1;
        this.axis_weight = new Vector3(0f, 0f, 1f);
        this.offset_min = new Vector3(0f, 0f, 0f);
        this.offset_max = new Vector3(0f, 0f, 50f);
        this.m_prev_pos = Vector3.zero;
        this.m_offset = Vector3.zero;
        this.m_movement_speed = Vector3.zero;
    }

    public virtual void Start()
    {
        this.m_transform = this.transform;
        // Without a parent, the object measures its own motion, so the offset it writes also feeds
        // back into the next speed sample.
        this.m_parent_transform = !this.m_transform.parent ? this.m_transform : this.m_transform.parent;
        this.m_prev_pos = this.m_parent_transform.position;
    }

    public virtual void LateUpdate()
    {
        // A zero deltaTime, as when time is paused, keeps the last speed instead of dividing by
        // zero.
        if (Time.deltaTime != 0)
        {
            // Exponential smoothing keeps 20% of the old speed and adds 80% of the new sample.
            // Example: starting from rest and moving 1 unit in 0.02 s gives a sample of 50
            // units/s, so the speed becomes 40.
            this.m_movement_speed = this.m_movement_speed * 0.2f + 0.8f * (this.m_parent_transform.position - this.m_prev_pos) / Time.deltaTime;
        }
        this.m_prev_pos = this.m_parent_transform.position;
        Vector3 axisSpeed = Vector3.zero;
        if (this.axis_weight.z != 0)
        {
            axisSpeed.z = Vector3.Dot(this.m_parent_transform.forward, this.m_movement_speed);
            // Backward motion adds nothing on z. Speed along y is never computed, so only x and z
            // can grow the offset.
            if (!(axisSpeed.z >= 0))
            {
                axisSpeed.z = 0;
            }
        }
        if (this.axis_weight.x != 0)
        {
            axisSpeed.x = Vector3.Dot(this.m_parent_transform.right, this.m_movement_speed);
        }
        axisSpeed.Scale(this.axis_weight);
        this.m_offset += axisSpeed * Time.deltaTime;
        // Damping is proportional to the offset. With offset_dumping 1 and deltaTime 0.02, 2% of
        // the offset is removed each frame.
        this.m_offset -= this.offset_dumping * this.m_offset * Time.deltaTime;
        this.m_offset.x = Mathf.Clamp(this.m_offset.x, this.offset_min.x, this.offset_max.x);
        this.m_offset.y = Mathf.Clamp(this.m_offset.y, this.offset_min.y, this.offset_max.y);
        this.m_offset.z = Mathf.Clamp(this.m_offset.z, this.offset_min.z, this.offset_max.z);
        this.m_transform.localPosition = this.m_offset;
    }

    public new virtual void Main()
    {
    }
}
