/*
 * Holds only tunable follow-camera settings: start, follow and end distances with their x and y
 * parts, stay and lerp times, and wide-shot offsets. It has no behavior of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowCamera : MonoBehaviour
{
	public float follow_camera_start_dist_x;

	public float follow_camera_start_dist_y;

	public float follow_camera_start_dist = 200f;

	public float follow_camera_dist = 150f;

	public float follow_camera_end_dist_x;

	public float follow_camera_end_dist_y;

	public float follow_camera_end_dist = 200f;

	public float follow_camera_stay_time = 10f;

	public float follow_lerp_time = 4f;

	public Vector3 wide_start_offset = new Vector3(0f, 0f, 0f);

	public Vector3 wide_end_offset = new Vector3(0f, 0f, 0f);

	public virtual void Main()
	{
	}
}
