using System.Collections;
using UnityEngine;

/// <summary>The HUD's start countdown: "3", "2", "1" a second each, then "GO!" for a second, in the
/// SpriteText on its object.</summary>
[System.Serializable]
public class UIRaceCountdownHandler : MonoBehaviour
{
    public virtual void startCountdown()
    {
        StartCoroutine(countdown());
    }

    public virtual IEnumerator countdown()
    {
        SpriteText display = (SpriteText)GetComponent(typeof(SpriteText));
        foreach (string step in new[] { "3", "2", "1", "GO!" })
        {
            display.Text = step;
            yield return new WaitForSeconds(1f);
        }
        display.Text = string.Empty;
    }
}
