using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TutorialHandler : MonoBehaviour
{
    private const KeyCode RemoteKeyFive = (KeyCode)574;

    public Vector2 offset = new Vector2(0, 0);
    private bool isButton;
    private MenuLogic menu;
    private Base_GameLogic_NEW GameLogic;
    public AudioClip soundToPlay;
    public bool isCareerPopUp;
    public bool multiplayerPairing;
    public bool readyToProceed;

    /// <summary>
    /// Each overlay object configures itself from its own name ("Page", "Button", "Skip", "Buy",
    /// "Store", "CreditButton"), so renaming one in the scene changes its scaling and close
    /// behaviour.
    /// </summary>
    public virtual IEnumerator Start()
    {
        if (multiplayerPairing)
            DTV.SetPointerAsMouse(-1);
        if ((bool) GameObject.Find("/MenuLogic"))
            menu = (MenuLogic) GameObject.Find("/MenuLogic").GetComponent(typeof(MenuLogic));
        else if ((bool) GameObject.Find("/GameLogic"))
            GameLogic = (Base_GameLogic_NEW) GameObject.Find("/GameLogic")
                .GetComponent(typeof(Base_GameLogic_NEW));
        if ((bool) soundToPlay && (bool) Camera.main.audio)
            Camera.main.audio.PlayOneShot(soundToPlay, GameManager.user_settings_SoundVolume);
        // Zeroing the pixel inset leaves the size to transform.localScale, which is measured as a
        // fraction of the screen.
        if (gameObject.name == "Page")
        {
            int num;
            var width = num = 0;
            var rect = guiTexture.pixelInset;
            var num2 = rect.width = num;
            guiTexture.pixelInset = rect;
            int num3;
            var height = num3 = 0;
            var source = guiTexture.pixelInset;
            var num4 = source.height = num3;
            guiTexture.pixelInset = source;
            var screenSize = new Vector2(Screen.width, Screen.height);
            if (Screen.width > 1920)
            {
                // Both branches apply the same scale. At 1280x720 a page gets x = 901/1280 ≈ 0.70
                // and y = 603.88/720 ≈ 0.84.
                var num5 = 901f / screenSize.x;
                var localScale = transform.localScale;
                var num7 = localScale.x = num5;
                transform.localScale = localScale;
                var num9 = 603.88f / screenSize.y;
                var vector4 = transform.localScale;
                var num10 = vector4.y = num9;
                transform.localScale = vector4;
            }
            else
            {
                var num11 = 901f / screenSize.x;
                var vector5 = transform.localScale;
                var num13 = vector5.x = num11;
                transform.localScale = vector5;
                var num15 = 603.88f / screenSize.y;
                var vector7 = transform.localScale;
                var num16 = vector7.y = num15;
                transform.localScale = vector7;
            }

            // Career pop-ups replace the page scale with 960/width and 640/height before the
            // small-screen reduction below is applied.
            if (isCareerPopUp)
            {
                var num17 = 960f / screenSize.x;
                var vector8 = transform.localScale;
                var num19 = vector8.x = num17;
                transform.localScale = vector8;
                var num20 = 640f / screenSize.y;
                var vector9 = transform.localScale;
                var num22 = vector9.y = num20;
                transform.localScale = vector9;
            }

            // On small screens the page is shrunk further. At a width of 800 the 0.7 factor turns
            // 901/800 ≈ 1.13 into about 0.79.
            if (screenSize.x <= 480)
                transform.localScale = transform.localScale * 0.5f;
            else if (screenSize.x <= 855) transform.localScale = transform.localScale * 0.7f;
            // Above 1920 pixels wide the scale is doubled after the fractions above have already
            // shrunk it.
            if (Screen.width > 1920)
            {
                var num24 = transform.localScale.x * 2;
                var vector11 = transform.localScale;
                var num26 = vector11.x = num24;
                transform.localScale = vector11;
                var num28 = transform.localScale.y * 2;
                var vector12 = transform.localScale;
                var num30 = vector12.y = num28;
                transform.localScale = vector12;
            }

            Offset();
        }

        if (gameObject.name == "Button")
        {
            // Buttons take their size from the texture's own pixel size rather than from fixed
            // page dimensions.
            Resize();
            if (Screen.width > 1920)
            {
                var num31 = transform.localScale.x * 2;
                var vector13 = transform.localScale;
                var num32 = vector13.x = num31;
                transform.localScale = vector13;
                var num33 = transform.localScale.y * 2;
                var vector14 = transform.localScale;
                var num34 = vector14.y = num33;
                transform.localScale = vector14;
            }

            // Offset runs after scaling, so the offset is added to whatever position the object
            // already has.
            Offset();
            isButton = true;
        }

        if (gameObject.name == "Skip" || gameObject.name == "Buy" || gameObject.name == "Store") isButton = true;

        if (gameObject.name == "CreditButton") isButton = true;
        // Closing is blocked for half a second so the tap or click that opened the overlay cannot
        // close it straight away. Only the career branch of Update checks this flag.
        yield return new WaitForSeconds(0.5f);
        readyToProceed = true;
    }

    public virtual void Resize()
    {
        int num;
        var width = num = 0;
        var rect = guiTexture.pixelInset;
        var num2 = rect.width = num;
        guiTexture.pixelInset = rect;
        var height = 0;
        var source = guiTexture.pixelInset;
        var num3 = source.height = height;
        guiTexture.pixelInset = source;
        var vector = new Vector2(Screen.width, Screen.height);
        var vector2 = new Vector2(guiTexture.texture.width, guiTexture.texture.height);
        var num4 = 1f;
        // Below a width of 960 the button shrinks in proportion. A 128-pixel texture on an
        // 800-pixel screen gets 128/800 × 800/960 ≈ 0.133.
        if (vector.x < 960f) num4 = vector.x / 960f;
        var num5 = vector2.x / vector.x * num4;
        var localScale = transform.localScale;
        var num7 = localScale.x = num5;
        transform.localScale = localScale;
        var num8 = vector2.y / vector.y * num4;
        var vector3 = transform.localScale;
        var num10 = vector3.y = num8;
        transform.localScale = vector3;
    }

    /// <summary>
    /// This places the object so its right edge touches the right side of the screen, since its
    /// left edge ends up at 1 − scale.
    /// </summary>
    public virtual void Justify()
    {
        var num = 1f - transform.localScale.x / 2;
        var position = transform.position;
        var num2 = position.x = num;
        transform.position = position;
    }

    public virtual void Offset()
    {
        var num = transform.position.x + offset.x;
        var position = transform.position;
        position.x = num;
        transform.position = position;
        var num2 = transform.position.y + offset.y;
        var vector = transform.position;
        var num3 = vector.y = num2;
        transform.position = vector;
        // A career page has its local y forced to 0.25, which overrides the y offset added just
        // above.
        if (isCareerPopUp && gameObject.name == "Page")
        {
            var num4 = 0.25f;
            var localPosition = transform.localPosition;
            var num5 = localPosition.y = num4;
            transform.localPosition = localPosition;
        }
    }

    public virtual void Update()
    {
        if (isCareerPopUp)
        {
            // Career pop-ups close only on mouse release over a button, and never from the page
            // itself.
            if (readyToProceed && gameObject.name != "Page" && isButton && Input.GetMouseButtonUp(0) &&
                guiTexture.HitTest(Input.mousePosition))
                HandleTutorialClose();
        }
        else if (multiplayerPairing)
        {
            // The first press of a controller's key only selects that controller type. A second
            // press of the same key completes pairing. Pressing the other key switches the
            // selection.
            if (Input.GetKeyUp(KeyCode.JoystickButton16) || Input.GetKeyUp("4"))
            {
                menu.beep();
                if (GameManager.secondPlayerAndroid)
                {
                    HandleTutorialClose();
                    DTV.Leon.CompletePairingMultiMMR();
                    DTV.SetPointerAsMouse(0);
                }
                else
                {
                    GameManager.secondPlayerAndroid = true;
                    GameManager.secondPlayerMMRC = false;
                }
            }
            else if (Input.GetKeyUp(RemoteKeyFive) || Input.GetKeyUp("5"))
            {
                menu.beep();
                if (GameManager.secondPlayerMMRC)
                {
                    HandleTutorialClose();
                    DTV.Leon.CompletePairingMultiMMR();
                    DTV.SetPointerAsMouse(0);
                    // Gyro sampling is sped up only when this controller type is paired.
                    Input.gyro.updateInterval = 0.0074626864f;
                }
                else
                {
                    GameManager.secondPlayerAndroid = false;
                    GameManager.secondPlayerMMRC = true;
                }
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                StartCoroutine(leaveMultiplayerPairing());
            }
        }
        else if (isButton)
        {
            // The hover tint is updated every frame, and a button closes on mouse down, not on
            // release.
            var flag = guiTexture.HitTest(Input.mousePosition, Camera.main);
            if (flag)
                guiTexture.color = new Color(0.7f, 0.7f, 1f, 1f);
            else
                guiTexture.color = Color.grey;
            if (gameObject.name != "Page" && Input.GetMouseButtonDown(0))
                if (flag)
                    HandleTutorialClose();
        }
        else if (Input.GetKeyUp(KeyCode.Escape) || Input.touchCount > 0)
        {
            HandleTutorialClose();
        }
    }

    public virtual IEnumerator leaveMultiplayerPairing()
    {
        // The busy flag is cleared before waiting a frame, so leaveQuickRace runs with the menu
        // unlocked.
        MenuLogic.isBusy = false;
        yield return new WaitForSeconds(0.01f);
        menu.leaveQuickRace();
        Destroy(transform.parent.gameObject);
        menu.StartCoroutine(menu.killTutorial());
    }

    public virtual void HandleTutorialClose()
    {
        print(gameObject.name);
        if (!isCareerPopUp)
        {
            if (gameObject.name == "CreditButton")
            {
                print("HIT ME!");
                Camera.main.gameObject.SendMessage("endCredits", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Outside the menu scene there is no MenuLogic, so the game is unpaused instead.
                Destroy(transform.parent.gameObject);
                if (menu)
                {
                    menu.StartCoroutine(menu.killTutorial());
                }
                else
                {
                    GlobalEventController.PauseGame(false);
                    Destroy(transform.parent.gameObject);
                }
            }
        }
        else if (isCareerPopUp && gameObject.name == "Skip")
        {
            MenuLogic.isBusy = false;
            if (!menu.isCupPopUp)
                menu.GotoCupSelect();
            else
            {
                menu.isCupPopUp = false;
                menu.showCupChoices();
            }
            menu.StartCoroutine(menu.killTutorial());
            // Career buttons sit two levels below the pop-up root, so the grandparent is
            // destroyed, while tutorial pages destroy only their parent.
            Destroy(transform.parent.parent.gameObject);
            menu.winningsTextContainer.SetActiveRecursively(true);
        }
        else if (isCareerPopUp && gameObject.name == "Buy")
        {
            MenuLogic.isBusy = false;
            menu.purchaseFromAd();
            menu.StartCoroutine(menu.killTutorial());
            // Buy hides the winnings text and leaves the menu unlocked, whereas Store keeps isBusy
            // set and sets cup select as the place to return to.
            menu.droidTrack = 10;
            Destroy(transform.parent.parent.gameObject);
            menu.winningsTextContainer.SetActiveRecursively(false);
        }
        else if (isCareerPopUp && gameObject.name == "Store")
        {
            menu.storeFromAd();
            menu.StartCoroutine(menu.killTutorial());
            menu.sponsorReturn = "cupselect";
            menu.droidTrack = 8;
            MenuLogic.isBusy = true;
            Destroy(transform.parent.parent.gameObject);
            menu.winningsTextContainer.SetActiveRecursively(true);
        }
    }
}
