/*
 * Forwards each particle collision as an OnDamage message carrying the damage value; hit objects
 * without a receiver are ignored.
 */
using UnityScript.Lang;

[System.Serializable]
public class particle_damage_player : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject particle_explosion;
    public explosion explosion_hit;
    public float damage;

    public virtual void OnParticleCollision(UnityEngine.GameObject other)
    {
        other.SendMessage("OnDamage", damage, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
