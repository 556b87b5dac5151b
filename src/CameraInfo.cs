using System;
using UnityEngine;

/// <summary>
/// A camera profile of camera_movement: position, downward pitch, field of view and clip planes.
/// </summary>
[Serializable]
public class CameraInfo
{
	public Vector3 pos = Vector3.zero;

	public float rotation_x;

	public float fov = 60f;

	public float clip_near = 1f;

	public float clip_far = 1000f;

	/// <summary>
	/// Use the built-in landscape profile instead of these values.
	/// </summary>
	public bool use_default;

	public virtual void ApplyToCamera(Camera _camera)
	{
		_camera.transform.position = pos;
		_camera.transform.rotation = Quaternion.Euler(rotation_x, 0f, 0f);
		_camera.fieldOfView = fov;
		_camera.nearClipPlane = clip_near;
		_camera.farClipPlane = clip_far;
	}
}
