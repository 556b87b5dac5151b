using UnityEngine;
/// <summary>
/// Picks what DroidResizeScript does in Start.
/// </summary>
public enum mode
{
    cupOverlayScaling,
    objectRelativePosition
}

[System.Serializable]
public class DroidResizeScript : MonoBehaviour
{
    public mode mode;
    public Transform objectForComparison;
    public Vector3 objectForComparisonOffset;
    public bool destroyOnComplete = true;

    public virtual void Start()
    {
        // HD devices get a fixed scale and skip aspect handling altogether. The script is always
        // destroyed on this path, whatever destroyOnComplete says.
        if (GameManager.isHD)
        {
            transform.localScale = new Vector3(1.033274f, 1.164142f, 1.164142f);
            Object.Destroy(this);
        }
        else
        {
            if (mode == mode.cupOverlayScaling)
            {
                ScaleProportions();
            }
            if (mode == mode.objectRelativePosition)
            {
                MoveProportionally();
            }
            // With destroyOnComplete off, the component stays but Start never runs again, so no
            // further adjustment happens.
            if (destroyOnComplete)
            {
                //we dont need to check the aspect on the next frame it is overkill, so yeah we destroy the script
                Object.Destroy(this);
            }
        }
    }


    public virtual void ScaleProportions()
    { //***this is a very simple method which just scales the x axis value of our overlay dependant on the aspect ration of our screen***
        // Ratios wider than perfectAspect keep currentScale. Narrower ones lerp toward worseScale.
        var perfectAspect = 1.779167f;
        var worseAspect = 1.3333f;
        var worseScale = 0.8875624f;
        var currentScale = 1.17234f; //Should be a const, but whatever

        if (GameManager.debugVerbose)
        {
            print((("Android Scaler script from " + this.gameObject.name) + " executed ScaleProportions"));
        }
        var localScreenResolution = new Vector2(Screen.width, Screen.height); //Calculate the current aspect ratio by dividing the width by height
        var localAspect = localScreenResolution.x / localScreenResolution.y;

        if (GameManager.debugVerbose)
        {
            print((("Detected aspect = " + localAspect) + " from size of ") + localScreenResolution);
        }

        if (Mathf.Approximately(perfectAspect, localAspect))
        {
            if (GameManager.debugVerbose)
            {
                print("Most common aspect ratio detected and set");
            }
            SetScale(currentScale, 1);//if it is the most pupular aspect ration we don't want to change vlaues
        }
        else
        {
            if (localAspect > perfectAspect)
            {
                SetScale(currentScale, 1);
            }
            else
            {
                if (GameManager.debugVerbose)
                {
                    print("Lower ratio aspect detected!");
                }

                // The lerp factor is (1.779167 - aspect) / (1.779167 - 1.3333). At 1.6 it is about
                // 0.40, giving an x scale near 1.06. Lerp clamps the factor, so anything below
                // 1.3333 gets worseScale.
                SetScale(Mathf.Lerp(currentScale, worseScale, (perfectAspect - localAspect) * (1 / (perfectAspect - worseAspect))), 1);
            }
        }
    }


    /// <summary>
    /// Only x and y change; z is kept.
    /// </summary>
    public virtual void SetScale(float x, float y)
    {
        var localScale = transform.localScale;
        localScale.x = x;
        transform.localScale = localScale;
        localScale = transform.localScale;
        localScale.y = y;
        transform.localScale = localScale;
    }

    public virtual void MoveProportionally()
    {
        // objectForComparison must be assigned in the inspector, or this throws.
        transform.position = objectForComparison.position;
        transform.position = transform.position + objectForComparisonOffset;
    }
    public virtual void Main()
    {
    }
}
