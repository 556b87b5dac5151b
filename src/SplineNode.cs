using System;
using UnityEngine;

/// <summary>
/// A node of a Spline: a point, the rotation there and the time at which the path reaches it
/// (EaseIO is kept with it).
/// </summary>
[Serializable]
public class SplineNode
{
	public Vector3 Point;

	public Quaternion Rot;

	public float Time;

	public Vector2 EaseIO;

	public SplineNode(Vector3 _point, Quaternion _rot, float _time, Vector2 _ease_io)
	{
		Point = _point;
		Rot = _rot;
		Time = _time;
		EaseIO = _ease_io;
	}

	public SplineNode(SplineNode _other)
	{
		Point = _other.Point;
		Rot = _other.Rot;
		Time = _other.Time;
		EaseIO = _other.EaseIO;
	}
}
