/*
 * Moves a camera downward at a fixed speed, starting one second after each enable and stopping at
 * camMaxY. In interactive mode, dragging over a raycast hit box or using the scroll wheel moves
 * the camera within camMaxY..camResetY and pauses auto-scrolling. Auto-scrolling resumes
 * restartTime seconds after the last such input. Escape calls HandleTutorialClose on the
 * TutorialHandler of the object named CreditButton.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditsHandler : MonoBehaviour
{

    public Transform scrollCam;
    /// <summary>
    /// This is the lowest camera y. Auto-scroll stops at or below it, and drag and wheel positions
    /// are clamped between it and camResetY.
    /// </summary>
    private float camMaxY = -90;
    private float camResetY;
    private bool isScrolling;
    private float maxSpeed = 1.0f;
    private float hitBoxResetY;
    public Transform hitBox;
    public Camera rayCam;
    private float hitOffset;
    private bool offset;
    private float camOffset;
    private float touchSpeed = 2;
    private int restartTime = 3;
    /// <summary>
    /// Holds the time after which auto-scroll may resume. Each drag or wheel input sets it to now
    /// plus restartTime.
    /// </summary>
    private float lastTime;
    public float eh;
    private bool isInteractive = true;

    public virtual void Awake()
    {
        // On the Track_Credits level the scroll is passive: no input handling, double speed and a
        // limit twice as deep.
        if (Application.loadedLevelName == "Track_Credits")
        {
            isInteractive = false;
            maxSpeed *= 2;
            camMaxY = -180;
        }
        // These are captured before any scrolling, so camResetY is the upper clamp for input and
        // the target of reset.
        hitBoxResetY = hitBox.localScale.y;
        camResetY = scrollCam.position.y;
    }

    public virtual void OnEnable()
    {
        StartCoroutine_Auto(delayScroll());
    }

    public virtual void reset()
    {
        {
            var resetPosition = scrollCam.position;
            resetPosition.y = camResetY;
            scrollCam.position = resetPosition;
        }
        // camOffset is kept in step so a later drag anchors from the reset height.
        camOffset = scrollCam.position.y;
    }

    public virtual IEnumerator delayScroll()
    {
        // Every enable pauses scrolling for one second before auto-scroll starts.
        isScrolling = false;
        yield return new WaitForSeconds(1);
        isScrolling = true;
    }

    public virtual void Update()
    {
        if (isScrolling)
        {
            if (!(scrollCam.position.y <= camMaxY))
            {
                scrollDown();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ((TutorialHandler)GameObject.Find("CreditButton").GetComponent(typeof(TutorialHandler))).HandleTutorialClose();
        }
        if (isInteractive)
        {
            var scrollWheelAmount = Input.GetAxis("Mouse ScrollWheel");
            if (Input.GetMouseButton(0))
            {
                lastTime = Time.time + restartTime;
                var ray = rayCam.ScreenPointToRay(Input.mousePosition);
                var hit = default(RaycastHit);
                if (isScrolling)
                {
                    isScrolling = false;
                }

                // The ray reaches only 10 units, so the hit box must lie within that distance of
                // rayCam.
                if (Physics.Raycast(ray, out hit, 10))
                {
                    // On the first hit of a press, the hit box is stretched to y 24 so the ray
                    // keeps hitting as the pointer moves. The pointer y and camera y are stored as
                    // anchors.
                    if (!offset)
                    {
                        {
                            var enlargedScale = hitBox.localScale;
                            enlargedScale.y = 24;
                            hitBox.localScale = enlargedScale;
                        }
                        hitOffset = hit.point.y;
                        offset = true;
                        camOffset = scrollCam.position.y;
                    }

                    // Pointer motion is inverted and doubled. For example, with camOffset 0,
                    // hitOffset 2 and hit y 3, setY is 0 + (1 × -1 × 2) = -2, clamped to
                    // camMaxY..camResetY.
                    var setY = Mathf.Clamp(camOffset + ((hit.point.y - hitOffset) * -1 * touchSpeed), camMaxY, camResetY);
                    var newPosition = scrollCam.position;

                    {
                        var draggedPosition = newPosition;
                        draggedPosition.y = setY;
                        newPosition = draggedPosition;
                    }

                    {
                        var finalPosition = newPosition;
                        scrollCam.position = finalPosition;
                    }
                }
            }
            else if (scrollWheelAmount != 0)
            {
                lastTime = Time.time + restartTime;
                if (isScrolling)
                {
                    isScrolling = false;
                }
                // Each wheel frame moves the camera 5 units, whatever the wheel amount; a negative
                // amount moves it down.
                if ((scrollWheelAmount < 0))
                {
                    var fly = scrollCam.position.y - 5;
                    var setScrollTo = scrollCam.position;

                    {
                        var lowerPosition = setScrollTo;
                        lowerPosition.y = fly;
                        setScrollTo = lowerPosition;
                    }

                    {
                        var finalLowerPosition = setScrollTo;
                        scrollCam.position = finalLowerPosition;
                    }
                }
                else
                {
                    var flyo = scrollCam.position.y + 5;
                    var setScrollTo2 = scrollCam.position;

                    {
                        var upperPosition = setScrollTo2;
                        upperPosition.y = flyo;
                        setScrollTo2 = upperPosition;
                    }

                    {
                        var finalUpperPosition = setScrollTo2;
                        scrollCam.position = finalUpperPosition;
                    }
                }
                // The wheel step is applied first and then clamped, so the camera never ends a
                // frame outside camMaxY..camResetY.
                var setZ = Mathf.Clamp(scrollCam.position.y, camMaxY, camResetY);
                var newPosition2 = scrollCam.position;

                {
                    var clampedPosition = newPosition2;
                    clampedPosition.y = setZ;
                    newPosition2 = clampedPosition;
                }

                {
                    var finalClampedPosition = newPosition2;
                    scrollCam.position = finalClampedPosition;
                }
            }
            else
            {
                // With no input, the hit box gets back its original height and offset is cleared,
                // so the next press sets new anchors.
                if (offset)
                {
                    {
                        var restoredScale = hitBox.localScale;
                        restoredScale.y = hitBoxResetY;
                        hitBox.localScale = restoredScale;
                    }
                }
                if (!isScrolling)
                {
                    // lastTime starts at 0, so without earlier input this passes at once.
                    if (!(lastTime >= Time.time))
                    {
                        isScrolling = true;
                    }
                }
                offset = false;
            }
        }
    }

    public virtual void scrollDown()
    {
        // Translate uses the camera's local axes by default, moving maxSpeed units per second.
        scrollCam.Translate(Vector3.down * Time.deltaTime * maxSpeed);
    }
    public virtual void Main()
    {
    }
}
