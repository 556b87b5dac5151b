/*
 * Every frame, including in edit mode, publishes the direction opposite this object's forward axis
 * to all shaders as the global vector _DotLightDirection.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
[ExecuteInEditMode]
public class SetupLight : MonoBehaviour
{
    public Transform target = (Transform)null;

    public virtual void Update()
    {
        Vector3 forward = -this.transform.forward;
        if (this.target)
        {
            // When a target is set, the direction is expressed in the target's local space.
            forward = this.target.InverseTransformDirection(forward);
        }
        // Each component is remapped from -1..1 to 0..1; for example, a direction of (0,-1,0)
        // becomes (0.5,0,0.5).
        Shader.SetGlobalVector("_DotLightDirection", new Vector4(forward.x * 0.5f + 0.5f, forward.y * 0.5f + 0.5f, forward.z * 0.5f + 0.5f, 0f));
    }

    public new virtual void Main()
    {
    }
}
