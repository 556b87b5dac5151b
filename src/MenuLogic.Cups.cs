/*
 * Drives the career cup screens of the menu: moving from the garage to the championship chooser,
 * the four-race cup pages, and back, plus opening the multiplayer join and host panels. Camera
 * clip "Garage-To-Cups" is played forward to enter and backward to leave, and panel show/hide
 * calls are timed against its length. Per-slot race progress in GameManager.cupRaceProgress
 * decides which races are locked, which trophy state is shown and whether a race button launches.
 * isBusy and updatingCupScreen are shared guards: most handlers return early while either is set,
 * and UpdateCupDisplay and LaunchCupRace raise isBusy themselves.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class MenuLogic : MonoBehaviour
{
	/// <summary>
	/// Routes by GameManager.cup_tracer: 0 shows the championship chooser, 1 to 3 jump straight
	/// into ChooseCareer0/1/2 one second later. Any other value only sets sponsorReturn, locks the
	/// GUI and beeps, with no panel or camera change.
	/// </summary>
	public virtual void GotoCupSelect()
	{
		if (isBusy)
		{
			return;
		}
		print("GotoCupSelect()");
		sponsorReturn = "cupselect";
		// Locks the GUI for 0.9 s, the same delay used for delayTrophy below.
		StartCoroutine(lockGui(0.9f));
		beep();
		if (GameManager.cup_tracer == 0)
		{
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0));
			upgradesPanel.Invoke("Dismiss", 0);
			garagePanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			// The chooser slides in 0.075 s after the camera clip ends, so it appears once the
			// camera has reached the cups view.
			chooseCareerPanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length + 0.075f);
			Invoke("delayTrophy", 0.9f);
			// Rewinding and forcing speed 1 is needed because leaveCups leaves this clip at speed
			// -1.
			mainCamera.animation.Rewind("Garage-To-Cups");
			mainCamera.animation["Garage-To-Cups"].speed = 1;
			mainCamera.animation.Play("Garage-To-Cups");
		}
		else if (GameManager.cup_tracer == 1)
		{
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0));
			upgradesPanel.Invoke("Dismiss", 0);
			garagePanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			sponsorReturn = string.Empty;
			// sponsorReturn is cleared here, unlike the 0 branch, which keeps "cupselect".
			Invoke("ChooseCareer0", 1f);
			droidTrack = 9;
			mainCamera.animation.Rewind("Garage-To-Cups");
			mainCamera.animation["Garage-To-Cups"].speed = 1;
			mainCamera.animation.Play("Garage-To-Cups");
		}
		else if (GameManager.cup_tracer == 2)
		{
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0));
			upgradesPanel.Invoke("Dismiss", 0);
			garagePanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			sponsorReturn = string.Empty;
			droidTrack = 9;
			Invoke("ChooseCareer1", 1f);
			mainCamera.animation.Rewind("Garage-To-Cups");
			mainCamera.animation["Garage-To-Cups"].speed = 1;
			mainCamera.animation.Play("Garage-To-Cups");
		}
		else if (GameManager.cup_tracer == 3)
		{
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0));
			upgradesPanel.Invoke("Dismiss", 0);
			garagePanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			sponsorReturn = string.Empty;
			droidTrack = 9;
			Invoke("ChooseCareer2", 1f);
			mainCamera.animation.Rewind("Garage-To-Cups");
			mainCamera.animation["Garage-To-Cups"].speed = 1;
			mainCamera.animation.Play("Garage-To-Cups");
		}
	}

	/// <summary>
	/// Shows a trophy cup only while its championshipTrophy value is below 4. championshipTrophy
	/// must have at least as many entries as careerTrophyCups, and at least three for the call
	/// below.
	/// </summary>
	public virtual void delayTrophy()
	{
		print("MenuLogic::delayTrophy()");
		for (var i = 0; i < careerTrophyCups.Length; i++)
		{
			if (GameManager.championshipTrophy[i] < 4)
			{
				careerTrophyCups[i].active = true;
			}
			else
			{
				careerTrophyCups[i].active = false;
			}
		}
		// Passes each of the first three championshipTrophy values shifted down by one, e.g. 4
		// becomes 3.
		UpdateChampionCup(GameManager.championshipTrophy[0] - 1, GameManager.championshipTrophy[1] - 1, GameManager.championshipTrophy[2] - 1);
	}

	/// <summary>
	/// Before showing the cup pages, scans the current championship's progress slots in order and
	/// repairs one gap. A 0 slot found while no slot has yet reached 4 marks every slot of the cup
	/// that starts there with 9. The display code treats 9 as unlocked with no trophy.
	/// </summary>
	public virtual void gotoCups()
	{
		print("going to cups for championship " + GameManager.cupCurrentChampionship);
		beep();
		droidTrack = 9;
		var highestProgress = 1;
		var raceSlot = 0;
		var cupIndex = 0;
		for (var i = 0; i < GameManager.cupRaceProgress[GameManager.cupCurrentChampionship].Length; i++)
		{
			// highestProgress starts at 1 and only grows from earlier non-zero slots, so any 0
			// reached before a 4 counts as invalid.
			if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i] == 0 && highestProgress < 4)
			{
				print("******* INVALID CAREER PROGRESS FOUND *******");
				var raceOffset = 0;
				// Finds which cup begins at raceSlot by summing racesInCup. Example: racesInCup
				// {2,2}, progress {1,1,0,...}: raceSlot is 2, the loop adds 2 and leaves cupIndex
				// at 1, and slots 2 and 3 become 9. If the first slot is 0, the loop does not run
				// and cup 0 is used.
				for (; raceOffset < raceSlot && raceOffset < GameManager.cupRaceProgress[GameManager.cupCurrentChampionship].Length; cupIndex++)
				{
					raceOffset += GameManager.racesInCup[GameManager.cupCurrentChampionship][cupIndex];
				}
				raceOffset = 0;
				while (raceOffset < GameManager.racesInCup[GameManager.cupCurrentChampionship][cupIndex])
				{
					GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][raceSlot + raceOffset] = 9;
					raceOffset++;
				}
				break;
			}
			else if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i] > 3)
			{
				// A value above 3 ends the scan without counting the slot.
				break;
			}
			raceSlot++;
			if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i] > highestProgress)
			{
				highestProgress = GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i];
				if (highestProgress == 4)
				{
					break;
				}
			}
		}
		cupsPanel.Invoke("BringIn", 0);
		// Only the arrow at the edge of the current page range is hidden; UpdateCupDisplay sets
		// both arrows again afterwards.
		if (GameManager.currentlySelectedCupPage == 0)
		{
			StartCoroutine(timedActive(cupSelectLeftArrow.gameObject, false, 0));
			cupSelectLeftArrow.SetColor(Color.white);
		}
		else if (GameManager.currentlySelectedCupPage == GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
		{
			StartCoroutine(timedActive(cupSelectRightArrow.gameObject, false, 0));
			cupSelectRightArrow.SetColor(Color.white);
		}
		StartCoroutine(timedActive(cupSelectGUI.gameObject, true, 0));
		StartCoroutine(timedActiveRecursively(cupSelectOverlayPanel, true, 0));
		// Redraws the page with arrows and fresh cup art, starting in the same frame because the
		// delay is 0.
		StartCoroutine(UpdateCupDisplay(0, true, true));
	}

	public virtual void popUpShowCupChoices()
	{
		isCupPopUp = true;
		showCupChoices();
	}

	/// <summary>
	/// Returns from the cup pages to the championship chooser without moving the camera. It resets
	/// cup_tracer to 0 so the next GotoCupSelect shows the chooser again.
	/// </summary>
	public virtual void showCupChoices()
	{
		droidTrack = 8;
		sponsorReturn = "cupselect";
		cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively(false);
		cupPrizeOverlay.SetActiveRecursively(false);
		beep();
		cupLocks[0].transform.parent.gameObject.SetActiveRecursively(false);
		// delayTrophy is still scheduled 0.9 s later, after the container below is switched off.
		GameManager.cup_tracer = 0;
		StartCoroutine(timedActiveRecursively(upgradesTextContainer, false, 0));
		upgradesPanel.Invoke("Dismiss", 0);
		garagePanel.Invoke("Dismiss", 0);
		carPerformancePanel.Invoke("Dismiss", 0);
		chooseCareerPanel.Invoke("BringIn", 0);
		Invoke("delayTrophy", 0.9f);
		cupsPanel.Invoke("Dismiss", 0);
		cupSelectGUI.gameObject.active = false;
		StartCoroutine(timedActiveRecursively(cupSelectOverlayPanel, false, 0));
		careerTrophyCupsContainer.SetActiveRecursively(false);
	}

	/// <summary>
	/// Leaves the cup screens for the garage by playing the camera clip backwards. It is ignored
	/// while busy or while the cup page is being redrawn.
	/// </summary>
	public virtual void leaveCups()
	{
		print("isBusy = " + isBusy);
		print("updatingCupScreen = " + updatingCupScreen);
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		sponsorReturn = string.Empty;
		// The career cash panel is looked up by scene path and dismissed only if it exists.
		if (GameObject.Find("UI-Container/Panel-CareerCash"))
		{
			var cashPanel = (UIBistateInteractivePanel) GameObject.Find("UI-Container/Panel-CareerCash").GetComponent(typeof(UIBistateInteractivePanel));
			cashPanel.Invoke("Dismiss", 0);
		}
		else
		{
			print("There was no career cash to hide");
		}
		cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively(false);
		cupPrizeOverlay.SetActiveRecursively(false);
		print("leaveCups()");
		beep();
		// The GUI stays locked for the whole reverse clip.
		StartCoroutine(lockGui(mainCamera.animation["Garage-To-Cups"].length));
		cupLocks[0].transform.parent.gameObject.SetActiveRecursively(false);
		// Garage panels are timed to arrive 0.2 s before the clip ends, and upgrades and stats 0.1
		// s before.
		garagePanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.2f);
		carPerformancePanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.2f);
		upgradesPanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.1f);
		GetUpgradeLevelsForCar(currentCar);
		StartCoroutine(UpdateStatsDisplayForCar(currentCar, mainCamera.animation["Garage-To-Cups"].length - 0.1f));
		StartCoroutine(timedActiveRecursively(winningsTextContainer, true, mainCamera.animation["Garage-To-Cups"].length - 0.2f));
		StartCoroutine(timedActiveRecursively(upgradesTextContainer, true, mainCamera.animation["Garage-To-Cups"].length - 0.2f));
		cupsPanel.Invoke("Dismiss", 0);
		cupSelectGUI.gameObject.active = false;
		StartCoroutine(timedActiveRecursively(cupSelectOverlayPanel, false, 0));
		// Jumping to the clip's end and setting speed -1 plays it backwards to the garage view.
		mainCamera.animation["Garage-To-Cups"].time = mainCamera.animation["Garage-To-Cups"].length;
		mainCamera.animation["Garage-To-Cups"].speed = -1;
		mainCamera.animation.Play("Garage-To-Cups");
		droidTrack = 8;
		careerTrophyCupsContainer.SetActiveRecursively(false);
		chooseCareerPanel.Invoke("Dismiss", 0.1f);
	}

	/// <summary>
	/// Steps one cup page left, stopping at page 0. The button scale is reset before the busy
	/// check, so even ignored presses restore it.
	/// </summary>
	public virtual void CupSelectLeftArrow()
	{
		var leftArrowObject = GameObject.Find("Controls_Left");
		if (leftArrowObject)
		{
			leftArrowObject.gameObject.transform.localScale = new Vector3(1, 1, 1);
		}
		beep();
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		if (GameManager.currentlySelectedCupPage > 0)
		{
			GameManager.currentlySelectedCupPage--;
		}
		// Redraws and reloads the art even when the page did not change.
		UpdateCupDisplay(true, true);
	}

	public virtual void CupSelectRightArrow()
	{
		var rightArrowObject = GameObject.Find("Controls_Right");
		if (rightArrowObject)
		{
			rightArrowObject.gameObject.transform.localScale = new Vector3(1, 1, 1);
		}
		beep();
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		if (GameManager.currentlySelectedCupPage < GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
		{
			GameManager.currentlySelectedCupPage++;
		}
		UpdateCupDisplay(true, true);
	}

	/// <summary>
	/// After the delay, loads a cup-select texture from Resources/CareerCupSelectScreens. A missing
	/// or non-texture asset yields null through the as cast.
	/// </summary>
	public virtual IEnumerator LoadCupSelectScreen(string textureName, float delay)
	{
		yield return new WaitForSeconds(delay);
		cupSelectGUI.texture = Resources.Load("CareerCupSelectScreens/" + textureName, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// The four corner buttons map to slots 0 to 3 of the current page. A race launches only when
	/// its progress is above 0, since 0 is the locked state in UpdateCupDisplay.
	/// </summary>
	public virtual void TopLeftCupRace()
	{
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		// Slot index is position plus page times 4, e.g. page 1 top-left is slot 4.
		if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][0 + GameManager.currentlySelectedCupPage * 4] > 0)
		{
			beep(soundStartRace);
			print("chose page " + (GameManager.currentlySelectedCupPage + 1) + " race 1");
			LaunchCupRace(1);
		}
	}

	public virtual void TopRightCupRace()
	{
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][1 + GameManager.currentlySelectedCupPage * 4] > 0)
		{
			beep(soundStartRace);
			print("chose page " + (GameManager.currentlySelectedCupPage + 1) + " race 2");
			LaunchCupRace(2);
		}
	}

	public virtual void BottomLeftCupRace()
	{
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][2 + GameManager.currentlySelectedCupPage * 4] > 0)
		{
			beep(soundStartRace);
			print("chose page " + (GameManager.currentlySelectedCupPage + 1) + " race 3");
			LaunchCupRace(3);
		}
	}

	public virtual void BottomRightCupRace()
	{
		if (isBusy || updatingCupScreen)
		{
			return;
		}
		if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][3 + GameManager.currentlySelectedCupPage * 4] > 0)
		{
			beep(soundStartRace);
			print("chose page " + (GameManager.currentlySelectedCupPage + 1) + " race 4");
			LaunchCupRace(4);
		}
	}

	/// <summary>
	/// Records the chosen race, sets up the career game for its track and laps, and starts loading
	/// the level. raceChosen is 1-based: page 2, race 3 gives index 2 + 2*4 = 10.
	/// </summary>
	public virtual void LaunchCupRace(int raceChosen)
	{
		print("LaunchCupRace()");
		// isBusy is set and not cleared here, blocking other menu input while the level loads.
		isBusy = true;
		GameManager.cupCurrentRace[GameManager.cupCurrentChampionship] = raceChosen - 1 + GameManager.currentlySelectedCupPage * 4;
		// Track numbers can be negative; UpdateCupDisplay treats negative values as reversed
		// layouts.
		var trackNum = GameManager.cupTrack[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]];
		print("chosen page " + (GameManager.currentlySelectedCupPage + 1) + ", race " + raceChosen + string.Empty);
		print("       track num: " + trackNum + " (" + GameManager.levelDisplayNameString(trackNum) + ")");
		var laps = GameManager.cupRaceLaps[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]];
		// The car comes from P31Prefs and the skin from the career paint (1-based, as changePaint
		// saves it; the race takes it 0-based).
		GameManager.localPlayer.carType = P31Prefs.GetInt("careerCar");
		GameManager.localPlayer.carSkin = PlayerPrefs.GetInt("P1_car_" + GameManager.localPlayer.carType + "_presentSkin", 1) - 1;
		GameManager.initGame(gameMode.career, trackNum, laps, 1, 6, true);
		// The current page is stored under "careerCup", with the "inQuickRace" flag set to 1.
		P31Prefs.SetInt("inQuickRace", 1);
		P31Prefs.SetInt("careerCup", GameManager.currentlySelectedCupPage);
		StartCoroutine(loadLevel(trackNum));
	}

	public virtual IEnumerator UpdateCupDisplayArrows(float delay)
	{
		yield return new WaitForSeconds(delay);
		UpdateCupDisplayArrows();
	}

	/// <summary>
	/// Hides the right arrow on the last page and the left arrow on page 0, showing them otherwise,
	/// each after 0.11 s.
	/// </summary>
	public virtual void UpdateCupDisplayArrows()
	{
		if (GameManager.currentlySelectedCupPage == GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
		{
			StartCoroutine(timedActive(cupSelectRightArrow.gameObject, false, 0.11f));
		}
		else
		{
			StartCoroutine(timedActive(cupSelectRightArrow.gameObject, true, 0.11f));
		}
		if (GameManager.currentlySelectedCupPage == 0)
		{
			StartCoroutine(timedActive(cupSelectLeftArrow.gameObject, false, 0.11f));
		}
		else
		{
			StartCoroutine(timedActive(cupSelectLeftArrow.gameObject, true, 0.11f));
		}
	}

	/// <summary>
	/// Fills the four slots of the current page: trophy state, lock cover, track name, time of day,
	/// laps, prize and, on a new page, the cup art. isBusy is held for the duration and cleared at
	/// the end.
	/// </summary>
	public virtual void UpdateCupDisplay(bool needsButtons, bool newPage)
	{
		isBusy = true;
		if (needsButtons)
		{
			if (GameManager.currentlySelectedCupPage == GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
			{
				cupSelectRightArrow.gameObject.active = false;
			}
			else
			{
				cupSelectRightArrow.gameObject.active = true;
			}
			if (GameManager.currentlySelectedCupPage == 0)
			{
				cupSelectLeftArrow.gameObject.active = false;
			}
			else
			{
				cupSelectLeftArrow.gameObject.active = true;
			}
		}
		cupNameSpriteText.Text = GameManager.cupSelectionPageNames[GameManager.cupCurrentChampionship][GameManager.currentlySelectedCupPage];
		for (var i = 0; i < 4; i++)
		{
			var progress = GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i + GameManager.currentlySelectedCupPage * 4];
			// Progress 1 to 8 maps to trophy states 0 to 3, with 5 to 8 clamped to 4 first.
			// Progress 0, 9 and anything outside 1 to 8 show state 4.
			if (progress > 0 && progress < 9)
			{
				if (progress > 4)
				{
					progress = 4;
				}
				(GameObject.Find("Trophy_" + i).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetToggleState(progress - 1);
			}
			else
			{
				(GameObject.Find("Trophy_" + i).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetToggleState(4);
			}
			// Any non-zero progress counts as unlocked: the cover becomes fully transparent and
			// the lock is hidden.
			if (progress != 0)
			{
				var coverColor = ((UIButton) GameObject.Find("LockedCupCover_" + i).GetComponent(typeof(UIButton))).Color;
				coverColor.a = 0f;
				((UIButton) GameObject.Find("LockedCupCover_" + i).GetComponent(typeof(UIButton))).Color = coverColor;
				cupLocks[i].active = false;
			}
			else
			{
				cupLocks[i].active = true;
				// Covers darken on pages beyond the highest unlocked one. With
				// highestUnlockedCupPage 1, page index 2 gives (180 + 2*35)/255 = 250/255, and any
				// page up to the unlocked one gives 180/255.
				var coverAlpha = (180f + Mathf.Max(GameManager.currentlySelectedCupPage + 1 - GameManager.highestUnlockedCupPage[GameManager.cupCurrentChampionship], 0) * 35f) / 255f;
				var coverColor = ((UIButton) GameObject.Find("LockedCupCover_" + i).GetComponent(typeof(UIButton))).Color;
				coverColor.a = coverAlpha;
				((UIButton) GameObject.Find("LockedCupCover_" + i).GetComponent(typeof(UIButton))).Color = coverColor;
			}
			var raceIndex = GameManager.currentlySelectedCupPage * 4 + i;
			var trackName = string.Empty + GameManager.levelDisplayName[Mathf.Abs(GameManager.cupTrack[GameManager.cupCurrentChampionship][raceIndex])];
			// The display name must contain "(": the text before it, minus its last character,
			// becomes the track name, and the text after it is checked for "Day".
			var nameParts = trackName.Split("("[0]);
			trackName = nameParts[0].Substring(0, nameParts[0].Length - 1);
			// Negative track numbers are reversed layouts. Names of 8 or more characters get the
			// shorter " (rev)" suffix.
			if (GameManager.cupTrack[GameManager.cupCurrentChampionship][raceIndex] < 0)
			{
				if (trackName.Length >= 8)
				{
					trackName += " (rev)";
				}
				else
				{
					trackName += " (reverse)";
				}
			}
			var timeOfDay = 1;
			if (nameParts[1].IndexOf("Day") != -1)
			{
				timeOfDay = 0;
			}
			(GameObject.Find("Text_TrackName_" + i).GetComponent(typeof(SpriteText)) as SpriteText).Text = trackName;
			(GameObject.Find("TimeOfDay_" + i).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(timeOfDay);
			(GameObject.Find("Text_RaceLaps_" + i).GetComponent(typeof(SpriteText)) as SpriteText).Text = GameManager.cupRaceLaps[GameManager.cupCurrentChampionship][raceIndex] + " Laps";
			// Prize text is shown only for unlocked slots, rounded after applying
			// cupRaceWinningsMultiplier.
			if (progress != 0)
			{
				(GameObject.Find("Text_Prize" + i).GetComponent(typeof(SpriteText)) as SpriteText).Text = "$" + Mathf.RoundToInt(GameManager.cupRacePrize[GameManager.cupCurrentChampionship][raceIndex] * GameManager.cupRaceWinningsMultiplier);
			}
			else
			{
				(GameObject.Find("Text_Prize" + i).GetComponent(typeof(SpriteText)) as SpriteText).Text = string.Empty;
			}
			// Cup art is loaded only when the page changed; it is indexed by the absolute track
			// number, so reversed tracks reuse the forward art.
			if (newPage)
			{
				cupGUIPanels[i].gameObject.active = true;
				cupGUIPanels[i].guiTexture.texture = (Texture) PackedManager.LoadTexture(PackedManager.bundleGroups.TextureCups, GameManager.cupTrackArt[Mathf.Abs(GameManager.cupTrack[GameManager.cupCurrentChampionship][raceIndex])]);
			}
		}
		cupPrizeOverlay.SetActiveRecursively(true);
		// Forces a garbage collection once the page's textures have been swapped.
		System.GC.Collect();
		isBusy = false;
	}

	/// <summary>
	/// Waits the delay, then runs the synchronous redraw. isBusy is not raised while waiting.
	/// </summary>
	public virtual IEnumerator UpdateCupDisplay(float delay, bool needsButtons, bool newPage)
	{
		yield return new WaitForSeconds(delay);
		UpdateCupDisplay(needsButtons, newPage);
	}

	/// <summary>
	/// Clears the secret-unlock flag and beeps.
	/// </summary>
	public virtual void endUnlockSecretCar()
	{
		inSecretUnlock = false;
		beep();
	}

	public virtual void ShowCareerCompleteMessage(int lol)
	{
	}

	/// <summary>
	/// StartCoroutine runs loadLevel up to its first yield before the "Credits" flag is written.
	/// </summary>
	public virtual void ShowCredits()
	{
		StartCoroutine(loadLevel(-1337));
		PlayerPrefs.SetInt("Credits", 1);
	}

	/// <summary>
	/// Swaps the multiplayer panel for the join panel, first making sure the multiplayer menu
	/// object is active. It does nothing while busy.
	/// </summary>
	public virtual void openJoinPanel()
	{
		var menuActive = true;
		if (isBusy)
		{
			return;
		}
		if (multiplayerMenuObject.active != menuActive)
		{
			multiplayerMenuObject.active = true;
		}
		beep();
		hideSearchingPanel();
		hideHostedGamePanel();
		hideOnlineFeedbackPanel();
		multiplayerPanel.Invoke("Dismiss", 0);
		// The join panel comes in 0.1 s after the multiplayer panel starts leaving.
		joinPanel.Invoke("BringIn", 0.1f);
		mpJoinPaintButton.gameObject.active = true;
		mpJoinReadyButton.gameObject.active = true;
		// On joining, the edit button is hidden while paint, ready and car buttons are shown.
		mpJoinEditButton.gameObject.active = false;
		mpJoinCarButton.gameObject.active = true;
	}

	/// <summary>
	/// Opens the host lobby: it resets paint and the track to 1, shows the first quick-race car,
	/// and applies the race settings held by multiplayerGUILogic.
	/// </summary>
	public virtual void openHostPanel()
	{
		// GameObject.Find returns only active objects, so an inactive menu takes the warning
		// branch.
		var multiplayerMenu = GameObject.Find("MultiplayerMenu");
		if (multiplayerMenu != null)
		{
			multiplayerMenu.active = true;
		}
		else
		{
			Debug.Log("WARNING: The MultiplayerMenu was nto accenot accessable");
		}
		resetPaint();
		print("openHostPanel()");
		hideSearchingPanel();
		hideHostedGamePanel();
		hideOnlineFeedbackPanel();
		hideOnlinePanel();
		currentMpTrack = 1;
		UpdateMPTrackNameLabel();
		// Ready and waiting buttons appear 0.2 s later, after the hosted-game panel has been
		// hidden.
		StartCoroutine(timedActive(mpHostReadyButton.gameObject, true, 0.2f));
		hideHostedGamePanel();
		StartCoroutine(timedActive(mpHostWaitingButton.gameObject, true, 0.2f));
		multiplayerPanel.Invoke("Dismiss", 0);
		hostPanel.Invoke("BringIn", 0);
		// Entering the lobby turns on the multiplayer camera along with the inLobby flag.
		inLobby = true;
		mpCamera.active = true;
		currentQuickCar = 0;
		StartCoroutine(timedActiveRecursively(quickRaceCars[currentQuickCar], true, 0));
		setHostEdit();
		// Track, lap count and difficulty are taken from multiplayerGUILogic's stored race
		// settings.
		StartCoroutine(SetRaceSettings(multiplayerGUILogic._raceSettingsTrack, multiplayerGUILogic._raceSettingsNumLaps, multiplayerGUILogic._raceSettingsDifficulty));
	}
}
