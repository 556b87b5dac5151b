/*
 * Shows one element of a tutorial or popup built from GUITextures and closes it on player input.
 * Start sizes and places the element by its GameObject name and the screen size, then sets
 * readyToProceed after half a second. Update polls mouse, touch and keys each frame and sends
 * closing through HandleTutorialClose, which destroys the popup and tells MenuLogic to kill the
 * tutorial, or runs the career Skip, Buy or Store action. Pairing mode uses two presses of a key
 * instead, and it writes the static GameManager pairing flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TutorialHandler : MonoBehaviour
{
    /// <summary>
    /// Raw KeyCode value, polled alongside the "5" key to pick the second pairing option.
    /// </summary>
    private const KeyCode RemoteKeyFive = (KeyCode)574;

    /// <summary>
    /// Added to the position once in Offset, after scaling, in the 0..1 screen coordinates
    /// GUITexture positions use.
    /// </summary>
    public Vector2 offset = new Vector2(0, 0);
    /// <summary>
    /// Set in Start for Button, Skip, Buy, Store and CreditButton; it makes Update do hover and
    /// click handling instead of closing on Escape or touch.
    /// </summary>
    private bool isButton;
    /// <summary>
    /// Found in Start; stays null without a root /MenuLogic, and HandleTutorialClose then unpauses
    /// the game instead.
    /// </summary>
    private MenuLogic menu;
    private Base_GameLogic_NEW GameLogic;
    public AudioClip soundToPlay;
    public bool isCareerPopUp;
    public bool multiplayerPairing;
    /// <summary>
    /// Becomes true 0.5 seconds after Start; until then career popup clicks are ignored.
    /// </summary>
    public bool readyToProceed;

    public virtual IEnumerator Start()
    {
        if (multiplayerPairing)
            DTV.SetPointerAsMouse(-1);
        // A leading slash makes Find match only root objects; the bool cast is false when nothing
        // is found.
        if ((bool) GameObject.Find("/MenuLogic"))
            menu = (MenuLogic) GameObject.Find("/MenuLogic").GetComponent(typeof(MenuLogic));
        else if ((bool) GameObject.Find("/GameLogic"))
            GameLogic = (Base_GameLogic_NEW) GameObject.Find("/GameLogic")
                .GetComponent(typeof(Base_GameLogic_NEW));
        if ((bool) soundToPlay && (bool) Camera.main.audio)
            Camera.main.audio.PlayOneShot(soundToPlay, GameManager.user_settings_SoundVolume);
        if (gameObject.name == "Page")
        {
            // With the pixel inset zeroed, the texture's size comes only from localScale, as a
            // fraction of the screen. At 1280x720, 901/1280 = 0.704 and 603.88/720 = 0.839 give a
            // page about 901 by 604 pixels.
            var rect = guiTexture.pixelInset;
            rect.width = 0;
            guiTexture.pixelInset = rect;
            var inset = guiTexture.pixelInset;
            inset.height = 0;
            guiTexture.pixelInset = inset;
            var screenSize = new Vector2(Screen.width, Screen.height);
            if (Screen.width > 1920)
            {
                var scaleX = 901f / screenSize.x;
                var localScale = transform.localScale;
                localScale.x = scaleX;
                transform.localScale = localScale;
                var scaleY = 603.88f / screenSize.y;
                var scaleForY = transform.localScale;
                scaleForY.y = scaleY;
                transform.localScale = scaleForY;
            }
            else
            {
                var scaleX = 901f / screenSize.x;
                var localScale = transform.localScale;
                localScale.x = scaleX;
                transform.localScale = localScale;
                var scaleY = 603.88f / screenSize.y;
                var scaleForY = transform.localScale;
                scaleForY.y = scaleY;
                transform.localScale = scaleForY;
            }

            // Career popups replace that size with 960 by 640 pixels.
            if (isCareerPopUp)
            {
                var scaleX = 960f / screenSize.x;
                var localScale = transform.localScale;
                localScale.x = scaleX;
                transform.localScale = localScale;
                var scaleY = 640f / screenSize.y;
                var scaleForY = transform.localScale;
                scaleForY.y = scaleY;
                transform.localScale = scaleForY;
            }

            // Narrow screens shrink both axes: at 800 wide the page becomes about 631 pixels wide,
            // and at 480 or less half size.
            if (screenSize.x <= 480)
                transform.localScale = transform.localScale * 0.5f;
            else if (screenSize.x <= 855) transform.localScale = transform.localScale * 0.7f;
            // Above 1920 wide the size doubles. At 2560 wide, 901/2560 × 2 gives 1802 pixels.
            if (Screen.width > 1920)
            {
                var doubledX = transform.localScale.x * 2;
                var localScale = transform.localScale;
                localScale.x = doubledX;
                transform.localScale = localScale;
                var doubledY = transform.localScale.y * 2;
                var scaleForY = transform.localScale;
                scaleForY.y = doubledY;
                transform.localScale = scaleForY;
            }

            // Runs after all scaling, so offset is added to the final position.
            Offset();
        }

        if (gameObject.name == "Button")
        {
            // Sizes the button from its own texture rather than from fixed page sizes.
            Resize();
            if (Screen.width > 1920)
            {
                var doubledX = transform.localScale.x * 2;
                var localScale = transform.localScale;
                localScale.x = doubledX;
                transform.localScale = localScale;
                var doubledY = transform.localScale.y * 2;
                var scaleForY = transform.localScale;
                scaleForY.y = doubledY;
                transform.localScale = scaleForY;
            }

            Offset();
            isButton = true;
        }

        // These stay at their editor size and position but still get the click handling in Update.
        if (gameObject.name == "Skip" || gameObject.name == "Buy" || gameObject.name == "Store") isButton = true;

        if (gameObject.name == "CreditButton") isButton = true;
        yield return new WaitForSeconds(0.5f);
        readyToProceed = true;
    }

    /// <summary>
    /// Sets the scale so the texture shows at its pixel size, shrunk by screen width below 960.
    /// Texture 240x80 on 800x480: shrink 0.833, scale x = 240/800 × 0.833 = 0.25 (200 px), scale y
    /// = 80/480 × 0.833 = 0.139 (about 67 px). Both axes use the width-based factor.
    /// </summary>
    public virtual void Resize()
    {
        var rect = guiTexture.pixelInset;
        rect.width = 0;
        guiTexture.pixelInset = rect;
        var inset = guiTexture.pixelInset;
        inset.height = 0;
        guiTexture.pixelInset = inset;
        var screenSize = new Vector2(Screen.width, Screen.height);
        var textureSize = new Vector2(guiTexture.texture.width, guiTexture.texture.height);
        var shrinkFactor = 1f;
        if (screenSize.x < 960f) shrinkFactor = screenSize.x / 960f;
        var scaleX = textureSize.x / screenSize.x * shrinkFactor;
        var localScale = transform.localScale;
        localScale.x = scaleX;
        transform.localScale = localScale;
        var scaleY = textureSize.y / screenSize.y * shrinkFactor;
        var scaleForY = transform.localScale;
        scaleForY.y = scaleY;
        transform.localScale = scaleForY;
    }

    public virtual void Justify()
    {
        // For a texture centred on its position, x = 1 − width/2 puts its right edge on the screen
        // edge: scale 0.3 gives x 0.85, spanning 0.7 to 1.0.
        var centerX = 1f - transform.localScale.x / 2;
        var position = transform.position;
        position.x = centerX;
        transform.position = position;
    }

    public virtual void Offset()
    {
        var offsetX = transform.position.x + offset.x;
        var position = transform.position;
        position.x = offsetX;
        transform.position = position;
        var offsetY = transform.position.y + offset.y;
        var positionForY = transform.position;
        positionForY.y = offsetY;
        transform.position = positionForY;
        // A career page then gets a fixed local height of 0.25, which replaces the y offset just
        // applied.
        if (isCareerPopUp && gameObject.name == "Page")
        {
            var localPosition = transform.localPosition;
            localPosition.y = 0.25f;
            transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Branches are checked in order: career popup, pairing, button, then any other element.
    /// </summary>
    public virtual void Update()
    {
        if (isCareerPopUp)
        {
            // Only career buttons close, on mouse release over the texture, and only once
            // readyToProceed is set.
            if (readyToProceed && gameObject.name != "Page" && isButton && Input.GetMouseButtonUp(0) &&
                guiTexture.HitTest(Input.mousePosition))
                HandleTutorialClose();
        }
        else if (multiplayerPairing)
        {
            // Two-step choice: the first press of "4" selects the Android option and clears the
            // other one, and a second press confirms it. Pressing "5" in between switches the
            // selection instead.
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
                    // Changed only when the "5" option is confirmed.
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
            // Hovered buttons get a light blue tint, others grey, each frame.
            var isHovered = guiTexture.HitTest(Input.mousePosition, Camera.main);
            if (isHovered)
                guiTexture.color = new Color(0.7f, 0.7f, 1f, 1f);
            else
                guiTexture.color = Color.grey;
            // Plain buttons close on mouse press, not release, and do not wait for readyToProceed.
            if (gameObject.name != "Page" && Input.GetMouseButtonDown(0))
                if (isHovered)
                    HandleTutorialClose();
        }
        else if (Input.GetKeyUp(KeyCode.Escape) || Input.touchCount > 0)
        {
            HandleTutorialClose();
        }
    }

    public virtual IEnumerator leaveMultiplayerPairing()
    {
        // isBusy is cleared before the short wait; the quick race is left and the popup destroyed
        // after it.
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
            // The credit button leaves the popup in place and only asks the main camera to end
            // credits; DontRequireReceiver avoids an error when no receiver exists.
            if (gameObject.name == "CreditButton")
            {
                print("HIT ME!");
                Camera.main.gameObject.SendMessage("endCredits", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Destroy(transform.parent.gameObject);
                // With a MenuLogic present, the menu kills the tutorial; otherwise this is an
                // in-game tutorial and the game is unpaused.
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
            Destroy(transform.parent.parent.gameObject);
            menu.winningsTextContainer.SetActiveRecursively(true);
        }
        else if (isCareerPopUp && gameObject.name == "Buy")
        {
            MenuLogic.isBusy = false;
            menu.purchaseFromAd();
            menu.StartCoroutine(menu.killTutorial());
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
