/*
 * Drives the main-menu screens of a Unity scene: entering and leaving career, options and
 * multiplayer, cycling quick-race car skins, and the multiplayer login, online and feedback
 * panels. Each screen change plays a named camera clip forward to enter and backward to leave, by
 * setting the clip time to its length and speed to -1. Panels are brought in or dismissed on
 * timers tied to that clip's length. Most handlers return early while isBusy is set, and many
 * start lockGui for the transition time. Two polling coroutines are started and stopped by name,
 * and skin choices persist in P31Prefs per player and car.
 */
using System;
using UnityEngine;
using System.Collections;

public partial class MenuLogic : MonoBehaviour {

    /// <summary>
    /// Advances the skin of carNum by one and wraps past the last skin back to 1. The choice is
    /// kept under the P2 key only while two-player mode is on and the second player is choosing,
    /// and under the P1 key otherwise. Unlike the reverse version, it has no isBusy guard and plays
    /// no sound.
    /// </summary>
    public virtual void changeQuickCarMaterial(int carNum) {
        int skinIndex;
        if ( GameManager.twoPlayerMode && secondPlayerSelection ) {
            skinIndex = P31Prefs.GetInt( "P2_car_" + carNum + "_presentSkin", 1 );
        }
        else {
            skinIndex = P31Prefs.GetInt( "P1_car_" + carNum + "_presentSkin", 1 );
        }
        
        // With carSkinCount[carNum] = 3 and a stored skin of 3, skinIndex becomes 4 and wraps to
        // 1. A car with no stored value reads 1 and moves to 2.
        skinIndex++;
        if ( skinIndex > GameManager.carSkinCount[ carNum ]) 
            skinIndex = 1;
        // The texture is applied to the material slot of currentQuickCar, while the prefs key and
        // the resource name come from carNum. The asset name is the car's resource name plus
        // "_Skin_" plus the 1-based index.
        carMaterials[ currentQuickCar ].mainTexture = (Texture)PackedManager.LoadTexture( PackedManager.bundleGroups.TextureCars, "" + carResourceName[carNum] + "_Skin_" + skinIndex );
         
        if ( GameManager.twoPlayerMode && secondPlayerSelection ) {
            P31Prefs.SetInt( "P2_car_" + carNum + "_presentSkin", skinIndex );   
        }
        else {
            P31Prefs.SetInt( "P1_car_" + carNum + "_presentSkin", skinIndex );   
        }

		// The multiplayer logic gets a 0-based skin index, while prefs and quickCarSkin keep the
		// 1-based value.
		multiplayerGUILogic.SetLocalCarSkin( (skinIndex-1) );
        quickCarSkin = skinIndex;
        
        // If player B lands on the same car and skin that player A holds, step once more so the
        // two players never show identical cars; a car with a single skin has no other to move to.
        if( GameManager.carSkinCount[ carNum ] > 1 && GameManager.twoPlayerMode && secondPlayerSelection && (carNum == P31Prefs.GetInt("P1_carType")) && (skinIndex == P31Prefs.GetInt ("P1_car_" + currentQuickCar + "_presentSkin", 1) ) ){
            // The recursive call passes currentQuickCar and repeats the read, advance, store cycle
            // from the value just saved.
            changeQuickCarMaterial( currentQuickCar );   
        }
    }

    /// <summary>
    /// Mirror of changeQuickCarMaterial that steps backward, and here ignores input while busy and
    /// plays the paint sound first.
    /// </summary>
    public virtual void changeQuickCarMaterialReverse(int carNum) {
        if (isBusy)
            return;

        beep(soundPaint);

        int skinIndex;
        if ( GameManager.twoPlayerMode && secondPlayerSelection ) {
            skinIndex = P31Prefs.GetInt( "P2_car_" + carNum + "_presentSkin", 1 );
        }
        else {
            skinIndex = P31Prefs.GetInt( "P1_car_" + carNum + "_presentSkin", 1 );
        }

        skinIndex--;
        // Stepping back from skin 1 gives 0, which wraps to the last skin. With 3 skins, 1 becomes
        // 3.
        if ( skinIndex < 1) 
            skinIndex = GameManager.carSkinCount[ carNum ];
        
        carMaterials[ currentQuickCar ].mainTexture = (Texture)PackedManager.LoadTexture( PackedManager.bundleGroups.TextureCars, "" + carResourceName[carNum] + "_Skin_" + skinIndex );

        if ( GameManager.twoPlayerMode && secondPlayerSelection ) {
            P31Prefs.SetInt( "P2_car_" + carNum + "_presentSkin", skinIndex );   
        }
        else {
            P31Prefs.SetInt( "P1_car_" + carNum + "_presentSkin", skinIndex );   
        }
        
		multiplayerGUILogic.SetLocalCarSkin( (skinIndex-1) );
        quickCarSkin = skinIndex;
        
        // Same duplicate check as the forward version, but it keeps stepping backward so the
        // direction the player chose is kept.
        if( GameManager.carSkinCount[ carNum ] > 1 && GameManager.twoPlayerMode && secondPlayerSelection && (carNum == P31Prefs.GetInt("P1_carType")) && (skinIndex == P31Prefs.GetInt ("P1_car_" + currentQuickCar + "_presentSkin", 1) ) ){
            changeQuickCarMaterialReverse( currentQuickCar );   
        }
    }

    /// <summary>
    /// Ready state: hides paint, ready and car buttons and shows only edit. setJoinEdit sets
    /// exactly the opposite four states, so the two toggle the join panel between editing and
    /// ready.
    /// </summary>
    public virtual void setJoinReady() {
        if (isBusy) return;
        
        beep();

        mpJoinPaintButton.gameObject.active = false;
        mpJoinReadyButton.gameObject.active = false;
        mpJoinEditButton.gameObject.active = true;
        mpJoinCarButton.gameObject.active = false;
    }

    public virtual void setJoinEdit() {
        if (isBusy) return;
        beep();
        
        mpJoinPaintButton.gameObject.active = true;
        mpJoinReadyButton.gameObject.active = true;
        mpJoinEditButton.gameObject.active = false;
        mpJoinCarButton.gameObject.active = true;
    }

	/// <summary>
	/// Returns from career to the main menu by playing Start-To-Car backward and locking the GUI
	/// for the clip's length.
	/// </summary>
	public virtual void leaveCareer() {
        if (isBusy) return;
        beep();
        droidTrack = 0;
        StartCoroutine( lockGui(  mainCamera.animation["Start-To-Car"].length ) );

        // The visibility of the unlock text and lock is recorded before both are hidden, so the
        // non-tutorial branch of openCareerPanels can restore them on the next visit.
        if (textUnlockInCareer.active)
            unlockText = true;
        else 
            unlockText = false;

        if (genericLock.active)
            leaveLocked = true;
        else 
            leaveLocked = false;

        genericLock.active = false;
        textUnlockInCareer.active = false;
        // The main-menu animation starts 0.6 seconds before the reversed clip ends.
        StartCoroutine(animMainMenu(0, mainCamera.animation["Start-To-Car"].length-0.6f));
        StartCoroutine(timedActiveRecursively(careerTextContainer,false, 0));
        StartCoroutine(timedActiveRecursively(cashTextContainer,false, 0));
        carPerformancePanel.Invoke("Dismiss", 0.0f);
        carSelectPanel.Invoke("Dismiss", 0.0f);
		// Resource cleanup is scheduled 0.15 seconds after the camera clip would finish.
		ResourceCleanup(mainCamera.animation["Start-To-Car"].length + 0.15f);
        mainCamera.animation["Start-To-Car"].time = mainCamera.animation["Start-To-Car"].length;
        mainCamera.animation["Start-To-Car"].speed = -1f;
        mainCamera.animation.Play("Start-To-Car");

    }

    /// <summary>
    /// While busy, only doubleMove is set and the stats panel refreshes at once. Otherwise the
    /// elevator moves with argument 1, and upgrade levels reload before the stats refresh 0.4
    /// seconds later.
    /// </summary>
    public virtual void escalateDown() {
        if(isBusy){
            doubleMove = true;
            StartCoroutine(UpdateStatsDisplayForCar(currentCar, 0));
        }
        else{
            beep(soundElevator);
            StartCoroutine(moveElevator(1) );
            GetUpgradeLevelsForCar(currentCar);
            StartCoroutine(UpdateStatsDisplayForCar(currentCar, 0.4f));    
        }
    }

    /// <summary>
    /// Same as escalateDown but moves the elevator with argument 0.
    /// </summary>
    public virtual void escalateUp() {
        if(isBusy){
            doubleMove = true;
            StartCoroutine(UpdateStatsDisplayForCar(currentCar, 0));
        }
        else{
            beep(soundElevator);
            StartCoroutine(moveElevator(0) );
            GetUpgradeLevelsForCar(currentCar);
            StartCoroutine(UpdateStatsDisplayForCar(currentCar, 0.4f));  
        }
    }

    /// <summary>
    /// Input in the first second after the level loads is ignored, as is input while busy.
    /// </summary>
    public virtual void gotoCareer() {
        if(Time.timeSinceLevelLoad < 1.0f)
            return;

        if (isBusy)
            return;
        
        // Career is single-player, so two-player mode is cleared before the panels open.
        GameManager.twoPlayerMode = false;
		UpdateCareerCashDisplay();
        beep();
        droidTrack = 7;
        
        StartCoroutine(animMainMenu(1, 0));

        // A tutorialCareer value of 0 (also the default when unset) selects the tutorial branch of
        // openCareerPanels.
        if (P31Prefs.GetInt("tutorialCareer", 0) == 0)
            StartCoroutine(openCareerPanels(true));
        else
            StartCoroutine(openCareerPanels(false));
    }

    public virtual void waitForText() {
        priceText.active = true;
    }

    /// <summary>
    /// Opens the career panels either through the tutorial or directly, timed against the
    /// Start-To-Car camera clip.
    /// </summary>
    public virtual IEnumerator openCareerPanels(bool requireTute) {
     
        if (requireTute) {
            // The tutorial branch sets isBusy itself and waits for the full camera clip before it
            // loads the tutorial_Career prefab from Resources.
            isBusy = true;
            mainCamera.animation.Rewind("Start-To-Car");
            mainCamera.animation["Start-To-Car"].speed = 1f;
            mainCamera.animation.Play("Start-To-Car");
            yield return new WaitForSeconds(mainCamera.animation["Start-To-Car"].length);
			Instantiate(Resources.Load("tutorial_Career", typeof(Transform)));
            while(isBusy) yield return null;
            StartCoroutine(timedActiveRecursively(careerTextContainer,true,0));
            StartCoroutine(timedActiveRecursively(cashTextContainer,true,0));
            carPerformancePanel.Invoke("BringIn", 0.0f);
            carSelectPanel.Invoke("BringIn", 0.0f);
			GetUpgradeLevelsForCar( currentCar );
			StartCoroutine( UpdateStatsDisplayForCar( currentCar, 0.0f));
			// Marks the tutorial as seen, so later visits take the else branch.
			P31Prefs.SetInt("tutorialCareer", 1);
            syncPips();
        }
        else {
            StartCoroutine(lockGui(mainCamera.animation["Start-To-Car"].length));
            // Panels, text containers and the stats display are timed to arrive 0.2 seconds before
            // the camera clip ends, and the pips sync 0.19 seconds before it ends.
            carPerformancePanel.Invoke("BringIn", mainCamera.animation["Start-To-Car"].length-0.2f);
            carSelectPanel.Invoke("BringIn", mainCamera.animation["Start-To-Car"].length-0.2f);
			GetUpgradeLevelsForCar( currentCar );
            StartCoroutine(timedActiveRecursively(careerTextContainer,true,mainCamera.animation["Start-To-Car"].length-0.2f));
            StartCoroutine(timedActiveRecursively(cashTextContainer,true,mainCamera.animation["Start-To-Car"].length-0.2f));
            StartCoroutine( UpdateStatsDisplayForCar( currentCar, mainCamera.animation["Start-To-Car"].length - 0.199999f));
            GetUpgradeLevelsForCar( currentCar );
            StartCoroutine( UpdateStatsDisplayForCar( currentCar, 0.4f));
            mainCamera.animation.Rewind("Start-To-Car");
            mainCamera.animation["Start-To-Car"].speed = 1f;
            mainCamera.animation.Play("Start-To-Car");
            StartCoroutine(syncPips(mainCamera.animation["Start-To-Car"].length-0.19f));
            
            // After two seconds, restores what leaveCareer recorded. unlockText turns on both the
            // text and the lock, and leaveLocked turns on the lock alone.
            yield return new WaitForSeconds(2.0f);
            if(unlockText){
                textUnlockInCareer.active = true;
                genericLock.active = true;
            }
            if(leaveLocked){
                genericLock.active = true;
            }
        }
    }

    /// <summary>
    /// Switches the options page to audio: hides credits, slides the selection marker to position 0
    /// and closes the control scheme panel.
    /// </summary>
    public virtual void gotoAudioOptions() {
        if (isBusy)
            return;
        
        creditContainer.SetActiveRecursively(false);
        
        beep();
        StartCoroutine(slideObject(optionsSelectionObject,optionsSelectionObjectPos[0],optionsSelectionSlideSpeed,true));
        closeControlSchemePanel();
        optionsAudioPanel.Invoke("BringIn", 0.2f);

        // The toggle is refreshed 0.3 seconds later, after the audio panel's 0.2 second bring-in
        // has started.
        Invoke("UpdateButtonState", 0.3f);
        optionsControlsPanel.Invoke("Dismiss", 0.0f);
    }

    public virtual  void UpdateButtonState() {

        // Reads the setting from PlayerPrefs, not P31Prefs.
        optionsAudioToggle.SetToggleState(PlayerPrefs.GetInt("user_settings_AudioOn"));

    }

    /// <summary>
    /// Stores the music slider value, applies it to the camera's audio source, and keeps the audio
    /// toggle in step.
    /// </summary>
    public virtual void changeMusicVolume() {
        if(isBusy){
            return;
        }
        print("Music volume has changed to " + optionsMusicSlider.Value);
        P31Prefs.SetFloat("musicVolume", optionsMusicSlider.Value);
        print ("Music volume stored as " + P31Prefs.GetFloat("musicVolume"));
        mainCamera.audio.volume = optionsMusicSlider.Value;
        // A slider value of exactly 0 passes 1 to SetAudio and to the toggle. Any other value
        // passes 0 to both.
        if(optionsMusicSlider.Value == 0){
            GameManager.SetAudio(1);
            optionsAudioToggle.SetToggleState(1);
        }
        else{
            GameManager.SetAudio(0);
            optionsAudioToggle.SetToggleState(0);
        }
    }

    /// <summary>
    /// Stores the sound slider value and copies it into the local field and GameManager. It has no
    /// isBusy guard.
    /// </summary>
    public virtual   void changeSoundVolume() {
        print("Sound volume has changed to " + optionsSoundSlider.Value);
        P31Prefs.SetFloat("soundVolume", optionsSoundSlider.Value);
        print ("Sound volume stored as " + P31Prefs.GetFloat("soundVolume"));
        soundVolume = optionsSoundSlider.Value;
        GameManager.user_settings_SoundVolume = optionsSoundSlider.Value;
        // The message goes to Audio_Ambience and all its children. DontRequireReceiver keeps Unity
        // from logging an error when none of them has changeVolume.
        GameObject.Find("Audio_Ambience").BroadcastMessage("changeVolume", SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Switches the options page to controls and slides the marker to position 1. The scheme panel
    /// opens on the same 0.2 second delay as the controls panel.
    /// </summary>
    public virtual void gotoControlOptions() {
        if (isBusy)
            return;

        creditContainer.SetActiveRecursively(false);
        beep();
        optionsAudioPanel.Invoke("Dismiss", 0.0f);
        optionsControlsPanel.Invoke("BringIn", 0.2f);
        Invoke("openControlSchemePanel", 0.2f);
        StartCoroutine(slideObject(optionsSelectionObject,optionsSelectionObjectPos[1],optionsSelectionSlideSpeed,true));
    }

    public virtual void controlsRightArrow() {
        if (isBusy)
            return;

        beep();
        // The new scheme number is shown by reopening the scheme panel. The same holds for the
        // left arrow and both toggles below.
        GameManager.user_settings_ControlScheme += 1;

        openControlSchemePanel();

    }

    public virtual void controlsLeftArrow() {
        if (isBusy)
            return;

        beep();
        GameManager.user_settings_ControlScheme -= 1;

        openControlSchemePanel();

    }

    public virtual void controlToggleFlip() {
        if (isBusy)
            return;

        beep();
        GameManager.user_settings_ControlFlip = !GameManager.user_settings_ControlFlip;

        openControlSchemePanel();


    }

    public virtual void controlToggleAccel() {
        if (isBusy)
            return;

        beep();
        GameManager.user_settings_ControlAutoAccelerate = !GameManager.user_settings_ControlAutoAccelerate;

        openControlSchemePanel();


    }

    /// <summary>
    /// Switches the options page to credits at marker position 2, activating the credits and
    /// sending them reset so they restart.
    /// </summary>
    public virtual void gotoCreditOptions() {
        if (isBusy)
            return;

        beep();
        optionsAudioPanel.Invoke("Dismiss", 0.0f);
        closeControlSchemePanel();
        optionsControlsPanel.Invoke("Dismiss", 0.0f);
        StartCoroutine(slideObject(optionsSelectionObject, optionsSelectionObjectPos[2], optionsSelectionSlideSpeed, true));
        creditContainer.SetActiveRecursively(true);
        creditContainer.SendMessage("reset", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Enters options from the main menu with the same one-second and isBusy guards as gotoCareer.
    /// </summary>
    public virtual void gotoOptions() {
        if(Time.timeSinceLevelLoad < 1.0f)
            return;

        if (isBusy)
            return;
       
        StartCoroutine(slideObject(optionsSelectionObject,optionsSelectionObjectPos[0],optionsSelectionSlideSpeed,false));
        beep();
        droidTrack = 3;
        StartCoroutine( lockGui(  mainCamera.animation["Start-To-Options"].length ) );
        
        // The marker is also placed directly at position 0, so options always open on the audio
        // page.
        optionsSelectionObject.position = optionsSelectionObjectPos[0];
        // Both panels arrive 0.15 seconds before Start-To-Options ends, and the audio toggle
        // refreshes at the same moment.
        panelOptions.Invoke("BringIn", mainCamera.animation["Start-To-Options"].length-0.15f);
        optionsAudioPanel.Invoke("BringIn", mainCamera.animation["Start-To-Options"].length-0.15f);
        StartCoroutine(animMainMenu(1, 0));
        mainCamera.animation.Rewind("Start-To-Options");
        mainCamera.animation["Start-To-Options"].speed = 1f;
        mainCamera.animation.Play("Start-To-Options");

        print("Button state: " + PlayerPrefs.GetInt("user_settings_ShakeOn"));

        Invoke("UpdateButtonState",mainCamera.animation["Start-To-Options"].length-0.15f);
    }

    /// <summary>
    /// Sets the shake toggle from the PlayerPrefs value.
    /// </summary>
    public virtual void updateShake() {
        optionsShakeToggle.SetState(PlayerPrefs.GetInt("user_settings_ShakeOn"));
    }

    /// <summary>
    /// Leaves options by dismissing every options panel and the credits, then playing
    /// Start-To-Options backward.
    /// </summary>
    public virtual void leaveOptions() {
        if (isBusy)
            return;

        panelOptions.Invoke("Dismiss", 0.0f);
        beep();
        droidTrack = 0;
        Debug.Log("Leave options toggled");
        StartCoroutine(lockGui(mainCamera.animation["Start-To-Options"].length));
        creditContainer.SetActiveRecursively(false);

        closeControlSchemePanel();
        optionsAudioPanel.Invoke("Dismiss", 0.0f);
        optionsControlsPanel.Invoke("Dismiss", 0.0f);
        StartCoroutine(animMainMenu(0, 0));
        mainCamera.animation["Start-To-Options"].time = mainCamera.animation["Start-To-Options"].length;
        mainCamera.animation["Start-To-Options"].speed = -1f;
        mainCamera.animation.Play("Start-To-Options");

    }

    public virtual void LoginToGameCenter() {
        if (isBusy)
            return;

        beep();
        // Starts Game Center sign-in for the local player.
        GameCenterBinding.authenticateLocalPlayer();
    }

    /// <summary>
    /// Enters local multiplayer. Two-player mode is set and the first selection belongs to player
    /// A.
    /// </summary>
    public virtual void gotoMultiplayer() {
        if(Time.timeSinceLevelLoad < 1.0f)
            return;

        if (isBusy)
            return;
        
        GameManager.twoPlayerMode = true;
        secondPlayerSelection = false;
        turnText.Text = "Player A";
       
        // When Unlock_Quickrace reads 1 through CryptoManager, every quick-race track is unlocked
        // for this session.
        if (CryptoManager.GetInt("Unlock_Quickrace") == 1) {
            for (int i = 0; i < GameManager.quickraceTrackLocked.Length; i++) {
                GameManager.quickraceTrackLocked[i] = false;
            }
        }
        beep();
        StartCoroutine (animMainMenu(1,0));
        droidTrack = 1;

        Rotation.toggleStateOn();
        // Quick-race car pips sync 2.45 seconds later, while the pairing coroutine runs.
        Invoke("syncQRCarPips",2.45f);
        StartCoroutine(openMultiplayerPairing());
    }

    /// <summary>
    /// Opens the multiplayer menu straight into online invite mode by playing Start-To-Multi
    /// forward and hiding the animated 3D buttons.
    /// </summary>
    public virtual IEnumerator gotoColdStartFeedback() {
        Debug.Log("gotoColdStartFeedback");
        // Started by name so leaveMPLogin can stop it with StopCoroutine by the same name.
        StartCoroutine("UpdateLoginPanelButtonStatus");
       
        mainMenu_LaunchAtMultiplayer = true;
        multiplayerMenuObject.active = true;
        multiplayerGUILogic.Activate();

        StartCoroutine(lockGui(mainCamera.animation["Start-To-Multi"].length));

        mainCamera.animation.Rewind("Start-To-Multi");
        mainCamera.animation["Start-To-Multi"].speed = 1f;
        mainCamera.animation.Play("Start-To-Multi");

		animated3DButtons.SetActiveRecursively (false);
		animated3DButtons.animation.Stop ();
        
        multiplayerMenuObject.active = true;
        // Plain SendMessage makes Unity log an error if nothing on the menu object handles
        // SetOnlineInviteMode.
        multiplayerMenuObject.SendMessage( "SetOnlineInviteMode" );

		// The Game Center flag is set only after the camera wait finishes.
		yield return StartCoroutine(WaitForCamera());
        mmrGameCenterFacilitator.OnMultiplayerMenu = true;
    }

    public virtual  IEnumerator WaitForCamera()
    {
        // Waits the length of the Animation component's default clip, which is not looked up by
        // name.
        yield return new WaitForSeconds(mainCamera.animation.clip.length);
    }

	/// <summary>
	/// Leaves the multiplayer login. It restores and replays the 3D buttons, stops the login
	/// polling, and plays Start-To-Multi backward.
	/// </summary>
	public virtual void leaveMPLogin() {
        if (!isBusy) {
			animated3DButtons.SetActiveRecursively (true);
			animated3DButtons.animation.Play("start");
            beep();
            droidTrack = 0;
            StartCoroutine(lockGui(mainCamera.animation["Start-To-Multi"].length));
            multiplayerGUILogic.Deactivate();

            multiplayerMenuObject.active = false;
            StartCoroutine(animMainMenu(0, 0));
            loginPanel.Invoke("Dismiss", 0.0f);
            StopCoroutine("UpdateLoginPanelButtonStatus");
            mainCamera.animation["Start-To-Multi"].time = mainCamera.animation["Start-To-Multi"].length;
            mainCamera.animation["Start-To-Multi"].speed = -1f;
            mainCamera.animation.Play("Start-To-Multi");
        }
    }
    
    /// <summary>
    /// Runs while the login panel is up: shows the online choice that fits, the Game Center
    /// sign-in while the player is not signed in, the version notice while this version is not
    /// the live one, else the online panel button.
    /// </summary>
    public virtual IEnumerator UpdateLoginPanelButtonStatus() {
        while (true) {
            bool signedIn = GameCenterBinding.isPlayerAuthenticated();
            bool liveVersion = GameManager.gameVersion == GameManager.currentLiveVersionDTV;
            // The three assignments make exactly one button active on each pass: sign-in when not
            // signed in, the version notice when signed in on another version, and the online
            // panel when signed in on the live version.
            onlineSignInGameCenterButtonObject.active = !signedIn;
            onlineVersionMissmatchButtonObject.active = signedIn && !liveVersion;
            onlinePanelButton.gameObject.active = signedIn && liveVersion;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public virtual void MissmatchNotification() {
        string currentLiveDTVersion = GameManager.currentLiveVersionDTV;
        // Example: with live version 2.1 and game version 2.0, the text reads "Online Play
        // requires v2.1, you currently have v2.0.".
        ShowMPError("Online Play requires v" + currentLiveDTVersion + ", you currently have v" + GameManager.gameVersion + ".");
    }

    /// <summary>
    /// Runs while the online panel is up: warns while the device plays over its carrier's data
    /// network, and covers the online choices while there is no network at all.
    /// </summary>
    public virtual IEnumerator UpdateCarrierConnectivity() {
        while (true) {
            // The two states are different enum values, so at most one of the warning and the
            // disabled cover is shown at a time.
            onlineCarrierWarning.active = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            onlineDisabledButton.active = Application.internetReachability == NetworkReachability.NotReachable;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Goes from searching back to the login panel. Searching stops before the login panel arrives
    /// 0.2 seconds later.
    /// </summary>
    public virtual void leaveJoinPanel() {
        if (!isBusy) {
            print("leaveHostOrJoin()");
            beep();
            multiplayerPanel.Invoke("Dismiss", 0.1f);
            hideSearchingPanel();
            multiplayerGUILogic.QuitSearchingAndReturnToLogin();
            loginPanel.Invoke("BringIn", 0.2f);
            droidTrack=4;
        }
    }

    public virtual void SwitchToHostMode() {
        if (!isBusy) {
            print("MenuLogic.SwitchToHostMode()");
            beep();
            // Moves from searching to hosting and opens the host panel.
            droidTrack = 6;
            multiplayerGUILogic.SwitchFromSearchingToHosting();
            openHostPanel();
        }
    }
    
    /// <summary>
    /// The three panels are dismissed even when busy. leaveJoinPanel then does nothing while busy,
    /// so in that case the login panel is not brought back.
    /// </summary>
    public virtual void LeaveHostMode() {
        multiplayerPanel.Invoke("Dismiss", 0.0f);
        hostPanel.Invoke("Dismiss", 0.0f);
        joinPanel.Invoke("Dismiss", 0.0f);
        leaveJoinPanel();
    }

    /// <summary>
    /// Leaves multiplayer entirely: saves the name, dismisses the panels and plays Start-To-Multi
    /// backward.
    /// </summary>
    public virtual void leaveMultiplayer() {
        if (isBusy)
            return;
        
        beep();
        StartCoroutine(lockGui(mainCamera.animation["Start-To-Multi"].length));
        multiplayerGUILogic.Deactivate();
        saveName();
        StartCoroutine(animMainMenu(0, 0));
        multiplayerPanel.Invoke("Dismiss", 0.0f);
        hideSearchingPanel();
        mainCamera.animation["Start-To-Multi"].time = mainCamera.animation["Start-To-Multi"].length;
        mainCamera.animation["Start-To-Multi"].speed = -1f;
        mainCamera.animation.Play("Start-To-Multi");
    }

    public virtual void saveName() {

        // Reads the name typed into the login panel's textbox.
        String playerName = ((SpriteText)loginPanel.transform.Find("Textbox/control_text").GetComponent(typeof(SpriteText))).Text;
        // Every ';' becomes ':' before the name is stored.
        playerName=playerName.Replace(';', ':');
        
        // An empty name becomes "Player" and is written back to the textbox, so what is shown
        // matches what is saved.
        if(playerName.Length == 0 ){
            playerName = "Player";
            ((SpriteText)loginPanel.transform.Find("Textbox/control_text").GetComponent(typeof(SpriteText))).Text = playerName;
        }

        PlayerPrefs.SetString("playerName", playerName);
    }

    /// <summary>
    /// WiFi and Bluetooth share one path: save the name, set the mode, swap login for the
    /// multiplayer panel, and show searching after 0.2 seconds. Only WiFi changes droidTrack.
    /// </summary>
    public virtual void ChooseWiFi() {

        if (!isBusy) {
            print("ChoseWiFi()");
            beep();
            droidTrack = 5;
            saveName();
            multiplayerGUILogic.SetWifiMode();
            StartCoroutine(lockGui(0.4f));
            loginPanel.Invoke("Dismiss", 0);
            multiplayerPanel.Invoke("BringIn", 0.2f);
            Invoke("showSearchingPanel", 0.2f);
        }
    }

    public virtual void ChooseBluetooth() {
        if (!isBusy) {
            print("ChoseBluetooth()");
            beep();
            saveName();
            multiplayerGUILogic.SetBluetoothMode();
            StartCoroutine(lockGui(0.4f));
            loginPanel.Invoke("Dismiss", 0f);
            multiplayerPanel.Invoke("BringIn", 0.2f);
            Invoke("showSearchingPanel",0.2f);
        }
    }
    
    public virtual void ChooseOnlinePanel() {
        if (!isBusy) {
            // Starts the connectivity polling by name so the leave, invite and auto-match handlers
            // can stop it.
            StartCoroutine("UpdateCarrierConnectivity");
            print("ChooseOnlinePanel()");
            beep();
            saveName();
            StartCoroutine(lockGui(0.4f));
            loginPanel.Invoke("Dismiss",0);
            onlinePanel.Invoke("BringIn",0.2f);
            onlineHeadingOnlineMultiplayer.SetActiveRecursively(true);
			// isBusy is cleared right after lockGui is started.
			isBusy=false;
        }
    }

    /// <summary>
    /// Returns from the online panel to login and stops the connectivity polling.
    /// </summary>
    public virtual void LeaveOnlinePanel() {
        if (isBusy)
            return;

        print("LeaveOnlinePanel()");
        beep();
        StartCoroutine(lockGui(0.4f));
        StopCoroutine("UpdateCarrierConnectivity");
        onlinePanel.Invoke("Dismiss", 0f);
        onlineHeadingOnlineMultiplayer.SetActiveRecursively(false);
        loginPanel.Invoke("BringIn", 0.2f);
        mmrGameCenterFacilitator.OnMultiplayerMenu = true;
    }
    
    /// <summary>
    /// Closes any open network session before switching to invite mode.
    /// </summary>
    public virtual void ChooseOnlineInvite() {
        if (!isBusy) {

            NetService.CloseSession();

            print("ChooseOnlineInvite()");
            beep();
            saveName();
            StopCoroutine("UpdateCarrierConnectivity");
            multiplayerGUILogic.SetOnlineInviteMode();
            // One wait time drives both the GUI lock and the input block with its notice, so both
            // last four seconds.
            float waitTime = 4f;
            StartCoroutine(lockGui(waitTime));
            StartCoroutine(LockGUIBeforeConnection(waitTime));
        }
    }
   
    /// <summary>
    /// Starts auto-matching. It hides the online, login and multiplayer panels, shows the searching
    /// panel after 0.2 seconds, and shows the cancel button.
    /// </summary>
    public virtual void ChooseOnlineAutoMatch() {
        if (!isBusy) {

            print("ChooseOnlineAutoMatch()");
            beep();
            saveName();
            multiplayerGUILogic.SetOnlineAutoMatchMode();
            StartCoroutine(lockGui(0.4f));
            StopCoroutine("UpdateCarrierConnectivity");
            onlinePanel.Invoke("Dismiss", 0f);
            loginPanel.Invoke("Dismiss", 0f);
            onlineHeadingOnlineMultiplayer.SetActiveRecursively(true);
            multiplayerPanel.Invoke("Dismiss",0);
            Invoke("showSearchingPanel",0.2f);
            onlineCancelButton.active = true;
            mmrGameCenterFacilitator.OnMultiplayerMenu = true;
        }
    }

    /// <summary>
    /// Shows the connection feedback panel in place of the online panels and moves the Game Center
    /// flags from menu to feedback.
    /// </summary>
    public virtual void ChooseMultiplayerFeedback() {
        if (!isBusy) {
            print("ChooseMultiplayerFeedback()");
            beep();
            StartCoroutine(lockGui(0.4f));
            Invoke("hideSearchingPanel",0);
            onlinePanel.Invoke("Dismiss", 0f);
            onlineHeadingOnlineMultiplayer.SetActiveRecursively(false);
            loginPanel.Invoke("Dismiss", 0f);
            multiplayerPanel.Invoke("Dismiss",0);
            onlineFeedbackPanel.Invoke("BringIn", 0.2f);
            mmrGameCenterFacilitator.OnMultiplayerMenu = false;
            mmrGameCenterFacilitator.OnFeedbackMenu = true;
            UpdateFeedbackMenuText(); //Text might have changed during Lock()
        } else {
            Debug.Log("Menu Busy, trying again, TODO:Alex recursion PROBABLY not the best solution");
            // While busy, the call repeats once per second through the coroutine below until the
            // menu is free.
            StartCoroutine(retryChooseMultiplayerFeedback());
        }
    }

    public virtual IEnumerator retryChooseMultiplayerFeedback() {
        yield return new WaitForSeconds(1);
        ChooseMultiplayerFeedback();
    }

    /// <summary>
    /// params[0] is a 0-based step index and params[1] its text. For "1" and "connected", the step
    /// counter shows 2 and feedbackTexts[1] becomes "connected". A non-numeric key makes int.Parse
    /// throw.
    /// </summary>
    public virtual void SetFeedbackMenuItem(string[] @params) {
        int key = int.Parse(@params[0]);
        string val = @params[1];
        feedbackTextSteps.Text = "" + (key + 1);
        feedbackTexts[key] = val;
        UpdateFeedbackMenuText();
    }

    public virtual void UpdateFeedbackMenuText() {
        // Copies text by index, so feedbackTexts needs at least as many entries as
        // feedbackMenuTextItems. ResetFeedbackMenuText creates three.
        for (int i = 0; i < feedbackMenuTextItems.Length; i++) {
            feedbackMenuTextItems[i].Text = feedbackTexts[i];
        }
    }

    public virtual void ResetFeedbackMenuText() {
        // Only the first line starts with text, and the two later steps start empty.
        feedbackTexts = new string[3] { "...connecting.", "", "" };
        UpdateFeedbackMenuText();
    }

    /// <summary>
    /// Shows an error through the panel's own bring-in. The OK button is not touched here.
    /// </summary>
    public virtual void ShowMPError( string errorMessage ) {
        beep();
        mpErrorPanel.Invoke("BringIn", 0f);
        mpErrorText.Text = errorMessage;
    }

    public virtual void CloseMPErrorPanel() {
        mpErrorPanel.Invoke("Dismiss", 0f);
    }

    /// <summary>
    /// Activates the panel object directly and hides the OK button, so the notice stays until
    /// CloseMPNotification deactivates it.
    /// </summary>
    public virtual void ShowMPNotification( string message ) {
        mpErrorPanel.gameObject.SetActiveRecursively(true);
        mpErrorText.Text = message;
        mpErrorOkButton.active = false;
    }

    public virtual void CloseMPNotification() {
        mpErrorPanel.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Blocks all UIManager input for timeToWait seconds while the notice shows, then unblocks it
    /// and refreshes the feedback text.
    /// </summary>
    public virtual IEnumerator LockGUIBeforeConnection(float timeToWait) {
        GameObject.Find("UI-Manager").GetComponent<UIManager>().blockInput = true;

        ShowMPNotification("Returning to Multiplayer Lobby.");
        yield return new WaitForSeconds(timeToWait);
        CloseMPNotification();

        GameObject.Find("UI-Manager").GetComponent<UIManager>().blockInput = false;
        UpdateFeedbackMenuText();
    }

    /// <summary>
    /// Undoes auto-match: hides searching and feedback, brings the online panel back, and swaps the
    /// Game Center flags back.
    /// </summary>
    public virtual void CancelOnlineConnection() {
        if (isBusy)
            return;

        print("CancelOnlineConnection()");
        beep();
        StartCoroutine(lockGui(0.4f));
        onlineCancelButton.active = false;
        Invoke("hideSearchingPanel", 0);
        onlineFeedbackPanel.Invoke("Dismiss", 0);
        onlinePanel.Invoke("BringIn", 0.2f);
        onlineHeadingOnlineMultiplayer.SetActiveRecursively(true);
        mmrGameCenterFacilitator.OnMultiplayerMenu = true;
        mmrGameCenterFacilitator.OnFeedbackMenu = false;
        // The feedback text is reset before the session closes, so the next attempt starts at the
        // first step.
        ResetFeedbackMenuText();
        NetService.CloseSession();

    }

    public virtual void SignInGameCenter() {
        // Sign-in is only requested when no player is signed in yet.
        if (!GameCenterBinding.isPlayerAuthenticated()) {
            GameCenterBinding.authenticateLocalPlayer();
        }
    }

}
