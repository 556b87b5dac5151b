/*
 * Coroutine that fades the attached Projector's color to dest_color over lerp_time seconds, then
 * optionally deactivates the object.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ProjectorColor : MonoBehaviour
{
    public Color dest_color = Color.black;
    public float lerp_time = 1;
    public bool auto_deactivate;

    public IEnumerator ProjectorLerpColor()
    {
        var projector = GetComponent(typeof(Projector)) as Projector;
        if (projector == null) yield break;

        var w_lerp_timer = lerp_time;
        var start_color = projector.material.color;
        // Copying the material keeps the fade off the original material.
        projector.material = new Material(projector.material);

        while (w_lerp_timer > 0)
        {
            // The timer ratio falls from 1 (start color) toward 0 (dest_color). With half the time
            // left, the color is midway.
            projector.material.color = Color.Lerp(dest_color, start_color, w_lerp_timer / lerp_time);
            w_lerp_timer -= Time.deltaTime;
            yield return null;
        }

        if (auto_deactivate) gameObject.active = false;
    }
}
