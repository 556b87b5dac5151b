using System;
using UnityEngine;

/// <summary>
/// Moves a transform (its own unless target is set) along a Spline, one step per UpdateInternal
/// call, from the moment StartSpline hands it the path: the camera's is stepped by camera_movement
/// while the camera is on a spline, an attacker's by its EnemyInfo. It tells the moved object
/// OnSplineStart when it starts and OnSplineFinished at the end of a ONCE path.
/// </summary>
[Serializable]
public class SplineControllerEx : MonoBehaviour
{
	public Spline spline;

	public Transform target;

	/// <summary>
	/// Added to every point of the path (where the attack that started it has moved to).
	/// </summary>
	public Vector3 pos_offset = Vector3.zero;

	private float m_time;

	private int m_idx = 1;

	private bool m_running;

	public virtual void StartSpline(Spline _spline, Vector3 _pos_offset)
	{
		spline = _spline;
		pos_offset = _pos_offset;
		m_time = 0f;
		m_idx = 1;
		m_running = true;
		GetTransformRef().gameObject.SendMessage("OnSplineStart", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void UpdateInternal()
	{
		if (!m_running)
		{
			return;
		}
		m_time += Time.deltaTime;
		int idx = spline.UpdateInternal(m_time, m_idx, this);
		// A LOOP path starts again at its first segment: the clock starts again with it.
		if (m_running && idx < m_idx)
		{
			m_time = 0f;
		}
		m_idx = idx;
	}

	public virtual Transform GetTransformRef()
	{
		return (!target) ? transform : target;
	}

	public virtual Vector3 GetPosOffset()
	{
		return pos_offset;
	}

	public virtual void SplineFinished()
	{
		m_running = false;
		m_time = 0f;
		m_idx = 1;
		GetTransformRef().gameObject.SendMessage("OnSplineFinished", SendMessageOptions.DontRequireReceiver);
	}
}
