/// <summary>
/// On start, advances this object's particle emitter by simulation_time one-second steps; zero, a
/// negative count or no emitter skips this.
/// </summary>
[System.Serializable]
public class particle_simulate : UnityEngine.MonoBehaviour
{
    public int simulation_time = 1;
    private UnityEngine.ParticleEmitter m_emitter;

    public virtual void Start()
    {
        m_emitter = this.particleEmitter;

        if (simulation_time != 0 && m_emitter)
        {
            for (int i = 0; i < simulation_time; i++)
            {
                m_emitter.Simulate(1f);
            }
        }
    }

    public virtual void Main()
    {
    }
}
