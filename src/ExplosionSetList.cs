/*
 * Holds the explosion sets for each target type, plus round-robin hit sounds and a hit particle
 * emitter, behind a static instance. GetExplosionSet finds that instance lazily on the "1_weapons"
 * object, and OnLevelWasLoaded resets and rebuilds it.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionSetList : MonoBehaviour
{
	public ExplosionSet explosion_set_plane;

	public ExplosionSet explosion_set_tank;

	public ExplosionSet explosion_set_factory;

	public AudioSource falling_sound_plane;

	public AudioSource[] hit_sounds;

	public ParticleEmitter hit_particle;

	private ExplosionSet[] m_explosion_set_list;

	private int m_hit_sound_ix;

	private Transform m_hit_particle_transform;

	public static ExplosionSetList s_instance;

	public static AudioSource s_hit_audio_source;

	public virtual void OnLevelWasLoaded(int level)
	{
		s_instance = null;
		InitExplosionSetList();
	}

	public virtual void InitExplosionSetList()
	{
		s_instance = this;
		// Indexed by casting eExplosionSetType to int: slot 0 is empty, then plane, tank and
		// factory.
		m_explosion_set_list = new ExplosionSet[4];
		m_explosion_set_list[0] = null;
		m_explosion_set_list[1] = explosion_set_plane;
		m_explosion_set_list[2] = explosion_set_tank;
		m_explosion_set_list[3] = explosion_set_factory;
		m_hit_particle_transform = ((!hit_particle) ? null : hit_particle.transform);
		// On standalone builds, the hit particle's maximum size is reduced to 0.035.
		if (PlatformUtils.IsStandalone() && (bool)hit_particle)
		{
			ParticleRenderer particleRenderer = hit_particle.GetComponent("ParticleRenderer") as ParticleRenderer;
			if ((bool)particleRenderer)
			{
				particleRenderer.maxParticleSize = 0.035f;
			}
		}
	}

	public static ExplosionSet GetExplosionSet(eExplosionSetType _explosion_set_type)
	{
		if (!s_instance)
		{
			GameObject gameObject = GameObject.Find("1_weapons");
			if ((bool)gameObject)
			{
				s_instance = gameObject.GetComponent(typeof(ExplosionSetList)) as ExplosionSetList;
				s_instance.InitExplosionSetList();
			}
			else
			{
				MonoBehaviour.print("FATAL ERROR, missing object 1_weapons");
				return null;
			}
		}
		return s_instance.m_explosion_set_list[(int)_explosion_set_type];
	}

	public virtual void PlayHitSound()
	{
		// When the listener is muted, nothing plays and the rotation index does not advance.
		if (AudioListener.volume == 0f)
		{
			return;
		}
		s_hit_audio_source = hit_sounds[m_hit_sound_ix];
		s_hit_audio_source.Stop();
		// With three sources, calls play 0, 1, 2, 0 and so on, each with a pitch between 0.97 and
		// 1.03 so repeats sound slightly different.
		s_hit_audio_source.pitch = UnityEngine.Random.Range(0.97f, 1.03f);
		s_hit_audio_source.Play();
		m_hit_sound_ix++;
		if (m_hit_sound_ix >= hit_sounds.Length)
		{
			m_hit_sound_ix = 0;
		}
	}

	public virtual void PlayHitParticle(Transform _transform)
	{
		if ((bool)hit_particle)
		{
			// The integer Random.Range excludes its maximum, so the x and z offsets are whole
			// numbers from -4 to 3, and the particle sits 5 units above the target.
			m_hit_particle_transform.position = _transform.position + new Vector3(UnityEngine.Random.Range(-4, 4), 5f, UnityEngine.Random.Range(-4, 4));
			hit_particle.Emit(1);
		}
	}

	public virtual void Main()
	{
	}
}
