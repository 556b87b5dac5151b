using System;
using UnityEngine;

/// <summary>
/// Moves a transform (its own unless target is set) along a Spline, one step per UpdateInternal
/// call; at the end it starts over and tells its object OnSplineFinished.
/// </summary>
[Serializable]
public class SplineControllerEx : MonoBehaviour
{
	public Spline spline;

	public Transform target;

	public Vector3 pos_offset = Vector3.zero;

	private float m_time;

	private int m_idx = 1;

	public virtual void UpdateInternal()
	{
		m_time += Time.deltaTime;
		m_idx = spline.UpdateInternal(m_time, m_idx, this);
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
		m_time = 0f;
		m_idx = 1;
		gameObject.SendMessage("OnSplineFinished", SendMessageOptions.DontRequireReceiver);
	}
}
