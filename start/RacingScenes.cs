// Scenes of the racing title: the boot scene (the GameManager object with its loading screen), the
// bridge back to the menu, the main menu with the objects that MenuLogic's fields name, and the
// prefabs that the menu loads (the garage cars, the first-visit tutorials of career car select,
// quick race and the garage).
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The garage car models, one a car (Resources.Load(carResourceName[n])).</summary>
	static readonly string[] s_carResourceNames = {
		"Car1", "Car2", "Car3", "Car4", "Car5", "Car6", "Car7", "Car8", "Car9", "Car10",
		"Car11", "Car12", "Car13", "Car14", "Car15", "Car16", "Car17", "Car18", "Car19", "Car20" };

	static void RegisterRacingScenes()
	{
		Engine.RegisterScene("Init", () =>
		{
			MainCamera("Main Camera");
			GameObject gameManager = Make("GameManager", null, typeof(GameManager), typeof(LoadingScript_Init), typeof(PackedContentUnpacker));
			Engine.FillBlanks(gameManager.GetComponent<PackedContentUnpacker>());
			GameObject loadingScreen = Make("LoadingScreen", gameManager.transform, typeof(GUITexture), typeof(LoadingScreen));
			// The centre of the screen in viewport units.
			loadingScreen.transform.position = new Vector3(0.5f, 0.5f, 0f);
			gameManager.GetComponent<LoadingScript_Init>().loadingScreen = loadingScreen;
		});
		Engine.RegisterScene("Track_Empty", () =>
		{
			MainCamera("Main Camera");
			GameObject version = Make("DEBUG_VersionDisplay", null, typeof(GUIText));
			// Near the bottom-left corner, in viewport units.
			version.transform.position = new Vector3(0.02f, 0.05f, 0f);
			Make("JumpToMenu", null, typeof(JumpToMenu));
		});
		Engine.RegisterScene("MainMenu_EZGui", BuildMainMenu);
		Engine.RegisterScene("Track_Credits", BuildCredits);
		foreach (string car in s_carResourceNames)
		{
			// A copy per iteration, so each prefab builds with its own name under any foreach
			// capture rule.
			string name = car;
			Engine.RegisterPrefab(name, () =>
			{
				GameObject model = Make(name, null, typeof(MeshFilter), typeof(MeshRenderer));
				// Each car is a mesh with a "CarBody" child.
				Make("CarBody", model.transform, typeof(MeshFilter), typeof(MeshRenderer));
				return model.transform;
			});
		}
		foreach (string tutorial in new[] { "tutorial_Career", "tutorial_QuickRace", "tutorial_Upgrades" })
		{
			string name = tutorial;
			Engine.RegisterPrefab(name, () => Tutorial(name));
		}
	}

	static void BuildMainMenu()
	{
		// s_hidden is static and outlives the scene. It is cleared so a rebuilt menu does not hide
		// objects again from an earlier build.
		s_hidden.Clear();
		GameObject camera = MainCamera("Main Camera");
		camera.AddComponent(typeof(AudioSource));
		Animation moves = (Animation)camera.AddComponent(typeof(Animation));
		foreach (string clip in new[] { "Start-To-Car", "Car-To-Garage", "Garage-To-Cups", "Start-To-Quick", "Start-To-Options", "Start-To-Multi" })
			moves.AddClip(new AnimationClip { name = clip, length = 1.5f }, clip);
		moves.clip = moves.GetClip("Start-To-Multi");
		GameObject guiCam = Make("GUI Camera", null, typeof(Camera), typeof(GUILayer));

		GameObject menuObject = Make("MenuLogic", null, typeof(MenuLogic), typeof(AndroidBack));
		MenuLogic menu = menuObject.GetComponent<MenuLogic>();
		menu.mainCamera = camera;
		menu.guiCam = guiCam;
		menu.animated3DButtons = Make("Animated3DButtons", null, typeof(Animation));
		((Animation)menu.animated3DButtons.animation).AddClip(new AnimationClip { name = "start", length = 1.3f }, "start");
		// A copy, so changes made through the menu leave s_carResourceNames as it is.
		menu.carResourceName = (string[])s_carResourceNames.Clone();
		menu.carMaterials = new Material[s_carResourceNames.Length];
		// Each material is named after its car, such as "Car3_Body".
		for (int i = 0; i < menu.carMaterials.Length; i++) menu.carMaterials[i] = new Material { name = s_carResourceNames[i] + "_Body" };
		menu.elevatorSpeed = 2f;
		menu.sponsorReturn = "";
		menu.mpName = "";
		menu.optionsSelectionObjectPos = new[] { new Vector3(-6f, 4f, 0f), new Vector3(0f, 4f, 0f), new Vector3(6f, 4f, 0f) };
		// Pip colours by index: 0 grey, 1 yellow, 2 green.
		menu.UpgradePipColor = new[] { Color.grey, new Color(1f, 0.92f, 0.016f), new Color(0f, 1f, 0f) };
		menu.soundUpgrades = new AudioClip[4];
		for (int i = 0; i < 4; i++) menu.soundUpgrades[i] = new AudioClip { name = "Upgrade" + i };

		menu.versionDisplay = (GUIText)Make("VersionDisplay", null, typeof(GUIText)).GetComponent(typeof(GUIText));
		menu.versionDisplay.transform.position = new Vector3(0.05f, 0.03f, 0f);
		Make("UI-Manager", null, typeof(UIManager));
		Transform ui = Make("UI-Container", null).transform;

		// Career car select: the elevator of three floors and the panels over it.
		Transform lift = Make("Elevator", null).transform;
		menu.elevator = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			menu.elevator[i] = Make("Floor_" + i, lift).transform;
			// Floors sit at y 10, 0 and −10.
			menu.elevator[i].position = new Vector3(0f, 10f - 10f * i, 0f);
		}
		menu.elevatorDummy = Make("ElevatorDummy", null).transform;
		menu.carSelectPanel = Panel("Panel-CarSelect", ui);
		menu.buttonSelectCareerCar = Make("Button_SelectCar", menu.carSelectPanel.transform, typeof(UIButton));
		menu.buttonLockedCareerCar = Make("Button_LockedCar", menu.carSelectPanel.transform, typeof(UIButton));
		menu.buttonContainer = Make("ButtonContainer", null).transform;
		menu.carSelectPipTemplate = Hidden("CarPip", null, typeof(UIStateToggleBtn));
		menu.carSelectPipTemplate.transform.position = new Vector3(12f, -8f, 0f);
		menu.carSelectPipTop = Make("CarPipTop", null).transform;
		menu.carSelectPipTop.position = new Vector3(12f, 8f, 0f);
		menu.careerTextContainer = Hidden("CareerText", null);
		menu.carName = Text("Text_CarName", menu.careerTextContainer.transform);
		menu.textUnlockPrice = Text("Text_UnlockPrice", menu.careerTextContainer.transform);
		menu.priceText = menu.textUnlockPrice.gameObject;
		menu.cashTextContainer = Hidden("CashText", null);
		menu.carSelectCash = Text("Text_CareerCash", menu.cashTextContainer.transform);
		menu.textUnlockInCareer = Hidden("Text_UnlockInCareer", null, typeof(SpriteText));
		menu.genericLock = Hidden("Lock", null);
		menu.purchaseConfirmPanel = Panel("Panel-PurchaseConfirm", ui);
		menu.purchaseConfirmPoor = Panel("Panel-PurchaseConfirmPoor", ui);
		menu.purcahseConfirmPoorNoStore = Panel("Panel-PurchaseConfirmPoorNoStore", ui);

		// Car performance and the garage.
		menu.carPerformancePanel = Panel("Panel-CarPerformance", ui);
		Transform gauges = Make("Gauges", menu.carPerformancePanel.transform).transform;
		// The gauges stack from Speed at y 0 up to Tyres at y 3.
		menu.carStatBaseLevelDisplay_Tyres = Gauge("Gauge_Tyres", gauges, 3f);
		menu.carStatBaseLevelDisplay_Nitro = Gauge("Gauge_Nitro", gauges, 2f);
		menu.carStatBaseLevelDisplay_Accel = Gauge("Gauge_Accel", gauges, 1f);
		menu.carStatBaseLevelDisplay_Speed = Gauge("Gauge_Speed", gauges, 0f);
		// There are twenty slots, but only slot 0 is made here.
		menu.carStatUpgradePip = new UIButton[20];
		menu.carStatUpgradePip[0] = (UIButton)Make("UpgradePip", gauges, typeof(UIButton), typeof(MeshRenderer)).GetComponent(typeof(UIButton));
		menu.garagePanel = Panel("Panel-Garage", ui);
		menu.upgradesPanel = Panel("Panel-Upgrades", ui);
		string[] stats = { "Tyres", "Nitro", "Accel", "Speed" };
		menu.purchaseButtons = new UIButton[4];
		for (int i = 0; i < 4; i++) menu.purchaseButtons[i] = (UIButton)Make("Button_Upgrade" + stats[i], menu.upgradesPanel.transform, typeof(UIButton)).GetComponent(typeof(UIButton));
		menu.upgradesTextContainer = Hidden("UpgradesText", null);
		menu.upgradePrices = new SpriteText[4];
		for (int i = 0; i < 4; i++) menu.upgradePrices[i] = Text("Text_Price" + stats[i], menu.upgradesTextContainer.transform);
		menu.winningsTextContainer = Hidden("WinningsText", null);
		menu.winningsText = Text("Text_Winnings", Make("Mid-Panel", menu.winningsTextContainer.transform, typeof(StoreToggle)).transform);
		menu.panelConfirm = Panel("Panel-Confirm", ui);

		// Quick race: the cars on their turntable and the track select.
		menu.quickRacePanel = Panel("Panel-QuickRace", ui);
		menu.qrCarSelectButton = (UIButton)Make("Button_QRCarSelect", menu.quickRacePanel.transform, typeof(UIButton)).GetComponent(typeof(UIButton));
		menu.quickRaceTrackPanel = Panel("Panel-QuickRace-TrackSelect", ui);
		menu.button_QuickRaceTrackSelectStart = (UIButton)Make("StartRight", menu.quickRaceTrackPanel.transform, typeof(UIButton)).GetComponent(typeof(UIButton));
		menu.quickRaceTrackLapRecord = Text("Text_LapRecord", menu.quickRaceTrackPanel.transform);
		menu.trackSelectPipTemplate = Hidden("TrackPip", null, typeof(UIStateToggleBtn));
		menu.trackSelectPipTemplate.transform.position = new Vector3(-9f, -6.5f, 0f);
		menu.trackSelectPipTop = Make("TrackPipTop", null).transform;
		menu.trackSelectPipTop.position = new Vector3(9f, -6.5f, 0f);
		Transform turntable = Make("QuickRaceCars", null, typeof(Rotation)).transform;
		// One hidden turntable car for each car name.
		menu.quickRaceCars = new GameObject[s_carResourceNames.Length];
		for (int i = 0; i < menu.quickRaceCars.Length; i++) menu.quickRaceCars[i] = Hidden("QR_" + s_carResourceNames[i], turntable, typeof(MeshRenderer));
		menu.quickRaceGUI = (GUITexture)Hidden("QuickRaceGUI", null, typeof(GUITexture)).GetComponent(typeof(GUITexture));
		menu.quickRaceGUI.transform.position = new Vector3(0.5f, 0.5f, 0f);
		menu.quickRaceCamera = Hidden("QuickRaceCamera", null, typeof(Camera));
		menu.quickRacePaintButton = Hidden("Button_QRPaint", null, typeof(UIButton));
		menu.lockPaintButton = Make("Button_LockPaint", null, typeof(BoxCollider));
		menu.lockBackground = Hidden("LockBackground", null);
		menu.quickRaceText = Hidden("QuickRaceText", null);
		menu.turnText = Text("Text_Turn", null);

		// Career cups: the championship choice and the pages of four race tiles.
		menu.cupsPanel = Panel("Panel-Cups", ui);
		menu.chooseCareerPanel = Panel("Panel-ChooseCareer", ui);
		menu.careerPurchaseSuccess = Panel("Panel-CareerPurchaseSuccess", ui);
		menu.careerPurchaseFail = Panel("Panel-CareerPurchaseFail", ui);
		menu.careerCarSuggestion = Panel("Panel-CareerCarSuggestion", ui);
		menu.cupSelectGUI = (GUITexture)Hidden("CupSelectGUI", null, typeof(GUITexture)).GetComponent(typeof(GUITexture));
		menu.cupSelectGUI.transform.position = new Vector3(0.5f, 0.5f, 0f);
		menu.cupSelectOverlayPanel = Hidden("Cup-Overlay", null);
		Transform tiles = menu.cupSelectOverlayPanel.transform;
		menu.cupSelectLeftArrow = (UIButton)Make("Controls_Left", tiles, typeof(UIButton)).GetComponent(typeof(UIButton));
		menu.cupSelectRightArrow = (UIButton)Make("Controls_Right", tiles, typeof(UIButton)).GetComponent(typeof(UIButton));
		menu.cupNameSpriteText = Text("Text_CupName", tiles);
		Transform tracks = Make("CupTracks", null).transform;
		Transform locks = Make("CupLocks", null).transform;
		menu.cupGUIPanels = new GameObject[4];
		menu.cupLocks = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			Make("Trophy_" + i, tiles, typeof(UIStateToggleBtn));
			Make("LockedCupCover_" + i, tiles, typeof(UIButton));
			Text("Text_TrackName_" + i, tiles);
			Make("TimeOfDay_" + i, tiles, typeof(UIStateToggleBtn));
			Text("Text_RaceLaps_" + i, tiles);
			Text("Text_Prize" + i, tiles);
			menu.cupGUIPanels[i] = Hidden("CupTrack_" + i, tracks, typeof(GUITexture));
			// A 2 × 2 grid in viewport units: 0 at (0.25, 0.75), 1 at (0.75, 0.75), 2 at (0.25,
			// 0.25) and 3 at (0.75, 0.25).
			menu.cupGUIPanels[i].transform.position = new Vector3(0.25f + 0.5f * (i % 2), 0.75f - 0.5f * (i / 2), 0f);
			menu.cupGUIPanels[i].transform.localScale = new Vector3(0.4f, 0.4f, 1f);
			menu.cupLocks[i] = Hidden("CupLock_" + i, locks);
		}
		menu.cupPrizeOverlay = Hidden("Cup-PrizeOverlay", null);
		menu.careerTrophyCupsContainer = Hidden("ChampionCups", null);
		menu.careerTrophyCups = new GameObject[3];
		for (int i = 0; i < 3; i++) menu.careerTrophyCups[i] = Make("ChampionCup_" + i, menu.careerTrophyCupsContainer.transform, typeof(UIStateToggleBtn));
		menu.champBanner = (UIStateToggleBtn)Make("ChampionshipBanner", tiles, typeof(UIStateToggleBtn)).GetComponent(typeof(UIStateToggleBtn));
		Panel("Panel-CareerCash", ui);

		// Options, store, pop-ups and the multiplayer menu.
		menu.panelOptions = Panel("Panel-Options", ui);
		menu.optionsAudioPanel = Panel("Panel-Options-Audio", ui);
		menu.optionsControlsPanel = Panel("Panel-Options-Controls", ui);
		menu.optionsControlModePanelsLeft = new UIBistateInteractivePanel[4];
		menu.optionsControlModePanelsRight = new UIBistateInteractivePanel[4];
		for (int i = 0; i < 4; i++)
		{
			menu.optionsControlModePanelsLeft[i] = Panel("Panel-ControlsLeft-" + i, ui);
			menu.optionsControlModePanelsRight[i] = Panel("Panel-ControlsRight-" + i, ui);
		}
		// These empty arrays are not null, so the blank check below leaves them out.
		menu.optionsAccelerators = new UIButton[0];
		menu.sponsorPanel = Panel("Panel-Sponsor", ui);
		menu.sponsorTextContainer = Hidden("SponsorText", null);
		menu.sponsorCash = Text("Text_SponsorCash", menu.sponsorTextContainer.transform);
		menu.genericConfirmPanel = Panel("Panel-GenericConfirm", ui);
		Panel("Panel-Confirm-Exit", ui);
		menu.mpErrorPanel = Panel("Panel-MPError", ui);
		menu.multiplayerPanel = Panel("Panel-Multiplayer", ui);
		menu.hostPanel = Panel("Panel-Multiplayer-Host", ui);
		menu.joinPanel = Panel("Panel-Multiplayer-Join", ui);
		menu.onlinePanel = Panel("Panel-Online", ui);
		menu.onlineFeedbackPanel = Panel("Panel-OnlineFeedback", ui);
		UIBistateInteractivePanel login = Panel("Panel-Login-IOS", ui);
		Text("control_text", Make("Textbox", login.transform).transform);
		menu.multiplayerMenuObject = Make("MultiplayerMenu", null, typeof(MultiplayerGUI));
		menu.mmrGameCenterFacilitator = NetServiceObject().GetComponentInChildren<MMRGameCenterFacilitator>();
		menu.searchingPanel = Hidden("SearchingPanel", null);
		menu.searchingMessageTextObject = Text("Text_Searching", menu.searchingPanel.transform);
		menu.multiplayerEnabled = Make("Button_Multiplayer", null, typeof(BoxCollider));
		menu.hostedGamePanel = new GameObject[0];
		menu.hostedGameIP = new SpriteText[0];
		menu.hostedGamePlayerCount = new SpriteText[0];
		menu.hostedGamePing = new SpriteText[0];
		menu.mpHostPlayerNotch = new UIButton[0];
		menu.mpHostPlayerLabel = new SpriteText[0];
		menu.mpHostCarLabel = new SpriteText[0];
		menu.mpHostPaintjobLabel = new SpriteText[0];
		menu.mpHostStatusLabel = new SpriteText[0];
		menu.feedbackMenuTextHeadings = new SpriteText[0];
		menu.feedbackMenuTextItems = new SpriteText[0];
		BuildLobby(menu);
		Make("Audio_Ambience", null, typeof(AudioSource));
		Make("CareerRaceScreen", null);
		Make("QuickRaceScreen", null);
		MenuParts(menu, ui);

		// What the scene still leaves blank is placeholder art, and objects that start hidden, as
		// they sit in their dismissed panels.
		FieldInfo[] fields = typeof(MenuLogic).GetFields(BindingFlags.Public | BindingFlags.Instance);
		// The null fields must be recorded before FillBlanks fills them.
		bool[] blank = Array.ConvertAll(fields, f => f.GetValue(menu) == null);
		Engine.FillBlanks(menu);
		for (int i = 0; i < fields.Length; i++)
		{
			object value = fields[i].GetValue(menu);
			// Only a GameObject, or a Component's object, can be hidden. Arrays and strings give
			// null.
			GameObject go = value as GameObject ?? (value is Component ? ((Component)value).gameObject : null);
			// Panels are left out: they stay active and hide their children below.
			if (blank[i] && go != null && !(value is UIBistateInteractivePanel)) s_hidden.Add(go);
		}

		// Made after the field scan, and listed through Hidden.
		GameObject storeOverlay = Hidden("StoreOverlay", null);
		// Hiding waits until here, so children added after Hidden are hidden too.
		// SetActiveRecursively turns off the whole subtree.
		foreach (GameObject go in s_hidden) go.SetActiveRecursively(false);
		foreach (UIBistateInteractivePanel panel in ui.GetComponentsInChildren<UIBistateInteractivePanel>())
			foreach (Transform child in panel.transform) child.gameObject.SetActiveRecursively(false);

		AndroidBack back = menuObject.GetComponent<AndroidBack>();
		back.script = menu;
		// These come from quickRaceGUI and cupSelectGUI, which are set above.
		back.ObjectTrack = menu.quickRaceGUI.gameObject;
		back.ObjectTrackCareer = menu.cupSelectGUI.gameObject;
		back.storeActive = storeOverlay;
	}

	/// <summary>An EZ GUI panel, dismissed: its children are hidden until it is brought in.</summary>
	static UIBistateInteractivePanel Panel(string name, Transform parent)
	{
		return (UIBistateInteractivePanel)Make(name, parent, typeof(UIBistateInteractivePanel)).GetComponent(typeof(UIBistateInteractivePanel));
	}

	static readonly System.Collections.Generic.List<GameObject> s_hidden = new System.Collections.Generic.List<GameObject>();

	/// <summary>An object that the scene holds hidden, with all it holds, until the menu shows it.</summary>
	static GameObject Hidden(string name, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		// The object is listed now and hidden at the end of BuildMainMenu.
		s_hidden.Add(go);
		return go;
	}

	static SpriteText Text(string name, Transform parent)
	{
		return (SpriteText)Make(name, parent, typeof(SpriteText)).GetComponent(typeof(SpriteText));
	}

	static UIButton Gauge(string name, Transform parent, float y)
	{
		UIButton gauge = (UIButton)Make(name, parent, typeof(UIButton)).GetComponent(typeof(UIButton));
		// This is a world position, so the parent's place does not shift it: x −8 at the given y.
		gauge.transform.position = new Vector3(-8f, y, 0f);
		return gauge;
	}
}
