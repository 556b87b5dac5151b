using UnityEngine;

/// <summary>
/// One of the HUD's race clocks (lap, race, best lap): it counts game time while started and shows
/// it as "m:ss.hh" in the SpriteText on its object. A time of 0 means it holds none yet.
/// </summary>
[System.Serializable]
public class UITimerHandler : MonoBehaviour
{
    private float time;
    private bool running;
    private SpriteText display;

    public virtual void Awake()
    {
        display = (SpriteText)GetComponent(typeof(SpriteText));
    }

    public virtual void Update()
    {
        if (running) time += Time.deltaTime;
        display.Text = GetTimeAsFormattedString();
    }

    public virtual float getTime()
    {
        return time;
    }

    public virtual void setTime(float newTime)
    {
        time = newTime;
    }

    public virtual void resetTimer()
    {
        time = 0f;
    }

    public virtual void startTimer()
    {
        running = true;
    }

    public virtual void stopTimer()
    {
        running = false;
    }

    public virtual string GetTimeAsFormattedString()
    {
        return Utils.ReturnTimeFloatAsFormattedString(time);
    }
}
