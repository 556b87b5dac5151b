// Scenes of the racing title's tracks (GameManager.levelFileName 1..17; the art is missing, so all
// share one plain layout: a rectangular loop of road with thirteen lap markers, a starting grid for
// each direction, pickup zones and the intro and end cameras) and the prefabs that a race loads:
// the race car (the game's Spawner makes the cars from it), the HUD, the start sound, the results
// screens, the pause menu, the controls tutorial of a first race and the pairing screen of a
// two-player race.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The road's collider layer (CarBaseLogic.groundLayer) and the pause menu's volume
	/// colliders' layer (PauseMenu_EZ raycasts layer 20).</summary>
	const int RoadLayer = 9, VolumeLayer = 20;

	/// <summary>The loop's centre line: a rectangle of 120 by 60, driven from the start line at
	/// (-30, -30) toward +x; lap marker n lies n/13 of the way round.</summary>
	const float LoopHalfX = 60f, LoopHalfZ = 30f, StartX = -30f, RoadWidth = 20f;

	static void RegisterTrackScenes()
	{
		for (int track = 1; track < GameManager.levelFileName.Length; track++)
			Engine.RegisterScene(GameManager.levelFileName[track], BuildTrack);
		Engine.RegisterPrefab("RaceCar", BuildRaceCar);
		Engine.RegisterPrefab("UI_InGame", BuildHud);
		Engine.RegisterPrefab("startSound", () =>
		{
			GameObject sound = Make("startSound", null, typeof(AudioSource), typeof(StartSoundHandler));
			sound.audio.clip = new AudioClip { name = "countdown", length = 4f };
			sound.audio.playOnAwake = false;
			return sound.transform;
		});
		Engine.RegisterPrefab("Race-Results", () => BuildResults("Race-Results", typeof(RaceResults_EZ)));
		Engine.RegisterPrefab("Race-ResultsCup", () => BuildResults("Race-ResultsCup", typeof(CupResults_EZ)));
		Engine.RegisterPrefab("Race-ResultsMP", () => BuildResults("Race-ResultsMP", typeof(MPRaceResults_EZ)));
		Engine.RegisterPrefab("Pause-Menu_iPhone", BuildPauseMenu);
		Engine.RegisterPrefab("tutorial_controls", () => Tutorial("tutorial_controls"));
		Engine.RegisterPrefab("tutorial_Pairing", BuildPairing);
	}

	/// <summary>A tutorial: its page and its continue button; closing either goes on (in the menu
	/// MenuLogic.killTutorial, in a race the game unpaused).</summary>
	static Object Tutorial(string name)
	{
		GameObject tutorial = Make(name, null);
		RaceOverlay("Page", tutorial.transform, name + "_page", 0.5f, 512, 384);
		RaceOverlay("Button", tutorial.transform, "tutorial_button_continue", 0.15f, 128, 64);
		return tutorial.transform;
	}

	/// <summary>A page or button of a tutorial overlay: a GUITexture with TutorialHandler, centred
	/// across at height y (a screen fraction).</summary>
	static TutorialHandler RaceOverlay(string name, Transform parent, string texture, float y, int width, int height)
	{
		GameObject overlay = Make(name, parent, typeof(GUITexture), typeof(TutorialHandler));
		overlay.transform.position = new Vector3(0.5f, y, 0f);
		overlay.guiTexture.texture = new Texture2D(width, height) { name = texture };
		return overlay.GetComponent<TutorialHandler>();
	}

	/// <summary>The pairing screen of a two-player race: player B picks the pad (key 4) or the remote
	/// (key 5), and the same key again pairs it; the screen shows both devices, the chosen one lit.</summary>
	static Object BuildPairing()
	{
		GameObject tutorial = Make("tutorial_Pairing", null);
		TutorialHandler page = RaceOverlay("Page", tutorial.transform, "tutorial_pairing_page", 0.5f, 512, 384);
		page.multiplayerPairing = true;
		PairingHandler pairing = (PairingHandler)page.gameObject.AddComponent(typeof(PairingHandler));
		pairing.mobileImage = Make("MobileImage", tutorial.transform, typeof(GUITexture));
		pairing.mobileImage.transform.position = new Vector3(0.3f, 0.55f, 0f);
		pairing.mobileImage.guiTexture.texture = new Texture2D(246, 395) { name = "pairing_mobile" };
		pairing.remoteImage = Make("RemoteImage", tutorial.transform, typeof(GUITexture));
		pairing.remoteImage.transform.position = new Vector3(0.7f, 0.55f, 0f);
		pairing.remoteImage.guiTexture.texture = new Texture2D(246, 395) { name = "pairing_remote" };
		pairing.mobileTitle = RaceLabel("MobileTitle", tutorial.transform, 0.3f, 0.9f);
		pairing.remoteTitle = RaceLabel("RemoteTitle", tutorial.transform, 0.7f, 0.9f);
		pairing.mobileDescription = RaceLabel("MobileDescription", tutorial.transform, 0.3f, 0.25f);
		pairing.remoteDescription = RaceLabel("RemoteDescription", tutorial.transform, 0.7f, 0.25f);
		pairing.instructions = RaceLabel("Instructions", tutorial.transform, 0.4f, 0.08f);
		return tutorial.transform;
	}

	static GUIText RaceLabel(string name, Transform parent, float x, float y)
	{
		GameObject label = Make(name, parent, typeof(GUIText));
		label.transform.position = new Vector3(x, y, 0f);
		return label.guiText;
	}

	static void BuildTrack()
	{
		GameObject camera = MainCamera("Main Camera");
		camera.transform.position = new Vector3(StartX, 20f, -60f);
		camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		camera.camera.fieldOfView = 55f;
		Make("Audio_Ambience", null, typeof(AudioSource));

		Transform road = Make("Road", null).transform;
		RaceGround("Road_South", road, new Vector3(0f, -0.5f, -LoopHalfZ), new Vector3(2f * LoopHalfX + RoadWidth, 1f, RoadWidth));
		RaceGround("Road_North", road, new Vector3(0f, -0.5f, LoopHalfZ), new Vector3(2f * LoopHalfX + RoadWidth, 1f, RoadWidth));
		RaceGround("Road_West", road, new Vector3(-LoopHalfX, -0.5f, 0f), new Vector3(RoadWidth, 1f, 2f * LoopHalfZ + RoadWidth));
		RaceGround("Road_East", road, new Vector3(LoopHalfX, -0.5f, 0f), new Vector3(RoadWidth, 1f, 2f * LoopHalfZ + RoadWidth));

		// The lap markers: triggers across the road, thin along the driving direction.
		Transform markers = Make("LapMarkers", null).transform;
		float lap = 4f * (LoopHalfX + LoopHalfZ);
		for (int n = 0; n < 13; n++)
		{
			bool alongX;
			GameObject marker = Make("LapMarker" + n, markers, typeof(BoxCollider));
			marker.transform.position = TrackPoint(n * lap / 13f, 2f, out alongX);
			marker.transform.localScale = alongX ? new Vector3(2f, 4f, RoadWidth) : new Vector3(RoadWidth, 4f, 2f);
			marker.collider.isTrigger = true;
		}

		// The grids, two cars abreast behind the start line: forward toward +x, reversed toward -x.
		Transform grid = Make("Grid", Make("StartArea", null).transform).transform;
		Transform reverseGrid = Make("Grid_Reverse", Make("StartArea_Reverse", null).transform).transform;
		for (int n = 0; n < Consts.MAX_NUM_CARS; n++)
		{
			float back = 4f + 5f * (n / 2), side = n % 2 == 0 ? 3f : -3f;
			GameObject spawn = Make("RaceSpawn" + (n + 1), grid);
			spawn.transform.position = new Vector3(StartX - back, 0f, -LoopHalfZ + side);
			spawn.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			spawn = Make("RaceSpawn_Reverse" + (n + 1), reverseGrid);
			spawn.transform.position = new Vector3(StartX + back, 0f, -LoopHalfZ - side);
			spawn.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		}

		// Where the nitro pickup shows, one straight after another.
		Transform zones = Make("PickupZones", null).transform;
		for (int n = 0; n < 4; n++)
		{
			bool alongX;
			Make("PickupZone" + (n + 1), zones).transform.position = TrackPoint(45f + n * lap / 4f, 1f, out alongX);
		}
		GameObject nitro = Make("NitroPickup", null, typeof(BoxCollider));
		nitro.transform.localScale = new Vector3(2f, 2f, 2f);
		nitro.collider.isTrigger = true;

		GameObject logicObject = Make("GameLogic", null, typeof(Base_GameLogic_NEW));
		Base_GameLogic_NEW logic = logicObject.GetComponent<Base_GameLogic_NEW>();
		logic.mainCam = camera.transform;
		logic.startCam0 = RaceCamera("StartCam0", new Vector3(StartX + 10f, 3f, -LoopHalfZ - 8f), -60f);
		logic.startCam1 = RaceCamera("StartCam1", new Vector3(StartX - 30f, 4f, -LoopHalfZ + 6f), 120f);
		logic.startCam2 = RaceCamera("StartCam2", new Vector3(StartX - 12f, 8f, -LoopHalfZ - 12f), 30f);
		logic.reverseCams = new[] {
			RaceCamera("ReverseCam0", new Vector3(StartX - 10f, 3f, -LoopHalfZ - 8f), 60f),
			RaceCamera("ReverseCam1", new Vector3(StartX + 30f, 4f, -LoopHalfZ + 6f), -120f),
			RaceCamera("ReverseCam2", new Vector3(StartX + 12f, 8f, -LoopHalfZ - 12f), -30f) };
		logic.endCam0 = RaceCamera("EndCam0", new Vector3(StartX, 6f, -LoopHalfZ - 15f), 0f);
		logic.nitrousObject = nitro;
		logic.nitrousSpawns = new Transform[0];
		logic.nitrousPickupSound = new AudioClip { name = "nitrousPickup" };
		logic.lapCompleteSound = new AudioClip { name = "lapComplete" };
		logic.finalLapSound = new AudioClip { name = "finalLap" };
		logic.newBestLapSound = new AudioClip { name = "newBestLap" };
		logic.raceCompletedSound = new AudioClip { name = "raceCompleted" };
		logic.raceWonSound = new AudioClip { name = "raceWon" };
		logic.InGameUIPrefab = (GameObject)Resources.Load("UI_InGame");

		Spawner spawner = (Spawner)Make("Spawner", null, typeof(Spawner)).GetComponent(typeof(Spawner));
		spawner.carPrefab = ((Transform)Resources.Load("RaceCar", typeof(Transform))).gameObject;
		spawner.carResourceName = (string[])s_carResourceNames.Clone();
	}

	/// <summary>The point at distance s along the loop's centre line from the start line, at
	/// height y; alongX tells whether the road there runs along x.</summary>
	static Vector3 TrackPoint(float s, float y, out bool alongX)
	{
		float[] legs = { LoopHalfX - StartX, 2f * LoopHalfZ, 2f * LoopHalfX, 2f * LoopHalfZ, StartX + LoopHalfX };
		s %= 4f * (LoopHalfX + LoopHalfZ);
		alongX = true;
		if (s < legs[0]) return new Vector3(StartX + s, y, -LoopHalfZ);
		s -= legs[0];
		alongX = false;
		if (s < legs[1]) return new Vector3(LoopHalfX, y, -LoopHalfZ + s);
		s -= legs[1];
		alongX = true;
		if (s < legs[2]) return new Vector3(LoopHalfX - s, y, LoopHalfZ);
		s -= legs[2];
		alongX = false;
		if (s < legs[3]) return new Vector3(-LoopHalfX, y, LoopHalfZ - s);
		s -= legs[3];
		alongX = true;
		return new Vector3(-LoopHalfX + s, y, -LoopHalfZ);
	}

	static void RaceGround(string name, Transform parent, Vector3 centre, Vector3 size)
	{
		GameObject ground = Make(name, parent, typeof(BoxCollider));
		ground.layer = RoadLayer;
		ground.transform.position = centre;
		ground.transform.localScale = size;
	}

	static GameObject RaceCamera(string name, Vector3 position, float heading)
	{
		GameObject cam = Make(name, null, typeof(Camera));
		cam.transform.position = position;
		cam.transform.rotation = Quaternion.Euler(10f, heading, 0f);
		cam.camera.fieldOfView = 40f;
		cam.camera.enabled = false;
		return cam;
	}

	/// <summary>The race car: tagged "Car", a body that moves by its velocity, its box, its logic and
	/// the lap counter on a child; the Spawner adds the model and the driver.</summary>
	static Object BuildRaceCar()
	{
		GameObject car = Make("RaceCar", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CarBaseLogic));
		car.tag = "Car";
		car.rigidbody.freezeRotation = true;
		BoxCollider box = (BoxCollider)car.collider;
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(2f, 1f, 4f);
		Make("LapCounter", car.transform, typeof(CarLapCounterHandler));
		Make("PlayerCarDummy", car.transform);
		return car.transform;
	}

	/// <summary>The HUD, one a player: its orthographic camera, the position and lap counters (meshes
	/// that show one cell of a digit strip: a cell is 0.1 of the texture), the clocks, the countdown,
	/// the minimap and the driving controls with the nitro gauge.</summary>
	static Object BuildHud()
	{
		GameObject hud = Make("UI_InGame", null, typeof(Camera), typeof(GameUIHandler));
		hud.camera.orthographic = true;
		hud.camera.orthographicSize = 16f;
		GameUIHandler ui = hud.GetComponent<GameUIHandler>();
		ui.hudCamera = hud.camera;
		Transform root = Make("UI_InGame_08", hud.transform).transform;
		Make("ParticleEmitter_NewBestLap", root, typeof(ParticleEmitter));
		Make("UI_hud_Flags", root, typeof(MeshRenderer));
		Make("UI_hud_RaceComplete_Position", root, typeof(MeshRenderer));
		Make("UI_hud_LapCounter_Slash", root, typeof(MeshRenderer));
		Make("UI_hud_LapCounter_Lap", root, typeof(MeshRenderer));
		ui.UI_object_CurrentLap = RaceDigit("UI_hud_LapCounter_CurrentLap", root, new Vector3(9f, 13f, 0f));
		ui.UI_object_TotalLaps = RaceDigit("UI_hud_LapCounter_TotalLaps", root, new Vector3(11f, 13f, 0f));
		ui.UI_object_PositionPanel = Make("UI_hud_PositionPanel", root);
		ui.UI_object_RacePos = RaceDigit("UI_hud_RacePosition", ui.UI_object_PositionPanel.transform, new Vector3(0f, 10f, 0f));
		ui.UI_object_RacePosTH = RaceDigit("UI_hud_RacePositionTH", ui.UI_object_PositionPanel.transform, new Vector3(1f, 10f, 0f));
		ui.UI_object_Timer_LapTimer = RaceClock("UI_hud_LapTimer", root, typeof(UITimerHandler), 12f);
		ui.UI_object_Timer_RaceTimer = RaceClock("UI_hud_RaceTimer", root, typeof(UITimerHandler), 11f);
		ui.UI_object_Timer_BestLap = RaceClock("UI_hud_BestLap", root, typeof(UITimerHandler), 10f);
		ui.UI_object_RaceCountdown = RaceClock("UI_hud_RaceCountdown", root, typeof(UIRaceCountdownHandler), 0f);
		ui.UI_object_MiniMap = Make("UI_hud_MiniMap", root, typeof(MeshRenderer), typeof(UIMiniMapHandler));

		GameObject inputs = Make("UI_hud_Inputs", root, typeof(UIUserInputs));
		ui.UI_object_Inputs = inputs;
		foreach (string control in new[] { "UI_button_Accelerator", "UI_button_AnalogueSlider", "UI_button_DirectionalWheel",
			"UI_button_Nitro2", "UI_button_Pause", "UI_button_TurnLeft", "UI_button_TurnRight",
			"UI_hud_SliderBar", "UI_hud_NitrosGone2", "UI_hud_NitroBoltsLeft", "UI_hud_NitroBoltsRight" })
			Make(control, inputs.transform, typeof(MeshRenderer));
		RaceDigit("UI_button_Nitro", inputs.transform, new Vector3(-14f, 2.875f, 0f));
		RaceDigit("UI_hud_NitrosGone", inputs.transform, new Vector3(-14f, 2.875f, 0f));
		RaceDigit("UI_hud_NitroGauge", inputs.transform, new Vector3(-20f, -12f, 0f)).renderer.material.mainTexture = new Texture2D(256, 256) { name = "NitroGauge" };
		RaceDigit("UI_hud_NitroGaugeSlots", inputs.transform, new Vector3(-20f, -12f, 0f));
		RaceDigit("UI_hud_NitroNumber", inputs.transform, new Vector3(-18f, -12f, 0f));
		Make("ParticleEmitter_NitroAdded", inputs.transform, typeof(ParticleEmitter));
		Make("ParticleEmitter_NitroUsed", inputs.transform, typeof(ParticleEmitter));
		return hud;
	}

	static GameObject RaceDigit(string name, Transform parent, Vector3 position)
	{
		GameObject digit = Make(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
		digit.transform.localPosition = position;
		digit.GetComponent<MeshFilter>().sharedMesh.uv = new[] { new Vector2(0f, 0f), new Vector2(0.1f, 0f), new Vector2(0f, 0.1f), new Vector2(0.1f, 0.1f) };
		return digit;
	}

	static GameObject RaceClock(string name, Transform parent, System.Type handler, float y)
	{
		GameObject clock = Make(name, parent, typeof(SpriteText), handler);
		clock.transform.localPosition = new Vector3(0f, y, 0f);
		return clock;
	}

	static SpriteText RaceText(string name, Transform parent, float y)
	{
		GameObject text = Make(name, parent, typeof(SpriteText));
		text.transform.localPosition = new Vector3(0f, y, 0f);
		return text.GetComponent<SpriteText>();
	}

	/// <summary>A results screen: its camera, the results script on "Result-Logic", the trophy, the
	/// track, the eight rows of name, car, fastest lap and total time, the records (the cup results
	/// also show the place and the prize) and the buttons.</summary>
	static Object BuildResults(string name, System.Type results)
	{
		GameObject screen = Make(name, null, typeof(Camera));
		Transform t = screen.transform;
		Make("Result-Logic", t, results);
		foreach (string button in new[] { "Button_Leaderboards", "Button_Menu", "Button_NewRace", "Button_RaceAgain" })
			Make(button, t, typeof(UIButton));
		foreach (string toggle in new[] { "Position", "Trophy", "TimeOfDay", "Reverse" })
			if (toggle != "Position" || results != typeof(CupResults_EZ)) Make(toggle, t, typeof(UIStateToggleBtn));
		RaceText("Text_Trackname", t, 14f);
		Make("Text_LowerPosition", t).transform.localPosition = new Vector3(0f, 13f, 0f);
		for (int row = 1; row <= 8; row++)
		{
			Transform field = Make("Textfield_" + row, t).transform;
			field.localPosition = new Vector3(0f, 11f - row * 2f, 0f);
			RaceText("Text_Name", field, 0f);
			RaceText("Text_Car", field, 0f).transform.localPosition = new Vector3(6f, 0f, 0f);
			RaceText("Text_FastestLap", field, 0f).transform.localPosition = new Vector3(12f, 0f, 0f);
			RaceText("Text_TotalTime", field, 0f).transform.localPosition = new Vector3(18f, 0f, 0f);
			Make("PlayerNotch", field, typeof(UIStateToggleBtn));
		}
		RaceText("Text_LapRecord", t, -7f);
		RaceText("Text_TrackRecord", t, -8f);
		if (results == typeof(CupResults_EZ))
		{
			RaceText("Text_Position", t, 16f);
			RaceText("Text_PrizeMoney", t, -10f);
		}
		return screen;
	}

	/// <summary>The pause menu: resume, restart, options and exit; the options with the shake toggle
	/// over the controls page (a panel a scheme, flip and auto-accelerate) and the audio page (music
	/// and sound sliders with the colliders that the mouse wheel acts on, and the audio toggle).</summary>
	static Object BuildPauseMenu()
	{
		GameObject menu = Make("Pause-Menu_iPhone", null, typeof(Camera));
		Transform t = menu.transform;
		Make("player-2-camera", t, typeof(Camera));
		PauseMenu_EZ logic = (PauseMenu_EZ)Make("Pause-Logic", t, typeof(PauseMenu_EZ)).GetComponent(typeof(PauseMenu_EZ));
		logic.guiCam = menu;
		Transform pause = Make("PauseMenu", t).transform;
		foreach (string button in new[] { "Button_Resume", "Button_Restart", "Button_Options", "Button_Exit" })
			Make(button, pause, typeof(UIButton));
		Transform options = Make("Panel-Options", t).transform;
		foreach (string button in new[] { "Button_Controls", "Button_Audio", "Button_Back" })
			Make(button, options, typeof(UIButton));
		logic.optionsShakeToggle = (UIStateToggleBtn)Make("Button_Shake", options, typeof(UIStateToggleBtn)).GetComponent(typeof(UIStateToggleBtn));
		Transform controls = Make("SubPanel-Controls", t).transform;
		foreach (string scheme in new[] { "Slider-Left", "Slider-Right", "Wheel-Left", "Wheel-Right", "Toggle-Left", "Toggle-Right", "Tank" })
		{
			GameObject panel = Make("SubPanel-Controls-" + scheme, controls, typeof(UIButton));
			if (scheme != "Tank") RaceText("Label_Accellerator", panel.transform, 0f).Text = "Accelerator";
		}
		foreach (string button in new[] { "Button_FlipControls", "Button_AutoAccel" })
			Make(button, controls, typeof(UIStateToggleBtn));
		foreach (string button in new[] { "Button_SchemeLeft", "Button_SchemeRight" })
			Make(button, controls, typeof(UIButton));
		Transform audio = Make("SubPanel-ControlAudio", t).transform;
		Make("MusicSlider", audio, typeof(UISlider)).transform.localPosition = new Vector3(0f, 2f, 0f);
		Make("SoundSlider", audio, typeof(UISlider)).transform.localPosition = new Vector3(0f, -2f, 0f);
		foreach (string volume in new[] { "Music-Volume-Collider", "Sound-Volume-Collider" })
		{
			GameObject area = Make(volume, audio, typeof(BoxCollider));
			area.layer = VolumeLayer;
			area.transform.localPosition = new Vector3(0f, volume.StartsWith("Music") ? 2f : -2f, 10f);
			area.transform.localScale = new Vector3(10f, 2f, 1f);
		}
		logic.optionsAudioToggle = (UIStateToggleBtn)Make("Button_AudioToggle", audio, typeof(UIStateToggleBtn)).GetComponent(typeof(UIStateToggleBtn));
		return menu;
	}
}
