/// <summary>
/// Each particle collision damages the player by the configured amount, whatever object the
/// particle actually hit.
/// </summary>
[System.Serializable]
public class particle_damage_FlameThrower : UnityEngine.MonoBehaviour
{
    public float damage;

    public virtual void OnParticleCollision(UnityEngine.GameObject other)
    {
        player_controller.s_instance.OnDamage(damage);
    }

    public virtual void Main()
    {
    }
}
