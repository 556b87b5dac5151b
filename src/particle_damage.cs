/*
 * Damages the player when particles from this object's emitter come within the player's hit
 * radius. Each frame, every particle is checked by distance; the first hit applies damage and the
 * hit explosion once, and every touching particle is removed.
 */
using UnityScript.Lang;

[System.Serializable]
public class particle_damage : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject particle_explosion;
    public explosion explosion_hit;
    private UnityEngine.ParticleEmitter m_particle_emitter;
    public float damage;

    public virtual void Awake()
    {
        m_particle_emitter = this.particleEmitter;
        // Removes any WorldParticleCollider, because hits are found by distance in LateUpdate.
        UnityEngine.Object.Destroy(this.gameObject.GetComponent("WorldParticleCollider") as UnityEngine.Component);
    }

    public virtual void LateUpdate()
    {
        // Skips while time is paused, so no damage is dealt at timeScale 0.
        if (UnityEngine.Time.deltaTime == 0) return;

        bool hitted = false;
        UnityEngine.Particle[] particles = m_particle_emitter.particles;
        // The object deactivates itself once the emitter has no particles left.
        if (particles.Length == 0) this.gameObject.active = false;

        for (int i = 0; i < particles.Length; i++)
        {
            // Compares squared distances, which avoids a square root for each particle.
            if ((player_controller.s_player_pos - particles[i].position).sqrMagnitude < player_controller.s_player_hit_radius_sq)
            {
                if (!hitted)
                {
                    hitted = true;
                    player_controller.s_instance.OnDamage(this.damage);
                    if (this.explosion_hit) this.explosion_hit.OnExplosion(player_controller.s_player_pos);
                }

                particles[i].energy = 0f;
            }
        }

        // Zeroed energies take effect only when the array is written back, and that happens only
        // on a frame with a hit.
        if (hitted) m_particle_emitter.particles = particles;
        particles = null;
    }

    public virtual void Main()
    {
    }
}
