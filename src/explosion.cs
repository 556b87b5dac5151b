using System;
using UnityEngine;

/// <summary>
/// An explosion effect: moved to where something blew up, it bursts its particles and plays its
/// sound there; a big one shakes the camera.
/// </summary>
[Serializable]
public class explosion : MonoBehaviour
{
	public int particles_cnt = 20;

	/// <summary>
	/// How hard it shakes the camera (degrees); 0: not at all.
	/// </summary>
	public float shake_amplitude;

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
		if (shake_amplitude > 0f)
		{
			camera_movement.StartShake(shake_amplitude);
		}
	}
}
