/*
 * Coroutines for the career cup menu, plus two multiplayer and panel helpers. After a race,
 * NewCupTrophy stores an improved finishing rank, plays the trophy burst and reports achievements,
 * then pays winnings through AddCupWinnings. When the highest unlocked cup has been completed, it
 * runs UnlockCup. UnlockCup may first show a secret car through UnlockSecretCar, then opens each
 * race of the next cup through UnlockCupRace. All of them read and write GameManager's
 * per-championship arrays indexed by cupCurrentChampionship, and they hold MenuLogic.isBusy true
 * while animating.
 */
using UnityEngine;
using System.Collections;

public partial class MenuLogic : MonoBehaviour
{

	/// <summary>
	/// A lower rank number is better, and 9 marks a race that is unlocked but not yet placed in
	/// (set by UnlockCupRace). The coroutine finishes by saving progress, bringing in the cups
	/// panel and clearing isBusy.
	/// </summary>
	private IEnumerator NewCupTrophy(int cupRace)
	{
		print("NewCupTrophy(" + cupRace + ")");
		MenuLogic.isBusy = true;
		float cupGetProgress = 0;
		yield return new WaitForSeconds(1);
		// Acts only when a new rank was recorded and it beats the stored one, for example new 2
		// against stored 9.
		if ((GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][cupRace] > 0) && (GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][cupRace] < GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace]))
		{
			yield return new WaitForSeconds(1);
			// A race counts toward cup completion only the first time it enters the top three.
			// Going from 9 to 2 increments the count, while going from 3 to 1 does not.
			if ((GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][cupRace] < 4) && (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] > 3))
			{
				GameManager.racesCompletedInCurrentCup[GameManager.cupCurrentChampionship]++;
			}
			GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] = GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][cupRace];
			if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] <= 3)
			{
				// Each cup page shows races in a 2x2 grid, so the index within the page picks the
				// trophy corner. For example, race 6 gives cycleIndex 2, so x is 0 and y is 1,
				// which places the burst at (10.28, -3.34).
				var cycleIndex = cupRace % 4;
				var x = cycleIndex % 2;
				var y = cycleIndex / 2;
				float xPos = 0;
				float yPos = 0;
				float zPos = 0;
				if (x == 0) xPos = 10.28f;
				else xPos = -10.28f;
				zPos = 2;
				if (y == 0) yPos = 3.52f;
				else yPos = -3.34f;
				particleEmitter_NewTrophyBurst.transform.localPosition = new Vector3(xPos, yPos, zPos);
				particleEmitter_NewTrophyBurst.Emit();
				beep(soundFirstPlace);
				cupGetProgress = 0;
				if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] == 1)
				{
					if ((!P31Prefs.HasKey("achievmentUnlocked_First")) || P31Prefs.GetInt("achievmentUnlocked_First") == 0)
					{
						SocialKit.UnlockAchievement("First");
						P31Prefs.SetInt("achievmentUnlocked_First", 1);
					}
					// 'Cup Get' covers only the first four races, adding 25 per first place; three
					// wins give 75.
					if (cupRace < 4)
					{
						for (var i = 0; i < 4; i++)
						{
							if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][i] == 1) cupGetProgress += 25;
						}
						print("Attempting to update GameCenter achievement \'Cup Get!\' to " + cupGetProgress + " percent...");
					}
					float masterProgress = 0;
					// Each first place adds an equal share of 100. With 20 races, each win adds 5.
					for (var raceIndex = 0; raceIndex < GameManager.cupRaceProgress[GameManager.cupCurrentChampionship].Length; raceIndex++)
					{
						if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][raceIndex] == 1) masterProgress += 100.0f / GameManager.cupRaceProgress[GameManager.cupCurrentChampionship].Length;
					}
					print("Attempting to update GameCenter achievement \'Mini Motor Master\' to " + masterProgress + " percent...");
					SocialKit.UpdateAchievement(masterProgress, "MiniMotorMaster");
				}
			}
			print("   - new trophy for reaching position " + GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] + " in career race " + cupRace);
			UpdateCupDisplay(false, false);
			MenuLogic.isBusy = true;
		}
		if (GameManager.cupRaceWinnings > 0)
		{
			yield return new WaitForSeconds(0.8f);
			// AddCupWinnings clears isBusy when it ends, so it is set again for the steps that
			// follow.
			yield return StartCoroutine(AddCupWinnings());
			MenuLogic.isBusy = true;
		}
		// Finds which cup cupRace belongs to by walking the race counts of each cup. With four
		// races per cup, race 5 ends with cycle 1, while race 3 stays in cycle 0.
		var cycle = 0;
		var cycleRace = 0;
		for (var race = 0; race < cupRace; race++)
		{
			cycleRace++;
			if (cycleRace >= GameManager.racesInCup[GameManager.cupCurrentChampionship][cycle])
			{
				cycle++;
				cycleRace = 0;
			}
		}
		print("if ( " + GameManager.racesCompletedInCurrentCup[GameManager.cupCurrentChampionship] + " == " + GameManager.racesInCup[GameManager.cupCurrentChampionship][GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]] + "  &&  " + cycle + " == " + GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship] + " )");
		// The cup is complete when its top-three count equals its race count and this race lies in
		// that same highest unlocked cup.
		if ((GameManager.racesCompletedInCurrentCup[GameManager.cupCurrentChampionship] == GameManager.racesInCup[GameManager.cupCurrentChampionship][GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]]) && (cycle == GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]))
		{
			print("** CUP " + GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship] + " COMPLETE!!! ***");
			var nextCup = GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship] + 1;
			yield return StartCoroutine(UnlockCup(nextCup));
			if ((nextCup >= 5) && (!PlayerPrefs.HasKey("askedForReview")))
			{
				Review();
				PlayerPrefs.SetInt("askedForReview", 1);
			}
			// The counter restarts so that it measures the newly unlocked cup.
			GameManager.racesCompletedInCurrentCup[GameManager.cupCurrentChampionship] = 0;
		}
		GameManager.saveCareerModeProgress();
		yield return new WaitForSeconds(1);
		cupsPanel.Invoke("BringIn", 0);
		UpdateCupDisplay(true, false);
		MenuLogic.isBusy = false;
		// cupGetProgress stays 0 unless this race was just won in the first four, and that value
		// is sent as is.
		if (cupRace < 4) SocialKit.UpdateAchievement(cupGetProgress, "CupGet");
	}

	/// <summary>
	/// Shows the old cash total, then after a second adds the winnings times the multiplier,
	/// rounded to an int (150 × 1.5 adds 225). It clears both the race winnings and the pickup
	/// cash, and stores the new total through CryptoManager.
	/// </summary>
	public IEnumerator AddCupWinnings()
	{
		MenuLogic.isBusy = true;
		this.winningsTextContainer.SetActiveRecursively(true);
		var winningsLabel = (SpriteText)GameObject.Find("Text_Winnings").GetComponent(typeof(SpriteText));
		winningsLabel.Text = "$" + GameManager.careerCash;
		yield return new WaitForSeconds(1);
		beep(soundMoney);
		print("current cash: $" + GameManager.careerCash + "   winnings: $" + Mathf.RoundToInt(GameManager.cupRaceWinnings * GameManager.cupRaceWinningsMultiplier));
		GameManager.careerCash += Mathf.RoundToInt(GameManager.cupRaceWinnings * GameManager.cupRaceWinningsMultiplier);
		GameManager.cupRaceWinnings = 0;
		GameManager.cupPickupCash = 0;
		winningsLabel.Text = "$" + GameManager.careerCash;
		print("current cash now: $" + GameManager.careerCash + "   winnings now: $" + GameManager.cupRaceWinnings);
		CryptoManager.SetInt("careerCash", GameManager.careerCash);
		yield return new WaitForSeconds(1);
		MenuLogic.isBusy = false;
	}

	/// <summary>
	/// Acts only on races still locked (progress 0 or less) and marks them 9, meaning unlocked but
	/// unplaced. It first switches to the race's page, four races per page, so the shatter burst is
	/// seen. The yield gives the display a frame to refresh before the bursts play.
	/// </summary>
	private IEnumerator UnlockCupRace(int cupRace)
	{
		print("UnlockCupRace(" + cupRace + ")");
		if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] <= 0)
		{
			var cycleIndex = cupRace % 4;
			var x = cycleIndex % 2;
			var y = cycleIndex / 2;
			float xPos = 0;
			float yPos = 0;
			float zPos = 0;
			if (x == 0) xPos = 6.72f;
			else xPos = -6.724f;
			if (y == 0) yPos = 3.62f;
			else yPos = -3.22f;
			zPos = 2;
			particleEmitter_LockShatterBurst.transform.localPosition = new Vector3(xPos, yPos, zPos);
			particleEmitter_TrackRevealBurst.transform.localPosition = new Vector3(xPos, yPos, zPos);
			var currentPage = GameManager.currentlySelectedCupPage;
			// For example, race 9 is on page 2.
			GameManager.currentlySelectedCupPage = cupRace / 4;
			GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][cupRace] = 9;
			if (GameManager.currentlySelectedCupPage != currentPage) UpdateCupDisplay(false, true);
			else UpdateCupDisplay(false, false);
			yield return null;
			particleEmitter_LockShatterBurst.Emit();
			particleEmitter_TrackRevealBurst.Emit();
			beep(soundBrokenGlass);
			// cupTrack entries may be negative and are 1-based, hence Abs and -1 to find the
			// quick-race track to unlock.
			GameManager.quickraceTrackLocked[Mathf.Abs(GameManager.cupTrack[GameManager.cupCurrentChampionship][cupRace]) - 1] = false;
		}
	}

	/// <summary>
	/// Per championship, certain cup numbers first award a secret car and may show the credits.
	/// When cup equals the number of cups there is none left to open, so only the car step runs.
	/// </summary>
	IEnumerator UnlockCup(int cup)
	{
		print("UnlockCup(" + cup + ")");
		Debug.Log("This is the cup tracer value " + GameManager.cupCurrentChampionship + "_____________________________");
		switch (GameManager.cupCurrentChampionship)
		{
			case 0:
				if (cup == 6)
				{
					yield return StartCoroutine(UnlockSecretCar(4));
				}

				if (cup == 11)
				{
					yield return StartCoroutine(UnlockSecretCar(11));
				}

				if (cup == 19)
				{
					yield return StartCoroutine(UnlockSecretCar(12));
					GameManager.saveCareerModeProgress();
					if (PlayerPrefs.GetInt("Credits") == 0)
						ShowCredits();
				}
				break;
			case 1:

				if (cup == 12)
				{
					yield return StartCoroutine(UnlockSecretCar(15));
					GameManager.saveCareerModeProgress();
					if (PlayerPrefs.GetInt("Credits") == 0)
						ShowCredits();
				}
				break;
			case 2:

				if (cup == 12)
				{
					yield return StartCoroutine(UnlockSecretCar(19));
					GameManager.saveCareerModeProgress();
					if (PlayerPrefs.GetInt("Credits") == 0)
						ShowCredits();
				}
				break;
		}
		if (cup != GameManager.racesInCup[GameManager.cupCurrentChampionship].Length)
		{
			// Sums the races of every cup up to the highest unlocked one to get the index of the
			// new cup's first race. With four races per cup and highest 0, this gives 4, and the
			// page is (4+1)/4 = 1.
			var cupRaceNum = 0;
			for (var i = 0; i <= GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]; i++)
			{
				cupRaceNum += GameManager.racesInCup[GameManager.cupCurrentChampionship][i];
			}
			var page = (cupRaceNum + 1) / 4;
			if (page != GameManager.currentlySelectedCupPage)
			{
				GameManager.currentlySelectedCupPage = page;
				UpdateCupDisplay(false, true);
				MenuLogic.isBusy = true;
				yield return new WaitForSeconds(0.5f);
			}
			// Races are started one by one, half a second apart, without waiting for each to
			// finish.
			for (var j = 0; j < GameManager.racesInCup[GameManager.cupCurrentChampionship][cup]; j++)
			{
				StartCoroutine(UnlockCupRace(cupRaceNum + j));
				MenuLogic.isBusy = true;
				yield return new WaitForSeconds(0.5f);
			}

			GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]++;
			print("-----------------------------         highestUnlockedCup is now " + GameManager.highestUnlockedCup[GameManager.cupCurrentChampionship]);
			// The last unlocked page follows from the new cup's end, for example (4+4)/4 = 2.
			GameManager.highestUnlockedCupPage[GameManager.cupCurrentChampionship] = (cupRaceNum + GameManager.racesInCup[GameManager.cupCurrentChampionship][cup]) / 4;
			GameManager.currentlySelectedCupPage = (cupRaceNum + 1) / 4;
			yield return new WaitForSeconds(0.2f);
			UpdateCupDisplay(false, true);
			GameManager.saveCareerModeProgress();
		}
	}

	/// <summary>
	/// Runs only if the car is not already flagged as unlocked. It stores the flag both through
	/// CryptoManager and in cachedCarUnlocks. It then hides the cup GUI, shows the car under the
	/// unlock camera, and waits until inSecretUnlock is cleared or Escape is pressed before
	/// restoring everything.
	/// </summary>
	IEnumerator UnlockSecretCar(int indexOfCarToUnlock)
	{
		if (CryptoManager.GetInt(GameManager.carDisplayName[indexOfCarToUnlock] + "_unlocked") != 1)
		{
			var fov = 0.0f;
			inSecretUnlock = true;
			cupSelectGUI.gameObject.active = false;
			CryptoManager.SetInt(GameManager.carDisplayName[indexOfCarToUnlock] + "_unlocked", 1);
			cachedCarUnlocks[GameManager.carDisplayName[indexOfCarToUnlock] + "_unlocked"] = 1;
			// The main camera's field of view is saved here and put back after the showcase ends.
			fov = Camera.main.fieldOfView;
			Camera.main.fieldOfView = 37.9018f;

			if (indexOfCarToUnlock == 12) endOfGameText.SetActiveRecursively(true);

			guiCam.active = false;
			unlockCam.SetActiveRecursively(true);
			for (var i = 0; i < cupGUIPanels.Length; i++)
			{
				cupGUIPanels[i].active = false;
			}
			cupPrizeOverlay.SetActiveRecursively(false);
			if (indexOfCarToUnlock != 11)
				unlockSecretText.Text = "You have unlocked the " + GameManager.carDisplayName[indexOfCarToUnlock] + " Car!";
			else
				unlockSecretText.Text = "You have unlocked Santa's Sleigh!";
			print("Attempting to unlock GameCenter achievement \'Juicy\'...");

			if ((indexOfCarToUnlock == 4) && (P31Prefs.GetInt("achievmentUnlocked_Juicy") != 1)) SocialKit.UnlockAchievement("Juicy");
			if ((indexOfCarToUnlock == 11)) SocialKit.UnlockAchievement("HoHoHo");
			if ((indexOfCarToUnlock == 12) && (P31Prefs.GetInt("achievmentUnlocked_MiniMotorChampion") != 1)) SocialKit.UnlockAchievement("MiniMotorChampion");
			yield return new WaitForSeconds(1);
			restorePaint();
			if (indexOfCarToUnlock == 4)
				beep(soundFruitNinjaUnlock);
			else
				beep(soundFirstPlace);
			quickRaceCars[indexOfCarToUnlock].SetActiveRecursively(true);
			quickRaceCamera.active = true;

			// Polls once per frame; inSecretUnlock is cleared outside this coroutine.
			while (inSecretUnlock && !Input.GetKeyDown(KeyCode.Escape))
			{
				yield return null;
			}
			for (var carIndex = 0; carIndex < quickRaceCars.Length; carIndex++)
			{
				quickRaceCars[carIndex].SetActiveRecursively(false);
			}
			cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively(true);
			guiCam.active = true;
			unlockCam.SetActiveRecursively(false);
			cupPrizeOverlay.SetActiveRecursively(true);
			quickRaceCamera.active = false;
			cupSelectGUI.gameObject.active = true;
			Camera.main.fieldOfView = fov;
			endOfGameText.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Converts the lap count into a toggle index: 1, 3, 5 and 10000 map to 0 to 3, and any other
	/// count stays at 0. The host updates its editable buttons, while clients update read-only
	/// labels, in both cases only when the state differs.
	/// </summary>
	IEnumerator DelayedSetupMpPanel(int raceSettingsTrack, int raceSettingsNumLaps, int raceSettingsDifficulty)
	{
		currentMpTrack = raceSettingsTrack;
		UpdateMPTrackNameLabel();
		var lapsID = 0;
		var _numLaps = raceSettingsNumLaps.ToString();
		if (_numLaps == "1")
			lapsID = 0;
		else if (_numLaps == "3")
			lapsID = 1;
		else if (_numLaps == "5")
			lapsID = 2;
		else if (_numLaps == "10000")
			lapsID = 3;
		var isServer = NetService.netID == NetService.serverNetID;
		// Defers the toggle changes until after the current frame.
		yield return new WaitForSeconds(0);
		if (isServer)
		{
			if (mpHostLapsButton.StateNum != lapsID) mpHostLapsButton.SetToggleState(lapsID, false);
			if (mpUpgradesButton.StateNum != raceSettingsDifficulty) mpUpgradesButton.SetToggleState(raceSettingsDifficulty, false);
		}
		else
		{
			if (mpHostLapsLabel.StateNum != lapsID) mpHostLapsLabel.SetToggleState(lapsID, false);
			if (mpHostUpgradesLabel.StateNum != raceSettingsDifficulty) mpHostUpgradesLabel.SetToggleState(raceSettingsDifficulty, false);
		}
	}

	/// <summary>
	/// Plays the click sound, frees unused assets and releases isBusy after 0.2 seconds.
	/// </summary>
	IEnumerator DelayedPanelClose()
	{
		beep();
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.2f);
		isBusy = false;
	}

	/// <summary>
	/// Sets isBusy and brings in the panel, then after one frame fills in the message and stores
	/// the intent for the confirm handler. This coroutine does not clear isBusy itself.
	/// </summary>
	IEnumerator OpenGenericConfirmPanel(string message, string intent)
	{
		if (GameManager.debugVerbose) print("OpenGenericConfirmPanel( " + message + ", " + intent + ");");
		isBusy = true;
		beep();
		genericConfirmPanel.Invoke("BringIn", 0);
		yield return null;
		genericConfirmText.Text = message;
		genericPanelIntent = intent;
	}
}
