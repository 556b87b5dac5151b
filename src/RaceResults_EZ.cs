/*
 * Runs the post-race results screen. Start looks up the game logic object and the UI handler for
 * this player, and adds one to a per-level counter in P31Prefs. In two-player mode, if either
 * post-race countdown is still running, Start hides the three navigation buttons, and Update shows
 * them again once both countdowns finish. Other code fills the screen through setTrophy, setTrack,
 * showResults, showResult and showRecords, which find labels by name under the parent transform.
 * The three goto methods share isBusy, so only the first call starts a coroutine that shows a
 * loading screen, fades audio and loads a scene after one second.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class RaceResults_EZ : MonoBehaviour
{
	private GameUIHandler Script__GameUIHandler;

	private Base_GameLogic_NEW GameLogic;

	/// <summary>
	/// Set by the first call to gotoMenu, gotoRaceAgain or gotoNewRace and never cleared in this
	/// class, so every later call, including Escape presses, is ignored.
	/// </summary>
	private bool isBusy;

	private GameObject hidePanel;

	private GameObject button_menu;

	private GameObject button_newRace;

	private GameObject button_raceAgain;

	/// <summary>
	/// Starts true and is set false only in Start's two-player branch; Update uses it so the
	/// buttons are reactivated once rather than every frame.
	/// </summary>
	private bool buttonsEnabled = true;

	/// <summary>
	/// 0 selects the "/UI_InGame(Clone)" handler; any other value selects "/UI_InGame_P2".
	/// </summary>
	public int playerNumber = 0;

	public RaceResults_EZ()
	{
	}
	
	public virtual void Start()
	{
		hidePanel = GameObject.Find("Button_Leaderboards");
		hidePanel.active = false;
		if (playerNumber == 0)
		{
			Script__GameUIHandler = (GameUIHandler) ((Component)((Component)this).transform.parent.Find("/UI_InGame(Clone)")).GetComponent(typeof(GameUIHandler));
		}
		else
		{
			Script__GameUIHandler = (GameUIHandler) ((Component)((Component)this).transform.parent.Find("/UI_InGame_P2")).GetComponent(typeof(GameUIHandler));
		}
		GameLogic = (Base_GameLogic_NEW) ((Component)((Component)this).transform.parent.Find("/GameLogic")).GetComponent(typeof(Base_GameLogic_NEW)) as Base_GameLogic_NEW;
		
		// The key is the loaded level name followed by "_quickraceResults"; a missing key reads as
		// 0, so the first results screen on a level stores 1.
		int count = P31Prefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, Application.loadedLevelName), "_quickraceResults"), 0);
		P31Prefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, Application.loadedLevelName), "_quickraceResults"), count + 1);
		// When both countdowns are already done, or in single-player mode, the home button and
		// pointer are enabled at once and the buttons are never looked up.
		if (GameManager.twoPlayerMode)
		{
			if (GameLogic.postRaceCountdown2Finished && GameLogic.postRaceCountdownFinished)
			{
				DTV.Leon.homeButtonDisabled = false;
				DTV.SetPointerAsMouse(0);
			}
			else
			{
				DTV.SetPointerAsMouse(-1);
				// The references are kept because GameObject.Find does not return inactive
				// objects, so Update could not find these buttons again once they are deactivated
				// here.
				button_menu = GameObject.Find("Button_Menu");
				button_menu.active = false;
				button_newRace = GameObject.Find("Button_NewRace");
				button_newRace.active = false;
				button_raceAgain = GameObject.Find("Button_RaceAgain");
				button_raceAgain.active = false;
				buttonsEnabled = false;
			}
		}
		else
		{
			DTV.SetPointerAsMouse(0);
			DTV.Leon.homeButtonDisabled = false;
		}
	}
	
	/// <summary>
	/// Position receives the raw place while Trophy is capped at state 3, so for example sixth
	/// place sets Position to 6 and Trophy to 3.
	/// </summary>
	public virtual void setTrophy(int pos)
	{
		((AutoSpriteBase) ((UIStateToggleBtn) ((Component)((Component)this).transform.parent.Find("Position")).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn)).SetState(pos);
		if (pos > 3)
		{
			pos = 3;
		}
		((AutoSpriteBase) ((UIStateToggleBtn) ((Component)((Component)this).transform.parent.Find("Trophy")).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn)).SetState(pos);
	}
	
	/// <summary>
	/// A forward track hides the Reverse marker and moves the name to the world position of
	/// Text_LowerPosition; a night race sets TimeOfDay to state 1, while a day race leaves it
	/// unchanged.
	/// </summary>
	public virtual void setTrack(string trackName, bool dayTime, bool reverse)
	{
		Debug.Log(RuntimeServices.op_Addition("track name being set to: ", trackName));
		((SpriteText) ((Component)((Component)this).transform.parent.Find("Text_Trackname")).GetComponent(typeof(SpriteText)) as SpriteText).Text = trackName;
		if (!reverse)
		{
			((Component)((Component)this).transform.parent.Find("Reverse")).active = false;
			((Component)((Component)this).transform.parent.Find("Text_Trackname")).transform.position = ((Component)((Component)this).transform.parent.Find("Text_LowerPosition")).transform.position;
		}
		if (!dayTime)
		{
			((AutoSpriteBase) ((UIStateToggleBtn) ((Component)((Component)this).transform.parent.Find("TimeOfDay")).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn)).SetState(1);
		}
	}
	
	/// <summary>
	/// Handles rows Textfield_1 to Textfield_8. For example, maxCars 5 keeps rows 6 to 8 active but
	/// hides all their children. Because the row objects stay active, GameObject.Find can still
	/// locate them on later calls.
	/// </summary>
	public virtual void showResults(int maxCars)
	{
		for (int i = 1; i < 9; i++)
		{
			GameObject result = GameObject.Find(RuntimeServices.op_Addition("Textfield_", i));
			if (i > maxCars)
			{
				result.SetActiveRecursively(false);
				result.active = true;
			}
			else
			{
				result.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// placeNum selects row Textfield_N, which is reactivated first, undoing any hiding by
	/// showResults. Colours are only ever set to yellow here, never reset, so a reused row keeps
	/// its tint.
	/// </summary>
	public virtual void showResult(int placeNum, string driverName, string carName, string fastestLap, string totalTime, bool isYellow)
	{
		GameObject.Find(RuntimeServices.op_Addition("Textfield_", placeNum)).SetActiveRecursively(true);
		((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_Name"))).GetComponent(typeof(SpriteText)) as SpriteText).Text = driverName;
		((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_Car"))).GetComponent(typeof(SpriteText)) as SpriteText).Text = carName;
		((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_FastestLap"))).GetComponent(typeof(SpriteText)) as SpriteText).Text = fastestLap;
		((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_TotalTime"))).GetComponent(typeof(SpriteText)) as SpriteText).Text = totalTime;
		if (isYellow)
		{
			// The Vector4 converts to a Color with r 1, g 0.8, b 0.4 and a 1.
			Vector4 yellow = new Vector4(1f, 0.8f, 0.4f, 1f);
			((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_Name"))).GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
			((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_Car"))).GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
			((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_FastestLap"))).GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
			((SpriteText) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/Text_TotalTime"))).GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
			((AutoSpriteBase) ((UIStateToggleBtn) ((Component)((Component)this).transform.parent.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Textfield_", placeNum), "/PlayerNotch"))).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn)).SetState(1);
		}
	}
	
	/// <summary>
	/// Text is set through lookups relative to the parent, but the tint goes through a scene-wide
	/// GameObject.Find; a record that is not flagged keeps its current colour.
	/// </summary>
	public virtual void showRecords(string lapRecord, bool lapRecordYellow, string trackRecord, bool trackRecordYellow)
	{
		((SpriteText) ((Component)((Component)this).transform.parent.Find("Text_LapRecord")).GetComponent(typeof(SpriteText)) as SpriteText).Text = lapRecord;
		((SpriteText) ((Component)((Component)this).transform.parent.Find("Text_TrackRecord")).GetComponent(typeof(SpriteText)) as SpriteText).Text = trackRecord;
		Vector4 yellow = new Vector4(1f, 0.8f, 0.4f, 1f);
		if (lapRecordYellow)
		{
			((SpriteText) GameObject.Find("Text_LapRecord").GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
		}
		if (trackRecordYellow)
		{
			((SpriteText) GameObject.Find("Text_TrackRecord").GetComponent(typeof(SpriteText)) as SpriteText).Color = (Color) yellow;
		}
	}
	
	/// <summary>
	/// Unlike gotoRaceAgain, this also turns Stereo3d off before leaving the race.
	/// </summary>
	public virtual void gotoMenu()
	{
		if (!isBusy)
		{
			isBusy = true;
			Stereo3d.enabled = false;
			print("Menu");
			StartCoroutine_Auto(QuitToMenu());
		}
	}
	
	public virtual System.Collections.IEnumerator QuitToMenu()
	{
		GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
		StartCoroutine_Auto(fadeAudio());
		// The one-second wait covers fadeAudio, which needs seven 0.1 s steps, about 0.7 s, to
		// take a volume of 1 below zero before the scene changes.
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Track_Empty");
	}
	
	public virtual void gotoRaceAgain()
	{
		if (!isBusy)
		{
			isBusy = true;
			print("Race Again");
			StartCoroutine_Auto(RestartRace());
		}
	}
	
	/// <summary>
	/// Reloads the scene file for GameManager.race_Track behind that track's own loading screen.
	/// </summary>
	public virtual System.Collections.IEnumerator RestartRace()
	{
		GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(GameManager.race_Track));
		StartCoroutine_Auto(fadeAudio());
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(GameManager.levelFileNameString(GameManager.race_Track));
	}
	
	public virtual void gotoNewRace()
	{
		if (!isBusy)
		{
			isBusy = true;
			Stereo3d.enabled = false;
			print("New Race");
			StartCoroutine_Auto(QuitToRaceSelect());
		}
	}
	
	/// <summary>
	/// Differs from QuitToMenu in setting mainMenu_LaunchAtQuickRaceTrackSelect and in taking the
	/// loading screen name directly from loadingScreenName[0].
	/// </summary>
	public virtual System.Collections.IEnumerator QuitToRaceSelect()
	{
		GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
		GameManager.showLoadingScreen(GameManager.loadingScreenName[0]);
		StartCoroutine_Auto(fadeAudio());
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Track_Empty");
	}
	
	/// <summary>
	/// Lowers the global listener volume by 0.15 every 0.1 s and stops once it is no longer above
	/// zero; for example, starting at 1 gives 0.85, 0.7 and so on, ending at -0.05.
	/// </summary>
	public virtual System.Collections.IEnumerator fadeAudio()
	{
		while (AudioListener.volume > 0f)
		{
			AudioListener.volume -= 0.15f;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Escape calls gotoMenu on every press, and isBusy keeps repeated presses from starting more
	/// coroutines.
	/// </summary>
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			gotoMenu();
		}
		// Only reached in two-player mode after Start hid the buttons; the Unity bool checks skip
		// any button reference that is null or destroyed.
		if (GameLogic.postRaceCountdown2Finished && GameLogic.postRaceCountdownFinished && !buttonsEnabled)
		{
			if ((bool) button_menu)
			{
				button_menu.active = true;
			}
			if ((bool) button_newRace)
			{
				button_newRace.active = true;
			}
			if ((bool) button_raceAgain)
			{
				button_raceAgain.active = true;
			}
			buttonsEnabled = true;
		}
	}
	
	public virtual void Main()
	{
	}
}
