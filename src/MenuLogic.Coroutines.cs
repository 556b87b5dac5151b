/*
 * Coroutines that drive the menu's camera transitions, tutorial overlays and delayed display
 * refreshes. The tutorial paths set isBusy, play a camera clip, wait for its length, spawn a
 * tutorial prefab, then poll each frame until isBusy is false before bringing in the next panels.
 * The non-tutorial paths schedule the same steps with Invoke and timed coroutines, using offsets
 * from the clip length, and then finish without waiting. delayedUpdateCarPips turns GameManager's
 * per-car stats into the sizes, positions and colours of the stat bars and upgrade pips.
 */
using System.Collections;
using UnityEngine;

public partial class MenuLogic : MonoBehaviour
{
	// waits a second, then switches the multiplayer menu
	IEnumerator delayedMenuChange(MultiplayerGUIState menuToChangeTo)
	{
		yield return new WaitForSeconds(1f);
		MPMenuNewState(menuToChangeTo);
	}

	/// <summary>
	/// Runs the Start-To-Quick camera move, shows the pairing tutorial, starts pairing and clears
	/// both second-player flags, then reveals the quick race screen once isBusy is false.
	/// </summary>
	IEnumerator pairingTutorial()
	{
		isBusy = true;
		// Rewinding before Play and forcing speed to 1 makes the clip start from its first frame
		// and run forward at normal rate, so waiting for its length matches the move.
		mainCamera.animation.Rewind("Start-To-Quick");
		mainCamera.animation["Start-To-Quick"].speed = 1f;
		mainCamera.animation.Play("Start-To-Quick");
		yield return new WaitForSeconds(mainCamera.animation["Start-To-Quick"].length);
		Instantiate(Resources.Load("tutorial_Pairing", typeof(Transform)));
		UnityEngine.DTV.Leon.StartPairingMultiMMR();
		GameManager.secondPlayerAndroid = false;
		GameManager.secondPlayerMMRC = false;
		// wait until the tutorial has been dismissed
		while (isBusy)
		{
			yield return null;
		}
		resetPaint();
		quickRacePanel.Invoke("BringIn", 0f);
		StartCoroutine(timedActive(quickRaceCamera, true, 0f));
		StartCoroutine(timedActiveRecursively(quickRaceCars[currentQuickCar], true, 0f));
		// These are invoked by name with a small stagger, so the pip sync runs before the pip
		// update.
		Invoke("syncQRCarPips", 0.01f);
		Invoke("updateQRCarPips", 0.4f);
	}

	/// <summary>
	/// With the tutorial, the steps run in sequence and the prefs flag is written only after the
	/// wait loop ends. Without it, every step is scheduled at once and the coroutine ends at its
	/// first step.
	/// </summary>
	IEnumerator gotoQuickRace(bool requiresTute)
	{
		if (requiresTute)
		{
			isBusy = true;
			mainCamera.animation.Rewind("Start-To-Quick");
			mainCamera.animation["Start-To-Quick"].speed = 1f;
			mainCamera.animation.Play("Start-To-Quick");
			yield return new WaitForSeconds(mainCamera.animation["Start-To-Quick"].length);
			Instantiate(Resources.Load("tutorial_QuickRace", typeof(Transform)));
			// wait until the tutorial has been dismissed
			while (isBusy)
			{
				yield return null;
			}
			resetPaint();
			quickRacePanel.Invoke("BringIn", 0f);
			StartCoroutine(timedActive(quickRaceCamera, true, 0f));
			StartCoroutine(timedActiveRecursively(quickRaceCars[currentQuickCar], true, 0f));
			P31Prefs.SetInt("tutorialQuickrace", 1);
			Invoke("syncQRCarPips", 0.01f);
			Invoke("updateQRCarPips", 0.4f);
		}
		else
		{
			// Delays count from when the clip starts. For a clip of 2 s: resetPaint runs at 2.05,
			// the camera, car and material at 2.1, and the panel at 2.2. syncQRCarPips stays at a
			// fixed 2.01 whatever the clip length.
			quickRacePanel.Invoke("BringIn", mainCamera.animation["Start-To-Quick"].length + 0.2f);
			quickRacePaintButton.GetComponent<UIButton>().Color = Color.white;
			Invoke("resetPaint", mainCamera.animation["Start-To-Quick"].length + 0.05f);
			mainCamera.animation.Rewind("Start-To-Quick");
			mainCamera.animation["Start-To-Quick"].speed = 1f;
			mainCamera.animation.Play("Start-To-Quick");
			StartCoroutine(timedActive(quickRaceCamera, true, mainCamera.animation["Start-To-Quick"].length + 0.1f));
			StartCoroutine(timedActiveRecursively(quickRaceCars[currentQuickCar], true, mainCamera.animation["Start-To-Quick"].length + 0.1f));
			Invoke("syncQRCarPips", 2.01f);
			Invoke("updateQuickCarMaterial", mainCamera.animation["Start-To-Quick"].length + 0.1f);
		}
	}

	IEnumerator loadQuickRaceTexture(string textureName, float delay)
	{
		yield return new WaitForSeconds(delay);
		Texture2D texture = PackedManager.LoadTexture(PackedManager.bundleGroups.TextureQuickRace, textureName);
		// A null result keeps the texture already shown, but the track pips are synced either way.
		if (texture != null) quickRaceGUI.texture = texture;
		syncTrackPips();
	}

	/// <summary>
	/// Same pattern as gotoQuickRace, using the Car-To-Garage clip. Both branches dismiss the car
	/// select panel and hide the career and cash text.
	/// </summary>
	IEnumerator gotoUpgrades(bool requireTute)
	{
		if (requireTute)
		{
			isBusy = true;
			carSelectPanel.Invoke("Dismiss", 0f);
			StartCoroutine(timedActiveRecursively(careerTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(cashTextContainer, false, 0f));
			carPerformancePanel.Invoke("Dismiss", 0f);
			mainCamera.animation.Rewind("Car-To-Garage");
			mainCamera.animation["Car-To-Garage"].speed = 1f;
			mainCamera.animation.Play("Car-To-Garage");
			yield return new WaitForSeconds(mainCamera.animation["Car-To-Garage"].length);
			Instantiate(Resources.Load("tutorial_Upgrades", typeof(Transform)));
			// wait until the tutorial has been dismissed
			while (isBusy)
			{
				yield return null;
			}
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, true, 0f));
			carPerformancePanel.Invoke("BringIn", 0f);
			garagePanel.Invoke("BringIn", 0f);
			upgradesPanel.Invoke("BringIn", 0f);
			winningsTextContainer.SetActiveRecursively(true);
			Debug.Log("**Set tutorialUpgrades to 1");
			P31Prefs.SetInt("tutorialUpgrades", 1);
		}
		else
		{
			// For a clip of 1.5 s, the garage panel and winnings text appear at 1.3, the upgrades
			// panel and text at 1.4, and the GUI stays locked for the full 1.5.
			StartCoroutine(lockGui(mainCamera.animation["Car-To-Garage"].length));
			garagePanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.2f);
			upgradesPanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.1f);
			carSelectPanel.Invoke("Dismiss", 0f);
			StartCoroutine(timedActiveRecursively(winningsTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2f));
			StartCoroutine(timedActiveRecursively(careerTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(cashTextContainer, false, 0f));
			StartCoroutine(timedActiveRecursively(upgradesTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.1f));
			mainCamera.animation.Rewind("Car-To-Garage");
			mainCamera.animation["Car-To-Garage"].speed = 1f;
			mainCamera.animation.Play("Car-To-Garage");
		}
	}

	/// <summary>
	/// After the delay, each base bar is sized so that the stat's maximum fills 16.2 units. Accel
	/// and speed are measured from their minimums: base accel 1.0 with a maximum of 2.5 gives
	/// (1.0-0.5)/2.0*16.2 = 4.05.
	/// </summary>
	IEnumerator delayedUpdateCarPips(int carNo, float delay)
	{
		yield return new WaitForSeconds(delay);
		// accel and speed bars start at these values rather than at zero
		float minAccel = 0.5f;
		float minSpeed = 6f;
		carStatBaseLevelDisplay_Tyres.SetSize(GameManager.carBaseStats[carNo][0] / GameManager.MaxPossibleTyres * 16.2f, 0.28f);
		carStatBaseLevelDisplay_Nitro.SetSize(GameManager.carBaseStats[carNo][1] / GameManager.MaxPossibleNitro * 16.2f, 0.28f);
		carStatBaseLevelDisplay_Accel.SetSize((GameManager.carBaseStats[carNo][2] - minAccel) / (GameManager.MaxPossibleAccel - minAccel) * 16.2f, 0.28f);
		carStatBaseLevelDisplay_Speed.SetSize((GameManager.carBaseStats[carNo][3] - minSpeed) / (GameManager.MaxPossibleSpeed - minSpeed) * 16.2f, 0.28f);
		int currentPip = 0;
		// These starting values are replaced in case 0 before any pip uses them.
		float xpos = carStatBaseLevelDisplay_Tyres.transform.position.x + carStatBaseLevelDisplay_Tyres.width;
		float yPos = carStatBaseLevelDisplay_Tyres.transform.position.y;
		float zPos = carStatBaseLevelDisplay_Tyres.transform.position.z;
		float pipWidth = 0.7f;
		for (int statType = 0; statType < 4; statType++)
		{
			switch (statType)
			{
				case 0:
					// The pip row starts at the right end of the base bar. Bar width is local, so
					// it is scaled by the pip parent's world x scale.
					xpos = carStatBaseLevelDisplay_Tyres.transform.position.x + carStatBaseLevelDisplay_Tyres.width * carStatUpgradePip[currentPip].transform.parent.lossyScale.x;
					yPos = carStatBaseLevelDisplay_Tyres.transform.position.y;
					// Each pip covers an equal share of the remaining upgrade range, less a 0.1
					// gap. Base 3, full 6, maximum 10, 3 upgrades: 3/10*16.2/3 = 1.62, minus 0.1 =
					// 1.52.
					pipWidth = (GameManager.carFullyUpgradedStats[carNo][statType] - GameManager.carBaseStats[carNo][statType]) / GameManager.MaxPossibleTyres * 16.2f / GameManager.carNumUpgrades[carNo][statType] - 0.1f;
					break;
				case 1:
					xpos = carStatBaseLevelDisplay_Nitro.transform.position.x + carStatBaseLevelDisplay_Nitro.width * carStatUpgradePip[currentPip].transform.parent.lossyScale.x;
					yPos = carStatBaseLevelDisplay_Nitro.transform.position.y;
					// Nitro pips use a fixed width of one nitro unit, whatever this car's upgrade
					// range.
					pipWidth = 16.2f / GameManager.MaxPossibleNitro - 0.1f;
					break;
				case 2:
					xpos = carStatBaseLevelDisplay_Accel.transform.position.x + carStatBaseLevelDisplay_Accel.width * carStatUpgradePip[currentPip].transform.parent.lossyScale.x;
					yPos = carStatBaseLevelDisplay_Accel.transform.position.y;
					pipWidth = (GameManager.carFullyUpgradedStats[carNo][statType] - GameManager.carBaseStats[carNo][statType]) / (GameManager.MaxPossibleAccel - minAccel) * 16.2f / GameManager.carNumUpgrades[carNo][statType] - 0.1f;
					break;
				case 3:
					xpos = carStatBaseLevelDisplay_Speed.transform.position.x + carStatBaseLevelDisplay_Speed.width * carStatUpgradePip[currentPip].transform.parent.lossyScale.x;
					yPos = carStatBaseLevelDisplay_Speed.transform.position.y;
					pipWidth = (GameManager.carFullyUpgradedStats[carNo][statType] - GameManager.carBaseStats[carNo][statType]) / (GameManager.MaxPossibleSpeed - minSpeed) * 16.2f / GameManager.carNumUpgrades[carNo][statType] - 0.1f;
					break;
			}
			// Pips for all four stats share one running index, so carStatUpgradePip must hold at
			// least the sum of carNumUpgrades for this car. With zero upgrades for a stat, pipWidth
			// divides by zero but the loop never runs, so it is unused.
			for (int pip = 0; pip < GameManager.carNumUpgrades[carNo][statType]; pip++)
			{
				carStatUpgradePip[currentPip].SetSize(pipWidth, 0.28f);
				// The first pip sits 0.1 past the bar end, and each later pip is one gap plus one
				// width further on. With width 1.52, pip 2 is at 0.1 + 1.62*2 = 3.34 local units.
				carStatUpgradePip[currentPip].transform.position =
					new Vector3(xpos + (0.1f + (0.1f + pipWidth) * pip) * carStatUpgradePip[currentPip].transform.parent.lossyScale.x, yPos, zPos);
				// Pips below the current level take colour 2, the next tempStatUpgradeLevel pips
				// take colour 1, and the rest colour 0. With current 2, temp 1 and 5 pips: pips 0
				// and 1 are colour 2, pip 2 is colour 1, and pips 3 and 4 are colour 0.
				if (pip < currentStatUpgradeLevel[statType])
				{
					carStatUpgradePip[currentPip].SetColor(UpgradePipColor[2]);
				}
				else if (pip < currentStatUpgradeLevel[statType] + tempStatUpgradeLevel[statType])
				{
					carStatUpgradePip[currentPip].SetColor(UpgradePipColor[1]);
				}
				else
				{
					carStatUpgradePip[currentPip].SetColor(UpgradePipColor[0]);
				}
				currentPip++;
			}
		}
		// Cash and price labels are refreshed after the pips, in the same frame.
		UpdateCareerCashDisplay();
		UpdateUpgradePriceDisplays();
	}

	IEnumerator delayedUpdateCupDisplayArrows(float delay)
	{
		yield return new WaitForSeconds(delay);
		UpdateCupDisplayArrows();
	}

	/// <summary>
	/// The two flags are passed through unchanged to UpdateCupDisplay once the delay has elapsed.
	/// </summary>
	IEnumerator delayedUpdateCupDisplay(float delay, bool needsButtons, bool newPage)
	{
		yield return new WaitForSeconds(delay);
		UpdateCupDisplay(needsButtons, newPage);
	}
}
