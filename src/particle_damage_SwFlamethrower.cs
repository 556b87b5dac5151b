/// <summary>
/// Sends OnDamage with the damage to the hit object. globals.s_weapon_type is set to flame for that
/// call only and then reset to none.
/// </summary>
[System.Serializable]
public class particle_damage_SwFlamethrower : UnityEngine.MonoBehaviour
{
    public float damage;

    public virtual void OnParticleCollision(UnityEngine.GameObject other)
    {
        globals.s_weapon_type = eStatsWeaponType.SWT_FLAME;
        other.SendMessage("OnDamage", damage, UnityEngine.SendMessageOptions.DontRequireReceiver);
        globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
    }

    public virtual void Main()
    {
    }
}
