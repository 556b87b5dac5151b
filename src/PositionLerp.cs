/*
 * Moves animated_object in a straight line over anim_length seconds, then deactivates its own game
 * object. StartMovement aims at this component's position, and InvertMovement returns to the
 * position recorded in Start; both restart the timer that Update advances.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PositionLerp : MonoBehaviour {
    public Transform animated_object;
    public float anim_length = 1.0f;
    private Vector3 start_pos = Vector3.zero;
    private Vector3 default_start_pos = Vector3.zero;
    private Vector3 end_pos = Vector3.zero;
    private float anim_time;

    void Start() {
        if(animated_object != null) {
            default_start_pos = animated_object.position;
            StartMovement();
        }

        anim_time = 0;
    }

    void Update() {
        // The check precedes the division, so an anim_length of 0 deactivates on the first Update
        // without dividing by zero.
        if(anim_time >= anim_length) {
            gameObject.SetActive(false);
            return;
        }

        if(animated_object != null) {
            // With anim_length 2 and anim_time 0.5 the object sits a quarter of the way along.
            animated_object.position = Vector3.Lerp(start_pos, end_pos, (anim_time / anim_length));
        }

        anim_time += Time.deltaTime;
    }

    public virtual void StartMovement() {
        anim_time = 0;
        start_pos = animated_object.position;
        end_pos = transform.position;
    }

    public virtual void InvertMovement() {
        anim_time = 0;
        end_pos = default_start_pos;
        start_pos = animated_object.position;
    }
}
