/*
 * Plays a timed particle burst. OnEmitParticle turns on the emitter and optional camera object,
 * emits for emit_time seconds, waits two more seconds, then turns both off and deactivates or
 * disables itself. Update starts a burst whenever none is running. With on_destroy or
 * on_destroy_stop set, the component starts disabled and OnDestroyMy either starts the burst or
 * stops emission, fading it over on_destroy_stop_timer when that is non-zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class particle_emit : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject particle_camera;
    public UnityEngine.ParticleEmitter particle_emitter;
    public float emit_time = 1f;
    public bool on_destroy;
    public bool on_destroy_stop;
    public float on_destroy_stop_timer;
    public bool deactivate_self = true;
    private bool m_emitted;

    public virtual void Start()
    {
        // Starting disabled keeps Update from firing a burst before OnDestroyMy.
        if (on_destroy || on_destroy_stop) this.enabled = false;
    }

    public virtual void Update()
    {
        // The coroutine sets m_emitted before its first yield, so later Update calls do not start
        // a second burst.
        if (!m_emitted) StartCoroutine_Auto(OnEmitParticle());
    }

    public virtual System.Collections.IEnumerator OnEmitParticle()
    {
        m_emitted = true;

        if (particle_camera) particle_camera.active = true;
        this.particle_emitter.gameObject.active = true;
        this.particle_emitter.emit = true;
        yield return new UnityEngine.WaitForSeconds(emit_time);

        this.particle_emitter.emit = false;
        yield return new UnityEngine.WaitForSeconds(2);

        this.particle_emitter.gameObject.active = false;

        if (particle_camera) particle_camera.active = false;

        // Cleared before deactivation so a reactivated object can emit again.
        m_emitted = false;
        if (deactivate_self) this.gameObject.active = false;
        else this.enabled = false;
    }

    public virtual void OnDestroyMy()
    {
        // A destroy notice during a running burst is ignored.
        if (m_emitted) return;

        if (on_destroy) StartCoroutine_Auto(OnEmitParticle());
        else if (on_destroy_stop)
        {
            if (on_destroy_stop_timer != 0) StartCoroutine_Auto(SmoothStop());
            else this.particle_emitter.emit = false;
        }
    }

    public virtual System.Collections.IEnumerator SmoothStop()
    {
        float emit_stop_timer = on_destroy_stop_timer;
        float start_emission = this.particle_emitter.maxEmission;

        while (emit_stop_timer > 0)
        {
            // Emission scales from the starting rate down to 0. Example: with a timer of 2 and a
            // start of 100, one second in gives 50.
            this.particle_emitter.minEmission = UnityEngine.Mathf.Lerp(0f, start_emission, emit_stop_timer / on_destroy_stop_timer);
            this.particle_emitter.maxEmission = this.particle_emitter.minEmission;
            emit_stop_timer -= UnityEngine.Time.deltaTime;
            yield return null;
        }

        this.particle_emitter.emit = false;
    }

    public virtual void Main()
    {
    }
}
