/*
 * These tests drive the racing game through a scripted Player host and check what the game does,
 * from the main menu to the results screens. Race resets the shared static game settings and runs
 * the caller's seed, then boots the Init scene. Unless the mode is none, it then calls initGame
 * and loads the track's level, so the menu tests and the race tests start the same way. Each test
 * then runs input commands and frame counts through p.Run, and checks GameManager statics, car
 * components, the message log and the text screen dump that Line searches. Drive and Steer play a
 * car by steering, frame by frame, toward the lap marker after its respawn point.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The racing title's race: a track loaded as the menu loads it (initGame, then the level),
/// driven through the start host.</summary>
[FreshProgram]
public class RaceTests
{
	/// <summary>Frames from the level load until the countdown releases the cars (5.8 s).</summary>
	const int Countdown = 176;

	/// <summary>Boots as a player who has seen the controls tutorial, then sets up and loads a race
	/// as the menu does.</summary>
	static Player Race(gameMode mode, int track, int laps, Action seed = null)
	{
		Player p = new Player(null);
		// Statics outlive each test's class instance, so they are put back to an unpaused,
		// single-player, untouched-cup state before every race.
		GlobalEventController.isGamePaused = false;
		GlobalEventController.blockOptions = false;
		GameManager.twoPlayerMode = false;
		GameManager.secondPlayerAndroid = false;
		GameManager.secondPlayerMMRC = false;
		GameManager.cupRaceWinningsMultiplier = 1f;
		Input.GetGyro(0).userAcceleration = Vector3.zero;
		Base_GameLogic_NEW.Script__GameUIHandler_P2 = null;
		GameManager.localPlayer.carType = 0;
		GameManager.cupRaceWinnings = 0;
		GameManager.cupPickupCash = 0;
		// int.MaxValue stands above any real finishing place.
		GameManager.cupRaceBestPlaceThisSession = int.MaxValue;
		GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = false;
		GameManager.mainMenu_LaunchAtCareerCupSelect = false;
		// This flag is set so races skip the controls tutorial; FirstRaceTutorial removes it in
		// its seed.
		P31Prefs.SetInt("hasSeenControlsTutorial", 1);
		// The seed runs after the resets and before Init boots, so its values win: Driving's
		// carType 3 replaces the 0 set above.
		if (seed != null) seed();
		p.Host.Start("Init");
		p.Run("frames 40");
		// gameMode.none stops here with the menu up, which is how Menu uses this method.
		if (mode == gameMode.none) return p;
		// The 6 matches the six cars RaceStart counts; ReversedCupRace passes a negative track and
		// expects race_Reverse to be set.
		GameManager.initGame(mode, track, laps, 1, 6, true);
		Application.LoadLevel(GameManager.levelFileNameString(track));
		// One frame lets the level load; Countdown is counted from here.
		p.Run("frames 1");
		return p;
	}

	/// <summary>Boots as a returning player and waits in the main menu, as a race from the menu starts.</summary>
	static Player Menu(Action seed = null)
	{
		// Menu adds the quick-race tutorial flag to the seed, then chains the caller's seed.
		return Race(gameMode.none, 0, 0, () =>
		{
			P31Prefs.SetInt("tutorialQuickrace", 1);
			if (seed != null) seed();
		});
	}

	static GameObject Car(int n) { return GameObject.Find("Car" + n); }

	static CarBaseLogic Logic(int n) { return Car(n).GetComponent<CarBaseLogic>(); }

	/// <summary>
	/// Requiring a space on both sides keeps "Button" from matching "Button_Resume". First throws
	/// if no line matches, which fails the test.
	/// </summary>
	static string Line(Player p, string name) { return p.Screen().Split('\n').First(l => l.Contains(" " + name + " ")); }

	/// <summary>Drives the players' cars as a player would: the steering buttons (player B: the pad's
	/// stick) toward the lap marker after the last one passed, a frame at a time, until done.</summary>
	static void Drive(Player p, Func<bool> done, int maxFrames, params int[] cars)
	{
		// Drive is Steer plus a failing assert when the goal is still unmet after maxFrames.
		Steer(p, done, maxFrames, cars);
		Assert.True(done(), "not done after " + maxFrames + " frames");
	}

	static void Steer(Player p, Func<bool> done, int frames, params int[] cars)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			foreach (int n in cars)
			{
				Transform[] m = GameManager.lapMarkerTransform;
				// The target is the marker after the respawn point, with the modulo wrapping the
				// last marker round to index 0. If the point is not in the array, IndexOf gives
				// -1, so the first marker is chosen.
				Vector3 d = m[(Array.IndexOf(m, Logic(n).respawnPoint) + 1) % m.Length].position - Car(n).transform.position;
				// Atan2(d.x, d.z) is the target's heading, with 0 along +z as in Unity's yaw.
				// DeltaAngle gives the signed shortest turn, so a car at yaw 90 with the target
				// straight up +z gets -90.
				float angle = Mathf.DeltaAngle(Car(n).transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
				// The 5-degree dead band keeps the car from weaving once it points roughly at the
				// marker; -90 gives -1, a left turn.
				int steer = angle < -5f ? -1 : angle > 5f ? 1 : 0;
				// Car 0 takes two 0-or-1 button axes. Any other car is fed the signed player-two
				// axis, so only car 1 makes sense there.
				if (n == 0)
				{
					Input.SetAxis("PlayerOneLeftSteer", steer < 0 ? 1f : 0f);
					Input.SetAxis("PlayerOneRightSteer", steer > 0 ? 1f : 0f);
				}
				else Input.SetAxis("PlayerTwoRightSteer", steer);
			}
			// One frame runs after every listed car's input is set, so the cars move together.
			p.Run("frames 1");
		}
	}

	/// <summary>
	/// A car counts as finished once its index is in the finish-order array.
	/// </summary>
	static bool Finished(int car) { return GameManager.race_PlayerInFinishedPosition.Contains(car); }

	/// <summary>Whether the car stands on the road at the spawn point or marker (within 1).</summary>
	static bool At(int car, string place) { return Vector3.Distance(Car(car).transform.position, GameObject.Find(place).transform.position) < 1f; }

	[Fact]
	public void RaceStart()
	{
		Player p = Menu();
		// The menu is walked by messages: quick race, car confirm, one step right on the track
		// list, then start.
		p.Run("send MenuLogic gotoQuickRace", "frames 60", "send MenuLogic confirmQuickCarSelect", "frames 30",
			"send MenuLogic QuickRaceTrackSelectRightArrow", "frames 30", "send MenuLogic StartQuickRace", "frames 37");
		Assert.Equal("Track1_Night", Application.loadedLevelName);
		// The throttle is held through the countdown, yet the speed stays 0 until the cars are
		// released.
		p.Run("axis PlayerOneAccelerate 1", "frames 70");
		Assert.Contains("\"3\"", Line(p, "UI_hud_RaceCountdown"));
		Assert.Contains("uv 0.5,0", Line(p, "UI_hud_LapCounter_TotalLaps"));
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Car").Length);
		for (int n = 0; n < 6; n++)
		{
			// Spawn names are 1-based, so car n stands at RaceSpawn(n + 1).
			Assert.True(At(n, "RaceSpawn" + (n + 1)));
			Assert.NotNull(GameObject.Find("UI_hud_MiniMap/MiniMap_Car" + n));
		}
		Assert.Equal(new[] { "Player", "CPU 1", "CPU 2", "CPU 3", "CPU 4", "CPU 5" }, GameManager.MPplayer.Take(6).Select(r => r.username));
		Assert.IsType<CarController_UserInput>(Car(0).GetComponent<CarControllerLogic>());
		Assert.IsType<CarController_AI>(Car(1).GetComponent<CarControllerLogic>());
		Assert.Equal(0f, Logic(0).carCurrentSpeed);

		// 176 - 70 = 106 frames finish the countdown. Car 0 then has speed, and each computer car
		// has moved along +x past its spawn.
		p.Run("frames " + (Countdown - 70));
		Assert.True(Logic(0).carCurrentSpeed > 0f);
		Assert.All(Enumerable.Range(1, 5), n => Assert.True(Car(n).transform.position.x > GameObject.Find("RaceSpawn" + (n + 1)).transform.position.x));
	}

	[Fact]
	public void Driving()
	{
		// Car 4 with one nitro upgrade bought: top speed 17.2, three nitros.
		Player p = Race(gameMode.quickRace, 1, 3, () => { GameManager.localPlayer.carType = 3; CryptoManager.SetInt("car3Nitro", 1); });
		// The 30 throttle frames after release must carry car 0 more than 3 along +x.
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1", "frames 30");
		Assert.True(Car(0).transform.position.x > GameObject.Find("RaceSpawn1").transform.position.x + 3f);
		// The start heading is 90 (LocalTwoPlayerRace checks it), so 15 frames of right steer must
		// push the yaw past 100.
		p.Run("axis PlayerOneRightSteer 1", "frames 15", "axis PlayerOneRightSteer 0");
		Assert.True(Car(0).transform.eulerAngles.y > 100f);

		// A press fires one nitro: the car goes past its top speed, and the HUD counts it down.
		Steer(p, () => false, 90, 0);
		Assert.Equal(3, Logic(0).carNitrosRemaining);
		Assert.Contains("uv 0.2,0", Line(p, "UI_hud_NitroNumber"));
		p.Run("key PlayerOneNOS");
		Steer(p, () => false, 30, 0);
		Assert.Equal(2, Logic(0).carNitrosRemaining);
		Assert.Contains("uv 0.1,0", Line(p, "UI_hud_NitroNumber"));
		Assert.True(Logic(0).carCurrentSpeed > 17.2f);
		// Three presses follow with two nitros left, so the last one finds none and the count must
		// stay at 0.
		for (int i = 0; i < 3; i++)
		{
			Steer(p, () => false, 40, 0);
			p.Run("key PlayerOneNOS");
		}
		Assert.Equal(0, Logic(0).carNitrosRemaining);
		Assert.True(GameObject.Find("UI_hud_NitrosGone").active);
		Assert.Null(GameObject.Find("UI_button_Nitro"));

		// Without the throttle the car rolls to a stop; the tank scheme accelerates by itself.
		p.Run("axis PlayerOneAccelerate 0");
		// With no throttle, 150 frames are allowed for the car to roll to a stop.
		Steer(p, () => false, 150, 0);
		Assert.Equal(0f, Logic(0).carCurrentSpeed);
		// The scheme is a static, so it is set back to 0 at once after 20 frames to keep it from
		// leaking into later races.
		GameManager.user_settings_ControlScheme = 3;
		p.Run("frames 20");
		GameManager.user_settings_ControlScheme = 0;
		Assert.True(Logic(0).carCurrentSpeed > 0f);
	}

	[Fact]
	public void LapsAndPositions()
	{
		Player p = Race(gameMode.quickRace, 1, 2);
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		Assert.Contains("uv 0.1,0", Line(p, "UI_hud_LapCounter_CurrentLap"));
		// Best lap times start at float.MaxValue (see RestartClearsBestLaps), so any lower value
		// means a lap is done.
		Drive(p, () => GameManager.race_PlayerBestLapTime[0] < float.MaxValue, 900, 0);
		Assert.Contains("uv 0.2,0", Line(p, "UI_hud_LapCounter_CurrentLap"));
		Assert.Contains(Utils.ReturnTimeFloatAsFormattedString(GameObject.Find("UI_hud_BestLap").GetComponent<UITimerHandler>().getTime()), Line(p, "UI_hud_BestLap"));
		Assert.NotEqual("0:00.00", GameObject.Find("UI_hud_BestLap").GetComponent<SpriteText>().Text);
		int rank = GameObject.Find("GameLogic").GetComponent<Base_GameLogic_NEW>().currentCarToRank[0];
		// Invariant culture and "0.##" give "uv 0,0.3" for rank 3, whatever the machine's decimal
		// sign.
		Assert.Contains(string.Format(System.Globalization.CultureInfo.InvariantCulture, "uv 0,{0:0.##}", rank * 0.1f), Line(p, "UI_hud_RacePosition"));

		// Off the road at the next corner: the car falls, then is back at its last marker.
		Input.SetAxis("PlayerOneLeftSteer", 0f);
		Input.SetAxis("PlayerOneRightSteer", 0f);
		bool fell = false;
		// The loop ends once the car has dropped below -5 and come back above -0.1, or after 400
		// frames.
		for (int i = 0; i < 400 && !(fell && Car(0).transform.position.y > -0.1f); i++)
		{
			p.Run("frames 1");
			fell |= Car(0).transform.position.y < -5f;
		}
		Assert.True(fell);
		Assert.True(Car(0).transform.position.y > -0.1f);
		Transform back = Logic(0).respawnPoint;
		// The respawn point's height is flattened to 0 before the distance check, so only the
		// ground position must lie within 3.
		Assert.True(Vector3.Distance(new Vector3(back.position.x, 0f, back.position.z), Car(0).transform.position) < 3f);
	}

	[Fact]
	public void AiCars()
	{
		Player p = Race(gameMode.quickRace, 1, 1);
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		Drive(p, () => Finished(0), 900, 0);
		// After finishing, the player's car is handed to an AI controller and its user-input
		// component is gone.
		Assert.IsType<CarController_AI>(Car(0).GetComponent<CarControllerLogic>());
		Assert.Null(Car(0).GetComponent<CarController_UserInput>());
		Input.SetAxis("PlayerOneAccelerate", 0f);
		// With the throttle released, the speed after 300 frames shows the AI keeps driving.
		p.Run("frames 300");
		Assert.True(Logic(0).carCurrentSpeed > 10f);
		// Sorting ignores the finish order and only checks that all six cars finished.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, GameManager.race_PlayerInFinishedPosition.Take(6).OrderBy(c => c));
	}

	[Fact]
	public void QuickRaceFinish()
	{
		Player p = Race(gameMode.quickRace, 1, 1);
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		Drive(p, () => Finished(0), 900, 0);
		// 95 frames give the results screen time to build.
		p.Run("frames 95");
		float best = GameManager.race_PlayerBestLapTime[0];
		string lap = Utils.ReturnTimeFloatAsFormattedString(GameObject.Find("UI_hud_BestLap").GetComponent<UITimerHandler>().getTime());
		string screen = p.Screen();
		Assert.Contains("SpriteText Text_Name [-500,-1 0x0] \"Player\" color 1,0.8,0.4,1", screen);
		Assert.Contains("SpriteText Text_Car [-494,-1 0x0] \"Car 1\"", screen);
		Assert.Contains("SpriteText Text_Name [-500,9 0x0] \"CPU 4\"", screen);
		Assert.Contains("SpriteText Text_LapRecord [-500,-7 0x0] \"" + lap + "\" color 1,0.8,0.4,1", screen);
		Assert.Contains("UIStateToggleBtn Position [-500,0 1x1] state 5", screen);
		// The record for this race sits at index 0 and must match what is saved under
		// bestQRLapTime0.
		Assert.Equal(GameManager.bestQRLapTimeForTrack[0], PlayerPrefs.GetFloat("bestQRLapTime0"));
		Assert.True(GameManager.bestQRLapTimeForTrack[0] < 599f);

		// Race again: a slower lap is no record.
		p.Run("send \"Race-Results(Clone)/Result-Logic\" gotoRaceAgain", "frames 32");
		Assert.Contains("[level] Track1", p.Log.Last(l => l.StartsWith("[level]")));
		float record = GameManager.bestQRLapTimeForTrack[0];
		// The extra 60 frames cover the reload before the countdown.
		p.Run("frames " + (Countdown + 60), "axis PlayerOneAccelerate 1");
		Drive(p, () => Finished(0), 900, 0);
		p.Run("frames 95");
		// The second lap is taken to be slower, so the stored record must not change and must not
		// be shown as a new one.
		Assert.Equal(record, GameManager.bestQRLapTimeForTrack[0]);
		Assert.DoesNotContain("Text_LapRecord [-500,-7 0x0] \"" + Utils.ReturnTimeFloatAsFormattedString(record) + "\" color", p.Screen());

		p.Run("send \"Race-Results(Clone)/Result-Logic\" gotoNewRace", "frames 80");
		// New race goes back to the menu's track select.
		Assert.Equal(2, GameObject.Find("MenuLogic").GetComponent<MenuLogic>().droidTrack);
		Assert.Contains("Panel Panel-QuickRace-TrackSelect", p.Screen());
	}

	[Fact]
	public void CareerFinish()
	{
		// The seed places this race at cup index 2, which is also where the new rank is stored.
		Player p = Race(gameMode.career, 3, 1, () => GameManager.cupCurrentRace[0] = 2);
		// The multiplier is set after Race, because Race resets it to 1.
		GameManager.cupRaceWinningsMultiplier = 2f;
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		Drive(p, () => Finished(0), 900, 0);
		p.Run("frames 95");
		int rank = Array.IndexOf(GameManager.race_PlayerInFinishedPosition, 0) + 1;
		// The prize is 500 scaled by place and rounded to the nearest 5, halves up. 2nd: (250 +
		// 2.5) / 5 = 50.5, which truncates to 50, and 50 * 5 = 250. 4th or lower: (62.5 + 2.5) / 5
		// = 13, which gives 65.
		int prize = rank == 1 ? 500 : (int)((500 * (rank == 2 ? 0.5f : rank == 3 ? 0.25f : 0.125f) + 2.5f) / 5) * 5;
		Assert.Equal(rank, GameManager.cupRaceProgressNewRank[0][2]);
		Assert.Equal(prize, GameManager.cupRaceCash);
		Assert.Equal(prize, GameManager.cupRaceWinnings);
		string screen = p.Screen();
		Assert.Contains("\"" + new[] { "1st", "2nd", "3rd", "4th", "5th", "6th" }[rank - 1] + "\"", Line(p, "Text_Position"));
		// The shown prize is doubled by the multiplier; 2nd reads "$500 + $0 = $500".
		Assert.Matches("\" *\\$" + prize * 2 + " \\+ +\\$0 = +\\$" + prize * 2 + "\"", Line(p, "Text_PrizeMoney"));
		Assert.Contains("\"Track 2\"", Line(p, "Text_Trackname"));

		// Continue: the cup page, where the menu pays what the results screen showed.
		p.Run("send \"Race-ResultsCup(Clone)/Result-Logic\" gotoMenu", "frames 200");
		Assert.Equal(9, GameObject.Find("MenuLogic").GetComponent<MenuLogic>().droidTrack);
		Assert.Equal(prize * 2, GameManager.careerCash);
	}

	[Fact]
	public void PauseMenu()
	{
		const string menu = "\"Pause-Menu_iPhone(Clone)/Pause-Logic\"";
		Player p = Race(gameMode.quickRace, 1, 2);
		// Escape pauses; the car position is then held for 30 frames.
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1", "frames 20", "key Escape");
		Assert.True(GlobalEventController.isGamePaused);
		Vector3 held = Car(0).transform.position;
		p.Run("frames 30");
		Assert.Equal(held, Car(0).transform.position);
		Assert.Contains("UIButton Button_Resume", p.Screen());

		// The options flow is driven by messages to the pause logic; the control arrow saves
		// scheme 1.
		p.Run("send " + menu + " openOptions", "send " + menu + " gotoControlOptions", "send " + menu + " controlsRightArrow");
		Assert.Equal(1, P31Prefs.GetInt("controlScheme"));
		Assert.Contains("UIButton SubPanel-Controls-Wheel-Left", p.Screen());
		// The button's state is set to 0 first, so the toggle handler saves shake as off.
		p.Run("send \"Panel-Options/Button_Shake\" SetToggleState 0", "send " + menu + " controlToggleShake");
		Assert.Equal(0, PlayerPrefs.GetInt("user_settings_ShakeOn"));
		p.Run("send " + menu + " gotoAudioOptions", "send SoundSlider set_Value 0.4", "send " + menu + " changeSoundVolume");
		Assert.Equal(0.4f, P31Prefs.GetFloat("soundVolume"));
		Assert.Equal(0.4f, GameManager.user_settings_SoundVolume);
		p.Run("send " + menu + " returnToPause", "send " + menu + " touchResume", "frames 5");
		// The saved scheme is now 1, so the static is put back to 0 and the rest of the test
		// drives under scheme 0.
		GameManager.user_settings_ControlScheme = 0;
		Assert.False(GlobalEventController.isGamePaused);
		Assert.Null(GameObject.Find("Pause-Menu_iPhone(Clone)"));
		Assert.NotEqual(held, Car(0).transform.position);

		// Restart: the track loads anew; exit: through the loading screen to the menu.
		p.Run("key Escape", "send " + menu + " restartLevel", "frames 2");
		// A restart loads Track1 again, which makes two load entries in the log.
		Assert.Equal(2, p.Log.Count(l => l == "[level] Track1"));
		Assert.False(GlobalEventController.isGamePaused);
		// Exit goes through the Track_Empty loading level back to the menu's track select.
		p.Run("frames " + Countdown, "key Escape", "send " + menu + " touchExit", "frames 80");
		Assert.Contains("[level] Track_Empty", p.Log);
		Assert.Equal(2, GameObject.Find("MenuLogic").GetComponent<MenuLogic>().droidTrack);
	}

	[Fact]
	public void LocalTwoPlayerRace()
	{
		// The pairing screen: player B picks the pad, then pairs it; A and B choose their cars.
		Player p = Menu();
		p.Run("send MenuLogic gotoMultiplayer", "frames 60");
		Assert.Contains("\"Player B, please select your device\"", p.Screen());
		// The first press of 4 selects the mobile device, and the second pairs it.
		p.Run("key 4");
		Assert.Contains("\"Mobile selected.\"", p.Screen());
		// Two right arrows before player B confirms give B carType 2.
		p.Run("key 4", "frames 30", "send MenuLogic confirmQuickCarSelect", "frames 10",
			"send MenuLogic QuickRaceCarSelectRightArrow", "send MenuLogic QuickRaceCarSelectRightArrow", "frames 10",
			"send MenuLogic confirmQuickCarSelect", "frames 30");
		Assert.True(GameManager.secondPlayerAndroid);
		p.Run("send MenuLogic StartQuickRace", "frames 40");
		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.Equal("UI_InGame_P2", Base_GameLogic_NEW.Script__GameUIHandler_P2.name);
		// Player B's camera takes the right half of the screen.
		Assert.Equal(new Rect(0.5f, 0f, 0.5f, 1f), GameObject.Find("SecondPlayerCamera").camera.rect);
		Assert.Equal("Player B", GameManager.MPplayer[1].username);
		Assert.Equal(2, GameManager.MPplayer[1].carType);
		Assert.IsType<CarController_UserInput>(Car(1).GetComponent<CarControllerLogic>());

		// Each player drives their own car: player B's pad moves and steers car 1 only.
		p.Run("frames " + (Countdown - 4), "axis PlayerTwoAccelerate 1", "frames 20");
		// Only player B's throttle is held here, so car 0 must stay still.
		Assert.Equal(0f, Logic(0).carCurrentSpeed);
		Assert.True(Logic(1).carCurrentSpeed > 0f);
		p.Run("axis PlayerOneAccelerate 1", "frames 20", "axis PlayerTwoRightSteer 1", "frames 10");
		// Player B's steer must leave car 0 heading straight at 90.
		Assert.InRange(Car(0).transform.eulerAngles.y, 89.9f, 90.1f);
		Assert.True(Car(1).transform.eulerAngles.y > 95f);
		// Both cars are driven, with 3600 frames allowed for both to finish.
		Drive(p, () => Finished(0) && Finished(1), 3600, 0, 1);
		p.Run("frames 100");
		string screen = p.Screen();
		Assert.Contains("\"Player A\" color 1,0.8,0.4,1", screen);
		Assert.Contains("\"Player B\" color 1,0.8,0.4,1", screen);
		Assert.NotNull(GameObject.Find("Race-Results-Droid_P1"));
		Assert.NotNull(GameObject.Find("Race-Results-Droid_P2"));
		Assert.NotNull(GameObject.Find("Button_RaceAgain"));
		GameManager.twoPlayerMode = false;
	}

	[Fact]
	public void FirstRaceTutorial()
	{
		// The seed removes the flag that Race sets, so the tutorial shows.
		Player p = Race(gameMode.quickRace, 1, 1, () => P31Prefs.removeObjectForKey("hasSeenControlsTutorial"));
		p.Run("frames 40");
		Assert.Contains("<tutorial_controls_page>", Line(p, "Page"));
		Assert.Contains("<tutorial_button_continue>", Line(p, "Button"));
		Assert.True(GlobalEventController.isGamePaused);
		// The flag is saved as soon as the tutorial shows.
		Assert.Equal(1, P31Prefs.GetInt("hasSeenControlsTutorial"));
		// 300 frames is longer than Countdown, yet no countdown starts while the tutorial holds
		// the game.
		p.Run("frames 300");
		Assert.DoesNotContain("UI_hud_RaceCountdown", p.Screen());
		Assert.False(Base_GameLogic_NEW.pauseReady);

		p.Run("key Escape");
		Assert.False(GlobalEventController.isGamePaused);
		Assert.Null(GameObject.Find("tutorial_controls(Clone)"));
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1", "frames 10");
		Assert.True(Logic(0).carCurrentSpeed > 0f);

		// The next race starts without it.
		p.Run("key Escape", "send \"Pause-Menu_iPhone(Clone)/Pause-Logic\" restartLevel", "frames 60");
		Assert.Null(GameObject.Find("tutorial_controls(Clone)"));
		Assert.False(GlobalEventController.isGamePaused);
	}

	/// <summary>A race restarted from the pause menu starts with no best laps.</summary>
	[Fact]
	public void RestartClearsBestLaps()
	{
		Player p = Race(gameMode.quickRace, 1, 2);
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		// One lap is driven so a best time exists before the restart.
		Drive(p, () => GameManager.race_PlayerBestLapTime[0] < float.MaxValue, 900, 0);
		p.Run("key Escape", "send \"Pause-Menu_iPhone(Clone)/Pause-Logic\" restartLevel", "frames 2");
		Assert.All(GameManager.race_PlayerBestLapTime, t => Assert.Equal(float.MaxValue, t));
	}

	/// <summary>With resume blocked (multiplayer options), resume does nothing but exit still works.</summary>
	[Fact]
	public void BlockedResumeLeavesExit()
	{
		const string menu = "\"Pause-Menu_iPhone(Clone)/Pause-Logic\"";
		Player p = Race(gameMode.quickRace, 1, 2);
		p.Run("frames " + Countdown, "key Escape");
		// Resume is blocked only after the pause menu is up.
		GlobalEventController.disable_Resume();
		p.Run("send " + menu + " touchResume");
		Assert.True(GlobalEventController.isGamePaused);
		p.Run("send " + menu + " touchExit", "frames 32");
		Assert.Contains("[level] Track_Empty", p.Log);
		// Exiting clears blockOptions.
		Assert.False(GlobalEventController.blockOptions);
	}

	/// <summary>A computer car's lap plays no lap sound; only the players' laps do.</summary>
	[Fact]
	public void ComputerLapsPlayNoLapSound()
	{
		// No throttle is ever given, so car 0 stays put and only the computer cars lap.
		Player p = Race(gameMode.quickRace, 1, 3);
		System.Collections.Generic.HashSet<GameObject> sounds = new System.Collections.Generic.HashSet<GameObject>();
		for (int i = 0; i < Countdown + 700; i++)
		{
			p.Run("frames 1");
			// Lap sound objects are collected every frame into a set, so short-lived ones are
			// caught and none is counted twice.
			foreach (GameObject o in Engine.Objects().Where(o => o.name == "One shot audio" && (o.audio.clip.name == "lapComplete" || o.audio.clip.name == "finalLap"))) sounds.Add(o);
		}
		// At least one lap must be complete, so an empty set is not just the result of no laps
		// being run.
		Assert.True(GameObject.Find("GameLogic").GetComponent<Base_GameLogic_NEW>().carRaceData[0].NumLapsCompleted() >= 1);
		Assert.Empty(sounds);
	}

	/// <summary>A steady tilt of the remote is no shake: it fires no nitro.</summary>
	[Fact]
	public void SteadyTiltFiresNoNitro()
	{
		Player p = Race(gameMode.quickRace, 1, 2);
		// The tilt stays fixed for the whole race; the one starting nitro must remain.
		Input.GetGyro(0).userAcceleration = new Vector3(0f, 1.6f, 1.6f);
		p.Run("frames " + (Countdown + 30));
		Assert.Equal(1, Logic(0).carNitrosRemaining);
	}

	/// <summary>A reversed cup race starts on the reversed grid, counts the markers the other way
	/// round and shows its results.</summary>
	[Fact]
	public void ReversedCupRace()
	{
		Player p = Race(gameMode.career, -3, 1, () => GameManager.cupCurrentRace[0] = 3);
		Assert.True(GameManager.race_Reverse);
		// Two frames let the reversed grid settle before the spawn check.
		p.Run("frames 2");
		Assert.True(At(0, "RaceSpawn_Reverse1"));
		// In reverse the marker order is flipped, so LapMarker12 is second.
		Assert.Equal(GameObject.Find("LapMarker12").transform, GameManager.lapMarkerTransform[1]);
		p.Run("frames " + Countdown, "axis PlayerOneAccelerate 1");
		Drive(p, () => Finished(0), 900, 0);
		p.Run("frames 95");
		Assert.Contains("\"Track 2\"", Line(p, "Text_Trackname"));
	}
}
