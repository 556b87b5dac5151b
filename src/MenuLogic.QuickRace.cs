/*
 * Drives the front-end menu flow between the main menu, the Quick Race car and track select
 * screens, and the garage, and reacts to multiplayer GUI state changes. Most transitions play a
 * main-camera animation clip, forward or in reverse, and time panel BringIn/Dismiss calls, object
 * activation and pip syncing against that clip's length. The shared static isBusy flag gates input
 * while a transition runs; the tutorial paths set it, instantiate a tutorial prefab and wait until
 * isBusy turns false before showing the panels. Car and skin choices move between currentQuickCar,
 * quickCarSkin and saved prefs ("P1_"/"P2_" keys), and StartQuickRace hands the chosen car and
 * track to GameManager before loadLevel switches scenes.
 */
using System;
using UnityEngine;

public partial class MenuLogic : global::UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Only the Lobby state does anything. The other states fall through to break and are logged
	/// only.
	/// </summary>
	public virtual void  MPMenuNewState( global::MultiplayerGUIState newMenuState )
	{
		print( "menuLogic recieved new MPGUIState: " + newMenuState );
		switch( newMenuState )
		{
			case MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode:
				//nothing special happens in the menus in this state
				break;
			case MultiplayerGUIState.ChooseServerOrClientMode:
				break;
			case MultiplayerGUIState.SearchingForGame:
				break;
			case MultiplayerGUIState.ShowNetworkNotAvailable:
				break;
			case MultiplayerGUIState.Lobby:
				//Activating the host pairing panel is handled by the ChooseServerOrClient widget, NOT activated here. We just check its active state.
				GameObject loHostPanel = GameObject.Find("/UI-Container/Panel-Multiplayer-Host");
				// GameObject.Find returns only active objects, so null here means the panel is
				// missing or inactive. The serialized hostPanel reference is switched on, and the
				// whole call is retried one second later so that the lookup can succeed.
				if( loHostPanel == null )
				{
					this.hostPanel.transform.gameObject.active = true; //ACTIVATE IT
					global::UnityEngine.Debug.Log( "MPMenuNewState Could not access Panel-Multiplayer-Host GameObject not avbailable, retrying." );
					StartCoroutine( RetryMenuChange( newMenuState ) ); //will retry
				}
				else if( loHostPanel.active == true )
				{
					// The panel root may be active while its first child is not. Only in that case
					// is openHostPanel called, so an already-open panel is not opened twice.
					if( loHostPanel.transform.GetChild( 0 ).gameObject.active == true )
					{
						global::UnityEngine.Debug.Log( "Panel-Multiplayer-Host already active, dont worry about it." );
					}
					else
					{
						global::UnityEngine.Debug.Log( "MPMenuNewState openHostPanel()" );
						openHostPanel();
					}
				}
				break;
		}
	}

	/// <summary>
	/// Waits one second, then re-enters MPMenuNewState with the same state. If the lookup keeps
	/// failing, this repeats once per second.
	/// </summary>
	public virtual global::System.Collections.IEnumerator RetryMenuChange( global::MultiplayerGUIState menuToChangeTo )
	{
		yield return new global::UnityEngine.WaitForSeconds(1);
		MPMenuNewState( menuToChangeTo);
	}

	/// <summary>
	/// Frees the assets that the screen just left no longer uses (the cars' paint textures), once
	/// the camera has moved away from them.
	/// </summary>
	public virtual void  ResourceCleanup(  float delay  ) { StartCoroutine( unloadUnusedAssets( delay ) ); }

	/// <summary>
	/// The delay matters because UnloadUnusedAssets frees only assets nothing references any more.
	/// Anything still in use when the timer ends stays loaded.
	/// </summary>
	public virtual global::System.Collections.IEnumerator unloadUnusedAssets( float delay )
	{
		yield return new global::UnityEngine.WaitForSeconds( delay );
		global::UnityEngine.Resources.UnloadUnusedAssets();
	}

	public virtual void leaveQuickRace()
	{
		//Desc This fn is used to leave the Quick Race select screens    
		if (MenuLogic.isBusy)
			return;
		else
		{
			// Every timed step below is keyed to the length of the "Start-To-Quick" clip, which is
			// then played backwards. For example, with a 2 s clip the GUI locks for 2 s, the main
			// menu animates in at 1.8 s and assets are unloaded at 2.15 s.
			UnityEngine.DTV.SetPointerAsMouse(0);
			Rotation.toggleStateOff();
			beep();
			droidTrack = 0;

			StartCoroutine( lockGui( mainCamera.animation["Start-To-Quick"].length ) );
			ResourceCleanup( mainCamera.animation["Start-To-Quick"].length + 0.15f );
			hideQRPips();
			StartCoroutine( animMainMenu( 0, mainCamera.animation["Start-To-Quick"].length - 0.2f ) );
			quickRacePanel.Invoke( "Dismiss", 0f );
			quickRaceText.active = false;
			quickRaceCamera.active = false;
			quickRaceCars[currentQuickCar].SetActiveRecursively( false );
			
			restorePaint();
			quickRacePaintButton.SetActiveRecursively( false );
			// Reverse playback: the clip is moved to its end and given speed -1, so the camera
			// travels from the Quick Race view back to the start view.
			mainCamera.animation["Start-To-Quick"].time = mainCamera.animation["Start-To-Quick"].length;
			mainCamera.animation["Start-To-Quick"].speed = -1f;
			mainCamera.animation.Play("Start-To-Quick");
		}
	}

	/// <summary>
	/// Input is ignored during the first second after the level loads, and also while isBusy is
	/// set.
	/// </summary>
	public virtual void gotoQuickRace()
	{
		//Desc This fn is used to go to the Quick Race functionality
		if (global::UnityEngine.Time.timeSinceLevelLoad >= 1f)
		{
			if (MenuLogic.isBusy)
				return;

			GameManager.twoPlayerMode = false;
			// A stored value of 1 for "Unlock_Quickrace" clears every entry in
			// quickraceTrackLocked. Otherwise the existing lock flags are left as they are.
			if( CryptoManager.GetInt("Unlock_Quickrace") == 1)
			{
				//quick race unlocked: unlock all tracks
				for(int i = 0; i < GameManager.quickraceTrackLocked.Length; i++)
				{
					GameManager.quickraceTrackLocked[i] = false;
				}
			}

			beep();
			turnText.Text = string.Empty; //set player A/B text to blank
			StartCoroutine( animMainMenu( 1, 0f ) );
			droidTrack = 1;
			Rotation.toggleStateOn();
			float altTimer =  2.45f;
			// The car pips are synced 2.45 s from now. The non-tutorial path below also locks the
			// GUI for the same 2.45 s.
			Invoke("syncQRCarPips", altTimer );

			// A nonzero "tutorialQuickrace" pref means the tutorial has been seen, so the panels
			// open directly. A zero value runs the tutorial path, which sets the pref to 1
			// afterwards.
			if (P31Prefs.GetInt("tutorialQuickrace", 0) != 0)
			{
				StartCoroutine( lockGui( 2.45f ) );
				StartCoroutine( openQRPanels( false ) );
			}
			else
			{
				StartCoroutine( openQRPanels( true ) );
			}
		}
	}

	/// <summary>
	/// Kept as a separately named method so that Invoke can schedule a second, later pip sync by
	/// name.
	/// </summary>
	public virtual void updateQRCarPips()
	{
		syncQRCarPips();
	}

	/// <summary>
	/// Follows the same sequence as the tutorial branch of openQRPanels: play the camera clip
	/// forward, wait for it, show a tutorial prefab, then wait for isBusy to clear. This one loads
	/// "tutorial_Pairing", starts pairing and does not record a tutorial pref.
	/// </summary>
	public virtual global::System.Collections.IEnumerator openMultiplayerPairing()
	{
		isBusy = true;
		mainCamera.animation.Rewind("Start-To-Quick");
		mainCamera.animation["Start-To-Quick"].speed = 1f;
		mainCamera.animation.Play("Start-To-Quick");
		yield return new global::UnityEngine.WaitForSeconds(mainCamera.animation["Start-To-Quick"].length); //wait for animation to finish before doing anything
		
		global::UnityEngine.Object.Instantiate( ( global::UnityEngine.Transform )global::UnityEngine.Resources.Load( "tutorial_Pairing", typeof( global::UnityEngine.Transform ) ) );
		//We need to reset these values because we may have already pressed multiplayer - quit - quickrace - multiplayer and we need them to be ready
		global::UnityEngine.DTV.Leon.StartPairingMultiMMR();
		GameManager.secondPlayerAndroid = false;
		GameManager.secondPlayerMMRC = false;
		// Polls once per frame. The car select panel, camera and car appear only after isBusy
		// turns false.
		while(isBusy == true)
		{
			yield return null;
		}
		resetPaint();
		quickRacePanel.Invoke( "BringIn", 0f ); //this opens the Quickrace Car Select panel
		StartCoroutine( timedActive( quickRaceCamera, true, 0f ) );
		StartCoroutine( timedActiveRecursively( quickRaceCars[currentQuickCar], true, 0f ) );
		// Two pip syncs are scheduled, one almost at once and one at 0.4 s, after the car has been
		// activated.
		Invoke( "syncQRCarPips", 0.01f );
		Invoke( "updateQRCarPips", 0.4f );
		yield break; //end
	}

	/// <summary>
	/// With requiresTute true, this waits for the camera clip and then for the tutorial to release
	/// isBusy before showing anything. With requiresTute false, it schedules every step at an
	/// offset from the clip length and returns at once.
	/// </summary>
	public virtual global::System.Collections.IEnumerator openQRPanels(  bool requiresTute  )
	{
		//Desc This fn is open the appropriate panels, used by the QuickRace feature
		if (requiresTute == true)
		{
			isBusy = true;
			// Rewinding before Play makes the forward run start at time 0, even if the clip was
			// last left at its end or played in reverse.
			mainCamera.animation.Rewind("Start-To-Quick");
			mainCamera.animation["Start-To-Quick"].speed = 1f;
			mainCamera.animation.Play("Start-To-Quick");
			yield return new global::UnityEngine.WaitForSeconds(mainCamera.animation["Start-To-Quick"].length);
			UnityEngine.Object.Instantiate( (UnityEngine.Transform)global::UnityEngine.Resources.Load("tutorial_QuickRace", typeof(global::UnityEngine.Transform)) );
			while (isBusy == true)
			{
				yield return null;
			}

			resetPaint();
			quickRacePanel.Invoke( "BringIn", 0f );
			StartCoroutine( timedActive( quickRaceCamera, true, 0f ) );
			StartCoroutine( timedActiveRecursively( quickRaceCars[currentQuickCar], true, 0f ) );
			// Storing 1 here makes gotoQuickRace take the non-tutorial path from now on.
			P31Prefs.SetInt( "tutorialQuickrace", 1 );
			Invoke( "syncQRCarPips", 0.01f );
			Invoke( "updateQRCarPips", 0.4f );
		}
		else
		{
			// Offsets from the clip length L: paint reset at L+0.05, camera, car and material at
			// L+0.1, panel at L+0.2. The pip sync uses a fixed 2.01 s instead.
			quickRacePanel.Invoke( "BringIn", mainCamera.animation["Start-To-Quick"].length + 0.2f );
			( quickRacePaintButton.GetComponent( typeof(UIButton) ) as UIButton ).Color = UnityEngine.Color.white;
			Invoke( "resetPaint", mainCamera.animation["Start-To-Quick"].length + 0.05f );
			mainCamera.animation.Rewind("Start-To-Quick");
			mainCamera.animation["Start-To-Quick"].speed = 1f;
			mainCamera.animation.Play("Start-To-Quick");
			StartCoroutine( timedActive( quickRaceCamera, true, mainCamera.animation["Start-To-Quick"].length + 0.1f ) );
			StartCoroutine( timedActiveRecursively( quickRaceCars[currentQuickCar], true, mainCamera.animation["Start-To-Quick"].length + 0.1f ) );
			Invoke( "syncQRCarPips", 2.01f );
			Invoke( "updateQuickCarMaterial", mainCamera.animation["Start-To-Quick"].length + 0.1f );
		}
		yield break;
	}

	/// <summary>
	/// Hides every car pip along with the "unlock in career" text and the lock icon, so that no
	/// car-select indicators stay visible on other screens.
	/// </summary>
	public virtual void hideQRPips()
	{
		for(int i = 0; i < global::UnityScript.Lang.Extensions.get_length( qrCarPips ); i++ )
		{
			qrCarPips[i].gameObject.active = false;
		}

		textUnlockInCareer.active = false;
		genericLock.active = false;
	}

	/// <summary>
	/// Index wrap-around: with 5 cars, moving left from 0 gives -1, which becomes 4. The second
	/// bounds check cannot trigger after a decrement, but it keeps currentQuickCar valid if it was
	/// out of range beforehand.
	/// </summary>
	public virtual void QuickRaceCarSelectLeftArrow()
	{
		//Desc This fn is used to go to the Quick Race car Select Left arrow when the player presses it
		beep();

		currentQuickCar--;
		if( currentQuickCar < 0 )
		{
			currentQuickCar = global::UnityScript.Lang.Extensions.get_length( quickRaceCars ) - 1;
		}
		if( currentQuickCar > ( global::UnityScript.Lang.Extensions.get_length( quickRaceCars ) - 1 ) )
		{
			currentQuickCar = 0;
		}
		// Player B is editing only in two-player mode after player A confirmed. The car type and
		// the present skin are read from and written to that player's key set. The skin defaults
		// to 1 when no key is stored.
		if(GameManager.twoPlayerMode == true && this.secondPlayerSelection == true)
		{
			P31Prefs.SetInt("P2_carType", currentQuickCar );
			quickCarSkin = global::UnityEngine.PlayerPrefs.GetInt( ("P2_car_" + currentQuickCar) + "_presentSkin", 1 );
		}
		else
		{
			P31Prefs.SetInt("P1_carType", currentQuickCar );
			quickCarSkin = global::UnityEngine.PlayerPrefs.GetInt( ("P1_car_" + currentQuickCar) + "_presentSkin", 1 );
		}
		// Other cars are switched off at once, but the current car is not switched on here.
		// confirmCurrent does that 0.1 s later.
		for (int i = 0; i < global::UnityScript.Lang.Extensions.get_length( quickRaceCars ); i++)
		{

			if (i != currentQuickCar)
			{
				quickRaceCars[i].SetActiveRecursively( false );
			}
		}

		updateQuickCarMaterial();
		syncQRCarPips();
		Invoke("confirmCurrent", 0.1f);
	}

	public virtual void QuickRaceCarSelectRightArrow()
	{
		//Desc This fn is called when the player presses the Right Arrow on the Quick Race Sel Car Select screen
		beep();

		// Mirror of the left arrow: with 5 cars, moving right from 4 gives 5, which wraps to 0.
		currentQuickCar++;

		if (currentQuickCar < 0)
		{
			currentQuickCar = global::UnityScript.Lang.Extensions.get_length( quickRaceCars ) - 1;
		}
		if (currentQuickCar > ( global::UnityScript.Lang.Extensions.get_length(quickRaceCars) - 1) )
		{
			currentQuickCar = 0;
		}
		if(GameManager.twoPlayerMode == true && this.secondPlayerSelection == true)
		{
			P31Prefs.SetInt("P2_carType", currentQuickCar );
			quickCarSkin = global::UnityEngine.PlayerPrefs.GetInt( ("P2_car_" + currentQuickCar) + "_presentSkin", 1 );
		}
		else
		{
			P31Prefs.SetInt("P1_carType", currentQuickCar );
			quickCarSkin = global::UnityEngine.PlayerPrefs.GetInt( ("P1_car_" + currentQuickCar) + "_presentSkin", 1 );
		}
		for (int i = 0; i < global::UnityScript.Lang.Extensions.get_length( quickRaceCars ); i++)
		{

			if (i != currentQuickCar)
			{
				quickRaceCars[i].SetActiveRecursively( false );
			}
		}

		updateQuickCarMaterial();
		syncQRCarPips();
		Invoke("confirmCurrent", 0.1f);
	}

	/// <summary>
	/// Leaves exactly one entry of quickRaceCars active, the one at currentQuickCar. The arrow
	/// handlers schedule it with a delay after changing the index.
	/// </summary>
	public virtual void confirmCurrent()
	{
		for (int i = 0; i < global::UnityScript.Lang.Extensions.get_length( quickRaceCars ) ; i++)
		{
			if (i != currentQuickCar)
			{
				quickRaceCars[i].SetActiveRecursively( false );
			}
			else
			{
				quickRaceCars[i].SetActiveRecursively( true );
			}
		}
	}

	/// <summary>
	/// Player B starts on player A's saved car. Player A's zero-based temp skin, plus 1, is written
	/// as player B's present skin for that car. For example, a P1_QRSkinTemp of 2 stores skin 3.
	/// </summary>
	public virtual void setupSecondPlayerSelection()
	{
		this.quickRaceCars[currentQuickCar].SetActiveRecursively( false );//turn off current car selection

		currentQuickCar = P31Prefs.GetInt("P1_carType", 0);
		P31Prefs.SetInt("P2_" + "car_" + currentQuickCar + "_presentSkin", P31Prefs.GetInt("P1_QRSkinTemp", 0) + 1 );

		changeQuickCarMaterial(currentQuickCar);
		syncQRCarPips();
		quickRaceCars[currentQuickCar].SetActiveRecursively( true );//turn on current car selection
	}

	/// <summary>
	/// Returns to player A's turn. It restores the saved car and converts the zero-based temp skin
	/// back to the one-based quickCarSkin, for example 0 becomes 1.
	/// </summary>
	public virtual void resetPlayerOneSelection()
	{
		quickRaceCars[currentQuickCar].SetActiveRecursively( false );//turn off current car selection

		secondPlayerSelection = false;
		currentQuickCar = P31Prefs.GetInt("P1_carType", 0);
		quickCarSkin = P31Prefs.GetInt("P1_QRSkinTemp", 0) + 1;

		turnText.Text = "Player A";
		UnityEngine.DTV.SetPointerAsMouse(0);

		updateQuickCarMaterial();
		syncQRCarPips();
		quickRaceCars[currentQuickCar].SetActiveRecursively( true );//turn on current car selection
	}

	public virtual void confirmQuickCarSelect()
	{
		//Desc This fn is openeed whenever the user selects a car for playing with        
		if (CryptoManager.GetInt(GameManager.carDisplayName[currentQuickCar] + "_unlocked") == 1)
		{
			// Car index 12 is always forced to skin 1, whatever was selected.
			if (currentQuickCar == 12)
			{
				quickCarSkin = 1;
			}

			if( GameManager.twoPlayerMode == true && this.secondPlayerSelection == true )
			{
				P31Prefs.SetInt( "P2_carType", currentQuickCar );
				// quickCarSkin is one-based, and the temp key stores it minus one. For example,
				// skin 1 is saved as 0.
				P31Prefs.SetInt( "P2_QRSkinTemp", quickCarSkin - 1 ); //save user selected skin for current car, zero based
				UnityEngine.DTV.SetPointerAsMouse( 0 );
				//goto selecting track
				GoToQuickRaceTrackSelect();


			}
			else
			{
				P31Prefs.SetInt("P1_carType", currentQuickCar );
				P31Prefs.SetInt("P1_QRSkinTemp", quickCarSkin - 1);

				// In two-player mode the first confirm saves player A and hands selection to
				// player B. The second confirm, with secondPlayerSelection now true, takes the
				// branch above to track select.
				if(GameManager.twoPlayerMode == true)
				{
					//Player 1 has chosen, switch to player 2 selection
					this.secondPlayerSelection = true;
					this.turnText.Text = "Player B";
					setupSecondPlayerSelection();
					if(GameManager.secondPlayerMMRC == true)
					{
						UnityEngine.DTV.SetPointerAsMouse(1);
					}
					else
					{
						UnityEngine.DTV.SetPointerAsMouse(-1);
					}
				}
				else
				{
					GoToQuickRaceTrackSelect() ;
				}
			}
		}
	}

	public virtual void GoToQuickRaceTrackSelect()
	{
		//Desc goes to QuickRace Track Select Screen
		beep();
		droidTrack = 2;
		StartCoroutine( lockGui( 0.8f ) );
		quickRacePaintButton.SetActiveRecursively( false );

		turnText.Text = string.Empty;

		Rotation.toggleStateOff();
		hideQRPips();
		quickRacePanel.Invoke( "Dismiss", 0f );
		quickRaceText.active = false;
		// The track panel comes in 0.3 s after the car panel is dismissed. The track preview GUI
		// object is activated at the same moment.
		quickRaceTrackPanel.Invoke( "BringIn", 0.3f ); //This opens the menu as the quickrace panel is dismissed above
		quickRaceCamera.active = false;
		quickRaceCars[currentQuickCar].SetActiveRecursively( false );
		syncTrackPips();
		StartCoroutine( timedActive( quickRaceGUI.gameObject, true, 0.3f ) );
		StartCoroutine( LoadQuickRaceTrackScreen( GameManager.quickRaceTrackSelectScreens[currentQuickMap], 0f ) );
		
		// Pips are synced directly here, again when LoadQuickRaceTrackScreen finishes, and at 0.8
		// s through QRpipsync. The start button colour is refreshed at 0.6 s.
		syncTrackPips();
		Invoke( "QRpipsync", 0.8f );
		Invoke( "checkTrackState", 0.6f );

		UpdateQuickRaceTrackLapTime();
		genericLock.active = false;
		lockBackground.active = false;
	}

	/// <summary>
	/// Looks the start button up by path on first use and caches it in
	/// button_QuickRaceTrackSelectStart. greyCheck then decides between grey and white.
	/// </summary>
	public virtual void checkTrackState()
	{
        //Desc THis fn controls the opacity/blocking of the start race function
        if (button_QuickRaceTrackSelectStart == null)
        {
            button_QuickRaceTrackSelectStart = ((UIButton) GameObject.Find("Panel-QuickRace-TrackSelect/StartRight").GetComponent(typeof(UIButton)));
        }
        if (this.greyCheck)
        {
            button_QuickRaceTrackSelectStart.Color = UnityEngine.Color.grey;
        }
        else
        {
            button_QuickRaceTrackSelectStart.Color = UnityEngine.Color.white;
        }
    }

    /// <summary>
    /// Separately named wrapper so that syncTrackPips can be scheduled by name with Invoke.
    /// </summary>
    public virtual void QRpipsync()
	{
		syncTrackPips();
	}

	public virtual void UpdateQuickRaceTrackLapTime()
	{
		// The formatted time is written first. When the stored best time equals 599.99 exactly,
		// that text is replaced with "-- --".
		quickRaceTrackLapRecord.Text = Utils.ReturnTimeFloatAsFormattedString(GameManager.bestQRLapTimeForTrack[currentQuickMap]);
		if (GameManager.bestQRLapTimeForTrack[currentQuickMap] == 599.99f)
		{
			quickRaceTrackLapRecord.Text = "-- --";
		}
	}

	public virtual void QuickRaceTrackSelectLeftArrow()
	{
		//Desc This fn is used to go to the Quick Race Track Select Left Arrow when the player presses it    
		if (!isBusy)
		{
			// isBusy is set before any work, so repeated presses are ignored until the lock is
			// released.
			isBusy = true;
			beep();

			if (button_QuickRaceTrackSelectStart == null)
			{
				button_QuickRaceTrackSelectStart = ((global::UIButton)global::UnityEngine.GameObject.Find("Panel-QuickRace-TrackSelect/StartRight").GetComponent(typeof(global::UIButton)));
			}
			// Same wrap-around as the car arrows, over quickRaceTrackSelectScreens. With 4
			// screens, moving left from 0 lands on 3.
			currentQuickMap--;

			if (currentQuickMap < 0)
			{
				currentQuickMap = global::UnityScript.Lang.Extensions.get_length(GameManager.quickRaceTrackSelectScreens) - 1;
			}
			if (currentQuickMap > (global::UnityScript.Lang.Extensions.get_length(GameManager.quickRaceTrackSelectScreens) - 1))
			{
				currentQuickMap = 0;
			}

			// Locked tracks ghost the start button, and StartQuickRace refuses locked tracks as
			// well.
			if (GameManager.quickraceTrackLocked[currentQuickMap])
			{
				ghostButton(button_QuickRaceTrackSelectStart, true);
			}
			else
			{
				ghostButton(button_QuickRaceTrackSelectStart, false);
			}
			StartCoroutine(LoadQuickRaceTrackScreen(GameManager.quickRaceTrackSelectScreens[currentQuickMap], 0f));
			
			syncTrackPips();
			StartCoroutine(lockGui());
			
			UpdateQuickRaceTrackLapTime();
			
			// In two-player mode, when player B is on the same car as player A's saved car type
			// and has the same present skin as player A, changeQuickCarMaterial is applied to that
			// car again.
			if(GameManager.twoPlayerMode == true && this.secondPlayerSelection == true && currentQuickCar == P31Prefs.GetInt("P1_carType")
			    && quickCarSkin == P31Prefs.GetInt("P1_" + "car_" + currentQuickCar + "_presentSkin", 1 ) )
			{
				changeQuickCarMaterial(currentQuickCar);
			}
		}
	}

	  public virtual void QuickRaceTrackSelectRightArrow()
    {
        //Desc This fn is used to go to the Quick Race Track Select Right Arrow when the player presses it
        if (!isBusy)
        {
            beep();
            if (button_QuickRaceTrackSelectStart == null)
            {
                button_QuickRaceTrackSelectStart = ((UIButton) GameObject.Find("Panel-QuickRace-TrackSelect/StartRight").GetComponent(typeof(UIButton)));
            }
            // Right-hand counterpart of QuickRaceTrackSelectLeftArrow. With 4 screens, moving
            // right from 3 wraps to 0.
            this.currentQuickMap++;
            if (this.currentQuickMap < 0)
            {
                this.currentQuickMap = global::UnityScript.Lang.Extensions.get_length(GameManager.quickRaceTrackSelectScreens) - 1;
            }
            if (this.currentQuickMap > (global::UnityScript.Lang.Extensions.get_length(GameManager.quickRaceTrackSelectScreens) - 1))
            {
                this.currentQuickMap = 0;
            }
            if (GameManager.quickraceTrackLocked[this.currentQuickMap])
            {
                ghostButton(this.button_QuickRaceTrackSelectStart, true);
            }
            else
            {
                ghostButton(this.button_QuickRaceTrackSelectStart, false);
            }

            global::UnityEngine.MonoBehaviour.print( "   screen to load = " + GameManager.quickRaceTrackSelectScreens[this.currentQuickMap] );
            StartCoroutine(this.LoadQuickRaceTrackScreen(GameManager.quickRaceTrackSelectScreens[this.currentQuickMap], 0f));
            
            this.syncTrackPips();
            StartCoroutine(this.lockGui());
            
            this.UpdateQuickRaceTrackLapTime();
            
            if(GameManager.twoPlayerMode == true && this.secondPlayerSelection == true && this.currentQuickCar == P31Prefs.GetInt("P1_carType")
			    && this.quickCarSkin == P31Prefs.GetInt("P1_" + "car_" + this.currentQuickCar + "_presentSkin", 1 ) )
            {
                this.changeQuickCarMaterial(this.currentQuickCar);
            }
        }
    }
    
    
    /// <summary>
    /// Always restarts at player A's turn, using player A's saved car and skin. A two-player
    /// session therefore has to choose both cars again.
    /// </summary>
    public virtual void  GoToQuickRaceCarSelect()
	{
		//Desc goes to QuickRace Car Select Screen
		secondPlayerSelection = false;
		if (GameManager.twoPlayerMode == true)
		{
			turnText.Text = "Player A";
		} 
		else
		{
			turnText.Text = string.Empty;
		}
		currentQuickCar = P31Prefs.GetInt("P1_carType", 0);
		quickCarSkin = P31Prefs.GetInt("P1_QRSkinTemp", 0) + 1;

		updateQuickCarMaterial();
		lockBackground.active = false;
		Rotation.toggleStateOn();
		beep();
		droidTrack = 1;
		quickRaceTrackPanel.Invoke( "Dismiss", 0f );
		quickRacePanel.Invoke( "BringIn", 0.3f );
		quickRaceGUI.gameObject.active = false;
		// The camera and car come back 0.3 s later, in step with the car panel's BringIn. Pips
		// sync at 0.5 s.
		StartCoroutine( timedActive( quickRaceCamera, true, 0.3f ) );
		StartCoroutine( timedActiveRecursively( quickRaceCars[currentQuickCar], true, 0.3f ) );
		global::UnityEngine.MonoBehaviour.print( "Current selection = " + currentQuickCar );
		Invoke( "updateQRCarPips", 0.5f );
	}

	/// <summary>
	/// If the packed texture cannot be loaded, the previous preview texture stays on screen. The
	/// pips are synced in either case.
	/// </summary>
	public virtual global::System.Collections.IEnumerator LoadQuickRaceTrackScreen(  string textureName, float delay  )
	{
		yield return new UnityEngine.WaitForSeconds(delay);
		global::UnityEngine.Texture2D nextTexture = global::PackedManager.LoadTexture( PackedManager.bundleGroups.TextureQuickRace, textureName);
		if(nextTexture != null)
		{
			quickRaceGUI.texture = nextTexture;
		}
		syncTrackPips();
	}

	public virtual void StartQuickRace()
	{
		//Desc Starts the Quick Race Button when it is pressed
		if (isBusy == false && GameManager.quickraceTrackLocked[currentQuickMap] == false)
		{
			beep(soundStartRace);


			if (GameManager.quickraceTrackLocked[currentQuickMap] == true)
			{
				return;
			}
			genericLock.active = false;
			lockBackground.active = false;
			
			GameManager.localPlayer.carType = currentQuickCar;
			GameManager.localPlayer.carSkin = 0;
			// The map index is zero-based and level numbers are one-based. For example,
			// currentQuickMap 2 starts level 3 and loads levelFileName[3]. The car skin passed on
			// is always 0.
			GameManager.initGame(gameMode.quickRace, currentQuickMap + 1, 5, 1, 6, true);
			isBusy = true;
			PlayerPrefs.SetInt("inQuickRace", 1);
            StartCoroutine(loadLevel(currentQuickMap + 1));
		}
	}

	/// <summary>
	/// Level -1337 shows loading screen 0 and loads "Track_Credits". Any other value is passed
	/// through Mathf.Abs and indexes both loadingScreenName and levelFileName. isBusy stays set
	/// while the scene changes.
	/// </summary>
	public virtual global::System.Collections.IEnumerator loadLevel(  int level  )
	{
		isBusy = true;
		if (level == -1337)
		{
			GameManager.showLoadingScreen(GameManager.loadingScreenName[0]);
			yield return new global::UnityEngine.WaitForSeconds(1.2f);
			global::UnityEngine.Application.LoadLevel("Track_Credits");
			yield break;
		}

		// The UI manager object is deactivated before the loading screen is shown. After that, a
		// fixed 1.2 s wait comes before LoadLevel.
		global::UnityEngine.GameObject.Find("/UI-Manager").active = false;

		GameManager.showLoadingScreen(GameManager.loadingScreenName[global::UnityEngine.Mathf.Abs(level)]);

		yield return new global::UnityEngine.WaitForSeconds(1.2f);
		global::UnityEngine.Application.LoadLevel(GameManager.levelFileName[global::UnityEngine.Mathf.Abs(level)]);
		yield break;
	}

	public virtual void gotoGarage()
	{
		//Desc Goes to the Garage
		if (isBusy == false)
		{
			isBusy = true;
			// This checks the career car (currentCar), not the Quick Race car. A locked car clears
			// isBusy again, so the press has no effect.
			if (CryptoManager.GetInt( GameManager.carDisplayName[currentCar] +  "_unlocked") != 1)
			{
				isBusy = false;
				return;
			}
			else
			{
				textUnlockInCareer.active = false;
				beep();
				droidTrack = 8;
				// A nonzero "tutorialUpgrades" pref skips the upgrades tutorial.
				// openGaragePanels(true) sets the pref to 1 once the tutorial is done.
				if (P31Prefs.GetInt("tutorialUpgrades", 0) != 0)
				{
					global::UnityEngine.Debug.Log("**Read tutorialUpgrades and it's 1");
					StartCoroutine(openGaragePanels(false));
				}
				else
				{
					global::UnityEngine.Debug.Log("**Read tutorialUpgrades and it's 0");
					StartCoroutine(openGaragePanels(true));
				}
			}
		}
	}

	/// <summary>
	/// Same two-path pattern as openQRPanels, using the "Car-To-Garage" clip. The tutorial path
	/// waits for the clip and then for isBusy to clear before any garage panel appears. The other
	/// path schedules garage and upgrades panels at clip length minus 0.2 s and 0.1 s.
	/// </summary>
	public virtual global::System.Collections.IEnumerator openGaragePanels(  bool requireTute  )
	{
		//Desc This fn is used to open the appropriate panels in the garage
		if (requireTute == true)
		{
			isBusy = true;
			carSelectPanel.Invoke("Dismiss", 0f);
			StartCoroutine(timedActiveRecursively(careerTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(cashTextContainer, false, 0f));
			carPerformancePanel.Invoke("Dismiss", 0f);
			mainCamera.animation.Rewind("Car-To-Garage");
			mainCamera.animation["Car-To-Garage"].speed = 1f;
			mainCamera.animation.Play("Car-To-Garage");
			yield return new UnityEngine.WaitForSeconds(mainCamera.animation["Car-To-Garage"].length);
			UnityEngine.Object.Instantiate((UnityEngine.Transform)UnityEngine.Resources.Load("tutorial_Upgrades", typeof(UnityEngine.Transform)));
			while (isBusy == true)
			{
				yield return null;
			}
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, true, 0f));
			carPerformancePanel.Invoke("BringIn", 0f);
			garagePanel.Invoke("BringIn", 0f);
			upgradesPanel.Invoke("BringIn", 0f);
			winningsTextContainer.SetActiveRecursively(true);

			global::UnityEngine.Debug.Log("**Set tutorialUpgrades to 1");
			P31Prefs.SetInt("tutorialUpgrades", 1);
		}
		else
		{
			StartCoroutine(lockGui(mainCamera.animation["Car-To-Garage"].length));
			garagePanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.2F);
			upgradesPanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.1F);
			carSelectPanel.Invoke("Dismiss", 0f);
			StartCoroutine(timedActiveRecursively(winningsTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2F));
			StartCoroutine(timedActiveRecursively(careerTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(cashTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.1F));
			mainCamera.animation.Rewind("Car-To-Garage");
			mainCamera.animation["Car-To-Garage"].speed = 1f;
			mainCamera.animation.Play("Car-To-Garage");
		}
	}

	public virtual void leaveGarage()
	{
		//Desc This fn is used when the user leaves the garage
		if (isBusy == true)
		{
			return;
		}
		print("LEAVING THE GARAGE");
		beep();
		droidTrack = 7;
		sponsorReturn = string.Empty;
		garageStore = false;

		// When money was spent on upgrades this session, the camera stays in the garage. A confirm
		// panel comes in at 0.25 s, and isBusy stays set so that other input is blocked while it
		// is shown.
		if (cashSpentOnUpgradesThisSession > 0)
		{
			navToCups = false;
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0f));
			panelConfirm.Invoke("BringIn", 0.25f);
			upgradesPanel.Invoke("Dismiss", 0f);
			isBusy = true;
		}
		else
		{
			StartCoroutine(lockGui(mainCamera.animation["Car-To-Garage"].length));
			winningsTextContainer.SetActiveRecursively(false);
			garagePanel.Invoke("Dismiss", 0f);
			upgradesPanel.Invoke("Dismiss", 0f);
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0f));
			carSelectPanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.2F);
			StartCoroutine(timedActiveRecursively(careerTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2F));
			StartCoroutine(timedActiveRecursively(cashTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2F));
			// Plays "Car-To-Garage" in reverse from its end. The car select panel and career and
			// cash texts return 0.2 s before the clip finishes, and cup_tracer is reset to 0.
			mainCamera.animation["Car-To-Garage"].time = mainCamera.animation["Car-To-Garage"].length;
			mainCamera.animation["Car-To-Garage"].speed = -1f;
			mainCamera.animation.Play("Car-To-Garage");
			GameManager.cup_tracer = 0;
		}
	}
}
