/*
 * Chooses which explosion to play from the collider that was hit. No collider plays the air
 * effect, a collider on layer 4 plays water, and anything else plays ground, so a missing air
 * effect with no collider falls through to ground.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionSet : MonoBehaviour
{
	public explosion explosion_air;

	public explosion explosion_ground;

	public explosion explosion_water;

	public virtual void PlayExplosion(GameObject sender_obj, Collider other)
	{
		if (!other && (bool)explosion_air)
		{
			explosion_air.OnExplosion(sender_obj.transform.position);
		}
		else if ((bool)explosion_water && (bool)other && other.gameObject.layer == 4)
		{
			Vector3 position = sender_obj.transform.position;
			if ((bool)other)
			{
				// Keeps the sender's x and z but takes the height from the struck collider's
				// transform.
				position.y = other.transform.position.y;
			}
			explosion_water.OnExplosion(position);
		}
		else if ((bool)explosion_ground)
		{
			explosion_ground.OnExplosion(sender_obj.transform.position);
		}
	}

	public virtual void Main()
	{
	}
}
