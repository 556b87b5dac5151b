/*
 * Turns this object each frame so it faces its target on the horizontal plane, easing toward that
 * heading. OnDestroyMy stops the turning.
 */
using UnityEngine;

[System.Serializable]
public class LookAtTarget : MonoBehaviour
{
	public float smooth = 1;
	public int axis_xyz;
	public Transform target_transform;

	bool m_alive;
    Vector3 m_rot_axis;
    Transform m_transform;

	public virtual void Awake() {
		// Without a target assigned, Update does nothing.
		m_alive = target_transform != null;

		if (axis_xyz == 0)
			m_rot_axis = Vector3.right;
		else if (axis_xyz == 1)
			m_rot_axis = Vector3.up;
		else
			m_rot_axis = Vector3.forward;	

		m_transform = transform;
    }

	// Update is called once per frame
	public virtual void Update () {

		if (!m_alive)
			return;

		Vector3 dir2target = (target_transform.position - m_transform.position);

		// Dropping the height difference limits the turn to a yaw about the vertical axis.
		dir2target.y = 0;

        Quaternion my_rot = new Quaternion();
		my_rot.SetLookRotation(dir2target.normalized);
		// Each frame the Slerp factor, deltaTime times smooth, covers a share of the remaining
		// angle, so the turn slows near the target.
		m_transform.rotation = Quaternion.Slerp(m_transform.rotation, my_rot, Time.deltaTime * smooth);
	}

	public virtual void StopRotation(GameObject _sender) {		
		if (!m_alive)
			return;

	}

	public virtual void StopRotationNull() {		
		if (!m_alive)
			return;

	}
	public virtual void OnDestroyMy () {
		m_alive = false;
	}
}
