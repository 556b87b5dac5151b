/*
 * Four special weapon variants share the base class's static flag word and their own flag bit, and
 * the player controller singleton refreshes textures and upgrade state after a press. The
 * flamethrower, sphere and trail hide their objects in InitWeapon, switch only the elements after
 * index 0 on side-plane events, and on activation toggle their bit and show or hide their objects
 * to match. The rockets spend one upgrade and start a salvo coroutine instead of toggling.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerSpecialWeaponFlamethrower : PlayerSpecialWeapon {
    /// <summary>
    /// Element 0 is handled apart from the rest: side-plane events only touch indices from 1
    /// upward, and activation lights the others only while weapon_upgrade_side_planes is not -1.
    /// </summary>
    public ParticleEmitter[] flame_particle_emitters;

    public override void InitWeapon() {
        // Every emitter is deactivated and its live particles dropped, so no flame shows before
        // the first activation.
        for(int i = 0; i < flame_particle_emitters.Length; ++i) {
            flame_particle_emitters[i].gameObject.SetActive(false);
            flame_particle_emitters[i].ClearParticles();
        }
    }

    public override void SidePlanesDestroyed() {
        // Only emission stops here; the objects stay active and element 0 is left alone.
        for(int i = 1; i < flame_particle_emitters.Length; ++i)
            flame_particle_emitters[i].emit = false;
    }

    public override void SidePlanesActivated() {
        for(int i = 1; i < flame_particle_emitters.Length; ++i) {
            // Emitters may still be inactive from InitWeapon, so they are switched on before
            // emission resumes.
            if(!flame_particle_emitters[i].gameObject.activeSelf)
                flame_particle_emitters[i].gameObject.SetActive(true);
            flame_particle_emitters[i].emit = true;
        }
    }

    public override void ActivateWeapon() {
        // With no emitters the press is ignored entirely, before the finger lock and double-tap
        // reset run.
        if(flame_particle_emitters.Length == 0)
            return;

        PlatformUtils.LockFingerId();
        PlatformUtils.ClearDoubleTapTimer();

        // Toggles this weapon's bit and leaves the others alone: with flags 0b0101 and bit 0b0100
        // the result is 0b0001, and a second press restores 0b0101.
        s_special_weapons_flags = ((s_special_weapons_flags & m_weapon_flag) == 0) ? (s_special_weapons_flags | m_weapon_flag) : (s_special_weapons_flags & ~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();

        player_controller.s_instance.OnWeaponUpgrade();

        if((s_special_weapons_flags & m_weapon_flag) != 0) {
            for(int i = 0; i < flame_particle_emitters.Length; ++i) {
                // When weapon_upgrade_side_planes is -1 only element 0 starts emitting; the others
                // keep their state.
                if(i == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1) {
                    if(!flame_particle_emitters[i].gameObject.activeSelf)
                        flame_particle_emitters[i].gameObject.SetActive(true);
                    flame_particle_emitters[i].emit = true;
                }
            }
        } else {
            // Turning off stops emission on every element, whatever the side planes, without
            // deactivating any object.
            for(int i = 0; i < flame_particle_emitters.Length; ++i)
                flame_particle_emitters[i].emit = false;
        }
    }
}

[System.Serializable]
public class PlayerSpecialWeaponRockets : PlayerSpecialWeapon {
    public weapons special_weapon_rockets;

    public override void ActivateWeapon() {
        if(special_weapon_rockets == null)
            return;

        PlatformUtils.LockFingerId();
        PlatformUtils.ClearDoubleTapTimer();

        // Each salvo spends one upgrade, clamped at zero: 3 becomes 2, and 0 stays 0.
        upgrade = Mathf.Max(0, upgrade - 1);
        s_special_weapons_flags |= m_weapon_flag;
        // The object must be active for StartCoroutine to run, and stays active while the salvo
        // goes on.
        special_weapon_rockets.gameObject.SetActive(true);
        special_weapon_rockets.StartCoroutine(special_weapon_rockets.SpreadCannonFire());
        // The bit is set only while StartCoroutine runs the coroutine up to its first yield, so
        // once this method returns the bit is clear again.
        s_special_weapons_flags &= ~m_weapon_flag;
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
}

[System.Serializable]
public class PlayerSpecialWeaponSphere : PlayerSpecialWeapon {
    /// <summary>
    /// Element 0 stands apart; side-plane events act only on indices from 1 upward.
    /// </summary>
    public GameObject[] special_weapon_gos;

    public override void InitWeapon() {
        for(int i = 0; i < special_weapon_gos.Length; ++i)
            special_weapon_gos[i].SetActiveRecursively(false);
    }

    public override void SidePlanesDestroyed() {
        for(int i = 1; i < special_weapon_gos.Length; ++i)
            special_weapon_gos[i].SetActiveRecursively(false);
    }

    public override void SidePlanesActivated() {
        for(int i = 1; i < special_weapon_gos.Length; ++i) {
            special_weapon_gos[i].SetActiveRecursively(true);
            // Side objects copy element 0's local rotation so they start in step with it.
            special_weapon_gos[i].transform.localRotation = special_weapon_gos[0].transform.localRotation;
        }
    }

    public override void ActivateWeapon() {
        // There is no empty-array guard here, so the bit toggles even with no objects assigned.
        PlatformUtils.LockFingerId();
        PlatformUtils.ClearDoubleTapTimer();

        s_special_weapons_flags = ((s_special_weapons_flags & m_weapon_flag) == 0) ? (s_special_weapons_flags | m_weapon_flag) : (s_special_weapons_flags & ~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();

        player_controller.s_instance.OnWeaponUpgrade();

        // Visibility follows the bit toggled above; with weapon_upgrade_side_planes at -1 only
        // element 0 changes and the side objects keep their state.
        for(int i = 0; i < special_weapon_gos.Length; ++i) {
            if(i == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1) {
                special_weapon_gos[i].SetActiveRecursively((s_special_weapons_flags & m_weapon_flag) != 0);
                if(i != 0)
                    special_weapon_gos[i].transform.localRotation = special_weapon_gos[0].transform.localRotation;
            }
        }
    }
}

[System.Serializable]
public class PlayerSpecialWeaponTrail : PlayerSpecialWeapon {
    /// <summary>
    /// Same layout as the sphere: element 0 stands apart from the side-plane elements from index 1.
    /// </summary>
    public GameObject[] special_weapon_gos;

    public override void InitWeapon() {
        for(int i = 0; i < special_weapon_gos.Length; ++i)
            special_weapon_gos[i].SetActiveRecursively(false);
    }

    public override void SidePlanesDestroyed() {
        for(int i = 1; i < special_weapon_gos.Length; ++i)
            special_weapon_gos[i].SetActiveRecursively(false);
    }

    public override void SidePlanesActivated() {
        for(int i = 1; i < special_weapon_gos.Length; ++i) {
            // Unlike the sphere, no rotation is copied from element 0.
            special_weapon_gos[i].SetActiveRecursively(true);
        }
    }

    public override void ActivateWeapon() {
        PlatformUtils.LockFingerId();
        PlatformUtils.ClearDoubleTapTimer();

        s_special_weapons_flags = ((s_special_weapons_flags & m_weapon_flag) == 0) ? (s_special_weapons_flags | m_weapon_flag) : (s_special_weapons_flags & ~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();

        player_controller.s_instance.OnWeaponUpgrade();

        for(int i = 0; i < special_weapon_gos.Length; ++i) {
            if(i == 0 || player_controller.s_instance.weapon_upgrade_side_planes != -1) {
                // Each eligible object is shown or hidden to match the bit toggled above.
                special_weapon_gos[i].SetActiveRecursively((s_special_weapons_flags & m_weapon_flag) != 0);
            }
        }
    }
}
