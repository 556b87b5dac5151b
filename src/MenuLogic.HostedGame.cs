/*
 * Drives the menu's multiplayer lobby, sponsor store and social-link prompts. Lobby handlers show
 * and hide host and join widgets, convert between lap-toggle states and lap counts, and push
 * track, laps, upgrades, car and ready state to multiplayerGUILogic. SetMPEntry,
 * ChangeAllReadyStatus and SetRaceSettings bring incoming lobby updates back into the GUI. Most
 * user handlers do nothing while isBusy is set. The store records where it was opened from in
 * sponsorReturn, and closeSponsorshipDelay branches on that string to restore the matching screen.
 */
using UnityEngine;
using System.Collections;

public partial class MenuLogic : MonoBehaviour {
	/// <summary>
	/// Tears down the host lobby. It hides every preview car and lobby widget, resets the car
	/// choice to index 0 and closes the network session. It also clears inLobby, so later
	/// SetMPEntry and ChangeAllReadyStatus calls stop drawing rows and start buttons. The lobby
	/// panels are dismissed at once and the login panel slides in 0.1 seconds later.
	/// </summary>
	public virtual void  closeHostPanel (){
		if (!isBusy) {
			beep ();
			for (int i = 0; i < quickRaceCars.Length; i++) {
				quickRaceCars [i].SetActiveRecursively (false);
			}
			mpCamera.active = false;
			mpHostWaitingButton.gameObject.active = false;
			mpHostStartButton.gameObject.active = false;
			mpHostUpgradesLabel.gameObject.active = false;
			mpHostLapsLabel.gameObject.active = false;
			mpHostReadyButton.gameObject.active = false;
			hideMPText ();
			mpHostPaintLabel.gameObject.active = false;
			mpHostEditButton.gameObject.active = false;
			inLobby = false;
			currentQuickCar = 0;
			NetService.CloseSession ();
			multiplayerPanel.Invoke ("Dismiss", 0);
			hostPanel.Invoke ("Dismiss", 0);
			loginPanel.Invoke ("BringIn", 0.1f);
			droidTrack = 4;
		}
	}
	/// <summary>
	/// Leaves a joined session and goes back to the search screen. The multiplayer panel comes in
	/// 0.1 seconds after the join panel is dismissed, and the join-side car, paint, edit and ready
	/// buttons are hidden.
	/// </summary>
	public virtual void  closeJoinPanel (){
		if (!isBusy) {
			StartCoroutine_Auto ( lockGui ( 0.4f ) ) ;
			beep ();
			NetService.CloseSession ();
			showSearchingPanel ();
			multiplayerPanel.Invoke ("BringIn", 0.1f);
			joinPanel.Invoke ("Dismiss", 0);
			mpJoinPaintButton.gameObject.active = false;
			mpJoinReadyButton.gameObject.active = false;
			mpJoinEditButton.gameObject.active = false;
			mpJoinCarButton.gameObject.active = false;
		}
	}
	/// <summary>
	/// The ready flag is shown as "READY" or "Waiting...", and the skin number as "Skin N".
	/// playerCarType indexes GameManager.carDisplayName, so it must be in range. When inLobby is
	/// false the update is dropped, so rows that arrive after closeHostPanel are not drawn.
	/// </summary>
	public virtual void  SetMPEntry ( int entryNum , string playerName , int playerCarType , int playerCarSkin , bool playerIsReady , bool playerIsLocal  ){
		string readyStr = "Waiting...";
		if (playerIsReady) {
			readyStr = "READY";
		}
		if (inLobby) {
			setMPText (entryNum, playerName, GameManager.carDisplayName [playerCarType], "Skin " + playerCarSkin, readyStr, playerIsLocal);
		}
	}
	public virtual void  ClearMPEntry ( int entryNum  ){
		hideMPText (entryNum);
	}
	/// <summary>
	/// Outside the lobby both host buttons are hidden whatever the flag says. Inside it exactly one
	/// shows: Start when everyone is ready, Waiting otherwise.
	/// </summary>
	public virtual void  ChangeAllReadyStatus ( bool isEveryoneReady  ){
		if (!inLobby) {
			mpHostWaitingButton.gameObject.active = false;
			mpHostStartButton.gameObject.active = false;
		} else {
			mpHostWaitingButton.gameObject.active = !isEveryoneReady;
			mpHostStartButton.gameObject.active = isEveryoneReady;
		}
	}
	/// <summary>
	/// Applies race settings coming from the network. Lap counts 1, 3, 5 and 10000 map to toggle
	/// states 0 to 3, the inverse of SendRaceSettingsToLogic. Any other count leaves lapsID at 0
	/// and shows as the first state. Difficulty is used directly as a toggle state.
	/// </summary>
	public virtual IEnumerator  SetRaceSettings ( int raceSettingsTrack , int raceSettingsNumLaps , int raceSettingsDifficulty  ){
		currentMpTrack = raceSettingsTrack;
		UpdateMPTrackNameLabel ();
		int	lapsID = 0;
		switch (raceSettingsNumLaps) {
			case 1:
				lapsID = 0;
				break;
			case 3:
				lapsID = 1;
				break;
			case 5:
				lapsID = 2;
				break;
			case 10000:
				lapsID = 3;
				break;
		}
		bool	isServer = NetService.netID == NetService.serverNetID;
		// The coroutine yields once here, so the toggle updates below run after the caller has
		// continued rather than inside its call.
		yield return new WaitForSeconds ( 0 );
		// The server shows editable buttons and clients show read-only labels, so each side
		// updates only its own widgets. Each SetToggleState call is skipped when the state already
		// matches.
		if (isServer) {
			if (mpHostLapsButton.StateNum != lapsID) {
				mpHostLapsButton.SetToggleState ( lapsID , false );
			}
			if (mpUpgradesButton.StateNum != raceSettingsDifficulty) {
				mpUpgradesButton.SetToggleState ( raceSettingsDifficulty , false );
			}
		} else {
			if (mpHostLapsLabel.StateNum != lapsID) {
				mpHostLapsLabel.SetToggleState ( lapsID , false );
			}
			if (mpHostUpgradesLabel.StateNum != raceSettingsDifficulty) {
				mpHostUpgradesLabel.SetToggleState ( raceSettingsDifficulty , false );
			}
		}
	}
	/// <summary>
	/// Inverse of the lap mapping in SetRaceSettings: state 0 is 1 lap, 1 is 3, 2 is 5 and 3 is
	/// 10000. Any unexpected state keeps the default of 1 lap. Track, laps and upgrade state are
	/// always sent together, so every change resends the full settings.
	/// </summary>
	public virtual void  SendRaceSettingsToLogic (){
		int lapsInt = 1;
		switch (mpHostLapsButton.StateNum) {
			case 0:
				lapsInt = 1;
				break;
			case 1:
				lapsInt = 3;
				break;
			case 2:
				lapsInt = 5;
				break;
			case 3:
				lapsInt = 10000;
				break;
		}
		multiplayerGUILogic.SetRaceSettings ( currentMpTrack , lapsInt , mpUpgradesButton.StateNum );
	}
	public virtual void  UpdateMPTrackNameLabel (){
		// currentMpTrack indexes GameManager.levelDisplayName directly, so the track-change
		// handlers keep it in range.
		mpTrackNameLabel.Text = GameManager.levelDisplayName [currentMpTrack];
	}
	/// <summary>
	/// Steps back through the tracks with wraparound, and index 0 is never chosen. With six names,
	/// for example, track 1 goes down to 0, which is below 1, so it wraps to 5.
	/// </summary>
	public virtual void  mpTrackChangeLeft (){
		if (!isBusy) {
			beep ();
			currentMpTrack--;
			if (currentMpTrack < 1) {
				currentMpTrack = GameManager.levelDisplayName.Length - 1;
			}
			UpdateMPTrackNameLabel ();
			SendRaceSettingsToLogic ();
		}
	}
	/// <summary>
	/// Stepping past the last index wraps to 1, not 0, which matches the left step, so entry 0 is
	/// skipped in both directions.
	/// </summary>
	public virtual void  mpTrackChangeRight (){
		if (!isBusy) {
			beep ();
			currentMpTrack++;
			if (currentMpTrack >= GameManager.levelDisplayName.Length) {
				currentMpTrack = 1;
			}
			UpdateMPTrackNameLabel ();
			SendRaceSettingsToLogic ();
		}
	}
	/// <summary>
	/// Only resends settings. The new value is read from the buttons' StateNum inside
	/// SendRaceSettingsToLogic.
	/// </summary>
	public virtual void  toggleMpUpgrades (){
		if (!isBusy) {
			beep ();
			SendRaceSettingsToLogic ();
		}
	}
	public virtual void  toggleMpLaps (){
		if (!isBusy) {
			beep ();
			SendRaceSettingsToLogic ();
		}
	}
	public virtual void  toggleMpCarSkin (){
		if (!isBusy) {
			beep (soundPaint);
			changeQuickCarMaterial ( currentQuickCar );
		}
	}
	/// <summary>
	/// Cars past index 17 are offered only when GameManager.minClientVersion parses above 1.5. If
	/// one of them is selected, this steps on to the next allowed car.
	/// </summary>
	public virtual void  switchFromSuperCar (){
		if (currentQuickCar > 17) {
			toggleMpCarModel ();
		}
	}
	/// <summary>
	/// After the increment, the upper bound is the last car. It drops to 17 when the version parses
	/// at 1.5 or lower and the index has passed 17. For example, with version 1.5, car 17 becomes
	/// 18, which is over 17, so it wraps to 0. float.Parse throws if the version string is not a
	/// number.
	/// </summary>
	public virtual void  toggleMpCarModel (){
		if (!isBusy) {
			beep ();
			currentQuickCar++;
			int	maxCarIndex;
			if ((float.Parse ( GameManager.minClientVersion ) > 1.5f) || (currentQuickCar <= 17)) {
				maxCarIndex = quickRaceCars.Length - 1;
			} else {
				maxCarIndex = 17;
			}
			if (currentQuickCar > maxCarIndex) {
				currentQuickCar = 0;
			}
			// Skips locked cars. object.Equals with a boxed int means only an int 1 counts as
			// unlocked, and a 1 of another numeric type does not. If the loop runs past the end,
			// it falls back to car 0 and stops without checking whether car 0 is unlocked.
			while (!object.Equals (cachedCarUnlocks [GameManager.carDisplayName [currentQuickCar] + "_unlocked"], 1)) {
				currentQuickCar++;
				if (currentQuickCar > quickRaceCars.Length - 1) {
					currentQuickCar = 0;
					break;
				}
			}
			// Hides every other car. This loop does not activate the chosen car; confirmCurrent is
			// invoked 0.1 seconds later.
			for (int i  = 0; i<quickRaceCars.Length;i ++  ){
				if (i != currentQuickCar) {
					quickRaceCars [i].SetActiveRecursively (false);
				}
			}
			Invoke("confirmCurrent",0.1f);
			multiplayerGUILogic.SetLocalCarType ( currentQuickCar );
			// Every model change resets the skin to 1. It loads the texture named carResourceName
			// plus "_Skin_1" from Resources, stores 1 in PlayerPrefs under that car's key, and
			// sends newSkin - 1, which is 0, to the network logic.
			int	newSkin = 1;
			carMaterials [currentQuickCar].mainTexture = (Texture2D) (Resources.Load ( string.Empty + carResourceName [currentQuickCar] + "_Skin_" + newSkin , typeof ( Texture2D ) ) );
			PlayerPrefs.SetInt ( "P1_car_" + currentQuickCar + "_presentSkin" , newSkin );
			multiplayerGUILogic.SetLocalCarSkin ( newSkin -1 );
			changeQuickCarMaterial(currentQuickCar);
		}
	}
	public virtual void  beginHostedGame (){
		if (!isBusy) {
			beep ();
			multiplayerGUILogic.StartRace ();
		}
	}
	public virtual void  joinMPGame1 (){
	}
	public virtual void  joinMPGame2 (){
	}
	public virtual void  joinMPGame3 (){
	}
	/// <summary>
	/// Puts the local player back into editing. Only the server gets the track arrows and the lap
	/// and upgrade buttons, while clients get the read-only labels instead. Paint and ready appear,
	/// edit is hidden, and the player is sent as not ready. The widgets change through timedActive
	/// with zero delay, except the car button, which is set directly.
	/// </summary>
	public virtual void  setHostEdit (){
		if (!isBusy) {
			beep ();
			bool	isServer = NetService.netID == NetService.serverNetID;
			StartCoroutine_Auto ( timedActive ( mpHostLeftButton.gameObject , isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostRightButton.gameObject , isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostReadyButton.gameObject , true , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostEditButton.gameObject , false , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostUpgradesButton.gameObject , isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostUpgradesLabel.gameObject , !isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostLapsButton.gameObject , isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostLapsLabel.gameObject , !isServer , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostPaintButton.gameObject , true , 0 ) ) ;
			StartCoroutine_Auto ( timedActive ( mpHostPaintLabel.gameObject , false , 0 ) ) ;
			mpHostCarButton.gameObject.active = true;
			multiplayerGUILogic.SetReady ( false );
		}
	}
	/// <summary>
	/// Locks in the player's choices: edit controls are hidden and the labels shown. On the server
	/// the labels first copy the button states, so the host sees what it picked. Ready is sent
	/// last.
	/// </summary>
	public virtual void  setHostReady (){
		if (!isBusy) {
			beep ();
			mpHostLeftButton.gameObject.active = false;
			mpHostRightButton.gameObject.active = false;
			mpHostCarButton.gameObject.active = false;
			mpHostReadyButton.gameObject.active = false;
			mpHostEditButton.gameObject.active = true;
			mpHostUpgradesButton.gameObject.active = false;
			mpHostUpgradesLabel.gameObject.active = true;
			mpHostLapsButton.gameObject.active = false;
			mpHostLapsLabel.gameObject.active = true;
			mpHostPaintButton.gameObject.active = false;
			mpHostPaintLabel.gameObject.active = true;
			if (NetService.netID == NetService.serverNetID) {
				mpHostUpgradesLabel.SetToggleState ( mpHostUpgradesButton.StateNum , false );
				mpHostLapsLabel.SetToggleState ( mpHostLapsButton.StateNum , false );
			}
			multiplayerGUILogic.SetReady ( true );
		}
	}
	public virtual void  changeHostPaint (){
		if (!isBusy) {
			beep ();
		}
	}
	/// <summary>
	/// UnloadUnusedAssets runs first, and isBusy is cleared only after a further 0.2-second wait,
	/// so input stays blocked during that window.
	/// </summary>
	public virtual IEnumerator  killTutorial (){
		beep ();
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds ( 0.2f );
		isBusy =  false;
	}
	/// <summary>
	/// Unlike purchaseSponsorFromCareer, this path neither checks nor sets isBusy. It swaps the
	/// poor-funds panel for the store and records "career", so closeSponsorshipDelay restores the
	/// career screens.
	/// </summary>
	public virtual void  purchaseSponsorFromCareerPoorPanel (){
		onFrontPage = false;
		purchaseConfirmPoor.Invoke ("Dismiss", 0);
		sponsorReturn = "career";
		beep ();
		sponsorPanel.Invoke ("BringIn", 0.25f);
		StartCoroutine_Auto ( timedActiveRecursively ( careerTextContainer , false , 0 ) ) ;
		carPerformancePanel.Invoke ("Dismiss", 0);
		carSelectPanel.Invoke ("Dismiss", 0);
		UpdateCareerCashDisplay ();
	}
	/// <summary>
	/// The poor-funds panel is dismissed only if it is showing. The menu animation is given the
	/// Start-To-Car clip length minus 0.6 seconds.
	/// </summary>
	public virtual void  purchaseSponsorFromCareer (){
		if (!isBusy) {
			onFrontPage = false;
			isBusy = true;
			if (purchaseConfirmPoor.IsShowing) {
				purchaseConfirmPoor.Invoke ("Dismiss", 0);
			}
			sponsorReturn = "career";
			beep ();
			sponsorPanel.Invoke ("BringIn", 0.25f);
			sponsorTextContainer.SetActiveRecursively (true);
			textUnlockInCareer.active = false;
			StartCoroutine_Auto ( animMainMenu ( 0 , mainCamera.animation["Start-To-Car"].length - 0.6f ) ) ;
			StartCoroutine_Auto ( timedActiveRecursively ( careerTextContainer , false , 0 ) ) ;
			StartCoroutine_Auto ( timedActiveRecursively ( cashTextContainer , false , 0 ) ) ;
			carPerformancePanel.Invoke ("Dismiss", 0);
			carSelectPanel.Invoke ("Dismiss", 0);
			UpdateCareerCashDisplay ();
		}
	}
	/// <summary>
	/// A return target of "cupselect" or "cup" that is already set is kept; otherwise it becomes
	/// "garage". If cash was spent on upgrades this session, the confirm panel is shown instead of
	/// the store. Otherwise a droidTrack of 9 forces a return to "cup", which also hides the
	/// cup-selection UI.
	/// </summary>
	public virtual void  purchaseSponsorFromGarage (){
		if (!isBusy) {
			isBusy = true;
			if ((sponsorReturn != "cupselect") && (sponsorReturn != "cup")) {
			sponsorReturn = "garage";
			}
			if (cashSpentOnUpgradesThisSession > 0) {
				navToCups = true;
				isBusy = true;
				panelConfirm.Invoke ("BringIn", 0.25f);
				upgradesPanel.Invoke ("Dismiss", 0);
				StartCoroutine_Auto ( timedActiveRecursively ( upgradesTextContainer , false , 0 ) ) ;
				navToCups = false;
				garageStore = true;
			} else {
				if (droidTrack == 9) {
					sponsorReturn = "cup";
				}
				beep ();
				sponsorPanel.Invoke ("BringIn", 0.25f);
				sponsorTextContainer.SetActiveRecursively (true);
				garagePanel.Invoke ("Dismiss", 0);
				upgradesPanel.Invoke ("Dismiss", 0);
				carPerformancePanel.Invoke ("Dismiss", 0);
				StartCoroutine_Auto ( timedActiveRecursively ( upgradesTextContainer , false , 0 ) ) ;
				winningsTextContainer.SetActiveRecursively (false);
				chooseCareerPanel.Invoke ("Dismiss", 0);
				careerTrophyCupsContainer.SetActiveRecursively (false);
				UpdateCareerCashDisplay ();
				if (sponsorReturn == "cup") {
					cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively (false);
					winningsTextContainer.SetActiveRecursively (false);
					cupPrizeOverlay.SetActiveRecursively (false);
					cupsPanel.Invoke ("Dismiss", 0);
					cupSelectGUI.gameObject.active = false;
					StartCoroutine_Auto ( timedActiveRecursively ( cupSelectOverlayPanel , false , 0 ) ) ;
					cupLocks[0].transform.parent.gameObject.SetActiveRecursively (false);
					UpdateCareerCashDisplay ();
				}
			}
		}
	}
	/// <summary>
	/// Sets isBusy and leaves the actual restore to closeSponsorshipDelay 0.1 seconds later.
	/// </summary>
	public virtual void  CloseSponsorship (){
		if (!isBusy) {
			isBusy = true;
			Invoke("closeSponsorshipDelay",0.1f);
		}
	}
	/// <summary>
	/// Restores the screen named by sponsorReturn. The "career", "garage" and "cup" branches empty
	/// the string, so at most one branch runs. "cupselect" clears isBusy before leaveCups and
	/// leaves the string set. "mainmenu", which OpenStoreFromFront sets, matches no branch, so only
	/// the shared steps above run.
	/// </summary>
	public virtual void  closeSponsorshipDelay (){
		animated3DButtons.SetActiveRecursively (true);
		winningsTextContainer.SetActiveRecursively (false);
		sponsorTextContainer.SetActiveRecursively (false);
		sponsorPanel.Invoke ("Dismiss", 0);
		beep ();
		mainCamera.camera.enabled = true;
		if (sponsorReturn == "career") {
			StartCoroutine_Auto ( timedActiveRecursively ( careerTextContainer , true , 0.25f ) ) ;
			carPerformancePanel.Invoke ("BringIn", 0.25f);
			carSelectPanel.Invoke ("BringIn", 0.25f);
			StartCoroutine_Auto ( timedActiveRecursively ( careerTextContainer , true , 0 ) ) ;
			StartCoroutine_Auto ( timedActiveRecursively ( cashTextContainer , true , 0 ) ) ;
			Invoke ("syncPips",0.5f);
			checkLockButtons ( true );
			sponsorReturn = string.Empty;
		}
		if (sponsorReturn == "garage") {
			winningsTextContainer.SetActiveRecursively (true);
			StartCoroutine_Auto ( timedActiveRecursively ( upgradesTextContainer , true , 0.25f ) ) ;
			carPerformancePanel.Invoke ("BringIn", 0.25f);
			garagePanel.Invoke ("BringIn", 0.25f);
			upgradesPanel.Invoke ("BringIn", 0.25f);
			UpdateUpgradePriceDisplays ();
			CheckUpgradeAvailability ();
			navToCups = true;
			garageStore = true;
			sponsorReturn = string.Empty;
		}
		if (sponsorReturn == "cupselect") {
			isBusy = false;
			leaveCups ();
			winningsTextContainer.SetActiveRecursively (true);
			chooseCareerPanel.Invoke ("BringIn", 0);
			Invoke("delayTrophy",0.7f);
		}
		if (sponsorReturn == "cup") {
			gotoCups ();
			winningsTextContainer.SetActiveRecursively (true);
			sponsorReturn = string.Empty;
		}
	}
	public virtual void  haltTrophy (){
		careerTrophyCupsContainer.SetActiveRecursively (true);
	}
	public virtual void  controlToggleShake (){
		// Toggle state 1 maps to 1, and every other state maps to 0.
		if (optionsShakeToggle.StateNum == 1) {
			GameManager.SetShake ( 1 );
		} else {
			GameManager.SetShake ( 0 );
		}
	}
	public virtual void  controlToggleAudio (){
		if (optionsAudioToggle.StateNum == 1) {
			GameManager.SetAudio ( 1 );
		} else {
			GameManager.SetAudio ( 0 );
		}
	}
	/// <summary>
	/// The panel closes, which clears isBusy, before the intent runs.
	/// </summary>
	public virtual void  AcceptGenericConfirmPanel (){
		beep ();
		CloseGenericConfirmPanel ();
		PerformIntent ();
		multiplayerEnabled.collider.enabled = true;
		droidTrack = 0;
	}
	public virtual void  CloseGenericConfirmPanel (){
		beep ();
		genericConfirmPanel.Invoke ("Dismiss", 0);
		isBusy = false;
		multiplayerEnabled.collider.enabled = true;
		droidTrack = 0;
	}
	public virtual void  ExitGame (){
		Application.Quit();
	}
	public virtual void  CancelExitGame (){
		GameObject.Find("/UI-Container/Panel-Confirm-Exit").BroadcastMessage("Dismiss",0f);
	}
	/// <summary>
	/// Each of the three intents grants 200 career cash once. The "giftedForSocial" key in P31Prefs
	/// marks the grant, and the new total is saved through CryptoManager.SetInt. For example, 500
	/// cash becomes 700 on the first accept and stays 700 on later ones. An unknown intent does
	/// nothing.
	/// </summary>
	public virtual void  PerformIntent (){
		string intent = genericPanelIntent;
		if (intent == "Facebook" ) {
			if (!P31Prefs.HasKey ( "giftedForSocial" )) {
				GameManager.careerCash += 200;
				CryptoManager.SetInt("careerCash",GameManager.careerCash);
				P31Prefs.SetInt ( "giftedForSocial" , 1 );
			}
			Application.OpenURL ( "http://www.facebook.com/RalmeVan" );
		} else if (intent == "Twitter" ) {
			if (!P31Prefs.HasKey ( "giftedForSocial" )) {
				GameManager.careerCash = GameManager.careerCash + 200;
				CryptoManager.SetInt ( "careerCash" , GameManager.careerCash );
				P31Prefs.SetInt ( "giftedForSocial" , 1 );
			}
			Application.OpenURL ( "http://twitter.com/#!/RalmeVan" );
		} else if (intent == "Google" ) {
			if (!P31Prefs.HasKey ( "giftedForSocial" )) {
				GameManager.careerCash = GameManager.careerCash + 200;
				CryptoManager.SetInt ( "careerCash" , GameManager.careerCash );
				P31Prefs.SetInt ( "giftedForSocial" , 1 );
			}
			Application.OpenURL ( "https://plus.google.com/000000000000000000000/posts" );
		}
	}
	/// <summary>
	/// Ignores taps in the first second after level load and while busy. The prompt text depends on
	/// whether the gift is already claimed, and the intent string decides what PerformIntent does.
	/// The multiplayer button's collider stays disabled until the panel is accepted or closed; both
	/// paths turn it back on and reset droidTrack to 0.
	/// </summary>
	public virtual void  GotoFacebook (){
		if (Time.timeSinceLevelLoad >= 1) {
			if (!isBusy) {
				if (P31Prefs.HasKey ( "giftedForSocial" )) {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "You are about to open Facebook, proceed?" , "Facebook" ) ) ;
				} else {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "Like us on Facebook for 200 Career Cash!" , "Facebook" ) ) ;
				}
				multiplayerEnabled.collider.enabled = false;
				droidTrack = 11;
			}
		}
	}
	/// <summary>
	/// Same gating and flow as GotoFacebook, using the "Google" intent.
	/// </summary>
	public virtual void  GotoGoogle (){
		if (Time.timeSinceLevelLoad >= 1) {
			if (!isBusy) {
				if (P31Prefs.HasKey ( "giftedForSocial" )) {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "You are about to open Google+, proceed?" , "Google" ) ) ;
				} else {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "+1 us on Google Plus for 200 Career Cash!" , "Google" ) ) ;
				}
				multiplayerEnabled.collider.enabled = false;
				droidTrack = 11;
			}
		}
	}
	/// <summary>
	/// Same gating and flow as GotoFacebook, using the "Twitter" intent.
	/// </summary>
	public virtual void  GotoTwitter (){
		if (Time.timeSinceLevelLoad >= 1) {
			if (!isBusy) {
				if (P31Prefs.HasKey ( "giftedForSocial" )) {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "You are about to open Twitter, proceed?" , "Twitter" ) ) ;
				} else {
					StartCoroutine_Auto ( OpenGenericConfirmPanel ( "Follow us on Twitter for 200 Career Cash!" , "Twitter" ) ) ;
				}
				multiplayerEnabled.collider.enabled = false;
				droidTrack = 11;
			}
		}
	}
	/// <summary>
	/// Opens the store from the front page with the main camera off and the 3D buttons hidden.
	/// closeSponsorshipDelay turns both back on.
	/// </summary>
	public virtual void  OpenStoreFromFront (){
		if (Time.timeSinceLevelLoad >= 1) {
			if (!isBusy) {
				mainCamera.camera.enabled = false;
				droidTrack=10;
				animated3DButtons.SetActiveRecursively (false);
				sponsorTextContainer.SetActiveRecursively (true);
				beep ();
				isBusy = true;
				onFrontPage = true;
				sponsorReturn = "mainmenu";
				sponsorPanel.Invoke ("BringIn", 0);
				UpdateCareerCashDisplay();
			}
		}
	}
	/// <summary>
	/// careerTrophyCups must hold at least three objects, each with a UIStateToggleBtn, and each
	/// takes its matching progress value as its state.
	/// </summary>
	public virtual void  UpdateChampionCup ( int prog1 , int prog2 , int prog3  ){
		print ("UpdateChampionCup(" + prog1 + ", " + prog2 + ", " + prog3 + ")");
		((careerTrophyCups[ 0].GetComponent(typeof(UIStateToggleBtn))) as UIStateToggleBtn).SetToggleState ( prog1 );
		((careerTrophyCups[ 1].GetComponent(typeof(UIStateToggleBtn))) as UIStateToggleBtn).SetToggleState ( prog2 );
		((careerTrophyCups[ 2].GetComponent(typeof(UIStateToggleBtn))) as UIStateToggleBtn).SetToggleState ( prog3 );
	}
}
