/*
 * Checks the racing title's first boot and the main menu's car screens by running the start host
 * and reading GameManager statics, the prefs and encrypted stores, and MenuLogic fields. Boot
 * resets the cup statics, lets the seed write to the store before "Init" starts, and waits 40
 * frames. Career adds the career and upgrade tutorials as seen, then runs the fact's seed, so a
 * seed can override them, and it opens career car select. Scene reloads rebuild the menu, so
 * Menu() is looked up again afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The racing title's boot and the main menu's car screens, driven as the start host does.</summary>
[FreshProgram]
public class RacingMenuTests
{
	static MenuLogic Menu() { return (MenuLogic)GameObject.Find("MenuLogic").GetComponent(typeof(MenuLogic)); }

	/// <summary>Boots on a store seeded by the test, and waits past the menu's first second.</summary>
	static Player Boot(Action seed)
	{
		Player p = new Player(null);
		GameManager.currentlySelectedCupPage = 0;
		GameManager.cupCurrentChampionship = 0;
		GameManager.cup_tracer = 0;
		GameManager.twoPlayerMode = false;
		if (seed != null) seed();
		p.Host.Start("Init");
		p.Run("frames 40");
		return p;
	}

	/// <summary>Boots a player who has seen the career tutorial and goes to career car select.</summary>
	static Player Career(Action seed)
	{
		Player p = Boot(() =>
		{
			P31Prefs.SetInt("tutorialCareer", 1);
			P31Prefs.SetInt("tutorialUpgrades", 1);
			if (seed != null) seed();
		});
		p.Run("send MenuLogic gotoCareer", "frames 60");
		return p;
	}

	[Fact]
	public void FirstRunBoot()
	{
		// Started with "Init" at once, so the loading screen is up before any frame has run.
		Player p = new Player("Init");
		GUITexture loading = GameObject.Find("GameManager/LoadingScreen").guiTexture;
		Assert.Equal("MenuScreen_OutofFocus_WithLogo", loading.texture.name);
		Assert.True(loading.enabled);
		// Three frames load the main menu and hide the loading screen. First-run defaults are
		// music on, music 0.5, sound 1 and a control scheme; cars 0 to 3 start unlocked and 4 and
		// 5 locked.
		p.Run("frames 3");
		Assert.Equal("MainMenu_EZGui", Application.loadedLevelName);
		Assert.False(loading.enabled);
		Assert.Equal(1, P31Prefs.GetInt("musicOn"));
		Assert.Equal(0.5f, P31Prefs.GetFloat("musicVolume"));
		Assert.Equal(1f, P31Prefs.GetFloat("soundVolume"));
		Assert.True(P31Prefs.HasKey("controlScheme"));
		for (int car = 0; car < 6; car++)
			Assert.Equal(car < 4 ? 1 : 0, CryptoManager.GetInt(GameManager.carDisplayName[car] + "_unlocked"));

		P31Prefs.SetFloat("musicVolume", 0.2f);
		P31Prefs.SetInt("controlScheme", 2);
		CryptoManager.SetInt("careerCash", 1234);
		CryptoManager.SetInt(GameManager.carDisplayName[1] + "_unlocked", 0);
		// A second host on the same store must keep every changed value, including car 1's relock,
		// rather than rewriting the defaults.
		new Host(p.Log.Add).Start("Init");
		p.Run("frames 3");
		Assert.Equal("MainMenu_EZGui", Application.loadedLevelName);
		Assert.Equal(0.2f, P31Prefs.GetFloat("musicVolume"));
		Assert.Equal(2, GameManager.user_settings_ControlScheme);
		Assert.Equal(1234, GameManager.careerCash);
		Assert.Equal(0, CryptoManager.GetInt(GameManager.carDisplayName[1] + "_unlocked"));
	}

	[Fact]
	public void MenuStartUpAndEntry()
	{
		// careerCar 25 is past the last car, so the menu falls back to car 0 and stores 0. It lays
		// out 20 car pips and spawns Car1, named by index + 1.
		Player p = Boot(() => P31Prefs.SetInt("careerCar", 25));
		MenuLogic m = Menu();
		Assert.False(MenuLogic.isBusy);
		Assert.Equal(0, m.currentCar);
		Assert.Equal(0, P31Prefs.GetInt("careerCar"));
		Assert.Equal(20, Engine.Objects().Count(o => o.name == "CarPip(Clone)"));
		Assert.NotNull(GameObject.Find("Car1(Clone)"));

		// A valid careerCar 3 spawns Car4 and shows its name "Car 4".
		p = Boot(() => P31Prefs.SetInt("careerCar", 3));
		Assert.Equal(3, Menu().currentCar);
		Assert.NotNull(GameObject.Find("Car4(Clone)"));
		Assert.Equal("Car 4", Menu().carName.Text);

		// Back from a quick race: the track select of the track raced.
		GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
		GameManager.race_Track = 3;
		Application.LoadLevel("Track_Empty");
		p.Run("frames 50");
		m = Menu();
		Assert.Equal(2, m.droidTrack);
		Assert.True(m.quickRaceTrackPanel.IsShowing);
		Assert.Equal("QuickRace_Lev2", m.quickRaceGUI.texture.name);
		Assert.False(GameManager.mainMenu_LaunchAtQuickRaceTrackSelect);

		// Back from a career race: the cup page, unlocked once the results have played.
		GameManager.mainMenu_LaunchAtCareerCupSelect = true;
		Application.LoadLevel("Track_Empty");
		p.Run("frames 120");
		m = Menu();
		Assert.Equal(9, m.droidTrack);
		Assert.True(m.cupsPanel.IsShowing);
		Assert.False(MenuLogic.isBusy);
		Assert.Equal("Track 1", ((SpriteText)GameObject.Find("Text_TrackName_0").GetComponent(typeof(SpriteText))).Text);
	}

	[Fact]
	public void CareerCarSelect()
	{
		// Career car select is droidTrack 7; one step up from car 4 selects car 5.
		Player p = Career(() => P31Prefs.SetInt("careerCar", 4));
		MenuLogic m = Menu();
		Assert.Equal(7, m.droidTrack);
		p.Run("send MenuLogic escalateUp", "frames 30");
		Assert.Equal(5, m.currentCar);
		Assert.Equal(5, P31Prefs.GetInt("careerCar"));
		// Only the current car's model exists: Car6 is spawned and Car5 removed.
		Assert.NotNull(GameObject.Find("Car6(Clone)"));
		Assert.Null(GameObject.Find("Car5(Clone)"));
		// Car 5 is locked and for sale, so it shows the locked button and a $5000 price in a
		// red-leaning colour.
		Assert.True(m.buttonLockedCareerCar.active);
		Assert.False(m.buttonSelectCareerCar.active);
		Assert.Equal("$5000", m.textUnlockPrice.Text);
		Assert.True(m.textUnlockPrice.Color.r > m.textUnlockPrice.Color.g);

		// Car 4 is won only in a championship: neither button shows, and the text names the
		// championship.
		p.Run("send MenuLogic escalateDown", "frames 30");
		Assert.Equal(4, P31Prefs.GetInt("careerCar"));
		Assert.False(m.buttonLockedCareerCar.active);
		Assert.False(m.buttonSelectCareerCar.active);
		Assert.Equal("Unlock in Original Championship", ((SpriteText)m.textUnlockInCareer.GetComponent(typeof(SpriteText))).Text);
		Assert.True(m.textUnlockInCareer.active);

		// Five steps down from car 4 go 3, 2, 1, 0 and then wrap to 19, the twentieth car.
		p.Run("send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30");
		Assert.Equal(19, P31Prefs.GetInt("careerCar"));
		Assert.Equal("Car 20", m.carName.Text);
	}

	[Fact]
	public void BuyACarWithCareerCash()
	{
		Player p = Career(() =>
		{
			CryptoManager.SetInt("careerCash", 6000);
			P31Prefs.SetInt("careerCar", 5);
		});
		MenuLogic m = Menu();
		// 6000 cash buys car 5 at $5000, leaving 1000 in GameManager and the encrypted store and
		// unlocking the car.
		p.Run("send MenuLogic purchaseCar", "frames 2");
		Assert.True(m.purchaseConfirmPanel.IsShowing);
		p.Run("send MenuLogic careerConfirmPurchase", "frames 2");
		Assert.Equal(1000, GameManager.careerCash);
		Assert.Equal(1000, CryptoManager.GetInt("careerCash"));
		Assert.Equal(1, CryptoManager.GetInt(GameManager.carDisplayName[5] + "_unlocked"));
		Assert.True(m.buttonSelectCareerCar.active);
		Assert.False(m.purchaseConfirmPanel.IsShowing);

		// Car 6 costs more than the 1000 left, so the poor panel shows instead of the confirm
		// panel; closing it leaves the car locked.
		p.Run("send MenuLogic escalateUp", "frames 30", "send MenuLogic purchaseCar", "frames 2");
		Assert.True(m.purchaseConfirmPoor.IsShowing);
		Assert.False(m.purchaseConfirmPanel.IsShowing);
		Assert.Equal(1000, GameManager.careerCash);
		p.Run("send MenuLogic garageConfirmPoor", "frames 10");
		Assert.False(m.purchaseConfirmPoor.IsShowing);
		Assert.Equal(0, CryptoManager.GetInt(GameManager.carDisplayName[6] + "_unlocked"));

		// A car won only in a championship offers no purchase.
		p.Run("send MenuLogic escalateDown", "frames 30", "send MenuLogic escalateDown", "frames 30", "send MenuLogic purchaseCar", "frames 2");
		Assert.Equal(4, m.currentCar);
		Assert.False(m.purchaseConfirmPanel.IsShowing || m.purchaseConfirmPoor.IsShowing);
		Assert.False(MenuLogic.isBusy);
		Assert.Equal(1000, GameManager.careerCash);
	}

	[Fact]
	public void CareerPaint()
	{
		Player p = Career(null);
		MenuLogic m = Menu();
		// The career car's skin cycles 2, 3, 4, then wraps to 1 and 2, and the shared material's
		// texture follows each change.
		foreach (int skin in new[] { 2, 3, 4, 1, 2 })
		{
			p.Run("send MenuLogic changePaint");
			Assert.Equal(skin, PlayerPrefs.GetInt("P1_car_0_presentSkin"));
			Assert.Equal("Car1_Skin_" + skin, m.carMaterials[0].mainTexture.name);
		}
	}

	[Fact]
	public void GarageUpgrades()
	{
		Player p = Career(() => CryptoManager.SetInt("careerCash", 10000));
		MenuLogic m = Menu();
		// The garage is droidTrack 8. Tyres cost $500 and then $1000, so two levels take 10000 to
		// 8500, and a third press is refused at MAXED.
		p.Run("send MenuLogic gotoGarage", "frames 60");
		Assert.Equal(8, m.droidTrack);
		Assert.True(m.upgradesPanel.IsShowing);
		p.Run("send MenuLogic UpgradeTyres", "send MenuLogic UpgradeTyres");
		Assert.Equal(8500, GameManager.careerCash);
		Assert.Equal("MAXED", m.upgradePrices[0].Text);
		p.Run("send MenuLogic UpgradeTyres");
		Assert.Equal(8500, GameManager.careerCash);
		// Undo returns the unapplied spending: 10000 again, with tyres back to $500.
		p.Run("send MenuLogic UndoUpgrades");
		Assert.Equal(10000, GameManager.careerCash);
		Assert.Equal("$500", m.upgradePrices[0].Text);

		// Two tyres (1500) and nitro level 1 (750) apply for 10000 - 2250 = 7750. The levels are
		// saved per car 0, and Tuner is earned but not ProTuner.
		p.Run("send MenuLogic UpgradeTyres", "send MenuLogic UpgradeTyres", "send MenuLogic UpgradeNitro", "send MenuLogic ApplyUpgrades");
		Assert.Equal(7750, CryptoManager.GetInt("careerCash"));
		Assert.Equal(2, CryptoManager.GetInt("car0Tires"));
		Assert.Equal(1, CryptoManager.GetInt("car0Nitro"));
		Assert.Equal(1, P31Prefs.GetInt("achievmentUnlocked_Tuner"));
		Assert.Equal(0, P31Prefs.GetInt("achievmentUnlocked_ProTuner"));

		// Leaving with spending not yet applied asks to confirm it; cancel refunds it.
		p.Run("send MenuLogic UpgradeNitro", "send MenuLogic leaveGarage", "frames 10");
		Assert.True(m.panelConfirm.IsShowing);
		Assert.Equal(6250, GameManager.careerCash);
		Assert.Equal(7750, CryptoManager.GetInt("careerCash"));
		p.Run("send MenuLogic garageCancel", "frames 10");
		Assert.Equal(7750, GameManager.careerCash);
		Assert.Equal(8, m.droidTrack);

		// Spending 7750 - 2950 = 4800 on nitro (1500), two accel and two speed levels applies and
		// earns ProTuner.
		p.Run("send MenuLogic UpgradeNitro", "send MenuLogic UpgradeAccel", "send MenuLogic UpgradeAccel", "send MenuLogic UpgradeSpeed", "send MenuLogic UpgradeSpeed", "send MenuLogic ApplyUpgrades");
		Assert.Equal(2950, CryptoManager.GetInt("careerCash"));
		Assert.Equal(1, P31Prefs.GetInt("achievmentUnlocked_ProTuner"));
	}

	[Fact]
	public void KeyboardNavigationAndBackKey()
	{
		Player p = Career(null);
		MenuLogic m = Menu();
		// Down from car 0 wraps to 19, and a wheel step of +1 moves forward to 0 again.
		p.Run("key DownArrow", "frames 30");
		Assert.Equal(19, m.currentCar);
		p.Run("axis \"Mouse ScrollWheel\" 1", "axis \"Mouse ScrollWheel\" 0", "frames 30");
		Assert.Equal(0, m.currentCar);
		// The first Escape leaves car select for the main menu; a second Escape on the main menu
		// records Quit.
		p.Run("key Escape", "frames 60");
		Assert.Equal(0, m.droidTrack);
		Assert.False(m.carSelectPanel.IsShowing);
		p.Run("key Escape");
		Assert.Contains("Quit", Engine.Recorded);

		// Quick race track select, reached on the way back from a race.
		GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
		GameManager.race_Track = 1;
		Application.LoadLevel("Track_Empty");
		p.Run("frames 80");
		m = Menu();
		// Right arrow on track 1 shows its night version, and left goes back; Escape returns to
		// quick race car select, droidTrack 1.
		p.Run("key RightArrow");
		Assert.Equal("QuickRace_Lev1-Night", m.quickRaceGUI.texture.name);
		p.Run("key LeftArrow", "frames 5");
		Assert.Equal("QuickRace_Lev1", m.quickRaceGUI.texture.name);
		p.Run("key Escape", "frames 30");
		Assert.Equal(1, m.droidTrack);
		Assert.True(m.quickRacePanel.IsShowing);

		// The cup pages of the first championship, reached from the garage.
		p.Run("key Escape", "frames 60", "send MenuLogic gotoCareer", "frames 60", "send MenuLogic gotoGarage", "frames 60",
			"send MenuLogic GotoCheckCupSelect", "frames 60", "send MenuLogic ChooseCareer0", "frames 30", "key RightArrow");
		Assert.Equal(9, m.droidTrack);
		Assert.Equal(1, GameManager.currentlySelectedCupPage);
		Assert.Equal("Cup 2", m.cupNameSpriteText.Text);
		p.Run("axis \"Mouse ScrollWheel\" 1", "axis \"Mouse ScrollWheel\" 0");
		Assert.Equal(0, GameManager.currentlySelectedCupPage);
		p.Run("key Escape", "frames 60");
		Assert.Equal(8, m.droidTrack);
		Assert.True(m.garagePanel.IsShowing);
	}

	[Fact]
	public void UpgradeLevelsAreKeptUnderTheCarsIndex()
	{
		// Saved, read for the garage and exported by the menu under one key per car index.
		Player p = Career(() =>
		{
			CryptoManager.SetInt("careerCash", 5000);
			// Car 1's saved tyre level is 1, so the next level costs $1000, and applying it saves
			// 2 under car1Tires only.
			CryptoManager.SetInt("car1Tires", 1);
			P31Prefs.SetInt("careerCar", 1);
		});
		MenuLogic m = Menu();
		// The exported carUpgradeArray has one |-separated group per car index; the second group
		// is car 1's.
		Assert.StartsWith("0,0,0,0,0|1,1,0,0,0|", PlayerPrefs.GetString("carUpgradeArray"));
		p.Run("send MenuLogic gotoGarage", "frames 60");
		Assert.Equal("$1000", m.upgradePrices[0].Text);
		p.Run("send MenuLogic UpgradeTyres", "send MenuLogic ApplyUpgrades");
		Assert.Equal(2, CryptoManager.GetInt("car1Tires"));
		Assert.False(PlayerPrefs.HasKey("car2Tires"));
	}

	/// <summary>A first visit to career car select, the garage and quick race plays the screen's
	/// tutorial over the held menu; closing it (Escape, or its continue button) brings the screen
	/// up and marks the tutorial seen.</summary>
	[Fact]
	public void FirstVisitTutorials()
	{
		// Boot without the tutorials marked seen, so each screen's first visit shows its tutorial.
		Player p = Boot(null);
		MenuLogic m = Menu();
		// The career tutorial holds the menu busy and hides car select; Escape removes it, shows
		// the panel (droidTrack 7) and stores tutorialCareer.
		p.Run("send MenuLogic gotoCareer", "frames 60");
		Assert.NotNull(GameObject.Find("tutorial_Career(Clone)"));
		Assert.True(MenuLogic.isBusy);
		Assert.False(m.carSelectPanel.IsShowing);
		p.Run("key Escape", "frames 10");
		Assert.Null(GameObject.Find("tutorial_Career(Clone)"));
		Assert.True(m.carSelectPanel.IsShowing);
		Assert.Equal(7, m.droidTrack);
		Assert.Equal(1, P31Prefs.GetInt("tutorialCareer"));

		p.Run("send MenuLogic gotoGarage", "frames 60");
		Assert.Contains("<tutorial_Upgrades_page>", p.Screen());
		Assert.False(m.garagePanel.IsShowing);
		// The click at 480,544 hits the garage tutorial's continue button; afterwards the garage
		// and upgrade panels show and the flag is stored.
		p.Run("click 480 544", "frames 10");
		Assert.Null(GameObject.Find("tutorial_Upgrades(Clone)"));
		Assert.True(m.garagePanel.IsShowing);
		Assert.True(m.upgradesPanel.IsShowing);
		Assert.Equal(1, P31Prefs.GetInt("tutorialUpgrades"));

		// A new boot is needed to reach quick race with its tutorial still unseen; closing it
		// shows the panel at droidTrack 1.
		p = Boot(null);
		m = Menu();
		p.Run("send MenuLogic gotoQuickRace", "frames 60");
		Assert.NotNull(GameObject.Find("tutorial_QuickRace(Clone)"));
		Assert.False(m.quickRacePanel.IsShowing);
		p.Run("key Escape", "frames 10");
		Assert.True(m.quickRacePanel.IsShowing);
		Assert.Equal(1, m.droidTrack);
		Assert.Equal(1, P31Prefs.GetInt("tutorialQuickrace"));
	}

	[Fact]
	public void GarageOfALockedCarLeavesTheMenuUsable()
	{
		Player p = Career(() => P31Prefs.SetInt("careerCar", 5));
		MenuLogic m = Menu();
		// Car 5 is locked, so the garage doesn't open: the menu stays on car select, not busy, and
		// can still move down to car 4.
		p.Run("send MenuLogic gotoGarage", "frames 60");
		Assert.False(MenuLogic.isBusy);
		Assert.Equal(7, m.droidTrack);
		Assert.False(m.garagePanel.IsShowing);
		p.Run("send MenuLogic escalateDown", "frames 30");
		Assert.Equal(4, m.currentCar);
	}

	[Fact]
	public void PlayerBOnAOneSkinCarKeepsItsSkin()
	{
		Player p = Boot(() =>
		{
			// Player A holds car 12 with skin 1.
			P31Prefs.SetInt("P1_carType", 12);
			P31Prefs.SetInt("P1_car_12_presentSkin", 1);
		});
		MenuLogic m = Menu();
		GameManager.twoPlayerMode = true;
		m.secondPlayerSelection = true;
		// currentQuickCar is private, so reflection puts player B's selection on car 12 without
		// going through the arrows.
		typeof(MenuLogic).GetField("currentQuickCar", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, 12);
		// With only one skin available, B keeps skin 1 even though A holds it. twoPlayerMode is
		// cleared at the end because the static is shared.
		p.Run("send MenuLogic changeQuickCarMaterial 12");
		Assert.Equal(1, P31Prefs.GetInt("P2_car_12_presentSkin"));
		Assert.Equal("Car13_Skin_1", m.carMaterials[12].mainTexture.name);
		GameManager.twoPlayerMode = false;
	}
}
