using UnityEngine;

/// <summary>The race's start sound (the "startSound" object on the main camera): played with the
/// countdown, paused when the race is paused by a touch.</summary>
[System.Serializable]
public class StartSoundHandler : MonoBehaviour
{
    public virtual void SoundTrigger()
    {
        audio.Play();
    }

    public virtual void pauseAudio()
    {
        audio.Pause();
    }
}
