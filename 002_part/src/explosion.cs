using System;
using UnityEngine;

/// <summary>
/// An explosion effect: moved to where something blew up, it bursts its particles and plays its
/// sound there.
/// </summary>
[Serializable]
public class explosion : MonoBehaviour
{
	public int particles_cnt = 20;

	public virtual void OnExplosion(Vector3 _pos)
	{
		transform.position = _pos;
		foreach (Component emitter in GetComponentsInChildren(typeof(ParticleEmitter)))
		{
			((ParticleEmitter)emitter).Emit(particles_cnt);
		}
		if ((bool)audio)
		{
			audio.Stop();
			audio.Play();
		}
	}
}
