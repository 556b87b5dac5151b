/*
 * Each frame, sets the z Euler angle of animated_object from an animation curve sampled at the
 * accumulated update time, and prints the sampled value.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class RotationCurve : MonoBehaviour
{
    public Transform animated_object = (Transform)null;
    public AnimationCurve curve = default(AnimationCurve);
    public float anim_time = 0f;
    public RotationCurve()
    {
        // The default curve maps time to angle one-to-one, so after 2.5 seconds the z angle is 2.5
        // degrees.
        this.curve = AnimationCurve.Linear(0f, 0f, 10f, 10f);
    }

    public virtual void Update()
    {
        this.anim_time += Time.deltaTime;
        float z = this.curve.Evaluate(this.anim_time);
        Vector3 localEulerAngles = this.animated_object.localEulerAngles;
        localEulerAngles.z = z;
        this.animated_object.localEulerAngles = localEulerAngles;
        MonoBehaviour.print((object)("CURVE " + this.curve.Evaluate(this.anim_time).ToString()));
    }

    public new virtual void Main()
    {
    }
}
