/*
 * Drives the racing menu's career and side screens through the start host and checks what they
 * leave in shared state: the GameManager statics, the prefs and encrypted stores, panel visibility
 * and MenuLogic.droidTrack. Each fact boots a fresh Player through Boot, which resets the cup and
 * mode statics and marks all three tutorials seen before starting "Init", so menus open without
 * tutorial overlays. The optional seed runs before the host starts, so whatever it writes is what
 * the boot reads. Cups then walks from career to garage to the championship choice. ReturnFromRace
 * fakes the end of a career race by writing the values the race would leave and reloading through
 * Track_Empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The racing menu's championships and cups, the return from a career race, quick race,
/// options, store, social links, exit, credits and Game Center, driven as the start host does.</summary>
[FreshProgram]
public class RacingCupsTests
{
	/// <summary>
	/// Looked up again on every call because each scene load builds a new MenuLogic; a reference
	/// held across Application.LoadLevel would point at the old menu.
	/// </summary>
	static MenuLogic Menu() { return (MenuLogic)GameObject.Find("MenuLogic").GetComponent(typeof(MenuLogic)); }

	/// <summary>
	/// Finds the object by name or path and casts its component; GameObject.Find only returns
	/// active objects, so an inactive path yields null and the cast fails.
	/// </summary>
	static T Get<T>(string path) where T : Component { return (T)GameObject.Find(path).GetComponent(typeof(T)); }

	static string Text(string path) { return Get<SpriteText>(path).Text; }

	static int State(string path) { return Get<UIStateToggleBtn>(path).StateNum; }

	/// <summary>Boots a returning player (tutorials seen) on a store seeded by the test, and waits
	/// past the menu's first second.</summary>
	static Player Boot(Action seed)
	{
		// Built with no start level; the host is started further down, only after the seed has
		// written its values.
		Player p = new Player(null);
		// These statics outlive a Player and a scene load, so each boot clears the cup page,
		// championship, race mode and both return-to-screen flags that an earlier fact may have
		// left set.
		GameManager.currentlySelectedCupPage = 0;
		GameManager.cupCurrentChampionship = 0;
		GameManager.cup_tracer = 0;
		GameManager.twoPlayerMode = false;
		GameManager.game_Mode = gameMode.none;
		GameManager.cupRaceWinnings = 0;
		GameManager.mainMenu_LaunchAtCareerCupSelect = GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = false;
		// Marking all three tutorials seen lets career, garage and quick race open straight onto
		// their panels; RacingMenuTests.FirstVisitTutorials covers the unmarked path.
		foreach (string tutorial in new[] { "tutorialCareer", "tutorialUpgrades", "tutorialQuickrace" }) P31Prefs.SetInt(tutorial, 1);
		if (seed != null) seed();
		p.Host.Start("Init");
		p.Run("frames 60");
		return p;
	}

	/// <summary>Boots and goes from the garage to the championship choice.</summary>
	static Player Cups(Action seed)
	{
		Player p = Boot(seed);
		// The championship choice is only reached from the garage, so the path is career car
		// select, then garage, then GotoCheckCupSelect, with 60 frames for each panel to come in.
		p.Run("send MenuLogic gotoCareer", "frames 60", "send MenuLogic gotoGarage", "frames 60", "send MenuLogic GotoCheckCupSelect", "frames 60");
		return p;
	}

	/// <summary>
	/// The CareerArt texture tells whether the third career shows as bought ("unlockedCareers") or
	/// not ("unlockedLockedCareers").
	/// </summary>
	static string CareerArt() { return GameObject.Find("CareerArt").renderer.material.mainTexture.name; }

	/// <summary>The game asked for the level and it loaded.</summary>
	static bool Requested(Player p, string level)
	{
		// Relies on the host logging "[level] " plus the level name when a level is asked for and
		// loaded.
		return p.Log.Contains("[level] " + level);
	}

	[Fact]
	public void ChampionshipChoice()
	{
		// 10000 career cash is less than the third championship's price, which the second half
		// shows is 30000 - 5000 = 25000.
		Player p = Cups(() => CryptoManager.SetInt("careerCash", 10000));
		MenuLogic m = Menu();
		Assert.True(m.chooseCareerPanel.IsShowing);
		Assert.Equal("unlockedLockedCareers", CareerArt());
		// ChooseCareer2 picks the third championship; with too little cash it opens the failure
		// panel and stores no purchase flag.
		p.Run("send MenuLogic ChooseCareer2", "frames 10");
		Assert.True(m.careerPurchaseFail.IsShowing);
		Assert.Equal(0, PlayerPrefs.GetInt("newCareerPurshased"));
		// The first championship is free: choosing it sets cupCurrentChampionship to 1, shows the
		// cup panel and the matching banner state, and leaves the cash untouched.
		p.Run("send MenuLogic cancelCareerPurchase", "send MenuLogic ChooseCareer1", "frames 30");
		Assert.Equal(1, GameManager.cupCurrentChampionship);
		Assert.True(m.cupsPanel.IsShowing);
		Assert.Equal(1, m.champBanner.StateNum);
		Assert.Equal(10000, GameManager.careerCash);

		// The third championship is bought once with career cash.
		p = Cups(() => CryptoManager.SetInt("careerCash", 30000));
		m = Menu();
		// With 30000 the same choice opens the success panel; purchaseNewCareer takes 25000 from
		// the encrypted store and sets newCareerPurshased to 1.
		p.Run("send MenuLogic ChooseCareer2", "frames 10");
		Assert.True(m.careerPurchaseSuccess.IsShowing);
		p.Run("send MenuLogic purchaseNewCareer", "frames 10");
		Assert.Equal(5000, CryptoManager.GetInt("careerCash"));
		Assert.Equal(1, PlayerPrefs.GetInt("newCareerPurshased"));
		Assert.True(m.chooseCareerPanel.IsShowing);
		// Once bought, choosing the third championship shows a car suggestion first, and the cup
		// panel only opens after it is closed.
		p.Run("send MenuLogic ChooseCareer2", "frames 10");
		Assert.True(m.careerCarSuggestion.IsShowing);
		p.Run("send MenuLogic closeCarSuggestion", "frames 30");
		Assert.Equal(2, GameManager.cupCurrentChampionship);
		Assert.True(m.cupsPanel.IsShowing);
		Assert.Equal(5000, GameManager.careerCash);

		// Next time the choice shows the third career's art as bought.
		Application.LoadLevel("Track_Empty");
		p.Run("frames 60", "send MenuLogic gotoCareer", "frames 60", "send MenuLogic gotoGarage", "frames 60", "send MenuLogic GotoCheckCupSelect", "frames 60");
		Assert.Equal(2, GameManager.cupCurrentChampionship);
		p.Run("send MenuLogic showCupChoices", "frames 5");
		Assert.Equal("unlockedCareers", CareerArt());
	}

	[Fact]
	public void CupPages()
	{
		Player p = Cups(() =>
		{
			// Seeded placings for the first championship's first eight races. Cup 1 is unlocked
			// and pages 0 to 2 are open, so page 2 shows locked while the arrows can still reach
			// it.
			PlayerPrefs.SetString("cupRaceProgress0", "1,2,9,5,9,9,9,9");
			PlayerPrefs.SetInt("highestUnlockedCup0", 1);
			PlayerPrefs.SetInt("highestUnlockedCupPage0", 2);
		});
		MenuLogic m = Menu();
		p.Run("send MenuLogic ChooseCareer0", "frames 30");
		Assert.Equal("Cup 1", m.cupNameSpriteText.Text);
		// Each Trophy_i toggle state follows that race's seeded placing; the expected states are
		// 0, 1, 4 and 3.
		Assert.Equal(new[] { 0, 1, 4, 3 }, Enumerable.Range(0, 4).Select(i => State("Trophy_" + i)));
		Assert.Equal("Track 1", Text("Text_TrackName_0"));
		Assert.Equal(1, State("TimeOfDay_1"));
		Assert.Equal("3 Laps", Text("Text_RaceLaps_0"));
		Assert.Equal("$500", Text("Text_Prize0"));
		// On an unlocked cup the lock cover is fully transparent and its lock object is off; the
		// left arrow is hidden on page 0.
		Assert.Equal(0f, Get<UIButton>("LockedCupCover_0").Color.a);
		Assert.False(m.cupLocks[0].active);
		Assert.False(m.cupSelectLeftArrow.gameObject.active);

		// Page 1 pays more per race ($750 against $500 on page 0) and its cup is unlocked.
		p.Run("send MenuLogic CupSelectRightArrow");
		Assert.Equal("$750", Text("Text_Prize0"));
		Assert.False(m.cupLocks[3].active);
		// Page 2 is past highestUnlockedCup, so every lock shows, prizes are blank, and the cover
		// alpha is 215/255, about 0.843, compared to three decimals.
		p.Run("send MenuLogic CupSelectRightArrow");
		Assert.Equal("Cup 3", m.cupNameSpriteText.Text);
		Assert.True(m.cupLocks.All(l => l.active));
		Assert.Equal("", Text("Text_Prize0"));
		Assert.Equal(215f / 255f, Get<UIButton>("LockedCupCover_2").Color.a, 3);
		Assert.Equal(4, State("Trophy_0"));
		// The left arrow moves the page back from 2 to 1.
		p.Run("send MenuLogic CupSelectLeftArrow");
		Assert.Equal(1, GameManager.currentlySelectedCupPage);

		// The bonus championship drives its fourth races in reverse.
		p.Run("send MenuLogic showCupChoices", "frames 30", "send MenuLogic ChooseCareer1", "frames 30");
		Assert.Equal("Track 1 (reverse)", Text("Text_TrackName_3"));
		// Leaving the cups returns to the garage, which droidTrack 8 and the garage panel confirm.
		p.Run("send MenuLogic leaveCups", "frames 60");
		Assert.Equal(8, m.droidTrack);
		Assert.True(m.garagePanel.IsShowing);
		Assert.False(m.cupsPanel.IsShowing);
	}

	[Fact]
	public void StartACareerRace()
	{
		Player p = Cups(() =>
		{
			// Car 2 is the career car, and its P1 skin entry is seeded to 3.
			P31Prefs.SetInt("careerCar", 2);
			PlayerPrefs.SetInt("P1_car_2_presentSkin", 3);
		});
		MenuLogic m = Menu();
		// Page 1's top-left race belongs to a cup that is still locked for this player, so asking
		// for it sets no game mode and leaves the menu free.
		p.Run("send MenuLogic ChooseCareer0", "frames 30", "send MenuLogic CupSelectRightArrow", "send MenuLogic TopLeftCupRace", "frames 5");
		Assert.Equal(gameMode.none, GameManager.game_Mode);
		Assert.False(MenuLogic.isBusy);

		// Page 0's bottom-left race is the third race (index 2) of the first cup. It sets the
		// career mode, track 3 over 5 laps, car type 2 and car skin 2, and shows that track's
		// loading picture.
		p.Run("send MenuLogic CupSelectLeftArrow", "send MenuLogic BottomLeftCupRace", "frames 5");
		Assert.Equal(2, GameManager.cupCurrentRace[0]);
		Assert.Equal(gameMode.career, GameManager.game_Mode);
		Assert.Equal(3, GameManager.race_Track);
		Assert.Equal(5, GameManager.race_NumLaps);
		Assert.Equal(2, GameManager.localPlayer.carType);
		Assert.Equal(2, GameManager.localPlayer.carSkin);
		GUITexture loading = GameObject.Find("/GameManager/LoadingScreen").guiTexture;
		Assert.True(loading.enabled);
		Assert.Equal("Loading_Track2", loading.texture.name);
		// After 40 frames the host has loaded the level "Track2".
		p.Run("frames 40");
		Assert.True(Requested(p, "Track2"));
	}

	/// <summary>Sets what the race and its results screen leave for the menu, then goes back to it.</summary>
	static void ReturnFromRace(Player p, int race, int newRank, int winnings, int frames)
	{
		// Both arrays are indexed by the current championship, so callers that race another
		// championship must set cupCurrentChampionship first, as Credits does.
		GameManager.cupCurrentRace[GameManager.cupCurrentChampionship] = race;
		GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][race] = newRank;
		GameManager.cupRaceWinnings = winnings;
		// This flag makes the reloaded menu open at the cup page and play the results; frames is
		// how long the caller waits for that to finish.
		GameManager.mainMenu_LaunchAtCareerCupSelect = true;
		Application.LoadLevel("Track_Empty");
		p.Run("frames " + frames);
	}

	[Fact]
	public void CareerResultsOnReturn()
	{
		// Cleared first because the binding's call list is static and shared; the last assert
		// checks that no review request was made.
		EtceteraBinding.calls.Clear();
		Player p = Boot(() =>
		{
			CryptoManager.SetInt("careerCash", 1000);
			// Placings for the first three races of cup 0 with the fourth unraced, and three races
			// completed, so a placing in race 3 finishes the cup.
			PlayerPrefs.SetString("cupRaceProgress0", "1,2,3,9");
			PlayerPrefs.SetInt("racesCompletedInCurrentCup0", 3);
		});
		// Race 3 placed 1 with 535 winnings, so cash becomes 1000 + 535 = 1535, both in
		// GameManager and in the encrypted store.
		ReturnFromRace(p, 3, 1, 535, 300);
		MenuLogic m = Menu();
		Assert.Equal(1, GameManager.cupRaceProgress[0][3]);
		Assert.Equal(1535, GameManager.careerCash);
		Assert.Equal(1535, CryptoManager.GetInt("careerCash"));
		// Finishing the first cup unlocks cup 1 and the "First" achievement, fills cup 1's four
		// races with 9, and opens quick race tracks 4 and 7.
		Assert.Equal(1, P31Prefs.GetInt("achievmentUnlocked_First"));
		Assert.Equal(1, GameManager.highestUnlockedCup[0]);
		Assert.Equal(new[] { 9, 9, 9, 9 }, GameManager.cupRaceProgress[0].Skip(4).Take(4));
		Assert.False(GameManager.quickraceTrackLocked[4] || GameManager.quickraceTrackLocked[7]);
		// The saved string holds the new placing in slot 3 and the next cup's 9s, followed by more
		// fields; the page moves on to 1.
		Assert.StartsWith("1,2,3,1,9,9,9,9,0", PlayerPrefs.GetString("cupRaceProgress0"));
		Assert.Equal(1, GameManager.currentlySelectedCupPage);
		Assert.True(m.cupsPanel.IsShowing);
		Assert.False(MenuLogic.isBusy);
		Assert.Empty(EtceteraBinding.calls);

		// An equal placing keeps the progress; only the prize is paid.
		ReturnFromRace(p, 3, 1, 60, 180);
		Assert.Equal(1, GameManager.highestUnlockedCup[0]);
		Assert.Equal(0, GameManager.racesCompletedInCurrentCup[0]);
		Assert.Equal(1595, CryptoManager.GetInt("careerCash"));
		Assert.False(MenuLogic.isBusy);
	}

	[Fact]
	public void Credits()
	{
		// The last cup of the bonus championship: its secret car, the review request, then the
		// credits roll, which ends back at the menu.
		EtceteraBinding.calls.Clear();
		Player p = Boot(() =>
		{
			// Forty-seven placings of 1 and one 9 mark every race of the second championship done
			// except index 47, the last, in cup 11 of pages 0 to 11.
			PlayerPrefs.SetString("cupRaceProgress1", string.Join(",", Enumerable.Repeat("1", 47)) + ",9");
			PlayerPrefs.SetInt("highestUnlockedCup1", 11);
			PlayerPrefs.SetInt("highestUnlockedCupPage1", 12);
			PlayerPrefs.SetInt("racesCompletedInCurrentCup1", 3);
		});
		GameManager.cupCurrentChampionship = 1;
		GameManager.currentlySelectedCupPage = 11;
		// No winnings; 150 frames let the results run up to the secret car unlock.
		ReturnFromRace(p, 47, 1, 0, 150);
		Assert.True(Menu().inSecretUnlock);
		// Car 15's unlocked flag is keyed by its display name, the same scheme as the starting
		// cars.
		Assert.Equal(1, CryptoManager.GetInt(GameManager.carDisplayName[15] + "_unlocked"));
		// Ending the unlock loads Track_Credits, sets the Credits flag and makes exactly one
		// review request, recorded in askedForReview.
		p.Run("send MenuLogic endUnlockSecretCar", "frames 60");
		Assert.Equal("Track_Credits", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Credits"));
		Assert.Single(EtceteraBinding.calls);
		Assert.Equal(1, PlayerPrefs.GetInt("askedForReview"));

		// The roll scrolls on its own; the wheel doesn't move it here; Escape ends it.
		p.Run("frames 60");
		Assert.Equal("Track_Credits", Application.loadedLevelName);
		Transform camera = Camera.main.transform;
		float y = camera.position.y;
		// The roll has scrolled down by itself; the camera is below -1 after the extra 60 frames.
		Assert.True(y < -1f);
		p.Run("axis \"Mouse ScrollWheel\" -1", "axis \"Mouse ScrollWheel\" 0");
		// The expected drop, 2 × 2/30 ≈ 0.133, matches two steps of the automatic scroll alone, so
		// the wheel input itself adds nothing here.
		Assert.Equal(y - 2 * 2f / 30, camera.position.y, 3);
		p.Run("key Escape", "frames 20");
		// Escape starts a fade: after 20 frames the listener volume is below 0.5, and 20 more
		// reach the menu with volume back at 1.
		Assert.True(AudioListener.volume < 0.5f);
		p.Run("frames 20");
		Assert.Equal("MainMenu_EZGui", Application.loadedLevelName);
		Assert.Equal(1, AudioListener.volume);
	}

	/// <summary>The options' credits tab: the roll scrolls on its own, a drag and the wheel move it
	/// (kept below its top), auto scrolling waits 3 s after them, and Escape leaves the options.</summary>
	[Fact]
	public void CreditsFromOptions()
	{
		Player p = Boot(null);
		MenuLogic m = Menu();
		p.Run("send MenuLogic gotoOptions", "frames 60", "send MenuLogic gotoCreditOptions", "frames 30");
		Transform roll = GameObject.Find("Credits/CreditsCamera").transform;
		// The options roll opens with its camera at y -1 (checked to one decimal).
		Assert.Equal(-1f, roll.position.y, 1);
		// Dragging up 200 pixels moves the roll down past -4.
		p.Run("drag 480 400 480 200");
		float y = roll.position.y;
		Assert.True(y < -4f);
		// 60 frames still fall inside the 3 s wait after the drag, so the position is unchanged.
		p.Run("frames 60");
		Assert.Equal(y, roll.position.y);
		// A wheel step of -1 moves the roll exactly 5 units down.
		p.Run("axis \"Mouse ScrollWheel\" -1", "axis \"Mouse ScrollWheel\" 0");
		Assert.Equal(y - 5f, roll.position.y, 3);
		// Two +1 steps would go 5 units past where the drag began, so the roll stops at 0, its
		// top.
		p.Run("axis \"Mouse ScrollWheel\" 1", "axis \"Mouse ScrollWheel\" 1", "axis \"Mouse ScrollWheel\" 0");
		Assert.Equal(0f, roll.position.y);
		// After 100 frames the wait has run out and automatic scrolling moves it below 0 again.
		p.Run("frames 100");
		Assert.True(roll.position.y < 0f);
		// Escape closes the options entirely, hiding the credits container and returning
		// droidTrack to 0.
		p.Run("key Escape", "frames 30");
		Assert.False(m.creditContainer.active);
		Assert.Equal(0, m.droidTrack);
	}

	[Fact]
	public void QuickRaceCarSelect()
	{
		Player p = Boot(null);
		MenuLogic m = Menu();
		// The right arrow picks car 1 and saves it as P1_carType; changing the material steps its
		// skin to 2 and swaps the shared material's texture to Car2_Skin_2.
		p.Run("send MenuLogic gotoQuickRace", "frames 90", "send MenuLogic QuickRaceCarSelectRightArrow", "send MenuLogic changeQuickCarMaterial");
		Assert.Equal(1, P31Prefs.GetInt("P1_carType"));
		Assert.Equal(2, PlayerPrefs.GetInt("P1_car_1_presentSkin"));
		Assert.Equal("Car2_Skin_2", m.carMaterials[1].mainTexture.name);

		// A locked car is refused.
		for (int i = 0; i < 4; i++) p.Run("send MenuLogic QuickRaceCarSelectRightArrow");
		p.Run("send MenuLogic confirmQuickCarSelect", "frames 5");
		Assert.Equal(5, P31Prefs.GetInt("P1_carType"));
		Assert.Equal(1, m.droidTrack);
		Assert.False(P31Prefs.HasKey("P1_QRSkinTemp"));

		// Two players (the multiplayer button, player B's pad paired): the first confirm hands the
		// choice to player B, who can't take A's paint.
		for (int i = 0; i < 4; i++) p.Run("send MenuLogic QuickRaceCarSelectLeftArrow");
		// Key 4 twice is the input the host treats as pairing player B's pad, which enables
		// two-player selection from the multiplayer entry.
		p.Run("send MenuLogic leaveQuickRace", "frames 60", "send MenuLogic gotoMultiplayer", "frames 60", "key 4", "key 4", "frames 30");
		p.Run("send MenuLogic confirmQuickCarSelect", "frames 5");
		Assert.Equal(1, P31Prefs.GetInt("P1_QRSkinTemp"));
		Assert.True(m.secondPlayerSelection);
		Assert.Equal("Player B", m.turnText.Text);
		// Player B cycles through car 1's skins four times, and the stored P2 skin never equals 2,
		// player A's skin.
		for (int i = 0; i < 4; i++)
		{
			Assert.NotEqual(2, P31Prefs.GetInt("P2_car_1_presentSkin"));
			p.Run("send MenuLogic changeQuickCarMaterial");
		}
		// B's confirm stores car 1 for P2, with a QRSkinTemp different from A's, and moves on to
		// track select (droidTrack 2).
		p.Run("send MenuLogic confirmQuickCarSelect", "frames 30");
		Assert.Equal(1, P31Prefs.GetInt("P2_carType"));
		Assert.NotEqual(1, P31Prefs.GetInt("P2_QRSkinTemp"));
		Assert.Equal(2, m.droidTrack);
		Assert.True(m.quickRaceTrackPanel.IsShowing);
	}

	[Fact]
	public void QuickRaceTrackSelectAndStart()
	{
		Player p = Boot(null);
		MenuLogic m = Menu();
		// A best lap of 65.5 s on track 1 displays as 1 minute and 5.50 seconds, "1:05.50"; a
		// track with no record shows "-- --".
		GameManager.bestQRLapTimeForTrack[1] = 65.5f;
		p.Run("send MenuLogic gotoQuickRace", "frames 90", "send MenuLogic confirmQuickCarSelect", "frames 30");
		Assert.Equal("-- --", m.quickRaceTrackLapRecord.Text);
		p.Run("send MenuLogic QuickRaceTrackSelectRightArrow", "frames 10");
		Assert.Equal("1:05.50", m.quickRaceTrackLapRecord.Text);
		// Three more steps reach the fourth track image; the greyed start button marks it as
		// locked, and starting it sets no mode.
		for (int i = 0; i < 3; i++) p.Run("send MenuLogic QuickRaceTrackSelectRightArrow", "frames 10");
		Assert.Equal("QuickRace_Lev3", m.quickRaceGUI.texture.name);
		Assert.Equal(Color.grey, m.button_QuickRaceTrackSelectStart.Color);
		p.Run("send MenuLogic StartQuickRace", "frames 5");
		Assert.Equal(gameMode.none, GameManager.game_Mode);

		// One step back shows a white start button; starting there sets quickRace mode, track 4, 5
		// laps, car 0 and the inQuickRace flag, and loads "Track2_Night".
		p.Run("send MenuLogic QuickRaceTrackSelectLeftArrow", "frames 10");
		Assert.Equal(Color.white, m.button_QuickRaceTrackSelectStart.Color);
		p.Run("send MenuLogic StartQuickRace", "frames 40");
		Assert.Equal(gameMode.quickRace, GameManager.game_Mode);
		Assert.Equal(4, GameManager.race_Track);
		Assert.Equal(5, GameManager.race_NumLaps);
		Assert.Equal(0, GameManager.localPlayer.carType);
		Assert.Equal(1, PlayerPrefs.GetInt("inQuickRace"));
		Assert.True(Requested(p, "Track2_Night"));
		// The unlock is held only in the encrypted store, never under a plain PlayerPrefs key.
		Assert.False(PlayerPrefs.HasKey("Unlock_Quickrace"));

		// The quick race unlock (a purchase) opens every track.
		p = Boot(() => CryptoManager.SetInt("Unlock_Quickrace", 1));
		Assert.True(GameManager.quickraceTrackLocked[4]);
		p.Run("send MenuLogic gotoQuickRace", "frames 5");
		Assert.DoesNotContain(true, GameManager.quickraceTrackLocked);
	}

	[Fact]
	public void Options()
	{
		Player p = Boot(null);
		MenuLogic m = Menu();
		p.Run("send MenuLogic gotoOptions", "frames 60");
		// The options screen is droidTrack 3, and the music slider starts at the first-run default
		// of 0.5.
		Assert.Equal(3, m.droidTrack);
		Assert.Equal(0.5f, m.optionsMusicSlider.Value);
		// The slider value reaches the prefs and the menu camera's audio source.
		// user_settings_AudioOn reads 0 at 0.3 and 1 once the volume is 0, which also sets the
		// audio toggle to state 1.
		p.Run("send Slider_Music set_Value 0.3", "send MenuLogic changeMusicVolume");
		Assert.Equal(0.3f, P31Prefs.GetFloat("musicVolume"));
		Assert.Equal(0.3f, m.mainCamera.audio.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("user_settings_AudioOn"));
		p.Run("send Slider_Music set_Value 0", "send MenuLogic changeMusicVolume");
		Assert.Equal(1, PlayerPrefs.GetInt("user_settings_AudioOn"));
		Assert.Equal(1, m.optionsAudioToggle.StateNum);
		// Setting the toggle back to 0 and applying it writes 0 to the flag.
		p.Run("send Toggle_Audio SetToggleState 0", "send MenuLogic controlToggleAudio");
		Assert.Equal(0, PlayerPrefs.GetInt("user_settings_AudioOn"));
		p.Run("send Slider_Sound set_Value 0.4", "send MenuLogic changeSoundVolume");
		Assert.Equal(0.4f, P31Prefs.GetFloat("soundVolume"));
		Assert.Equal(0.4f, GameManager.user_settings_SoundVolume);

		// Right arrow selects scheme 1; the flip and accel toggles store controlRight 1 and
		// controlAutoAccel 1, and scheme 1's right-hand panel shows.
		p.Run("send MenuLogic gotoControlOptions", "frames 20", "send MenuLogic controlsRightArrow", "send MenuLogic controlToggleFlip", "send MenuLogic controlToggleAccel", "frames 2");
		Assert.Equal(1, P31Prefs.GetInt("controlScheme"));
		Assert.Equal(1, P31Prefs.GetInt("controlRight"));
		Assert.Equal(1, P31Prefs.GetInt("controlAutoAccel"));
		Assert.True(m.optionsControlModePanelsRight[1].IsShowing);

		// Scheme 3, reached by wrapping below 0, forces its own settings without storing them.
		p.Run("send MenuLogic controlsLeftArrow", "send MenuLogic controlsLeftArrow", "send MenuLogic controlToggleAccel", "frames 2");
		Assert.Equal(3, P31Prefs.GetInt("controlScheme"));
		Assert.True(m.optionsControlModePanelsLeft[3].IsShowing);
		Assert.False(m.optionsControlModePanelsRight[3].IsShowing);
		Assert.False(m.optionsButtonFlipControls.controlIsEnabled);
		Assert.Equal(new[] { 0, 1 }, new[] { m.optionsButtonFlipControls.StateNum, m.optionsButtonAutoAccel.StateNum });
		Assert.Equal(1, P31Prefs.GetInt("controlRight"));
		Assert.Equal(0, P31Prefs.GetInt("controlAutoAccel"));
		// A right step from 3 wraps to 0, so the schemes run 0 to 3.
		p.Run("send MenuLogic controlsRightArrow");
		Assert.Equal(0, P31Prefs.GetInt("controlScheme"));

		p.Run("send Toggle_Shake SetToggleState 1", "send MenuLogic controlToggleShake");
		Assert.Equal(1, PlayerPrefs.GetInt("user_settings_ShakeOn"));
		// Escape leaves the options for the main menu (droidTrack 0).
		p.Run("key Escape", "frames 60");
		Assert.Equal(0, m.droidTrack);
		Assert.False(m.panelOptions.IsShowing);
	}

	[Fact]
	public void StorePanelAndItsGates()
	{
		Player p = Boot(() =>
		{
			CryptoManager.SetInt("careerCash", 1000);
			// Car 5 costs $5000, more than the 1000 seeded, so purchaseCar later opens the "not
			// enough cash" panel.
			P31Prefs.SetInt("careerCar", 5);
		});
		MenuLogic m = Menu();
		p.Run("send MenuLogic OpenStoreFromFront", "frames 5");
		Assert.True(m.sponsorPanel.IsShowing);
		// While the store is open the main UI-Manager object is inactive, so Find returns null;
		// the store's text reports nothing to buy.
		Assert.Null(GameObject.Find("/UI-Manager"));
		Assert.Contains(p.Host.Screen(), l => l.Contains("nothing to buy"));
		// Escape closes the store and brings back the UI manager and the animated 3D buttons, with
		// the menu not busy.
		p.Run("key Escape", "frames 10");
		Assert.False(m.sponsorPanel.IsShowing);
		Assert.NotNull(GameObject.Find("/UI-Manager"));
		Assert.True(m.animated3DButtons.active);
		Assert.False(MenuLogic.isBusy);

		// From the "not enough cash" panel of a car, and from the career screen: back to the car.
		p.Run("send MenuLogic gotoCareer", "frames 60", "send MenuLogic purchaseCar", "frames 2");
		Assert.True(m.purchaseConfirmPoor.IsShowing);
		// Opening the store from the poor panel hides the car select; closing it with Store Close
		// brings the car select back.
		p.Run("send MenuLogic purchaseSponsorFromCareerPoorPanel", "frames 20");
		Assert.True(m.sponsorPanel.IsShowing);
		Assert.False(m.carSelectPanel.IsShowing);
		p.Run("send Store Close", "frames 30");
		Assert.False(m.sponsorPanel.IsShowing);
		Assert.True(m.carSelectPanel.IsShowing);
		p.Run("send MenuLogic purchaseSponsorFromCareer", "frames 20", "send Store Close", "frames 30");
		Assert.True(m.carSelectPanel.IsShowing);

		// From the garage: back to the garage.
		p.Run("send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic gotoGarage", "frames 60",
			"send MenuLogic purchaseSponsorFromGarage", "frames 20");
		Assert.False(m.garagePanel.IsShowing);
		p.Run("send Store Close", "frames 30");
		Assert.True(m.garagePanel.IsShowing);
		Assert.False(MenuLogic.isBusy);
		Assert.Equal(1000, CryptoManager.GetInt("careerCash"));

		// A build without a store shows none of its ways in.
		GameManager.hasStore = false;
		try
		{
			p = Boot(() => P31Prefs.SetInt("careerCar", 5));
			m = Menu();
			// Without a store, the front store button and the career sponsor button are never
			// found. The no-store poor panel replaces the usual one, and the garage's
			// PurchaseSponsor sits at y -100.
			Assert.Null(GameObject.Find("Button_Store"));
			p.Run("send MenuLogic gotoCareer", "frames 60", "send MenuLogic purchaseCar", "frames 2");
			Assert.Null(GameObject.Find("Button_SponsorCareer"));
			Assert.True(m.purcahseConfirmPoorNoStore.IsShowing);
			Assert.False(m.purchaseConfirmPoor.IsShowing);
			p.Run("send MenuLogic garageConfirmPoor", "frames 10", "send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic gotoGarage", "frames 60");
			Assert.Equal(-100f, GameObject.Find("PurchaseSponsor").transform.localPosition.y);
		}
		finally { GameManager.hasStore = true; }
	}

	[Fact]
	public void SocialLinksWithAOneTimeReward()
	{
		Player p = Boot(() => CryptoManager.SetInt("careerCash", 1000));
		MenuLogic m = Menu();
		// The Twitter link carries a 200 career cash reward: accepting opens the page and raises
		// 1000 to 1200.
		p.Run("send MenuLogic GotoTwitter", "frames 2");
		Assert.True(m.genericConfirmPanel.IsShowing);
		Assert.Equal("Follow us on Twitter for 200 Career Cash!", m.genericConfirmText.Text);
		p.Run("send MenuLogic AcceptGenericConfirmPanel");
		Assert.Contains("OpenURL http://twitter.com/#!/RalmeVan", Engine.Recorded);
		Assert.Equal(1200, CryptoManager.GetInt("careerCash"));
		Assert.False(m.genericConfirmPanel.IsShowing);

		// Facebook only asks to confirm and pays nothing. Google is cancelled before any URL
		// opens, so cash stays 1200 in both stores and the menu returns to droidTrack 0.
		p.Run("send MenuLogic GotoFacebook", "frames 2");
		Assert.Equal("You are about to open Facebook, proceed?", m.genericConfirmText.Text);
		p.Run("send MenuLogic AcceptGenericConfirmPanel", "send MenuLogic GotoGoogle", "frames 2", "send MenuLogic CloseGenericConfirmPanel");
		Assert.Contains("OpenURL http://www.facebook.com/RalmeVan", Engine.Recorded);
		Assert.DoesNotContain(Engine.Recorded, r => r.Contains("google"));
		Assert.Equal(1200, GameManager.careerCash);
		Assert.Equal(1200, CryptoManager.GetInt("careerCash"));
		Assert.Equal(0, m.droidTrack);
		Assert.False(MenuLogic.isBusy);
	}

	[Fact]
	public void ExitConfirm()
	{
		Player p = Boot(null);
		UIBistateInteractivePanel exit = Get<UIBistateInteractivePanel>("UI-Container/Panel-Confirm-Exit");
		// Cancel hides the exit panel without a quit; ExitGame records Quit with the engine.
		p.Run("send UI-Container/Panel-Confirm-Exit BringIn", "send MenuLogic CancelExitGame");
		Assert.False(exit.IsShowing);
		Assert.DoesNotContain("Quit", Engine.Recorded);
		p.Run("send UI-Container/Panel-Confirm-Exit BringIn", "send MenuLogic ExitGame");
		Assert.Contains("Quit", Engine.Recorded);
	}

	[Fact]
	public void GameCenterButtons()
	{
		// Resetting the startup check and clearing the static call list makes boot authenticate
		// exactly once.
		GameCenterHandlers.isStartupCheckCompleted = false;
		GameCenterBinding.calls.Clear();
		Player p = Boot(null);
		Assert.Equal(new[] { "authenticateLocalPlayer" }, GameCenterBinding.calls);
		// While not signed in, each button only asks to authenticate again, so there are 3
		// authentications in all and no show call; the state is logged as False.
		p.Run("send GameCenter ShowGameCenterLeaderboards", "send GameCenter ShowGameCenterAchievements");
		Assert.Equal(3, GameCenterBinding.calls.Count(c => c == "authenticateLocalPlayer"));
		Assert.DoesNotContain(GameCenterBinding.calls, c => c.StartsWith("show"));
		Assert.Contains("isGameCenterPlayerAuthenticated = False", p.Log);

		// Signed in on an HD device, the menu's button shows the default leaderboard.
		GameCenterBinding.playerAuthenticated = GameManager.isHD = true;
		try
		{
			p.Run("send GameCenter ShowGameCenterLeaderboards", "send GameCenter ShowGameCenterAchievements");
			Assert.Equal(new[] { "showLeaderboard AllTime", "showAchievements" }, GameCenterBinding.calls.Where(c => c.StartsWith("show")));
		}
		finally { GameCenterBinding.playerAuthenticated = GameManager.isHD = false; }
	}

	[Fact]
	public void APlatformControlLeftOnAutoStays()
	{
		Player p = Boot(null);
		GameObject auto = new GameObject("AnyPlatform");
		auto.AddComponent(typeof(PlatformControl));
		GameObject android = new GameObject("AndroidOnly");
		// The object is kept inactive while the platform field is set, because Unity defers a
		// component's Awake until its object is active, so the component first runs with Android
		// already chosen.
		android.active = false;
		((PlatformControl)android.AddComponent(typeof(PlatformControl))).platform = PlatformControl.Platforms.Android;
		android.active = true;
		// Two frames later the default-platform object remains, the Android-only object is no
		// longer found, and the GameCenter object is still there.
		p.Run("frames 2");
		Assert.NotNull(GameObject.Find("AnyPlatform"));
		Assert.Null(GameObject.Find("AndroidOnly"));
		Assert.NotNull(GameObject.Find("GameCenter"));
	}

	[Fact]
	public void OnlineChoicesFollowSignInAndNetwork()
	{
		Player p = Boot(null);
		MenuLogic m = Menu();
		// On a carrier data network the online panel shows its carrier warning and leaves the
		// disabled button off.
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		p.Run("send MenuLogic ChooseOnlinePanel", "frames 20");
		Assert.True(m.onlineCarrierWarning.active);
		Assert.False(m.onlineDisabledButton.active);
		p.Run("send MenuLogic LeaveOnlinePanel", "frames 20");
		// Losing the network after leaving does not turn the disabled button on.
		Application.internetReachability = NetworkReachability.NotReachable;
		p.Run("frames 20");
		Assert.False(m.onlineDisabledButton.active);

		// The cold start feedback shows the Game Center sign-in button and hides the online panel
		// button.
		p.Run("send MenuLogic gotoColdStartFeedback", "frames 20");
		Assert.True(m.onlineSignInGameCenterButtonObject.active);
		Assert.False(m.onlinePanelButton.gameObject.active);
	}
}
