/*
 * Waits until this object's animation stops or endCredits sets isBroken, then fades a GUITexture
 * from clear to opaque while turning the global audio volume down. After that it loads
 * GameManager.levelFileName[0]. Start must run first: it finds the object named LoadingScreen and
 * hides it before starting the coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditHandler : MonoBehaviour
{
    private GUITexture screenToFade;
    private bool isBroken = false;

    // Use this for initialization

    public virtual void Start()
    {
        screenToFade = GameObject.Find("LoadingScreen").guiTexture;
        screenToFade.gameObject.active = false;
        StartCoroutine_Auto(checkForEnd());
    }

    public virtual IEnumerator checkForEnd()
    {
        while (animation.isPlaying)
        {
            if (isBroken)
            {
                break;
            }
            yield return null;
        }
        // The alpha is reset to 0 before the overlay is shown, so it never flashes at an earlier
        // alpha.
        var fadeValue = 0.0f;

        {
            var startColor = screenToFade.color;
            startColor.a = fadeValue;
            screenToFade.color = startColor;
        }

        screenToFade.gameObject.active = true;
        var startTime = Time.time;

        while (true)
        {
            // Lerp clamps its parameter to 0..1, so the fade lasts one second; for example, 0.5 s
            // in gives alpha 0.5 and volume 0.5.
            var fadeAlpha = Mathf.Lerp(0, 1, Time.time - startTime);
            var alphaSet = screenToFade.color;

            {
                var fadedColor = alphaSet;
                fadedColor.a = fadeAlpha;
                screenToFade.color = fadedColor;
            }

            AudioListener.volume = Mathf.Lerp(1, 0, Time.time - startTime);
            yield return null;
            // The loop exits only once alpha has reached 1, a frame after it is set.
            if (!(screenToFade.color.a < 1))
            {
                break;
            }
        }

        Application.LoadLevel(GameManager.levelFileName[0]);
    }

    public virtual void endCredits()
    {
        isBroken = true;
    }
    public virtual void Main()
    {
    }
}
