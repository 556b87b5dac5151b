/*
 * Toggles two groups of objects on a repeating timer, always in opposite states. Start schedules
 * ActivateObjects after start_time seconds and then every time_interval seconds. OnDisable cancels
 * the schedule.
 */
using UnityEngine;

[System.Serializable]
public class activator_loop : MonoBehaviour
{
	public float time_interval = 1.0f;
	public float start_time = 1.0f;

	public GameObject[] activate_objects;
	public GameObject[] deactivate_objects;

	public bool destroyable_reset_material;

	private bool m_activation;

	public activator_loop()
	{
		m_activation = true;
	}

	public virtual void Start() 
	{
		// The method is invoked by its name as a string, so renaming ActivateObjects stops the
		// timer from finding it.
		InvokeRepeating("ActivateObjects", start_time, time_interval);
	}
	public virtual void ActivateObjects() 
	{
		for( int i = 0; i < activate_objects.Length; i++ )
		{
			// Objects about to be deactivated are first sent ResetChangedDefaultMaterial; having
			// no receiver is allowed.
			if (destroyable_reset_material && !m_activation)
				activate_objects[i].SendMessage("ResetChangedDefaultMaterial", null, SendMessageOptions.DontRequireReceiver);
			activate_objects[i].SetActiveRecursively( m_activation );
		}
		// Flipping between the two loops gives the groups opposite states: the first call
		// activates activate_objects and deactivates deactivate_objects.
		m_activation = !m_activation;

		for( int i = 0; i < deactivate_objects.Length; i++ )
		{
			if (destroyable_reset_material && !m_activation)
				deactivate_objects[i].SendMessage("ResetChangedDefaultMaterial", null, SendMessageOptions.DontRequireReceiver);
			deactivate_objects[i].SetActiveRecursively( m_activation );
		}		
	}

	public virtual void OnDisable()
	{
		CancelInvoke();
	}
}
