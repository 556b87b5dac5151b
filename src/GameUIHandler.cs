/*
 * Runs the in-race HUD for one player. Awake finds scene objects and works out the steering-wheel
 * angle, and initialiseUI caches the child handlers and each digit quad's starting UVs. Game logic
 * then calls the public methods to move timers, position and lap digits, nitro and the minimap.
 * Digits are drawn by shifting a quad's UVs along a glyph strip, always measured from the UVs
 * cached at start. raceFinished records times and starts postRaceCountdown. When FixedUpdate
 * brings that to zero, a results prefab for the game mode is spawned and the HUD is destroyed, and
 * Update then adds finishers to the results list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameUIHandler : MonoBehaviour
{
	private int inputSteeringTouchIndex;

	private float inputSteeringTouchStartX;

	private float inputMaxLeftSteerBuffer;

	/// <summary>
	/// Degrees, set in Awake and wrapped once toward -180..180. Divided by -180 it becomes the
	/// starting steering position sent to updateControlsUI; for example 90 gives -0.5 and -180
	/// gives 1.
	/// </summary>
	private float controlWheelAngle;

	private Transform UI_Root;

	private GameObject UI_display_RacePosition;

	private GameObject UI_display_RacePositionTH;

	private GameObject UI_display_LapCounter_CurrentLaps;

	private GameObject UI_display_LapCounter_TotalLaps;

	private GameObject UI_display_LapCounter_CurrentLaps_Tens;

	private GameObject UI_display_LapCounter_TotalLaps_Tens;

	private GameObject UI_display_Flags;

	private GameObject UI_display_RaceComplete_Position;

	public GameObject UI_object_Inputs;

	public GameObject UI_object_Timer_LapTimer;

	public GameObject UI_object_Timer_RaceTimer;

	public GameObject UI_object_Timer_BestLap;

	public GameObject UI_object_RaceCountdown;

	public GameObject UI_object_MiniMap;

	private UIRaceCountdownHandler Script__UIRaceCountdownHandler;

	private UITimerHandler Script__UILapTimerHandler;

	private UITimerHandler Script__UIRaceTimerHandler;

	private UITimerHandler Script__UIBestLapHandler;

	private UIUserInputs Script__UIInputHandler;

	private UIMiniMapHandler Script__UIMiniMapHandler;

	public GameObject UI_object_RacePos;

	public GameObject UI_object_RacePosTH;

	private Mesh Mesh__RacePos;

	private Mesh Mesh__RacePosTH;

	public GameObject UI_object_CurrentLap;

	public GameObject UI_object_TotalLaps;

	private GameObject UI_object_CurrentLap_Tens;

	private GameObject UI_object_TotalLaps_Tens;

	private Mesh Mesh__CurrentLap;

	private Mesh Mesh__TotalLaps;

	private Mesh Mesh__CurrentLap_Tens;

	private Mesh Mesh__TotalLaps_Tens;

	/// <summary>
	/// A four-element scratch buffer shared by every UV update in this class and reassigned to each
	/// target mesh. It is allocated in initialiseUI, so no digit update can run before that.
	/// </summary>
	private Vector2[] uvs;

	/// <summary>
	/// Read once from the mesh in initialiseUI. Offsets are always added to these copies and not to
	/// the mesh's current UVs, so calling the update again replaces the last shift rather than
	/// adding to it.
	/// </summary>
	private Vector2[] uvs_default_RacePos;

	private Vector2[] uvs_default_RacePosTH;

	/// <summary>
	/// The V height of one glyph, taken as vertex 3's v minus vertex 0's v. Position n moves the
	/// race-position UVs up by n times this.
	/// </summary>
	private float uvs_RacePos_Vsize;

	private Vector2[] uvs_default_CurrentLap;

	private Vector2[] uvs_default_TotalLaps;

	private Vector2[] uvs_default_CurrentLap_Tens;

	private Vector2[] uvs_default_TotalLaps_Tens;

	/// <summary>
	/// The U width of one digit, taken as vertex 3's u minus vertex 0's u. Digit d moves the
	/// lap-counter UVs right by d times this; with a width of 0.1, the digit 7 is offset by 0.7.
	/// </summary>
	private float uvs_LapNum_Usize;

	public GameObject UI_object_PositionPanel;

	private ParticleEmitter UI_hud_Particles_NewBestLap;

	private bool changeTrackForNextRace;

	/// <summary>
	/// Applied to UI_Root's x and y scale in Awake.
	/// </summary>
	private float zoomFactor;

	private GameObject hidePanel;

	private Base_GameLogic_NEW GameLogic;

	public GameObject pauseMenuPrefab;

	public GameObject raceResultsMenuPrefab;

	public Camera hudCamera;

	private RaceResults_EZ Script__RaceResultsMenu;

	private CupResults_EZ Script__CupRaceResultsMenu;

	private MPRaceResults_EZ Script__MPRaceResultsMenu;

	/// <summary>
	/// Stays -1 until raceFinished stores the rank. The results menus receive finalRank - 1, so
	/// rank 1 becomes trophy index 0.
	/// </summary>
	private int finalRank;

	private bool bestRaceTimeThisRace;

	private bool bestLapTimeThisRace;

	private float screenAspect;

	/// <summary>
	/// Set by SetThisHudToPlayerID. In two-player mode, 1 selects the right half of the screen, the
	/// second results layout and GameLogic's second finish flag.
	/// </summary>
	private int playerID;

	private Spawner scriptCheck;

	private bool raceIsFinished;

	/// <summary>
	/// Counted in FixedUpdate steps once raceIsFinished is true; raceFinished sets it to 150. On
	/// reaching 0 the results screen is built. The value -1 from endRaceResultsList stops the count
	/// while still meeting Update's &lt;= 0 test.
	/// </summary>
	private int postRaceCountdown;

	/// <summary>
	/// The number of finishers already sent to the results menu. Slots below this index are
	/// skipped, and an unchanged total sends nothing.
	/// </summary>
	private int playersFinishedLastUpdate;

	/// <summary>
	/// Defaults that hold before Awake runs. screenAspect's 1.5 is replaced in Awake by the real
	/// width-to-height ratio.
	/// </summary>
	public GameUIHandler()
	{
		inputSteeringTouchIndex = -1;
		inputSteeringTouchStartX = -1f;
		inputMaxLeftSteerBuffer = 30f;
		zoomFactor = 1f;
		finalRank = -1;
		screenAspect = 1.5f;
		postRaceCountdown = 300;
	}

	/// <summary>
	/// When the app pauses during an unfinished race and Base_GameLogic_NEW.pauseReady is set, it
	/// opens the game's pause. On resume with GameManager.isDroid set, it re-atlases the Spawner's
	/// textures, one frame after the resume and with one more frame yielded afterwards.
	/// </summary>
	public virtual IEnumerator OnApplicationPause(bool paused)
	{
		if (!raceIsFinished && Base_GameLogic_NEW.pauseReady && paused)
		{
			GlobalEventController.PauseGame(pause: true);
		}
		else
		{
			// Any pause that misses the first branch, and any resume without isDroid, ends the
			// routine here without doing anything.
			if (paused || !GameManager.isDroid)
			{
				yield break;
			}
			yield return null;
			scriptCheck.AtlasGameObjectTextures();
			yield return null;
		}
	}

	/// <summary>
	/// Objects are found by name, so if Spawner, GameLogic, the particle emitter, UI_InGame_08 or
	/// any of the spawn or camera objects is missing, a null dereference follows. The touch-control
	/// renderers are hidden only on the desktop players.
	/// </summary>
	public virtual void Awake()
	{
		scriptCheck = (Spawner)GameObject.Find("Spawner").GetComponent(typeof(Spawner));
		GameLogic = (Base_GameLogic_NEW)GameObject.Find("GameLogic").GetComponent(typeof(Base_GameLogic_NEW));
		UI_hud_Particles_NewBestLap = GameObject.Find("ParticleEmitter_NewBestLap").particleEmitter;
		zoomFactor = 1f;
		UI_Root = base.transform.Find("UI_InGame_08");
		UI_Root.localScale = new Vector3(zoomFactor, UI_Root.localScale.y, UI_Root.localScale.z);
		UI_Root.localScale = new Vector3(UI_Root.localScale.x, zoomFactor, UI_Root.localScale.z);
		// The parent's yaw is truncated to an int, so only a whole 0 or 180 takes those branches.
		// The six branches cover reverse and forward, each crossed with 0, 180 and any other
		// angle.
		int spawnParentAngleY = (int)GameObject.Find("RaceSpawn1").transform.parent.localEulerAngles.y;
		if (GameManager.race_Reverse && spawnParentAngleY == 0)
		{
			// Camera yaw minus (spawn yaw + 90) minus the parent and grandparent yaws. With a
			// camera at 90 and every spawn transform at 0, this gives 0.
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn_Reverse1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn_Reverse1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		if (GameManager.race_Reverse && spawnParentAngleY == 180)
		{
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn_Reverse1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn_Reverse1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		if (!GameManager.race_Reverse && spawnParentAngleY == 0)
		{
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		if (!GameManager.race_Reverse && spawnParentAngleY == 180)
		{
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		if (GameManager.race_Reverse && spawnParentAngleY != 0 && spawnParentAngleY != 180)
		{
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn_Reverse1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn_Reverse1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		if (!GameManager.race_Reverse && spawnParentAngleY != 0 && spawnParentAngleY != 180)
		{
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn1").transform.localEulerAngles.y + 90f) - GameObject.Find("RaceSpawn1").transform.parent.localEulerAngles.y - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
		}
		// Only one 360-degree step is applied: 270 becomes -90 and -300 becomes 60.
		if (controlWheelAngle > 180f)
		{
			controlWheelAngle -= 360f;
		}
		else if (controlWheelAngle < -180f)
		{
			controlWheelAngle += 360f;
		}
		// initialiseUI reads this for the non-HD layout, so it must be set before that runs.
		screenAspect = 1f * (float)Screen.width / (float)Screen.height;
		// Only the renderers are switched off. The button objects stay active.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			GameObject.Find("UI_button_Accelerator").renderer.enabled = false;
			GameObject.Find("UI_button_TurnRight").renderer.enabled = false;
			GameObject.Find("UI_button_TurnLeft").renderer.enabled = false;
			GameObject.Find("UI_button_AnalogueSlider").renderer.enabled = false;
			GameObject.Find("UI_button_DirectionalWheel").renderer.enabled = false;
			GameObject.Find("UI_hud_SliderBar").renderer.enabled = false;
			GameObject.Find("UI_button_Pause").renderer.enabled = false;
		}
		print("GameUI Awake() completed");
	}

	/// <summary>
	/// Outside two-player mode this only stores the ID. In two-player mode player 1's camera takes
	/// the right half with depth 1, so it draws over cameras of lower depth, and any other ID takes
	/// the left half.
	/// </summary>
	public virtual void SetThisHudToPlayerID(int newPlayerID)
	{
		playerID = newPlayerID;
		if (!GameManager.twoPlayerMode)
		{
			return;
		}
		base.camera.aspect = 2f;
		if (playerID == 1)
		{
			base.camera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
			base.camera.depth = 1f;
		}
		else
		{
			base.camera.rect = new Rect(0f, 0f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// Clears the per-race record flags. With control scheme 1 it presets the steering display from
	/// controlWheelAngle, which needs Script__UIInputHandler, so initialiseUI must already have
	/// run.
	/// </summary>
	public virtual void Start()
	{
		changeTrackForNextRace = false;
		bestRaceTimeThisRace = false;
		bestLapTimeThisRace = false;
		if (GameManager.user_settings_ControlScheme == 1)
		{
			updateControlsUI(controlWheelAngle / -180f, accelDown: false, nitroDown: false);
		}
		print("GameUI Start() completed");
	}

	/// <summary>
	/// Runs each frame after the countdown has ended. updateResultsList returns early when the
	/// finisher count has not changed, so most frames send nothing.
	/// </summary>
	public virtual void Update()
	{
		if (raceIsFinished && postRaceCountdown <= 0)
		{
			updateResultsList();
		}
	}

	/// <summary>
	/// Builds the results screen once: the countdown drops one per physics step, and only the step
	/// that lands exactly on 0 goes past the second return.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (!raceIsFinished || postRaceCountdown <= 0)
		{
			return;
		}
		postRaceCountdown--;
		if (postRaceCountdown != 0)
		{
			return;
		}
		// The finish banner and position quads are hidden before the results prefab appears.
		UI_display_Flags.active = false;
		UI_display_RaceComplete_Position.active = false;
		UI_object_RacePos.active = false;
		UI_object_RacePosTH.active = false;
		// The second player's HUD sets its own flag, so GameLogic can tell when each player's
		// countdown has finished.
		if (GameManager.twoPlayerMode && playerID == 1)
		{
			GameLogic.postRaceCountdown2Finished = true;
		}
		else
		{
			GameLogic.postRaceCountdownFinished = true;
		}
		string trackName = string.Empty;
		bool isDayTime = false;
		// The display name is expected to hold a "(" with a suffix, e.g. "Harbour (Day)"; without
		// a "(" nameParts[1] throws, and the Substring drops the one character before it, normally the
		// space.
		trackName = trackName + string.Empty + GameManager.levelDisplayNameString(GameManager.race_Track);
		string[] nameParts = trackName.Split('(');
		trackName = nameParts[0].Substring(0, nameParts[0].Length - 1);
		// Only the text after the first "(" is searched, and the search is case-sensitive.
		if (nameParts[1].IndexOf("Day") != -1)
		{
			isDayTime = true;
		}
		// The name is the mode's base, then the HD suffix when isHD is set, then "-Droid" when
		// isDroid is set. With both flags the two suffixes are added in that order.
		string prefabName = null;
		if (GameManager.game_Mode == gameMode.quickRace)
		{
			prefabName = "Race-Results";
			if (GameManager.isHD)
			{
				prefabName += "_iPad";
			}
			if (GameManager.isDroid)
			{
				prefabName += "-Droid";
			}
			// Each player's results object is placed 50 units further left: player 0 at x -500,
			// player 1 at x -550, so two copies do not overlap.
			GameObject resultsObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), new Vector3(-500f - (float)(playerID * 50), 0f, 0f), Quaternion.identity);
			if (GameManager.twoPlayerMode)
			{
				// Each results camera takes the same half of the screen that SetThisHudToPlayerID
				// gave this player's HUD.
				Camera camera = (Camera)resultsObject.GetComponent(typeof(Camera));
				camera.aspect = 2f;
				if (playerID == 1)
				{
					camera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
					resultsObject.name = "Race-Results-Droid_P2";
				}
				else
				{
					camera.rect = new Rect(0f, 0f, 0.5f, 1f);
					resultsObject.name = "Race-Results-Droid_P1";
				}
			}
			// The search is made under this instance, so each player's HUD binds to its own
			// results menu. The career and multiplayer branches use a global GameObject.Find
			// instead.
			Script__RaceResultsMenu = (RaceResults_EZ)resultsObject.transform.Find("Result-Logic").GetComponent(typeof(RaceResults_EZ));
			Script__RaceResultsMenu.playerNumber = playerID;
			// The record arrays are indexed with race_Track - 1. The flags set in raceFinished
			// tell the menu whether each record was beaten this race.
			Script__RaceResultsMenu.showRecords(Utils.ReturnTimeFloatAsFormattedString(GameManager.bestQRLapTimeForTrack[GameManager.race_Track - 1]), bestLapTimeThisRace, Utils.ReturnTimeFloatAsFormattedString(GameManager.bestQRRaceTimeForTrack[GameManager.race_Track - 1]), bestRaceTimeThisRace);
			Script__RaceResultsMenu.setTrophy(finalRank - 1);
			Script__RaceResultsMenu.setTrack(trackName, isDayTime, GameManager.race_Reverse);
		}
		else if (GameManager.game_Mode == gameMode.career)
		{
			prefabName = "Race-ResultsCup";
			if (GameManager.isHD)
			{
				prefabName += "_iPad";
			}
			if (GameManager.isDroid)
			{
				prefabName += "-Droid";
			}
			UnityEngine.Object.Instantiate(Resources.Load(prefabName), new Vector3(-500f, 0f, 0f), Quaternion.identity);
			Script__CupRaceResultsMenu = (CupResults_EZ)GameObject.Find("Result-Logic").GetComponent(typeof(CupResults_EZ));
			// Career results pass fixed strings and flags here rather than the stored track
			// records.
			Script__CupRaceResultsMenu.showRecords("9:99:99", true, "9:99.99", false);
			Script__CupRaceResultsMenu.setTrophy(finalRank - 1);
			Script__CupRaceResultsMenu.setTrack(trackName, isDayTime, GameManager.race_Reverse);
			// Each amount is padded with leading spaces: two spaces below 100 and three below 10.
			// With cupRaceCash 5, multiplier 2 and pickup 40, the result is "   $10 +   $40 =
			// $50". The padding tests the raw cupRaceCash, while the amount shown is multiplied.
			string prizeString = string.Empty;
			if (GameManager.cupRaceCash < 100)
			{
				prizeString += "  ";
			}
			if (GameManager.cupRaceCash < 10)
			{
				prizeString += " ";
			}
			prizeString = prizeString + "$" + GameManager.cupRaceCash * GameManager.cupRaceWinningsMultiplier + " + ";
			if (GameManager.cupPickupCash < 100)
			{
				prizeString += "  ";
			}
			if (GameManager.cupPickupCash < 10)
			{
				prizeString += " ";
			}
			prizeString = prizeString + "$" + GameManager.cupPickupCash + " = ";
			if (GameManager.cupRaceCash + GameManager.cupPickupCash < 100)
			{
				prizeString += "  ";
			}
			if (GameManager.cupRaceCash + GameManager.cupPickupCash < 10)
			{
				prizeString += " ";
			}
			prizeString = prizeString + "$" + (GameManager.cupRaceCash * GameManager.cupRaceWinningsMultiplier + GameManager.cupPickupCash);
			Script__CupRaceResultsMenu.showPrize(prizeString);
			// Pickup cash is cleared once shown, so the next race's prize starts from zero.
			GameManager.cupPickupCash = 0;
		}
		// This is a separate if, but game_Mode holds one value, so only one of the three branches
		// runs.
		if (GameManager.game_Mode == gameMode.multiplayer)
		{
			prefabName = "Race-ResultsMP";
			if (GameManager.isHD)
			{
				prefabName += "_iPad";
			}
			if (GameManager.isDroid)
			{
				prefabName += "-Droid";
			}
			UnityEngine.Object.Instantiate(Resources.Load(prefabName), new Vector3(-500f, 0f, 0f), Quaternion.identity);
			Script__MPRaceResultsMenu = (MPRaceResults_EZ)GameObject.Find("Result-Logic").GetComponent(typeof(MPRaceResults_EZ));
			Script__MPRaceResultsMenu.setTrophy(finalRank - 1);
			Script__MPRaceResultsMenu.setTrack(trackName, isDayTime, GameManager.race_Reverse);
		}
		// The HUD is destroyed only after the results objects exist.
		killHUD();
	}

	/// <summary>
	/// Walks the first race_NumCars finish slots, where -1 or less means the slot is empty. Only
	/// slots with a finisher are counted. New rows are sent with place i + 1, and showResults is
	/// called only when the count has grown since the last call.
	/// </summary>
	public virtual void updateResultsList()
	{
		int finishedCount = 0;
		for (int i = 0; i < GameManager.race_NumCars; i++)
		{
			if (GameManager.race_PlayerInFinishedPosition[i] <= -1)
			{
				continue;
			}
			// Rows already sent on an earlier call are skipped, so each finisher's row is built
			// only once; a finisher is still counted in finishedCount whether or not it is new.
			if (i > playersFinishedLastUpdate - 1)
			{
				// playerIndex is the index of the car that finished in place i, and it indexes the
				// per-player time arrays.
				int playerIndex = GameManager.race_PlayerInFinishedPosition[i];
				float bestLapTime = GameManager.race_PlayerBestLapTime[playerIndex];
				float raceTime = GameManager.race_PlayerRaceTime[playerIndex];
				// Only in single-player, non-multiplayer races does car 0 count as the local
				// player. Its best lap comes from the HUD's best-lap timer instead of the stored
				// array.
				bool isLocalPlayer = false;
				if (!GameManager.twoPlayerMode)
				{
					if (GameManager.race_PlayerInFinishedPosition[i] == 0 && GameManager.game_Mode != gameMode.multiplayer)
					{
						isLocalPlayer = true;
						bestLapTime = Script__UIBestLapHandler.getTime();
					}
					else
					{
						bestLapTime = GameManager.race_PlayerBestLapTime[playerIndex];
					}
				}
				// In two-player quick races, each HUD highlights the row whose car index matches
				// its own playerID, so each half of the screen marks its own player.
				if (GameManager.game_Mode == gameMode.quickRace && GameManager.twoPlayerMode)
				{
					if (playerIndex == playerID)
					{
						Script__RaceResultsMenu.showResult(i + 1, GameManager.MPplayer[playerIndex].username, GameManager.carDisplayName[GameManager.MPplayer[playerIndex].carType], Utils.ReturnTimeFloatAsFormattedString(bestLapTime), Utils.ReturnTimeFloatAsFormattedString(raceTime), true);
					}
					else
					{
						Script__RaceResultsMenu.showResult(i + 1, GameManager.MPplayer[playerIndex].username, GameManager.carDisplayName[GameManager.MPplayer[playerIndex].carType], Utils.ReturnTimeFloatAsFormattedString(bestLapTime), Utils.ReturnTimeFloatAsFormattedString(raceTime), false);
					}
				}
				else if (GameManager.game_Mode == gameMode.quickRace)
				{
					Script__RaceResultsMenu.showResult(i + 1, GameManager.MPplayer[playerIndex].username, GameManager.carDisplayName[GameManager.MPplayer[playerIndex].carType], Utils.ReturnTimeFloatAsFormattedString(bestLapTime), Utils.ReturnTimeFloatAsFormattedString(raceTime), isLocalPlayer);
				}
				else if (GameManager.game_Mode == gameMode.career)
				{
					Script__CupRaceResultsMenu.showResult(i + 1, GameManager.MPplayer[playerIndex].username, GameManager.carDisplayName[GameManager.MPplayer[playerIndex].carType], Utils.ReturnTimeFloatAsFormattedString(bestLapTime), Utils.ReturnTimeFloatAsFormattedString(raceTime), isLocalPlayer);
				}
				else if (GameManager.game_Mode == gameMode.multiplayer)
				{
					// Multiplayer rows read lap and race times from the network stores, so the
					// local bestLapTime and raceTime are ignored here.
					Script__MPRaceResultsMenu.showResult(i + 1, GameManager.MPplayer[playerIndex].username, GameManager.carDisplayName[GameManager.MPplayer[playerIndex].carType], Utils.ReturnTimeFloatAsFormattedString(GlobalEventController.lapStore[playerIndex]), Utils.ReturnTimeFloatAsFormattedString(GlobalEventController.raceStore[playerIndex]), isLocalPlayer);
				}
			}
			finishedCount++;
		}
		// When no new finisher has appeared, nothing is re-sent and the stored count is left as it
		// is.
		if (finishedCount == playersFinishedLastUpdate)
		{
			return;
		}
		if (GameManager.game_Mode == gameMode.quickRace)
		{
			Script__RaceResultsMenu.showResults(finishedCount);
		}
		else if (GameManager.game_Mode == gameMode.career)
		{
			Script__CupRaceResultsMenu.showResults(finishedCount);
		}
		else if (GameManager.game_Mode == gameMode.multiplayer)
		{
			Script__MPRaceResultsMenu.showResults(finishedCount);
		}
		playersFinishedLastUpdate = finishedCount;
	}

	/// <summary>
	/// Must run before any timer, digit, input or minimap method, because they all use the
	/// handlers, meshes and default UVs cached here. The layout is set in stages: a PC adjustment
	/// first, then either the HD or the non-HD placement, and finally the input handler's own
	/// initialise.
	/// </summary>
	public virtual void initialiseUI()
	{
		print("++ initialise UI ++");
		uvs = new Vector2[4];
		uvs_default_RacePos = new Vector2[4];
		uvs_default_RacePosTH = new Vector2[4];
		UI_display_Flags = GameObject.Find("UI_hud_Flags");
		UI_display_RaceComplete_Position = GameObject.Find("UI_hud_RaceComplete_Position");
		UI_display_Flags.active = false;
		UI_display_RaceComplete_Position.active = false;
		Script__UIRaceCountdownHandler = (UIRaceCountdownHandler)UI_object_RaceCountdown.GetComponent(typeof(UIRaceCountdownHandler));
		Script__UILapTimerHandler = (UITimerHandler)UI_object_Timer_LapTimer.GetComponent(typeof(UITimerHandler));
		Script__UIRaceTimerHandler = (UITimerHandler)UI_object_Timer_RaceTimer.GetComponent(typeof(UITimerHandler));
		Script__UIBestLapHandler = (UITimerHandler)UI_object_Timer_BestLap.GetComponent(typeof(UITimerHandler));
		Script__UIInputHandler = (UIUserInputs)UI_object_Inputs.GetComponent(typeof(UIUserInputs));
		Script__UIMiniMapHandler = (UIMiniMapHandler)UI_object_MiniMap.GetComponent(typeof(UIMiniMapHandler));
		// Reading MeshFilter.mesh gives this object its own mesh instance, so the UV shifts below
		// do not alter other objects that share the asset.
		Mesh__RacePos = (UI_object_RacePos.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		Mesh__RacePosTH = (UI_object_RacePosTH.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		uvs_default_RacePos = Mesh__RacePos.uv;
		uvs_default_RacePosTH = Mesh__RacePosTH.uv;
		uvs_RacePos_Vsize = uvs_default_RacePos[3].y - uvs_default_RacePos[0].y;
		uvs_default_CurrentLap = new Vector2[4];
		uvs_default_TotalLaps = new Vector2[4];
		uvs_default_CurrentLap_Tens = new Vector2[4];
		uvs_default_TotalLaps_Tens = new Vector2[4];
		Mesh__CurrentLap = (UI_object_CurrentLap.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		Mesh__TotalLaps = (UI_object_TotalLaps.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		uvs_default_CurrentLap = Mesh__CurrentLap.uv;
		uvs_default_TotalLaps = Mesh__TotalLaps.uv;
		uvs_LapNum_Usize = uvs_default_CurrentLap[3].x - uvs_default_CurrentLap[0].x;
		raceIsFinished = false;
		// PC builds shrink the position panel to 0.7 and move it 0.56 left and 1.2 up. On non-HD
		// screens, the block below then overwrites the panel's local x, so only the y shift
		// survives.
		if (GameManager.isPC)
		{
			UI_object_PositionPanel.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			UI_object_PositionPanel.transform.position = new Vector3(UI_object_PositionPanel.transform.position.x - 0.56f, UI_object_PositionPanel.transform.position.y, UI_object_PositionPanel.transform.position.z);
			UI_object_PositionPanel.transform.position = new Vector3(UI_object_PositionPanel.transform.position.x, UI_object_PositionPanel.transform.position.y + 1.2f, UI_object_PositionPanel.transform.position.z);
		}
		// HD uses a larger orthographic size and moves each element by fixed world offsets. The
		// pause button is found by name four times and moved up 6.
		if (GameManager.isHD)
		{
			hudCamera.orthographicSize = 19.2f;
			UI_object_PositionPanel.transform.position = new Vector3(UI_object_PositionPanel.transform.position.x - 1.4f, UI_object_PositionPanel.transform.position.y, UI_object_PositionPanel.transform.position.z);
			UI_object_PositionPanel.transform.position = new Vector3(UI_object_PositionPanel.transform.position.x, UI_object_PositionPanel.transform.position.y + 3f, UI_object_PositionPanel.transform.position.z);
			UI_object_MiniMap.transform.position = new Vector3(UI_object_MiniMap.transform.position.x + 1.4f, UI_object_MiniMap.transform.position.y, UI_object_MiniMap.transform.position.z);
			UI_object_MiniMap.transform.position = new Vector3(UI_object_MiniMap.transform.position.x, UI_object_MiniMap.transform.position.y + 3f, UI_object_MiniMap.transform.position.z);
			UI_object_Inputs.transform.position = new Vector3(UI_object_Inputs.transform.position.x, UI_object_Inputs.transform.position.y - 3f, UI_object_Inputs.transform.position.z);
			GameObject.Find("UI_button_Pause").transform.position = new Vector3(GameObject.Find("UI_button_Pause").transform.position.x, GameObject.Find("UI_button_Pause").transform.position.y + 6f, GameObject.Find("UI_button_Pause").transform.position.z);
		}
		else
		{
			// An orthographic size of 16 gives a view 32 units tall, and its width is aspect × 32.
			// At aspect 1.5 the width is 48, so the panel's local x is 17.8 and the minimap's is
			// -17.8: each sits 6.2 in from an edge, relative to its parent.
			hudCamera.orthographicSize = 16f;
			float viewHeight = hudCamera.orthographicSize * 2f;
			float viewWidth = screenAspect * viewHeight;
			print("viewHeight = " + viewHeight + "  viewWidth = " + viewWidth);
			UI_object_PositionPanel.transform.localPosition = new Vector3(viewWidth / 2f - 6.2f, UI_object_PositionPanel.transform.localPosition.y, UI_object_PositionPanel.transform.localPosition.z);
			UI_object_MiniMap.transform.localPosition = new Vector3(viewWidth / -2f + 6.2f, UI_object_MiniMap.transform.localPosition.y, UI_object_MiniMap.transform.localPosition.z);
		}
		Script__UIInputHandler.initialise();
		print("GameUI initialiseUI() completed");
	}

	/// <summary>
	/// Hides the HUD camera and spawns a pause menu at x -500. In two-player mode the menu is
	/// squeezed to the left half. Otherwise player-2-camera is deactivated with all its children,
	/// and GameObject.Find must locate it.
	/// </summary>
	public virtual void pauseUI()
	{
		print("++ pause UI ++");
		hudCamera.enabled = false;
		GameObject pauseMenu = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Pause-Menu_iPhone"), new Vector3(-500f, 0f, 0f), Quaternion.identity);
		if (GameManager.twoPlayerMode)
		{
			pauseMenu.transform.localScale = new Vector3(0.5f, 1f, 1f);
			pauseMenu.camera.rect = new Rect(0f, 0f, 0.5f, 1f);
		}
		else
		{
			GameObject.Find("player-2-camera").SetActiveRecursively(state: false);
		}
	}

	/// <summary>
	/// Only hides the HUD camera. No menu is spawned and player-2-camera is left as it is.
	/// </summary>
	public virtual void pauseUIForTutorial()
	{
		print("++ pause UI ++");
		hudCamera.enabled = false;
	}

	/// <summary>
	/// Only re-enables the HUD camera. Any pause menu spawned by pauseUI is not removed here.
	/// </summary>
	public virtual void unpauseUI()
	{
		print("++ unpause UI ++");
		hudCamera.enabled = true;
	}

	/// <summary>
	/// Flip and auto-accelerate are set on the input handler before setControlScheme applies the
	/// scheme.
	/// </summary>
	public virtual void setControlScheme(int selectedScheme, bool controlsFlipped, bool autoAccelerate, int maxNitros)
	{
		Script__UIInputHandler.flipControls(controlsFlipped);
		Script__UIInputHandler.autoAccelerate(autoAccelerate);
		Script__UIInputHandler.setControlScheme();
	}

	/// <summary>
	/// Start and startRaceCountdown pass controlWheelAngle / -180 here, which falls in -1..1 once
	/// the angle is wrapped.
	/// </summary>
	public virtual void updateControlsUI(float steeringPosition, bool accelDown, bool nitroDown)
	{
		Script__UIInputHandler.updateControls(steeringPosition, accelDown, nitroDown);
	}

	/// <summary>
	/// Resets all three timers, including the best lap. startTimers runs only the lap and race
	/// timers; the best lap changes only through setTime.
	/// </summary>
	public virtual void resetTimers()
	{
		Script__UILapTimerHandler.resetTimer();
		Script__UIRaceTimerHandler.resetTimer();
		Script__UIBestLapHandler.resetTimer();
	}

	public virtual void startTimers()
	{
		Script__UILapTimerHandler.startTimer();
		Script__UIRaceTimerHandler.startTimer();
	}

	public virtual void pauseTimers()
	{
	}

	public virtual void resumeTimers()
	{
	}

	public virtual void stopTimers()
	{
		Script__UILapTimerHandler.stopTimer();
		Script__UIRaceTimerHandler.stopTimer();
	}

	/// <summary>
	/// Two quads are shifted here. The number moves up racePos glyph rows, and the suffix is
	/// clamped to row 3. For racePos 7 the number uses row 7 and the suffix row 3, so every
	/// position of 3 or more shares the suffix glyph. racePos 0 leaves the default UVs.
	/// </summary>
	public virtual void updateRacePosition(int racePos)
	{
		float uvOffsetV = (float)racePos * uvs_RacePos_Vsize;
		uvs[0] = new Vector2(uvs_default_RacePos[0].x, uvs_default_RacePos[0].y + uvOffsetV);
		uvs[1] = new Vector2(uvs_default_RacePos[1].x, uvs_default_RacePos[1].y + uvOffsetV);
		uvs[2] = new Vector2(uvs_default_RacePos[2].x, uvs_default_RacePos[2].y + uvOffsetV);
		uvs[3] = new Vector2(uvs_default_RacePos[3].x, uvs_default_RacePos[3].y + uvOffsetV);
		Mesh__RacePos.uv = uvs;
		if (racePos > 3)
		{
			racePos = 3;
		}
		uvOffsetV = (float)racePos * uvs_RacePos_Vsize;
		uvs[0] = new Vector2(uvs_default_RacePosTH[0].x, uvs_default_RacePosTH[0].y + uvOffsetV);
		uvs[1] = new Vector2(uvs_default_RacePosTH[1].x, uvs_default_RacePosTH[1].y + uvOffsetV);
		uvs[2] = new Vector2(uvs_default_RacePosTH[2].x, uvs_default_RacePosTH[2].y + uvOffsetV);
		uvs[3] = new Vector2(uvs_default_RacePosTH[3].x, uvs_default_RacePosTH[3].y + uvOffsetV);
		Mesh__RacePosTH.uv = uvs;
	}

	/// <summary>
	/// For more than 9 laps, the total and current digits are cloned as tens digits placed 0.97 to
	/// the left of their units, and the slash and current lap move 0.97 left. The Lap label moves
	/// 1.94, twice that. The clones copy the current UVs, which become their defaults. Each call
	/// with more than 9 laps clones and shifts again.
	/// </summary>
	public virtual void initialiseLapCounter(int totalLaps)
	{
		print("initialise LapCounter: " + totalLaps);
		if (totalLaps > 9)
		{
			UI_object_TotalLaps_Tens = (GameObject)UnityEngine.Object.Instantiate(UI_object_TotalLaps, UI_object_TotalLaps.transform.position, UI_object_TotalLaps.transform.rotation);
			UI_object_TotalLaps_Tens.name = "UI_hud_LapCounter_TotalLaps_Tens";
			UI_object_TotalLaps_Tens.transform.parent = UI_object_TotalLaps.transform.parent;
			UI_object_TotalLaps_Tens.transform.position = new Vector3(UI_object_TotalLaps_Tens.transform.position.x - 0.97f, UI_object_TotalLaps_Tens.transform.position.y, UI_object_TotalLaps_Tens.transform.position.z);
			GameObject.Find("UI_hud_LapCounter_Slash").transform.position = new Vector3(GameObject.Find("UI_hud_LapCounter_Slash").transform.position.x - 0.97f, GameObject.Find("UI_hud_LapCounter_Slash").transform.position.y, GameObject.Find("UI_hud_LapCounter_Slash").transform.position.z);
			UI_object_CurrentLap.transform.position = new Vector3(UI_object_CurrentLap.transform.position.x - 0.97f, UI_object_CurrentLap.transform.position.y, UI_object_CurrentLap.transform.position.z);
			UI_object_CurrentLap_Tens = (GameObject)UnityEngine.Object.Instantiate(UI_object_CurrentLap, UI_object_CurrentLap.transform.position, UI_object_CurrentLap.transform.rotation);
			UI_object_CurrentLap_Tens.name = "UI_hud_LapCounter_CurrentLap_Tens";
			UI_object_CurrentLap_Tens.transform.parent = UI_object_CurrentLap.transform.parent;
			UI_object_CurrentLap_Tens.transform.position = new Vector3(UI_object_CurrentLap_Tens.transform.position.x - 0.97f, UI_object_CurrentLap_Tens.transform.position.y, UI_object_CurrentLap_Tens.transform.position.z);
			// The current-lap tens digit stays hidden until lapComplete reaches lap 10.
			UI_object_CurrentLap_Tens.active = false;
			GameObject.Find("UI_hud_LapCounter_Lap").transform.position = new Vector3(GameObject.Find("UI_hud_LapCounter_Lap").transform.position.x - 1.94f, GameObject.Find("UI_hud_LapCounter_Lap").transform.position.y, GameObject.Find("UI_hud_LapCounter_Lap").transform.position.z);
			Mesh__CurrentLap_Tens = (UI_object_CurrentLap_Tens.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
			Mesh__TotalLaps_Tens = (UI_object_TotalLaps_Tens.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
			uvs_default_CurrentLap_Tens = Mesh__CurrentLap_Tens.uv;
			uvs_default_TotalLaps_Tens = Mesh__TotalLaps_Tens.uv;
		}
		// The current lap always starts at digit 1, whatever totalLaps is.
		float uvOffsetU = 1f * uvs_LapNum_Usize;
		uvs[0] = new Vector2(uvs_default_CurrentLap[0].x + uvOffsetU, uvs_default_CurrentLap[0].y);
		uvs[1] = new Vector2(uvs_default_CurrentLap[1].x + uvOffsetU, uvs_default_CurrentLap[1].y);
		uvs[2] = new Vector2(uvs_default_CurrentLap[2].x + uvOffsetU, uvs_default_CurrentLap[2].y);
		uvs[3] = new Vector2(uvs_default_CurrentLap[3].x + uvOffsetU, uvs_default_CurrentLap[3].y);
		Mesh__CurrentLap.uv = uvs;
		// For totalLaps 12, the units quad is offset 2 × Usize, and the tens quad below is offset
		// 12 / 10 = 1 × Usize.
		uvOffsetU = (float)(totalLaps % 10) * uvs_LapNum_Usize;
		uvs[0] = new Vector2(uvs_default_TotalLaps[0].x + uvOffsetU, uvs_default_TotalLaps[0].y);
		uvs[1] = new Vector2(uvs_default_TotalLaps[1].x + uvOffsetU, uvs_default_TotalLaps[1].y);
		uvs[2] = new Vector2(uvs_default_TotalLaps[2].x + uvOffsetU, uvs_default_TotalLaps[2].y);
		uvs[3] = new Vector2(uvs_default_TotalLaps[3].x + uvOffsetU, uvs_default_TotalLaps[3].y);
		Mesh__TotalLaps.uv = uvs;
		if (totalLaps <= 9)
		{
			return;
		}
		uvOffsetU = (float)(totalLaps / 10) * uvs_LapNum_Usize;
		uvs[0] = new Vector2(uvs_default_TotalLaps_Tens[0].x + uvOffsetU, uvs_default_TotalLaps_Tens[0].y);
		uvs[1] = new Vector2(uvs_default_TotalLaps_Tens[1].x + uvOffsetU, uvs_default_TotalLaps_Tens[1].y);
		uvs[2] = new Vector2(uvs_default_TotalLaps_Tens[2].x + uvOffsetU, uvs_default_TotalLaps_Tens[2].y);
		uvs[3] = new Vector2(uvs_default_TotalLaps_Tens[3].x + uvOffsetU, uvs_default_TotalLaps_Tens[3].y);
		Mesh__TotalLaps_Tens.uv = uvs;
	}

	/// <summary>
	/// Shows updateLap split into units and tens, then compares the lap timer with the best-lap
	/// timer, where a best of 0 means none is set yet. It returns true on a new best, and resets
	/// the lap timer either way. updateLap above 9 needs the tens mesh, which exists only after
	/// initialiseLapCounter was given more than 9 laps.
	/// </summary>
	public virtual bool lapComplete(int updateLap)
	{
		bool result = false;
		float uvOffsetU = (float)(updateLap % 10) * uvs_LapNum_Usize;
		uvs[0] = new Vector2(uvs_default_CurrentLap[0].x + uvOffsetU, uvs_default_CurrentLap[0].y);
		uvs[1] = new Vector2(uvs_default_CurrentLap[1].x + uvOffsetU, uvs_default_CurrentLap[1].y);
		uvs[2] = new Vector2(uvs_default_CurrentLap[2].x + uvOffsetU, uvs_default_CurrentLap[2].y);
		uvs[3] = new Vector2(uvs_default_CurrentLap[3].x + uvOffsetU, uvs_default_CurrentLap[3].y);
		Mesh__CurrentLap.uv = uvs;
		if (updateLap > 9)
		{
			uvOffsetU = (float)(updateLap / 10) * uvs_LapNum_Usize;
			uvs[0] = new Vector2(uvs_default_CurrentLap_Tens[0].x + uvOffsetU, uvs_default_CurrentLap_Tens[0].y);
			uvs[1] = new Vector2(uvs_default_CurrentLap_Tens[1].x + uvOffsetU, uvs_default_CurrentLap_Tens[1].y);
			uvs[2] = new Vector2(uvs_default_CurrentLap_Tens[2].x + uvOffsetU, uvs_default_CurrentLap_Tens[2].y);
			uvs[3] = new Vector2(uvs_default_CurrentLap_Tens[3].x + uvOffsetU, uvs_default_CurrentLap_Tens[3].y);
			Mesh__CurrentLap_Tens.uv = uvs;
			UI_object_CurrentLap_Tens.active = true;
		}
		float lapTime = Script__UILapTimerHandler.getTime();
		if (lapTime < Script__UIBestLapHandler.getTime() || Script__UIBestLapHandler.getTime() == 0f)
		{
			Script__UIBestLapHandler.setTime(lapTime);
			if (!GameManager.twoPlayerMode)
			{
				// The burst of 24 particles for a new best lap plays only in single-player.
				UI_hud_Particles_NewBestLap.Emit(24);
			}
			result = true;
		}
		Script__UILapTimerHandler.resetTimer();
		if (GameManager.TEST_BalanceTestMode)
		{
			GameManager.TEST_LapsCompleted++;
			// A running mean: avg × (n - 1) + lap, divided by n. With an average of 60 over 2 laps
			// and a third lap of 63, the result is (120 + 63) / 3 = 61.
			GameManager.TEST_AverageLapTime = (GameManager.TEST_AverageLapTime * (float)(GameManager.TEST_LapsCompleted - 1) + lapTime) / (float)GameManager.TEST_LapsCompleted;
		}
		return result;
	}

	/// <summary>
	/// Repeats lapComplete's best-lap check for the last lap, without resetting the timer, then
	/// stops both timers. It submits the best lap and race time under the mode number and track
	/// index race_Track - 1. The two flags it gets back tell the results screen whether records
	/// were set.
	/// </summary>
	public virtual void raceFinished(int playerRank)
	{
		print("-- RACE Complete --");
		float time = Script__UILapTimerHandler.getTime();
		if (time < Script__UIBestLapHandler.getTime() || Script__UIBestLapHandler.getTime() == 0f)
		{
			Script__UIBestLapHandler.setTime(time);
			if (!GameManager.twoPlayerMode)
			{
				UI_hud_Particles_NewBestLap.Emit(24);
			}
		}
		Script__UILapTimerHandler.stopTimer();
		Script__UIRaceTimerHandler.stopTimer();
		bestLapTimeThisRace = GameManager.submitNewBestLapTime((int)GameManager.game_Mode, GameManager.race_Track - 1, Script__UIBestLapHandler.getTime());
		bestRaceTimeThisRace = GameManager.submitNewBestRaceTime((int)GameManager.game_Mode, GameManager.race_Track - 1, Script__UIRaceTimerHandler.getTime());
		if (GameManager.TEST_BalanceTestMode)
		{
			GameManager.TEST_LapsCompleted++;
			// The balance-test average here is total race time divided by laps, with the final lap
			// counted first. For t = 75.456, the formatting below gives hundredths 45, seconds 15
			// and minutes 1, which prints " 1:15.45"; minutes are padded with a space and the
			// other fields with "0".
			GameManager.TEST_AverageLapTime = Script__UIRaceTimerHandler.getTime() / (float)GameManager.TEST_LapsCompleted;
			print("******************* TEST COMPLETE *******************");
			print("* Test Track: " + GameManager.levelDisplayName[GameManager.race_Track]);
			print("* Test Vehicle: " + GameManager.carTypeString(GameManager.MPplayer[0].carType));
			print("* Laps completed: " + GameManager.TEST_LapsCompleted);
			int hundredths = Mathf.FloorToInt(GameManager.TEST_AverageLapTime * 100f) % 100;
			int seconds = Mathf.FloorToInt(GameManager.TEST_AverageLapTime) % 60;
			int minutes = (int)(GameManager.TEST_AverageLapTime * 0.016666668f);
			string hundredthsText = ((hundredths >= 10) ? (string.Empty + hundredths) : ("0" + hundredths));
			string secondsText = ((seconds >= 10) ? (string.Empty + seconds) : ("0" + seconds));
			string minutesText = ((minutes >= 10) ? (string.Empty + minutes) : (" " + minutes));
			print("* Total Race Time: " + Script__UIRaceTimerHandler.GetTimeAsFormattedString());
			print("* Best Lap Time: " + Script__UIBestLapHandler.GetTimeAsFormattedString());
			print("* Average Lap Time: " + minutesText + ":" + secondsText + "." + hundredthsText);
			print("*****************************************************");
			GameManager.TEST_LapsCompleted = 0;
		}
		// Switches the HUD to the finish view. RacePos is reactivated after the position panel is
		// deactivated, so it is shown even if it sits under that panel.
		UI_display_Flags.active = true;
		UI_display_RaceComplete_Position.active = true;
		Script__UIInputHandler.disable();
		UI_object_MiniMap.SetActiveRecursively(state: false);
		UI_object_PositionPanel.SetActiveRecursively(state: false);
		UI_object_RacePos.active = true;
		// Each line replaces one axis, putting RacePos at local (-10.5, -7); HD overrides both
		// values.
		UI_object_RacePos.transform.localPosition = new Vector3(-10.5f, UI_object_RacePos.transform.localPosition.y, UI_object_RacePos.transform.localPosition.z);
		UI_object_RacePos.transform.localPosition = new Vector3(UI_object_RacePos.transform.localPosition.x, -7f, UI_object_RacePos.transform.localPosition.z);
		if (GameManager.isHD)
		{
			UI_object_RacePos.transform.localPosition = new Vector3(-18.48357f, UI_object_RacePos.transform.localPosition.y, UI_object_RacePos.transform.localPosition.z);
			UI_object_RacePos.transform.localPosition = new Vector3(UI_object_RacePos.transform.localPosition.x, -8.935624f, UI_object_RacePos.transform.localPosition.z);
		}
		UI_object_RacePosTH.active = true;
		finalRank = playerRank;
		raceIsFinished = true;
		// Starts the countdown that FixedUpdate turns into the results screen, and stops further
		// pausing through the static canPause flag.
		postRaceCountdown = 150;
		Base_GameLogic_NEW.canPause = false;
		if (finalRank == 1)
		{
			// Career first place requests the achievement when its pref key is missing or 0.
			// Multiplayer first place, and any multiplayer finish, each check their own pref for a
			// value other than 1.
			if (GameManager.game_Mode == gameMode.career && (!P31Prefs.HasKey("achievmentUnlocked_First") || P31Prefs.GetInt("achievmentUnlocked_First") == 0))
			{
				print("Attempting to unlock GameCenter achievement 'First'...");
				SocialKit.UnlockAchievement("First");
			}
			if (GameManager.game_Mode == gameMode.multiplayer)
			{
				print("Attempting to unlock GameCenter achievement 'Pwned'...");
				if (P31Prefs.GetInt("achievmentUnlocked_Pwned") != 1)
				{
					SocialKit.UnlockAchievement("Powned");
				}
			}
		}
		if (GameManager.game_Mode == gameMode.multiplayer && P31Prefs.GetInt("achievmentUnlocked_Tourer") != 1)
		{
			print("Attempting to unlock GameCenter achievement 'Tourer'...");
			SocialKit.UnlockAchievement("Tourer");
		}
	}

	/// <summary>
	/// A coroutine that must be started with StartCoroutine. WaitForSeconds uses scaled time, so
	/// the steering display is reset to the wheel angle three scaled seconds after the countdown
	/// starts.
	/// </summary>
	public virtual IEnumerator startRaceCountdown()
	{
		Script__UIRaceCountdownHandler.startCountdown();
		yield return new WaitForSeconds(3f);
		updateControlsUI(controlWheelAngle / -180f, accelDown: false, nitroDown: false);
	}

	/// <summary>
	/// This and the nitro methods below forward straight to handlers cached in initialiseUI, so
	/// they need it to have run.
	/// </summary>
	public virtual void initialiseMiniMap(int map)
	{
		Script__UIMiniMapHandler.initialise(map);
	}

	public virtual void linkCarToMiniMap(int car, Transform tf, bool local)
	{
		Script__UIMiniMapHandler.linkCarToMiniMap(car, tf, local);
	}

	public virtual void fireNitro()
	{
		Script__UIInputHandler.fireNitro();
	}

	public virtual void endNitro()
	{
		Script__UIInputHandler.endNitro();
	}

	public virtual void addNitro()
	{
		Script__UIInputHandler.addNitro();
	}

	public virtual void setAvailableNitros(int nitros)
	{
		Script__UIInputHandler.setAvailableNitros(nitros);
	}

	public virtual void setMaxNitros(int maxNitros)
	{
		Script__UIInputHandler.setMaxNitros(maxNitros);
	}

	/// <summary>
	/// Removes MultiplayerMenu if it exists, since the bool cast checks for a missing or destroyed
	/// object. It then shows the main menu's loading screen and disconnects with a 200 ms timeout,
	/// waits one scaled second and loads the main menu scene.
	/// </summary>
	public virtual IEnumerator QuitToMainAndDisconnect()
	{
		GameObject objMultiplayerManu = GameObject.Find("MultiplayerMenu");
		if ((bool)objMultiplayerManu)
		{
			UnityEngine.Object.Destroy(objMultiplayerManu);
		}
		GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
		Network.Disconnect(200);
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("MainMenu_EZGui");
	}

	public virtual void endRaceResultsList()
	{
		// -1 stops FixedUpdate's countdown, while Update's <= 0 test still passes.
		postRaceCountdown = -1;
	}

	/// <summary>
	/// Destroys five HUD objects and then asks Unity to unload unreferenced assets and force a
	/// managed collection. The cached handler fields still refer to the destroyed components.
	/// </summary>
	public virtual void killHUD()
	{
		UnityEngine.Object.Destroy(UI_object_Inputs);
		UnityEngine.Object.Destroy(UI_object_MiniMap);
		UnityEngine.Object.Destroy(UI_object_PositionPanel);
		UnityEngine.Object.Destroy(UI_display_Flags);
		UnityEngine.Object.Destroy(UI_object_RaceCountdown);
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public virtual void Main()
	{
	}
}
