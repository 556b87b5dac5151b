/*
 * Ties particle output to how fast this object moves relative to camera_movement.s_speed. Each
 * frame Update measures that speed and a smoothed forward speed. It then sets the emission rate,
 * particle energy and forward emit velocity on each entry's emitter.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ParticleSpeedInfo
{
	public float min_emit = 10;
	public float max_emit = 100;
	public float emit_speed_ratio = 0.02f;

	public float min_energy = 1.0f;
	public float max_energy = 1.0f;
	public float energy_speed_ratio = 0.02f;

	public float min_emit_velocity = 10.0f;
	public float max_emit_velocity = 10.0f;

	public ParticleEmitter particle_emitter;

	[System.NonSerialized]
	public float m_energy = 1.0f;
}

[System.Serializable]
public class ParticleSpeedEmit : MonoBehaviour
{

    public ParticleSpeedInfo[] particle_speed_list;

    private Transform m_transform;
    private Vector3 m_prev_pos;
    private float m_speed;
    private float m_speed_z;
		

	// Use this for initialization
	public virtual void Start ()
	{
        m_transform = transform;
		m_prev_pos = m_transform.position;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// The speeds divide by frame time, so a zero-length frame is skipped.
		if (Time.deltaTime == 0)
			return;
		
		m_speed = Vector3.Distance(m_prev_pos, m_transform.position) / Time.deltaTime - camera_movement.s_speed;
        m_speed_z = Mathf.Lerp(m_speed_z, (m_transform.position.z - m_prev_pos.z) / Time.deltaTime- camera_movement.s_speed, 5.0f * Time.deltaTime);

		m_prev_pos = m_transform.position;

		ParticleSpeedInfo psi = null;
        float log_speed;

		for (int i = 0; i < particle_speed_list.Length; i++)
		{
			psi = particle_speed_list[i];
			// Lerp clamps its factor. With min 10, max 100 and ratio 0.02, a speed of 25 gives 55,
			// and any speed of 50 or more gives 100.
			log_speed = Mathf.Lerp(psi.min_emit, psi.max_emit, m_speed * psi.emit_speed_ratio);
			// Higher speed pulls the target energy toward min_energy, and the stored energy eases
			// toward that target.
			psi.m_energy = Mathf.Lerp(psi.m_energy, 
				                      Mathf.Lerp(psi.min_energy, psi.max_energy, 1 - Mathf.Clamp(m_speed * psi.energy_speed_ratio, 0, 1)),
									  5.0f * Time.deltaTime);
								  
			// The forward emit velocity rises with forward speed but is kept between
			// min_emit_velocity and max_emit_velocity.
			float last_c = Mathf.Clamp(psi.min_emit_velocity + m_speed_z, psi.min_emit_velocity, psi.max_emit_velocity);
			Vector3 dif_v = psi.particle_emitter.localVelocity;
			dif_v.z = last_c;
			psi.particle_emitter.localVelocity = dif_v;

			psi.particle_emitter.minEnergy = psi.m_energy;
			psi.particle_emitter.maxEnergy = psi.m_energy;

			psi.particle_emitter.minEmission = log_speed;
			psi.particle_emitter.maxEmission = log_speed;				
		}
	}
}
