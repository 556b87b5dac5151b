/*
 * Drives the front-end menu: it shows or hides selection pips, lobby rows and option panels, snaps
 * the camera to the end of transition clips, and runs the garage purchase and paint flow. Car
 * ownership is read from cachedCarUnlocks under keys "<display name>_unlocked", persisted through
 * CryptoManager, and shown on the pips by syncPips and on the select/buy buttons by
 * checkLockButtons. The shared isBusy flag works as an input lock: the purchase and paint handlers
 * ignore input while it is set, and lockGui, slideObject and jumpToCups set and clear it around
 * waits. A purchase starts in purchaseCar, which opens a confirm panel, and ends in
 * careerConfirmPurchase, careerCancelPurchase or garageConfirmPoor, which release the lock. Skin
 * choices are stored per car index as "P1_car_<n>_presentSkin" and applied by loading
 * "<resource>_Skin_<n>" from the packed car texture group.
 */
using UnityEngine;
using System.Collections;

public partial class MenuLogic : MonoBehaviour
{
    /// <summary>
    /// Deactivates track pips for indices 0 up to two below quickraceTrackLocked's length; with a
    /// length of 6, pips 0 to 4 are hidden and the pip matching the last entry is left as it is.
    /// </summary>
    public virtual void hideTrackPips()
    {
        for (int a = 0; a < GameManager.quickraceTrackLocked.Length - 1; a++)
        {
            trackPips[a].gameObject.active = false;
        }
    }

    /// <summary>
    /// Iterates by carResourceName's length, so carPips must have at least one entry per car
    /// resource.
    /// </summary>
    public virtual void hidePips()
    {
        for (int a = 0; a < carResourceName.Length; a++)
        {
            carPips[a].gameObject.active = false;
        }
    }

    /// <summary>
    /// Builds two pipe-separated records per car and saves them. For car 0, unlocked, with tires 2,
    /// nitro 1, accel 0 and speed 3, it appends "0,1|" to the ownership string and "0,2,1,0,3|" to
    /// the upgrade string. Both strings end with a trailing '|'.
    /// </summary>
    public virtual void WriteCarOwnershipToString()
    {
        var carOwnershipArrayToString = string.Empty;
        var upgradeResult = string.Empty;
        for (int a = 0; a < GameManager.carDisplayName.Length; a++)
        {
            carOwnershipArrayToString += a + ",";
            // Ownership comes from the in-memory cache, not from CryptoManager, so the cache must
            // hold a key for every display name before this runs.
            carOwnershipArrayToString += cachedCarUnlocks[GameManager.carDisplayName[a] + "_unlocked"] + "|";
            upgradeResult += a + ",";
            upgradeResult += CryptoManager.GetInt("car" + a + "Tires") + ",";
            upgradeResult += CryptoManager.GetInt("car" + a + "Nitro") + ",";
            upgradeResult += CryptoManager.GetInt("car" + a + "Accel") + ",";
            upgradeResult += CryptoManager.GetInt("car" + a + "Speed") + "|";
        }
        CryptoManager.SetString("carUpgradeArray", upgradeResult);
        CryptoManager.SetString("carOwnershipArray", carOwnershipArrayToString);
        if (GameManager.debugOn)
        {
            print("Saved carOwnershipArray as : " + carOwnershipArrayToString);
            print("saved carUpgradeArray as : " + upgradeResult);
        }
        // Forces a full collection after the many intermediate strings created by the repeated
        // concatenation above.
        System.GC.Collect();
    }

    /// <summary>
    /// Iterator wrapper: it only waits and syncs when started with StartCoroutine; calling it
    /// directly runs none of its body.
    /// </summary>
    public virtual IEnumerator syncPips(float delay)
    {
        yield return new WaitForSeconds(delay);
        syncPips();
    }

    /// <summary>
    /// Sets each car pip's sprite state: 0 owned and not selected, 1 owned and selected, 2 locked
    /// and not selected, 3 locked and selected. It also counts locked cars, and when none remain it
    /// reports the Collector achievement.
    /// </summary>
    public virtual void syncPips()
    {
        var numLocked = 0;
        for (int a = 0; a < carResourceName.Length; a++)
        {
            if (currentCar == a)
            {
                // object.Equals against a boxed int 1 is true only when the cached value is an int
                // equal to 1; a value of another numeric type never matches.
                if (object.Equals(cachedCarUnlocks[GameManager.carDisplayName[a] + "_unlocked"], 1))
                {
                    (carPips[a] as AutoSpriteBase).SetState(1);
                }
                else
                {
                    (carPips[a] as AutoSpriteBase).SetState(3);
                    numLocked++;
                }
            }
            else if (object.Equals(cachedCarUnlocks[GameManager.carDisplayName[a] + "_unlocked"], 1))
            {
                (carPips[a] as AutoSpriteBase).SetState(0);
            }
            else
            {
                (carPips[a] as AutoSpriteBase).SetState(2);
                numLocked++;
            }
        }
        // The stored achievement flag only stops repeat unlock calls; this method reads it but
        // never writes it.
        if ((numLocked == 0) && (P31Prefs.GetInt("achievmentUnlocked_Collector") != 1))
        {
            SocialKit.UnlockAchievement("Collector");
        }
    }

    public virtual void hideSearchingPanel()
    {
        searchingPanel.SetActiveRecursively(false);
    }

    public virtual void showSearchingPanel()
    {
        searchingPanel.SetActiveRecursively(true);
    }

    /// <summary>
    /// Seeds unlock flags only for cars that have no stored key yet, so existing progress is kept.
    /// Indices 0 to 3 start unlocked. If either purchase flag is 1, any car with a positive price
    /// is unlocked too, while cars priced 0 or -1 stay locked unless their index is below 4. For
    /// example, car 5 priced 20000 with no key and ownsCarUnlocks 1 is written 0 and then 1, while
    /// car 4 priced -1 stays 0.
    /// </summary>
    public virtual void LockCars()
    {
        var purchasedState = 0;
        if ((CryptoManager.GetInt("ownsCarUnlocks") == 1) || (CryptoManager.GetInt("ownsAllTheThings") == 1))
        {
            purchasedState = 1;
        }
        for (int a = 0; a < GameManager.carDisplayName.Length; a++)
        {
            if ((CryptoManager.HasKey(GameManager.carDisplayName[a] + "_unlocked") == false))
            {
                CryptoManager.SetInt(GameManager.carDisplayName[a] + "_unlocked", 0);
                if (a < 4)
                {
                    CryptoManager.SetInt(GameManager.carDisplayName[a] + "_unlocked", 1);
                }
                if ((purchasedState == 1) && (GameManager.carPurchasePrice[a] > 0))
                {
                    CryptoManager.SetInt(GameManager.carDisplayName[a] + "_unlocked", 1);
                }
            }
            // The global flag is checked outside the missing-key test, so it overwrites every
            // car's flag even when one is already stored.
            if (GameManager.global_UNLOCKALLCARS)
            {
                CryptoManager.SetInt(GameManager.carDisplayName[a] + "_unlocked", 1);
            }
        }
    }

    public virtual void hideOnlineFeedbackPanel()
    {
    }

    public virtual void hideOnlinePanel()
    {
    }

    public virtual void hideHostedGamePanel()
    {
        for (int a = 0; a < hostedGamePanel.Length; a++)
        {
            hostedGamePanel[a].SetActiveRecursively(false);
        }
    }

    public virtual void hideHostedGamePanel(int i)
    {
        hostedGamePanel[i].SetActiveRecursively(false);
    }

    /// <summary>
    /// Fills one lobby row; the player count is always shown out of 4. For example, players 2 and
    /// ping 85 display "2/4" and "85ms".
    /// </summary>
    public virtual void setHostedGamePanel(int panelNum, string ipString, int players, int ping)
    {
        hostedGamePanel[panelNum].SetActiveRecursively(true);
        hostedGameIP[panelNum].Text = ipString;
        hostedGamePlayerCount[panelNum].Text = (string.Empty + players) + "/4";
        hostedGamePing[panelNum].Text = (string.Empty + ping) + "ms";
    }

    /// <summary>
    /// The upgrade level is passed straight through as a toggle index. Laps map to toggle states as
    /// 1→0, 3→1, 5→2, 10→3 and 0→4; any other lap count leaves the laps toggle unchanged.
    /// </summary>
    public virtual void updateJoinPanel(int upgradeLevel, int laps, int trackNum)
    {
        mpJoinUpgradesLabel.SetToggleState(upgradeLevel);
        var lapCount = laps;
        if (lapCount == 0)
        {
            mpJoinLapsLabel.SetToggleState(4);
        }
        else if (lapCount == 1)
        {
            mpJoinLapsLabel.SetToggleState(0);
        }
        else if (lapCount == 3)
        {
            mpJoinLapsLabel.SetToggleState(1);
        }
        else if (lapCount == 5)
        {
            mpJoinLapsLabel.SetToggleState(2);
        }
        else if (lapCount == 10)
        {
            mpJoinLapsLabel.SetToggleState(3);
        }
    }

    public virtual void hideMPText()
    {
        // Loops by mpHostPlayerLabel's length, so the notch, car, paintjob and status arrays must
        // be at least as long.
        for (int a = 0; a < mpHostPlayerLabel.Length; a++)
        {
            hideMPText(a);
        }
    }

    public virtual void hideMPText(int playerNum)
    {
        mpHostPlayerNotch[playerNum].gameObject.active = false;
        mpHostPlayerLabel[playerNum].gameObject.active = false;
        mpHostCarLabel[playerNum].gameObject.active = false;
        mpHostPaintjobLabel[playerNum].gameObject.active = false;
        mpHostStatusLabel[playerNum].gameObject.active = false;
    }

    /// <summary>
    /// Turns on every label in one player row and writes its texts. A ghosted row uses white at
    /// alpha 0.5, and the same colour value is assigned to all four labels.
    /// </summary>
    public virtual void setMPText(int playerNum, string playerName, string carType, string paintType, string status, bool ghosted)
    {
        mpHostPlayerNotch[playerNum].gameObject.active = true;
        mpHostPlayerLabel[playerNum].gameObject.active = true;
        mpHostCarLabel[playerNum].gameObject.active = true;
        mpHostPaintjobLabel[playerNum].gameObject.active = true;
        mpHostStatusLabel[playerNum].gameObject.active = true;
        mpHostPlayerLabel[playerNum].Text = playerName;
        mpHostCarLabel[playerNum].Text = carType;
        mpHostPaintjobLabel[playerNum].Text = paintType;
        mpHostStatusLabel[playerNum].Text = status;
        var labelColor = Color.white;
        if (ghosted)
        {
            labelColor.a = 0.5f;
        }
        mpHostPlayerLabel[playerNum].Color = labelColor;
        mpHostCarLabel[playerNum].Color = labelColor;
        mpHostPaintjobLabel[playerNum].Color = labelColor;
        mpHostStatusLabel[playerNum].Color = labelColor;
    }

    public virtual void beep()
    {
        // Plays a one-shot clip at the camera's position at the user's sound volume; the overload
        // below does the same with a caller-chosen clip.
        AudioSource.PlayClipAtPoint(touchSound, mainCamera.transform.position, GameManager.user_settings_SoundVolume);
    }

    public virtual void beep(AudioClip clipName)
    {
        AudioSource.PlayClipAtPoint(clipName, mainCamera.transform.position, GameManager.user_settings_SoundVolume);
    }

    /// <summary>
    /// Jumps straight to the quick race track screen without playing the camera move. The track
    /// panel is brought in after 1 s, and the pips are synced and droidTrack set to 2 only after
    /// the coroutine's own 1 s wait.
    /// </summary>
    public virtual IEnumerator jumpToQRTrackSelect()
    {
        // Setting the clip's time to its length, enabling it and calling Sample poses the camera
        // at the transition's final frame at once; jumpToCups, jumpToGarage and jumpToMP use the
        // same snap.
        mainCamera.animation["Start-To-Quick"].time = mainCamera.animation["Start-To-Quick"].length;
        mainCamera.animation["Start-To-Quick"].enabled = true;
        mainCamera.animation.Sample();
        animated3DButtons.animation.Stop();
        quickRaceTrackPanel.Invoke("BringIn", 1f);
        quickRaceGUI.gameObject.active = true;
        StartCoroutine(LoadQuickRaceTrackScreen(GameManager.quickRaceTrackSelectScreens[currentQuickMap], 0));
        UpdateQuickRaceTrackLapTime();
        yield return new WaitForSeconds(1);
        syncTrackPips();
        droidTrack = 2;
    }

    /// <summary>
    /// Holds isBusy and updatingCupScreen while the cup display rebuilds. The yield on
    /// StartCoroutine waits until UpdateCupDisplay has finished before the trophy, winnings and
    /// cash are shown.
    /// </summary>
    public virtual IEnumerator jumpToCups()
    {
        isBusy = true;
        updatingCupScreen = true;
        sponsorReturn = "cup";
        mainCamera.animation["Garage-To-Cups"].time = mainCamera.animation["Garage-To-Cups"].length;
        mainCamera.animation["Garage-To-Cups"].enabled = true;
        mainCamera.animation.Sample();
        animated3DButtons.animation.Stop();
        cupSelectGUI.gameObject.active = true;
        StartCoroutine(timedActive(cupSelectGUI.gameObject, true, 0));
        StartCoroutine(timedActiveRecursively(cupSelectOverlayPanel, true, 0));
        yield return StartCoroutine(UpdateCupDisplay(0, false, true));
        // Sets the lock again after the awaited update so it holds while the trophy coroutine
        // starts, whatever the update left it as; updatingCupScreen is cleared here, but isBusy is
        // not.
        isBusy = true;
        StartCoroutine(NewCupTrophy(GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]));
        updatingCupScreen = false;
        winningsTextContainer.SetActiveRecursively(true);
        UpdateCareerCashDisplay();
        droidTrack = 9;
        // The banner update is deferred by 0.05 s rather than run in this frame.
        Invoke("UpdateBanner", 0.05f);
    }

    public virtual void jumpToGarage()
    {
        mainCamera.animation["Car-To-Garage"].time = mainCamera.animation["Car-To-Garage"].length;
        mainCamera.animation["Car-To-Garage"].enabled = true;
        mainCamera.animation.Sample();
        garagePanel.Invoke("BringIn", 0);
    }

    public virtual void jumpToMP()
    {
        animated3DButtons.animation.Stop();
        mainCamera.animation["Start-To-Multi"].time = mainCamera.animation["Start-To-Multi"].length;
        mainCamera.animation["Start-To-Multi"].enabled = true;
        mainCamera.animation.Sample();
        // The camera is already posed at the end of the clip, yet the panel is still scheduled for
        // 0.2 s before the clip's length; a 1.5 s clip brings it in after 1.3 s.
        multiplayerPanel.Invoke("BringIn", mainCamera.animation["Start-To-Multi"].length - 0.2f);
    }

    /// <summary>
    /// A state of true greys the button; false restores white. Only the tint changes, not whether
    /// the button accepts input.
    /// </summary>
    public virtual void ghostButton(UIButton but, bool state)
    {
        if (state)
        {
            but.Color = Color.grey;
        }
        else
        {
            but.Color = Color.white;
        }
    }

    /// <summary>
    /// A dir of 0 rewinds "start" and plays it forward. Any other value starts at the clip's end
    /// with speed -1, so it plays in reverse back to the first frame.
    /// </summary>
    public virtual IEnumerator animMainMenu(int dir, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (dir == 0)
        {
            animated3DButtons.animation.Rewind("start");
            animated3DButtons.animation["start"].speed = 1;
            animated3DButtons.animation.Play("start");
        }
        else
        {
            animated3DButtons.animation["start"].time = animated3DButtons.animation["start"].length;
            animated3DButtons.animation["start"].speed = -1;
            animated3DButtons.animation.Play("start");
        }
    }

    /// <summary>
    /// Locks the interface for one frame. The float overload locks it for s seconds. When lock
    /// coroutines overlap, the first to finish clears isBusy even if another is still waiting.
    /// </summary>
    public virtual IEnumerator lockGui()
    {
        isBusy = true;
        yield return null;
        isBusy = false;
    }

    public virtual IEnumerator lockGui(float s)
    {
        isBusy = true;
        yield return new WaitForSeconds(s);
        isBusy = false;
    }

    public virtual IEnumerator timedActive(GameObject obj, bool state, float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        obj.active = state;
    }

    public virtual IEnumerator timedActiveRecursively(GameObject obj, bool state, float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        obj.SetActiveRecursively(state);
    }

    /// <summary>
    /// Eases the transform toward dest each frame by the fraction deltaTime * veloc * 2 of the
    /// remaining distance. With veloc 5 and deltaTime 0.02, each frame covers 20% of the gap. The
    /// loop ends once the distance is below slideObjectTolerance. With veloc 0, the object never
    /// moves, so the loop ends only if it already starts within tolerance.
    /// </summary>
    public virtual IEnumerator slideObject(Transform @object, Vector3 dest, float veloc, bool lockInterface)
    {
        if (lockInterface)
        {
            isBusy = true;
        }
        if (GameManager.isHD)
        {
            // On HD the target is lowered by one world unit before the slide starts.
            dest = new Vector3(dest.x, dest.y - 1, dest.z);
        }
        for (; ; )
        {
            @object.position = Vector3.Lerp(@object.position, dest, Time.deltaTime * (veloc * 2));
            if (Vector3.Distance(@object.position, dest) >= slideObjectTolerance)
            {
                yield return null;
                continue;
            }
            break;
        }
        if (lockInterface)
        {
            isBusy = false;
        }
    }

    /// <summary>
    /// Writes default volumes (music 0.5, sound 1) only when no key is stored, then applies the
    /// stored values to the sliders, the soundVolume field and the camera's music source.
    /// </summary>
    public virtual void syncroniseOptions()
    {
        if (!P31Prefs.HasKey("musicVolume"))
        {
            P31Prefs.SetFloat("musicVolume", 0.5f);
            print("*** musicVolume key not found - setting default volume: " + P31Prefs.GetFloat("musicVolume"));
        }
        if (!P31Prefs.HasKey("soundVolume"))
        {
            P31Prefs.SetFloat("soundVolume", 1f);
        }
        optionsMusicSlider.defaultValue = P31Prefs.GetFloat("musicVolume");
        optionsSoundSlider.defaultValue = P31Prefs.GetFloat("soundVolume");
        soundVolume = P31Prefs.GetFloat("soundVolume");
        mainCamera.audio.volume = P31Prefs.GetFloat("musicVolume");
    }

    /// <summary>
    /// Dismisses every left and right control-scheme panel that is currently showing.
    /// </summary>
    public virtual void closeControlSchemePanel()
    {
        var a = 0;
        for (; a < optionsControlModePanelsLeft.Length; a++)
        {
            if (optionsControlModePanelsLeft[a].IsShowing)
            {
                optionsControlModePanelsLeft[a].Invoke("Dismiss", 0);
            }
        }
        a = 0;
        for (; a < optionsControlModePanelsRight.Length; a++)
        {
            if (optionsControlModePanelsRight[a].IsShowing)
            {
                optionsControlModePanelsRight[a].Invoke("Dismiss", 0);
            }
        }
    }

    /// <summary>
    /// Rebuilds the control options screen. It dismisses the open panels, wraps the scheme into 0
    /// to 3, saves scheme, flip and auto-accelerate as ints, and then brings in the one matching
    /// panel.
    /// </summary>
    public virtual void openControlSchemePanel()
    {
        print("openControlScheme activated. GameManager.user_settings_ControlScheme = " + GameManager.user_settings_ControlScheme);
        var a = 0;
        for (; a < optionsControlModePanelsLeft.Length; a++)
        {
            if (optionsControlModePanelsLeft[a].IsShowing)
            {
                optionsControlModePanelsLeft[a].Invoke("Dismiss", 0);
            }
        }
        a = 0;
        for (; a < optionsControlModePanelsRight.Length; a++)
        {
            if (optionsControlModePanelsRight[a].IsShowing)
            {
                optionsControlModePanelsRight[a].Invoke("Dismiss", 0);
            }
        }
        (optionsShakeToggle as AutoSpriteBase).SetState(PlayerPrefs.GetInt("user_settings_ShakeOn"));
        // Wrapping lets the caller step the scheme by ±1: 4 becomes 0 and -1 becomes 3. Larger
        // jumps such as 6 also land on 0, not on 2.
        if (GameManager.user_settings_ControlScheme > 3)
        {
            GameManager.user_settings_ControlScheme = 0;
        }
        if (GameManager.user_settings_ControlScheme < 0)
        {
            GameManager.user_settings_ControlScheme = 3;
        }
        P31Prefs.SetInt("controlScheme", GameManager.user_settings_ControlScheme);
        if (GameManager.user_settings_ControlFlip)
        {
            P31Prefs.SetInt("controlRight", 1);
        }
        else
        {
            P31Prefs.SetInt("controlRight", 0);
        }
        if (GameManager.user_settings_ControlAutoAccelerate)
        {
            P31Prefs.SetInt("controlAutoAccel", 1);
        }
        else
        {
            P31Prefs.SetInt("controlAutoAccel", 0);
        }
        // Schemes 0 to 2 allow flipping and optional auto-accelerate. Flip selects the right-hand
        // panel array, and the flip button state is set only when it differs.
        if (GameManager.user_settings_ControlScheme != 3)
        {
            if (!GameManager.isPC)
            {
                optionsButtonFlipControls.controlIsEnabled = true;
            }
            (optionsButtonAutoAccel as SpriteRoot).SetColor(Color.white);
            if (!GameManager.isPC)
            {
                (optionsButtonFlipControls as SpriteRoot).SetColor(Color.white);
            }
            if (GameManager.user_settings_ControlFlip)
            {
                optionsControlModePanelsRight[GameManager.user_settings_ControlScheme].Invoke("BringIn", 0);
                if (optionsButtonFlipControls.StateNum != 1)
                {
                    (optionsButtonFlipControls as AutoSpriteBase).SetState(1);
                }
            }
            else
            {
                optionsControlModePanelsLeft[GameManager.user_settings_ControlScheme].Invoke("BringIn", 0);
                if (optionsButtonFlipControls.StateNum != 0)
                {
                    (optionsButtonFlipControls as AutoSpriteBase).SetState(0);
                }
            }
            // With auto-accelerate on, the accelerator controls are disabled; otherwise they are
            // re-enabled and the auto-accelerate button shows state 0.
            if (GameManager.user_settings_ControlAutoAccelerate)
            {
                (optionsButtonAutoAccel as AutoSpriteBase).SetState(1);
                print("Disabling accelerators");
                a = 0;
                for (; a < optionsAccelerators.Length; a++)
                {
                    optionsAccelerators[a].controlIsEnabled = false;
                }
            }
            else
            {
                a = 0;
                for (; a < optionsAccelerators.Length; a++)
                {
                    optionsAccelerators[a].controlIsEnabled = true;
                }
                (optionsButtonAutoAccel as AutoSpriteBase).SetState(0);
            }
        }
        else
        {
            // Scheme 3 always uses the left panel and shows flip off and auto-accelerate on, with
            // both buttons greyed. Only the display changes; the flip and auto-accelerate settings
            // saved above are left as they are.
            optionsControlModePanelsLeft[GameManager.user_settings_ControlScheme].Invoke("BringIn", 0);
            if (optionsButtonFlipControls.StateNum != 0)
            {
                (optionsButtonFlipControls as AutoSpriteBase).SetState(0);
            }
            if (optionsButtonAutoAccel.StateNum != 1)
            {
                (optionsButtonAutoAccel as AutoSpriteBase).SetState(1);
            }
            optionsButtonFlipControls.controlIsEnabled = false;
            (optionsButtonFlipControls as SpriteRoot).SetColor(Color.grey);
            (optionsButtonAutoAccel as SpriteRoot).SetColor(Color.grey);
        }
    }

    /// <summary>
    /// Entry point of a purchase, ignored while isBusy is set. A negative price (career-only car)
    /// opens nothing and releases the lock only when not elevating. If the car is affordable, the
    /// confirm panel opens and the lock is held until confirm or cancel. Otherwise the
    /// not-enough-money sound plays and one of two shortfall panels opens, chosen by hasStore. For
    /// example, with 15000 cash and a 20000 price, the shortfall panel opens.
    /// </summary>
    public virtual void purchaseCar()
    {
        if (!isBusy)
        {
            isBusy = true;
            // The lock overlay is hidden during the prompt; careerCancelPurchase turns it back on.
            genericLock.active = false;
            beep();
            if (GameManager.carPurchasePrice[currentCar] < 0)
            {
                if (!isElevating)
                {
                    isBusy = false;
                }
            }
            else if (GameManager.careerCash >= GameManager.carPurchasePrice[currentCar])
            {
                purchaseConfirmPanel.Invoke("BringIn", 0);
            }
            else
            {
                isBusy = true;
                beep(soundNotEnoughMoney);
                if (GameManager.hasStore)
                {
                    purchaseConfirmPoor.Invoke("BringIn", 0);
                }
                else
                {
                    purcahseConfirmPoorNoStore.Invoke("BringIn", 0);
                }
            }
        }
    }

    /// <summary>
    /// lockGui(0.25f) sets isBusy and clears it after 0.25 s, which releases the lock that
    /// purchaseCar left set for the shortfall panel.
    /// </summary>
    public virtual void garageConfirmPoor()
    {
        StartCoroutine(lockGui(0.25f));
        if (GameManager.hasStore)
        {
            purchaseConfirmPoor.Invoke("Dismiss", 0);
        }
        else
        {
            purcahseConfirmPoorNoStore.Invoke("Dismiss", 0);
        }
    }

    /// <summary>
    /// Does not recheck cash; it relies on purchaseCar having opened the confirm panel only when
    /// the car was affordable.
    /// </summary>
    public virtual void careerConfirmPurchase()
    {
        beep(soundPurchasedCar);
        GameManager.careerCash -= GameManager.carPurchasePrice[currentCar];
        UpdateCareerCashDisplay();
        // The cache is updated before checkLockButtons and syncPips because both read
        // cachedCarUnlocks rather than the stored value.
        cachedCarUnlocks[GameManager.carDisplayName[currentCar] + "_unlocked"] = 1;
        CryptoManager.SetInt(GameManager.carDisplayName[currentCar] + "_unlocked", 1);
        CryptoManager.SetInt("careerCash", GameManager.careerCash);
        checkLockButtons(true);
        syncPips();
        purchaseConfirmPanel.Invoke("Dismiss", 0);
        isBusy = false;
    }

    public virtual void careerCancelPurchase()
    {
        beep();
        purchaseConfirmPanel.Invoke("Dismiss", 0);
        isBusy = false;
        genericLock.active = true;
    }

    /// <summary>
    /// Shows either the select button or the locked/buy button for currentCar. The one in use is
    /// parented under carSelectPanel and the other is moved under buttonContainer. When leaveOn is
    /// false, every element is hidden while the parenting is still updated.
    /// </summary>
    public virtual void checkLockButtons(bool leaveOn)
    {
        textUnlockInCareer.active = false;
        genericLock.active = false;
        textUnlockPrice.Text = string.Empty;
        if (object.Equals(cachedCarUnlocks[GameManager.carDisplayName[currentCar] + "_unlocked"], 0))
        {
            buttonSelectCareerCar.transform.parent = buttonContainer;
            buttonSelectCareerCar.active = false;
            buttonLockedCareerCar.transform.parent = carSelectPanel.transform;
            buttonLockedCareerCar.active = leaveOn;
            if (leaveOn && (GameManager.carPurchasePrice[currentCar] != -1))
            {
                textUnlockPrice.gameObject.active = true;
                textUnlockPrice.Text = "$" + GameManager.carPurchasePrice[currentCar];
            }
            // The price label uses one colour when the price exceeds career cash and another
            // otherwise.
            if (GameManager.carPurchasePrice[currentCar] > GameManager.careerCash)
            {
                genericLock.active = leaveOn;
                textUnlockPrice.Color = new Color(0.7764706f, 0.24313726f, 0.23137255f);
            }
            else
            {
                genericLock.active = leaveOn;
                textUnlockPrice.Color = new Color(0.62352943f, 0.8980392f, 0.62352943f);
            }
        }
        else
        {
            buttonSelectCareerCar.transform.parent = carSelectPanel.transform;
            buttonSelectCareerCar.active = leaveOn;
            buttonLockedCareerCar.transform.parent = buttonContainer;
            buttonLockedCareerCar.active = false;
            genericLock.active = false;
        }
        // For locked cars priced -1, this overrides the branch above: both buttons are parked
        // under buttonContainer and the unlock-in-career text is shown instead. The text is set
        // only for cars 4, 11, 12, 15 and 19; other indices keep whatever text the label already
        // had.
        if ((GameManager.carPurchasePrice[currentCar] == -1) && object.Equals(cachedCarUnlocks[GameManager.carDisplayName[currentCar] + "_unlocked"], 0))
        {
            textUnlockInCareer.active = leaveOn;
            if ((currentCar == 4) || (currentCar == 11) || (currentCar == 12))
            {
                (textUnlockInCareer.GetComponent(typeof(SpriteText)) as SpriteText).Text = "Unlock in Original Championship";
            }
            if (currentCar == 15)
            {
                (textUnlockInCareer.GetComponent(typeof(SpriteText)) as SpriteText).Text = "Unlock in Bonus Championship";
            }
            if (currentCar == 19)
            {
                (textUnlockInCareer.GetComponent(typeof(SpriteText)) as SpriteText).Text = "Unlock in Extended Championship";
            }
            // The lock overlay is turned on here regardless of leaveOn.
            genericLock.active = true;
            buttonSelectCareerCar.transform.parent = buttonContainer;
            buttonSelectCareerCar.active = false;
            buttonLockedCareerCar.transform.parent = buttonContainer;
            buttonLockedCareerCar.active = false;
        }
    }

    public virtual void joinMpPaintChange()
    {
        if (!isBusy)
        {
            beep();
        }
    }

    public virtual void testButton()
    {
    }

    /// <summary>
    /// Shows skin 1 on every car without changing any stored skin choice; restorePaint reapplies
    /// the stored choices.
    /// </summary>
    public virtual void resetPaint()
    {
        for (int a = 0; a < carResourceName.Length; a++)
        {
            carMaterials[a].mainTexture = (Texture)PackedManager.LoadTexture(PackedManager.bundleGroups.TextureCars, string.Empty + carResourceName[a] + "_Skin_1");
        }
    }

    public virtual void restorePaint()
    {
        for (int a = 0; a < carResourceName.Length; a++)
        {
            // A missing key reads as 0, which is written back as skin 1, so every car ends up with
            // a stored skin of 1 or more.
            if (PlayerPrefs.GetInt("P1_car_" + a + "_presentSkin") == 0)
            {
                PlayerPrefs.SetInt("P1_car_" + a + "_presentSkin", 1);
            }
            carMaterials[a].mainTexture = (Texture)PackedManager.LoadTexture(PackedManager.bundleGroups.TextureCars, string.Empty + carResourceName[a] + "_Skin_" + PlayerPrefs.GetInt("P1_car_" + a + "_presentSkin"));
        }
    }

    /// <summary>
    /// Cycles the current car's skin and plays the paint sound; it is ignored while isBusy is set.
    /// </summary>
    public virtual void changePaint()
    {
        if (!isBusy)
        {
            Debug.Log(currentCar);
            changeCarMaterial(currentCar);
            beep(soundPaint);
        }
    }

    /// <summary>
    /// Removes stored skins only for car indices 1 to 4, for both P1 and P2. Other car indices and
    /// car 0 keep their keys.
    /// </summary>
    public virtual void destroyCarMaterialPrefs()
    {
        P31Prefs.removeObjectForKey("P1_car_1_presentSkin");
        P31Prefs.removeObjectForKey("P1_car_2_presentSkin");
        P31Prefs.removeObjectForKey("P1_car_3_presentSkin");
        P31Prefs.removeObjectForKey("P1_car_4_presentSkin");
        P31Prefs.removeObjectForKey("P2_car_1_presentSkin");
        P31Prefs.removeObjectForKey("P2_car_2_presentSkin");
        P31Prefs.removeObjectForKey("P2_car_3_presentSkin");
        P31Prefs.removeObjectForKey("P2_car_4_presentSkin");
    }

    /// <summary>
    /// Advances the skin number, wrapping within 1 to carSkinCount. A missing pref counts as 1, so
    /// the first change gives skin 2; with 3 skins, skin 3 becomes 4, which exceeds the count and
    /// wraps to 1. The new number is saved after the texture is applied.
    /// </summary>
    public virtual void changeCarMaterial(int carNum)
    {
        var currentSkinNum = PlayerPrefs.GetInt("P1_car_" + carNum + "_presentSkin", 1);
        currentSkinNum++;
        if (currentSkinNum > GameManager.carSkinCount[carNum])
        {
            currentSkinNum = 1;
        }
        carMaterials[currentCar].mainTexture = (Texture)PackedManager.LoadTexture(PackedManager.bundleGroups.TextureCars, string.Empty + carResourceName[carNum] + "_Skin_" + currentSkinNum);
        PlayerPrefs.SetInt("P1_car_" + carNum + "_presentSkin", currentSkinNum);
    }

    public virtual void updateQuickCarMaterial()
    {
        // The second player's pick in two-player mode reads the P2 skin key; any other case reads
        // P1. Both fall back to skin 1.
        if (GameManager.twoPlayerMode && secondPlayerSelection)
        {
            quickCarSkin = P31Prefs.GetInt("P2_car_" + currentQuickCar + "_presentSkin", 1);
        }
        else
        {
            quickCarSkin = P31Prefs.GetInt("P1_car_" + currentQuickCar + "_presentSkin", 1);
        }
        carMaterials[currentQuickCar].mainTexture = (Texture)PackedManager.LoadTexture(PackedManager.bundleGroups.TextureCars, string.Empty + carResourceName[currentQuickCar] + "_Skin_" + quickCarSkin);
    }

    /// <summary>
    /// Plays the paint sound and passes currentQuickCar to the int overload; it is ignored while
    /// isBusy is set.
    /// </summary>
    public virtual void changeQuickCarMaterial()
    {
        if (!isBusy)
        {
            beep(soundPaint);
            changeQuickCarMaterial(currentQuickCar);
        }
    }
}
