/*
 * Runs one race scene: it builds the HUDs, spawns the cars and pickups, plays a scripted intro
 * camera sequence and countdown, and then follows the player's car with a camera whose zoom
 * depends on speed while it tracks laps, positions and results. Start launches the Init coroutine,
 * and Init starts beginRaceCountDown as its last step. That coroutine sets ready, which switches
 * Update from intro camera moves to follow lerping and lets FixedUpdate start timing the race.
 * SetCarRaceProgress takes a car's marker count, re-sorts carRaceData into rank order, rebuilds
 * currentCarToRank, detects completed laps and calls RaceFinish on the last one. In two-player
 * mode a second HUD and a right-half camera do the same work for car number 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Instance fields hold camera tuning, pickup lists and per-race tables. The static fields marked
/// NonSerialized are shared by every instance, and several of them are assigned in Start, Init and
/// the countdown rather than loaded from the scene.
/// </summary>
[System.Serializable]
public class Base_GameLogic_NEW : MonoBehaviour
{
    // ========================================================================
    // Fields
    // ========================================================================

    public Transform mainCam;
    /// <summary>
    /// Camera component of mainCam, cached in Init; UpdateCamera drives its field of view.
    /// </summary>
    private Camera mainCamera;
    /// <summary>
    /// World position the follow camera eases toward. UpdateCamera rebuilds it each frame from the
    /// target car and the three offset fields, and Update lerps mainCam toward it once ready is
    /// true.
    /// </summary>
    private Vector3 mainCamOffset;
    /// <summary>
    /// Init replaces the scene values of these three offsets with the components of the vector 20
    /// units behind mainCam along its forward axis.
    /// </summary>
    public float mainCamXOffset = 8f;
    public float mainCamYOffset = 12.5f;
    public float mainCamZOffset;
    public int mainCamFOV = 70;
    public float mainCamMaxFOV = 70f;
    public float mainCamMinFOV = 45f;
    /// <summary>
    /// Zoom target, recomputed every 30th frame from the target car's speed and then approached
    /// gradually each frame by UpdateCamera.
    /// </summary>
    private float mainCamTargetFOV = 70f;
    /// <summary>
    /// Multiplies Time.smoothDeltaTime to form the SmoothStep factor. Init raises it to 8.5, which
    /// gives a factor of about 0.14 per frame at 60 fps.
    /// </summary>
    private float maxZoomSpeed = 2f;
    /// <summary>
    /// Lerp factor per second for camera position: with 5 at 60 fps, each frame covers about 5/60,
    /// roughly 8 percent, of the remaining distance.
    /// </summary>
    public int mainCamDamp = 5;
    public Transform cameraTarget;
    private Vector3 carAccelDir;

    [System.NonSerialized]
    public static bool reverseTrack = false;
    public bool hasAI = true;
    public bool hasMiniMap;
    public bool reverseTrackLocal;
    [System.NonSerialized]
    public static bool soundState = true;
    public bool debugOn;
    public GUIText debugLabel;
    public bool ready;
    private bool dynamicZoom = true;
    public Transform[] nitrousSpawns;
    public GameObject nitrousObject;
    public AudioClip nitrousPickupSound;
    public Transform[] pickupSpawnPoints;
    public GameObject[] pickupObjects;
    public AudioClip[] pickupSounds;
    public int cashPickupsCollected;
    /// <summary>
    /// Multiplied by the reported marker total in the first guard of SetCarRaceProgress.
    /// </summary>
    [System.NonSerialized]
    public static int maxNoOfMarkers = 13;
    public AudioClip lapCompleteSound;
    public AudioClip finalLapSound;
    public AudioClip newBestLapSound;
    public AudioClip raceCompletedSound;
    public AudioClip raceWonSound;
    private StartSoundHandler soundCheck;
    /// <summary>
    /// Stays 0 until the countdown reaches its second shot and sets it to 1. Update's tap-to-pause
    /// test requires 1, so touches during the opening seconds cannot pause the game.
    /// </summary>
    private int preventPause;
    /// <summary>
    /// Cleared in Start and when a human-driven car finishes; set once the countdown makes the cars
    /// ready.
    /// </summary>
    [System.NonSerialized]
    public static bool pauseReady = false;
    public GameObject startCam0;
    public GameObject startCam1;
    public GameObject startCam2;
    public GameObject[] reverseCams;
    public GameObject endCam0;
    /// <summary>
    /// Rotation of mainCam captured in Init before any intro shot moves it. It is restored when the
    /// intro ends, so the follow offsets, which were computed from this same rotation, line up
    /// again.
    /// </summary>
    private Quaternion camRotReset;
    /// <summary>
    /// Intro shot phase read by Update while ready is false: 1 dollies the camera backward, 2 moves
    /// it forward and right, and 0 or 3 leave it still.
    /// </summary>
    private int camState;
    [System.NonSerialized]
    public static bool canPause = true;
    private bool soundOn = true;
    private float screenAspect;
    private bool isQuickRace = false;
    public float[] AIRubberbandingTargets;
    public GameObject InGameUIPrefab;
    private GameObject UI_InGame;
    [System.NonSerialized]
    public static GameUIHandler Script__GameUIHandler;
    private int numberOfAICars;
    private int playerStartPosition;
    private int localPlayerCarID;
    private int totalLaps = 5;
    private bool raceFinished;
    public Transform carDir;
    public int raceWinner;
    public GameObject localCarObj;
    public CarBaseLogic localCarBaseLogic;
    public int localPlayer2CarID;
    public GameObject localPlayer2CarObj;
    public CarBaseLogic localPlayer2CarBaseLogic;
    public int MPPauseState;
    public int MPPausedByPlayerID;
    public string MPPausedByName = string.Empty;
    public float resolutionMultiplier = 1f;
    /// <summary>
    /// Seconds since raceStartTime, refreshed in FixedUpdate while ready is true. It is passed to
    /// end-of-race events and stored as each car's race time.
    /// </summary>
    float raceTime;
    float raceStartTime;
    /// <summary>
    /// Indexed by car number, not by rank. It holds the time each car's current lap began, so
    /// SetCarRaceProgress can measure lap times.
    /// </summary>
    float[] carLapStartTime;
    public bool postRaceCountdownFinished;
    public bool postRaceCountdown2Finished;
    /// <summary>
    /// Indexed by rank (0 = leader) after each sort. Each entry carries its car number, and its
    /// index field holds its own rank.
    /// </summary>
    public CarLapInfo[] carRaceData;
    /// <summary>
    /// Reverse lookup from car number to 0-based rank. It is rebuilt after every sort of
    /// carRaceData, so the two arrays must always change together.
    /// </summary>
    public int[] currentCarToRank;
    GameObject UI_InGame_P2;
    [System.NonSerialized]
    public static GameUIHandler Script__GameUIHandler_P2;
    [System.NonSerialized]
    public static float directionOfCamera;
    public Transform secondCam;
    private Camera secondCamera;
    private Vector3 secondCamOffset;
    private Transform secondCamTarget;
    private float secondCamTargetFOV;
    private CarBaseLogic secondCarBaseLogic;
    private float bestLapTime;
    private float currentLapTime;

    // ========================================================================
    // Methods
    // ========================================================================

    public virtual void Awake()
    {
        // Only a screen exactly 960 pixels wide doubles the multiplier; every other width keeps 1.
        resolutionMultiplier = 1f;
        if (Screen.width == 960) // Retina
        {
            resolutionMultiplier = 2;
        }
    }

    public virtual System.Collections.IEnumerator Start()
    {
        // Static flags keep their values across scene loads, so they are reset here before Init
        // runs.
        pauseReady = false;
        soundState = true;
        // Audio stays silent for the first 0.8 s and is restored by StartAudio through Invoke,
        // which finds the method by its string name, so renaming StartAudio breaks this.
        AudioListener.volume = 0;
        Invoke("StartAudio", 0.8f);
        DTV.SetPointerAsMouse(-1);
        // StartCoroutine runs Init up to its first yield before returning, so the UI and the
        // spawned cars exist before the start sound is created one frame later.
        StartCoroutine(Init());
        yield return null;
        Transform startSound = (Transform)UnityEngine.Object.Instantiate(Resources.Load("startSound", typeof(Transform)));
        startSound.transform.parent = Camera.main.transform;
        // This lookup depends on the instance keeping its default (Clone) suffix under an object
        // named Main Camera. soundCheck is used later by the countdown and by tap-to-pause.
        soundCheck = GameObject.Find("Main Camera/startSound(Clone)").GetComponent(typeof(StartSoundHandler)) as StartSoundHandler;
        ((AudioSource)GameObject.Find("Main Camera/startSound(Clone)").GetComponent(typeof(AudioSource))).volume = GameManager.user_settings_SoundVolume;
    }

    public virtual void StartAudio()
    {
        AudioListener.volume = 1;
    }

    public virtual void OnDestroy()
    {
        Debug.Log("BaseGameLogic:OnDestroy");
    }

    public virtual System.Collections.IEnumerator Init()
    {
        Debug.Log("BaseGameLogic:Init");
        // When game_Mode is still none, a quick race is initialised with fixed arguments before
        // the lap count is read.
        if (GameManager.game_Mode == gameMode.none) GameManager.initGame(gameMode.quickRace, 0, 5, 1, 6, false);

        totalLaps = GameManager.race_NumLaps;
        // The HUD prefab is placed off to the side at x = -100; player two's copy goes to x =
        // -200.
        UI_InGame = (GameObject)UnityEngine.Object.Instantiate(this.InGameUIPrefab, new Vector3(-100, 0, 0), Quaternion.identity);
        Script__GameUIHandler = UI_InGame.GetComponent<GameUIHandler>();
        Script__GameUIHandler.SetThisHudToPlayerID(0);
        if (GameManager.twoPlayerMode)
        {
            UI_InGame_P2 = (GameObject)UnityEngine.Object.Instantiate(this.InGameUIPrefab, new Vector3(-200, 0, 0), Quaternion.identity);
            UI_InGame_P2.name = "UI_InGame_P2"; // to offset instantiated (clone) from UI_InGame name to make checks work to differentiate between UI_InGame_P1 and _P2
            Script__GameUIHandler_P2 = UI_InGame_P2.GetComponent<GameUIHandler>();
            Script__GameUIHandler_P2.SetThisHudToPlayerID(1);
        }

        Script__GameUIHandler.initialiseUI();
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.initialiseUI();
        Script__GameUIHandler.initialiseLapCounter(totalLaps);
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.initialiseLapCounter(totalLaps);

        int currCarNum = 0;
        // Best lap times start at float.MaxValue, which SetCarRaceProgress treats as "no lap
        // recorded yet".
        while (currCarNum < Consts.MAX_NUM_CARS) { GameManager.race_PlayerBestLapTime[currCarNum] = float.MaxValue; GameManager.race_PlayerInFinishedPosition[(currCarNum++)] = -1; }
        raceFinished = false;
        carRaceData = new CarLapInfo[Consts.MAX_NUM_CARS];
        currentCarToRank = new int[Consts.MAX_NUM_CARS];
        currCarNum = 0;
        // Every slot starts with markersPassed set to -1 and an identity mapping between rank and
        // car number. Slots for cars that are never spawned keep these defaults.
        while (currCarNum < Consts.MAX_NUM_CARS) { carRaceData[currCarNum] = new CarLapInfo(); carRaceData[currCarNum].markersPassed = -1; carRaceData[currCarNum].carNo = currCarNum; carRaceData[currCarNum].index = currCarNum; currentCarToRank[currCarNum] = currCarNum; currCarNum++; }
        carLapStartTime = new float[Consts.MAX_NUM_CARS];
        raceWinner = -1;

        print("Application.loadedLevelName = " + Application.loadedLevelName);
        print("GameManager.race_Track = " + GameManager.race_Track);

        // MINIMAP - calculate marker number
        int mapnum = (Mathf.Abs(GameManager.race_Track) - 1) / 2 + 1;
        // Tracks map two to a minimap, ignoring sign. Tracks 5 and 6 both give 3, since (4/2)+1 =
        // 3 and (5/2)+1 = 3, and track -5 gives the same result as 5. Results of 16 or more skip
        // ahead by two.
        if (mapnum >= 16) mapnum = mapnum + 2;
        Script__GameUIHandler.initialiseMiniMap(mapnum);
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.initialiseMiniMap(mapnum);
        // END MINIMAP
        mainCamera = mainCam.camera;
        camRotReset = mainCam.rotation;

        dynamicZoom = true;
        postRaceCountdownFinished = false;
        postRaceCountdown2Finished = false;

        // These assignments override the Inspector values for every race, so changing them in the
        // scene has no effect on zoom or height.
        maxZoomSpeed = 8.5f;
        mainCamYOffset = 18f;
        mainCamFOV = 55;
        mainCamMaxFOV = 55f;
        mainCamMinFOV = 30f;

        float cameraDistance = 20;
        // The follow offset is derived from the camera's scene rotation: 20 units backward along
        // its forward vector. A camera looking straight down, for example, gives an offset of (0,
        // 20, 0).
        Vector3 cameraPos = new Vector3(0, 0, 0) + -mainCam.forward * cameraDistance;
        mainCamXOffset = cameraPos.x;
        mainCamYOffset = cameraPos.y;
        mainCamZOffset = cameraPos.z;

        soundOn = (PlayerPrefs.GetInt("soundOn") > 0);

        Physics.gravity = new Vector3(0, -12.5f, 0);
        useGUILayout = false;
        GameObject spawnerObject = GameObject.Find("Spawner");
        Spawner spawner = spawnerObject.GetComponent<Spawner>();
        // Cars must exist before the tag search below, and spawnCars is called synchronously here
        // to ensure that.
        spawner.spawnCars();
        StartCoroutine(spawnPickup());
        cashPickupsCollected = 0;
        if (GameManager.game_Mode == gameMode.multiplayer)
        {
            GlobalEventController.OnLocalPlayerLoaded();
            while (!GlobalEventController.isEveryoneLoaded)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        int i = 0;
        GameObject[] allCars = GameObject.FindGameObjectsWithTag("Car");
        while (i < allCars.Length)
        {
            CarBaseLogic thisCar_CarLogic = allCars[i].GetComponent<CarBaseLogic>();
            thisCar_CarLogic.initialiseCarData();
            // In two-player mode every car is linked to both minimaps but highlighted only on its
            // own player's map; car 0 becomes the main camera target and car 1 becomes player two.
            // In single player, the car flagged isLocalPlayer becomes the camera target.
            if (GameManager.twoPlayerMode && thisCar_CarLogic.carNum == 0)
            {
                Script__GameUIHandler.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, true);
                cameraTarget = allCars[i].transform;
                localPlayerCarID = thisCar_CarLogic.carNum;
                localCarObj = allCars[i];
                localCarBaseLogic = thisCar_CarLogic;
                Script__GameUIHandler_P2.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, false);
            }
            else if (GameManager.twoPlayerMode && thisCar_CarLogic.carNum == 1)
            {
                Script__GameUIHandler_P2.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, true);
                localPlayer2CarID = thisCar_CarLogic.carNum;
                localPlayer2CarObj = allCars[i];
                localPlayer2CarBaseLogic = thisCar_CarLogic;
                Script__GameUIHandler.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, false);
            }
            else if (GameManager.twoPlayerMode)
            {
                Script__GameUIHandler.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, false);
                Script__GameUIHandler_P2.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, false);
            }
            else if (thisCar_CarLogic.isLocalPlayer)
            {
                Script__GameUIHandler.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, true);
                cameraTarget = allCars[i].transform;
                localPlayerCarID = thisCar_CarLogic.carNum;
                localCarObj = allCars[i];
                localCarBaseLogic = thisCar_CarLogic;
            }
            else Script__GameUIHandler.linkCarToMiniMap(thisCar_CarLogic.carNum, allCars[i].transform, false);
            // race_Position is 1-based, so a car starting in grid position 3 gets rank 2 and is
            // written into carRaceData[2].
            currentCarToRank[thisCar_CarLogic.carNum] = thisCar_CarLogic.race_Position - 1;
            carRaceData[thisCar_CarLogic.race_Position - 1].carNo = thisCar_CarLogic.carNum;
            GameManager.race_PlayerInFinishedPosition[thisCar_CarLogic.carNum] = -1;
            i++;
        }
        // The HUD receives the 0-based rank. Player two's HUD always reads car 1.
        Script__GameUIHandler.updateRacePosition(currentCarToRank[localPlayerCarID]);
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.updateRacePosition(currentCarToRank[1]);

        canPause = true;
        if (GameManager.game_Mode == gameMode.multiplayer)
        {
            // After a fixed 4 s pause, a second handshake waits until everyone reports ready to
            // start.
            yield return new WaitForSeconds(4f);
            GlobalEventController.OnLocalPlayerReadyToStart();
            while (!GlobalEventController.isEveryoneReadyToStart)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
            if (P31Prefs.GetInt("hasSeenControlsTutorial", 0) == 0)
        {
            DTV.SetPointerAsMouse(0);
            yield return new WaitForSeconds(1);
            GlobalEventController.PauseGameInTutorialMode();
            UnityEngine.Object.Instantiate(Resources.Load("tutorial_controls", typeof(Transform)));
            P31Prefs.SetInt("hasSeenControlsTutorial", 1);
        }

        // Split-screen cameras are created before the countdown starts, so the countdown's
        // SyncSecondCamera calls have a camera to copy to.
        if (GameManager.twoPlayerMode) InitTwoPlayerCameraMode();
        StartCoroutine(beginRaceCountDown());
    }

    public virtual void Update()
    {
        //use lerp and deltatime to normalised camerapan (due to framerate variation)
        if (ready)
        {
            // Exponential smoothing toward the offset; scaling by Time.deltaTime keeps the pan
            // speed similar at different frame rates.
            mainCam.position = Vector3.Lerp(mainCam.position, mainCamOffset, Time.deltaTime * mainCamDamp);
            if (secondCam) secondCam.position = Vector3.Lerp(secondCam.position, secondCamOffset, Time.deltaTime * mainCamDamp);
        }
        else
        {
            if (camState == 1)
            {
                // Intro shot movement along the camera's local axes at 2 units per second,
                // independent of frame rate.
                mainCam.Translate(-Vector3.forward * (Time.deltaTime * 2));
                if (secondCam) secondCam.Translate(-Vector3.forward * (Time.deltaTime * 2));
            }
            if (camState == 2)
            {
                mainCam.Translate(Vector3.forward * (Time.deltaTime * 2));
                mainCam.Translate(Vector3.right * (Time.deltaTime * 2));
                if (secondCam)
                {
                    secondCam.Translate(Vector3.forward * (Time.deltaTime * 2));
                    secondCam.Translate(Vector3.right * (Time.deltaTime * 2));
                }
            }
        }

        // UpdateCamera runs every frame, even during the intro, so mainCamOffset is already
        // current when the countdown snaps to it.
        UpdateCamera();

        // The pause zone's width scales with screen height: at 640 pixels tall the half-width is
        // 120, so a tap must fall within 120 pixels of the horizontal centre.
        float pauseZoneHalfWidth = 60f * (Screen.height / 320f);
        Touch touch;
        float position_x;
        float position_y;
        int touchIndex = 0;
        Touch[] touches = Input.touches;
        for (int touchCount = touches.Length; touchIndex < touchCount; touchIndex++)
        {
            touch = touches[touchIndex];
            position_x = touch.position.x;
            position_y = touch.position.y;
            // A pause also requires the game to be unpaused, preventPause to be 1, canPause to be
            // set, a touch that has just begun, and a tap in the top quarter of the screen; all
            // the bounds are strict.
            if ((!GlobalEventController.isGamePaused && preventPause == 1 && (touch.phase == TouchPhase.Began && canPause && !(position_y <= Screen.height * 0.75f))) && !(position_x <= Screen.width * 0.5f - pauseZoneHalfWidth) && !(position_x >= Screen.width * 0.5f + pauseZoneHalfWidth))
            {
                GlobalEventController.PauseGame(true);
                if (soundState) soundCheck.pauseAudio();
            }
        }
    }

    public virtual System.Collections.IEnumerator QuitToMain()
    {
        // PauseGame is called with false, and any MultiplayerMenu object is removed before the
        // loading screen is shown for one second.
        GlobalEventController.PauseGame(false);
        GameObject objMultiplayerManu = GameObject.Find("MultiplayerMenu");
        if (objMultiplayerManu)
        {
            Destroy(objMultiplayerManu);
        }
        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
        yield return new WaitForSeconds(1);
        Application.LoadLevel("Track_Empty");
    }

    public virtual void FixedUpdate()
    {
        // raceTime only advances after the countdown sets ready.
        if (ready) raceTime = Time.time - raceStartTime;
    }

    public virtual System.Collections.IEnumerator startMPRaceCountdown(double offset)
    {
        // The offset shortens the 3 s wait; for example, 0.5 starts the countdown after 2.5 s.
        yield return new WaitForSeconds((float)(3f - offset));
        StartCoroutine(beginRaceCountDown());
    }

    public virtual void SyncSecondCamera()
    {
        // Only exists in two-player mode; it copies the main camera's pose and field of view so
        // both halves show the same intro shots.
        if (!secondCam) return;

        secondCam.position = mainCam.position;
        secondCam.rotation = mainCam.rotation;
        secondCamera.fieldOfView = mainCam.camera.fieldOfView;
    }

    public virtual System.Collections.IEnumerator beginRaceCountDown()
    {
        DTV.Leon.homeButtonDisabled = true;
        bool isReverse = GameManager.race_Reverse;
        GameObject tempCam = null;
        // Reverse races take the three intro shots from reverseCams[0] to reverseCams[2], so that
        // array needs at least three entries whenever race_Reverse is set.
        if (isReverse) tempCam = reverseCams[0];
        else tempCam = startCam0;
        mainCam.position = tempCam.transform.position;
        mainCam.rotation = tempCam.transform.rotation;
        mainCam.camera.fieldOfView = tempCam.camera.fieldOfView;

        SyncSecondCamera();

        // Timeline from here: 2 s on the first shot, the HUD countdown starts, 1 s, the second
        // shot, 0.9 s, the third shot, 0.9 s, the follow view, 1 s until ready, then 0.5 s more
        // until the timers start, 6.3 s in all.
        yield return new WaitForSeconds(2f);
        Script__GameUIHandler.StartCoroutine(Script__GameUIHandler.startRaceCountdown());
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.StartCoroutine(Script__GameUIHandler_P2.startRaceCountdown());
        yield return new WaitForSeconds(1f);
        if (isReverse) tempCam = reverseCams[1];
        else tempCam = startCam1;
        preventPause = 1;
        soundCheck.SoundTrigger();
        mainCam.position = tempCam.transform.position;
        mainCam.rotation = tempCam.transform.rotation;
        mainCam.camera.fieldOfView = tempCam.camera.fieldOfView;
        camState = 1;

        SyncSecondCamera();

        yield return new WaitForSeconds(0.9f);
        if (isReverse) tempCam = reverseCams[2];
        else tempCam = startCam2;
        mainCam.position = tempCam.transform.position;
        mainCam.rotation = tempCam.transform.rotation;
        mainCam.camera.fieldOfView = tempCam.camera.fieldOfView;
        camState = 2;

        SyncSecondCamera();

        yield return new WaitForSeconds(0.9f);
        // Lerp with t = 1 returns mainCamOffset itself, so the camera snaps straight to the follow
        // position.
        mainCam.position = Vector3.Lerp(mainCam.position, mainCamOffset, 1f);
        // Starting at the minimum field of view lets the dynamic zoom widen the view as the car
        // picks up speed.
        Camera.main.fieldOfView = mainCamMinFOV;
        mainCam.rotation = camRotReset;
        camState = 3;

        SyncSecondCamera();

        yield return new WaitForSeconds(1);
        // Setting ready switches Update to follow smoothing, enables dynamic zoom and starts
        // raceTime updates.
        ready = true;
        DTV.Calibrate(1);
        pauseReady = true;
        int carIndex = 0;
        GameObject[] allCars = GameObject.FindGameObjectsWithTag("Car");
        for (int carCount = allCars.Length; carIndex < carCount; carIndex++)
        {
            // setReady is delivered by SendMessage to every component on each tagged car.
            allCars[carIndex].GetComponent<CarBaseLogic>().SendMessage("setReady");
        }
        // The camera's forward vector is flattened onto the ground and compared with +Z. Facing +X
        // gives 90 - 90 = 0, and facing +Z gives 90. Vector3.Angle is unsigned, so left and right
        // of +Z give the same result.
        directionOfCamera = 90 - Vector3.Angle(Vector3.Scale(mainCam.forward, new Vector3(1, 0, 1)), new Vector3(0f, 0f, 1f));
        yield return new WaitForSeconds(0.5f);
        Script__GameUIHandler.resetTimers();
        Script__GameUIHandler.startTimers();
        if (Script__GameUIHandler_P2)
        {
            Script__GameUIHandler_P2.resetTimers();
            Script__GameUIHandler_P2.startTimers();
        }
        // Race time and each car's first lap are both measured from this moment.
        raceStartTime = Time.time;
        for (int carNum = 0; carNum < Consts.MAX_NUM_CARS; carNum++)
            carLapStartTime[carNum] = raceStartTime;
    }

    public virtual void UpdateCamera()
    {
        // Multiplying by 1f forces float division; for example, 1136 by 640 gives about 1.78.
        screenAspect = 1f * Screen.width / Screen.height;
        if (!cameraTarget)
        {
            return;
        }
        // After the post-race countdown in single player, the camera locks to endCam0. Screens
        // narrower than 1.7, such as 4:3 (1.33), use endCam0's field of view, while wider ones
        // such as 16:9 (1.78) use 35.
        if (postRaceCountdownFinished && !GameManager.twoPlayerMode)
        {
            mainCam.position = endCam0.transform.position;
            mainCam.rotation = endCam0.transform.rotation;
            if (screenAspect < 1.7f)
                mainCam.camera.fieldOfView = endCam0.camera.fieldOfView;
            else
                mainCam.camera.fieldOfView = 35;
            mainCam.camera.farClipPlane = 150f;
            return;
        }
        // The camera leads toward the car's right side by half its speed, capped at speed 15, so
        // the lead never exceeds 7.5 units.
        float cameraLead = Mathf.Min(localCarBaseLogic.carCurrentSpeed, 15) * 0.5f;
        mainCamOffset = cameraTarget.position + cameraTarget.right * cameraLead;
        // Height ignores the lead and takes the car's own y before mainCamYOffset is added.
        mainCamOffset.y = cameraTarget.position.y;
        mainCamOffset.x = mainCamOffset.x + mainCamXOffset;
        mainCamOffset.y = mainCamOffset.y + mainCamYOffset;
        mainCamOffset.z = mainCamOffset.z + mainCamZOffset;
        // dynamic camera zoom code
        if (ready && Time.frameCount % 30 == 0)
        {
            // With the values set in Init (30 to 55), a speed of 10 gives 10 × 0.05 × 25 + 30 =
            // 42.5. Any speed of 20 or more reaches 55 and is capped there.
            mainCamTargetFOV = ((cameraTarget.rigidbody.velocity.magnitude * 0.05f) * (mainCamMaxFOV - mainCamMinFOV)) + mainCamMinFOV;
            if (mainCamTargetFOV > mainCamMaxFOV)
            {
                mainCamTargetFOV = mainCamMaxFOV;
            }
        }
        if (ready && dynamicZoom)
        {
            // The field of view moves part of the way toward the target each frame, so a new
            // target set every 30 frames is reached gradually rather than at once.
            mainCamera.fieldOfView = Mathf.SmoothStep(mainCamera.fieldOfView, mainCamTargetFOV, Time.smoothDeltaTime * maxZoomSpeed);
        }
        // second player camera
        if (secondCam)
        {
            // Player two's view uses the main camera's offsets and zoom limits but its own target
            // and zoom state.
            cameraLead = Mathf.Min(localPlayer2CarBaseLogic.carCurrentSpeed, 15) * 0.5f;
            secondCamOffset = secondCamTarget.position + secondCamTarget.right * cameraLead;
            secondCamOffset.y = secondCamTarget.position.y;
            secondCamOffset.x = secondCamOffset.x + mainCamXOffset;
            secondCamOffset.y = secondCamOffset.y + mainCamYOffset;
            secondCamOffset.z = secondCamOffset.z + mainCamZOffset;
            // dynamic camera zoom code
            if (ready && Time.frameCount % 30 == 0)
            {
                secondCamTargetFOV = ((secondCamTarget.rigidbody.velocity.magnitude * 0.05f) * (mainCamMaxFOV - mainCamMinFOV)) + mainCamMinFOV;
                if (secondCamTargetFOV > mainCamMaxFOV)
                {
                    secondCamTargetFOV = mainCamMaxFOV;
                }
            }
            if (ready && dynamicZoom)
            {
                secondCamera.fieldOfView = Mathf.SmoothStep(secondCamera.fieldOfView, secondCamTargetFOV, Time.smoothDeltaTime * maxZoomSpeed);
            }
        }
    }

    public virtual void InitTwoPlayerCameraMode()
    {
        // The main camera takes the left half of the screen and the new camera takes the right
        // half.
        mainCam.camera.rect = new Rect(0f, 0f, .5f, 1f);

        GameObject secondCamObject = new GameObject("SecondPlayerCamera");
        secondCamObject.AddComponent(typeof(Camera));
        secondCamObject.AddComponent(typeof(GUILayer));
        // CopyFrom takes over Camera.main's settings, and then the viewport is moved to the right
        // half.
        secondCamObject.camera.CopyFrom(Camera.main);
        secondCamObject.camera.rect = new Rect(.5f, 0f, .5f, 1f);
        secondCam = secondCamObject.transform;
        secondCamera = secondCam.camera;

        // The target is the root object Car1; if it is absent, the dummy under Car0 is used
        // instead.
        if (GameObject.Find("/Car1")) secondCamTarget = GameObject.Find("/Car1").transform;
        else secondCamTarget = GameObject.Find("/Car0/PlayerCarDummy").transform;

        localPlayer2CarBaseLogic = secondCamTarget.gameObject.GetComponent<CarBaseLogic>();

        // Aspect is set to 2 on both cameras rather than derived from the half-width viewports.
        secondCamera.aspect = 2;
        mainCam.GetComponent<Camera>().aspect = 2;

        Stereo3d.mode = Stereo3d.Stereo3dMode.None;
        Stereo3d.enabled = true;
    }

    public virtual void initialisePickups()
    {
        // Counts PickupZone objects numbered from 1 and stops at the first gap: with PickupZone1,
        // 2 and 4 present, the count is 2.
        int counter = 0;
        while (true)
        {
            if (GameObject.Find("PickupZone" + (counter + 1)))
            {
                counter++;
            }
            else
            {
                break;
            }
        }
        if (counter > 0)
        {
            pickupSpawnPoints = new Transform[counter];
            counter = 0;
            while (counter < pickupSpawnPoints.Length)
            {
                pickupSpawnPoints[counter] = GameObject.Find("PickupZone" + (counter + 1)).transform;
                counter++;
            }
        }
        else
        {
            // Without PickupZone objects, the Inspector's nitrousSpawns list supplies the spawn
            // points.
            pickupSpawnPoints = new Transform[nitrousSpawns.Length];
            counter = 0;
            while (counter < nitrousSpawns.Length)
            {
                pickupSpawnPoints[counter] = nitrousSpawns[counter];
                counter++;
            }
        }
        // At least one spawn point is required here. The first point's parent is deactivated,
        // while the transforms are still used later as spawn positions.
        pickupSpawnPoints[0].parent.gameObject.SetActiveRecursively(false);
        if (GameManager.pickupPrefab.Length > 0)
        {
            pickupObjects = new GameObject[GameManager.pickupPrefab.Length];
            pickupSounds = new AudioClip[GameManager.pickupSound.Length];
            int pickupIndex = 0;
            while (pickupIndex < GameManager.pickupPrefab.Length)
            {
                // Each prefab is cloned once, parked below the track at y = -100 + 3.5 × index
                // (for example -93 for index 2), and hidden until spawnPickup moves it.
                pickupObjects[pickupIndex] = (GameObject)UnityEngine.Object.Instantiate(GameManager.pickupPrefab[pickupIndex], new Vector3(0, -100 + pickupIndex * 3.5f, 0), Quaternion.identity);
                //look up prefab soundfile by index and use it for audiosource (similar to but different than setting it on sound and Instantiate)
                pickupSounds[pickupIndex] = GameManager.pickupSound[pickupIndex];
                pickupIndex++;
            }
            // When GameManager supplies prefabs, the scene's own nitrous object is destroyed.
            UnityEngine.Object.Destroy(nitrousObject);
        }
        else
        {
            pickupObjects = new GameObject[1];
            pickupSounds = new AudioClip[1];
            pickupObjects[0] = nitrousObject;
            pickupSounds[0] = nitrousPickupSound;
            // Without prefabs, a one-entry probability list that selects index 0 makes every spawn
            // the nitrous object.
            GameManager.pickupProbabilityList = new int[1];
            GameManager.pickupProbabilityList[0] = 0;
        }
        int objectIndex = 0;
        while (objectIndex < pickupObjects.Length)
        {
            pickupObjects[objectIndex].SetActiveRecursively(false);
            objectIndex++;
        }
    }

    public virtual System.Collections.IEnumerator spawnPickup()
    {
        initialisePickups();
        int prevSpawnPoint = -1;
        while (true)
        {
            int pickupToUse;
            // After three cash pickups, only pickup 0 is spawned.
            if (cashPickupsCollected >= 3) pickupToUse = 0;
            else pickupToUse = GameManager.pickupProbabilityList[UnityEngine.Random.Range(0, GameManager.pickupProbabilityList.Length)];
            int spawnPoint = UnityEngine.Random.Range(0, pickupSpawnPoints.Length);
            // A repeated point is shifted by two; with 5 points, a repeat of 4 becomes 6 % 5 = 1.
            // With fewer than three points the shifted index equals the original.
            if (spawnPoint == prevSpawnPoint)
            { spawnPoint = (spawnPoint + 2) % pickupSpawnPoints.Length; }
            pickupObjects[pickupToUse].transform.position = pickupSpawnPoints[spawnPoint].position;
            pickupObjects[pickupToUse].SetActiveRecursively(true);
            prevSpawnPoint = spawnPoint;
            // Random.Range with integer arguments excludes the maximum, so each pickup stays
            // visible for 10 to 19 whole seconds before it is hidden and the next one is chosen.
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 20));
            pickupObjects[pickupToUse].SetActiveRecursively(false);
        }
    }

    public virtual void initialisePlayerControlUI()
    {
        Script__GameUIHandler.initialiseUI();
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.initialiseUI();
    }

    public virtual void RaceFinish(int carNo)
    {
        raceFinished = true;
        // The finished-position table is indexed here by the finisher's 0-based rank and stores
        // the car number.
        GameManager.race_PlayerInFinishedPosition[currentCarToRank[carNo]] = carNo;
        int finishRank = currentCarToRank[carNo] + 1;
        if (finishRank == 1)
        {
            raceWinner = carNo;
            // Only a first-place finish sets raceWinner and adds a win to that car's MPplayer
            // entry.
            GameManager.MPplayer[carNo].wins = GameManager.MPplayer[carNo].wins + 1;
        }

        if (carNo == localPlayerCarID)
        {
            print("*** local player completed another lap! RACE COMPLETE!!! ***");
            Script__GameUIHandler.raceFinished(finishRank);
            if (GameManager.game_Mode == gameMode.career)
            {
                // cupRaceBestPlaceThisSession keeps the lowest (best) rank reached in this
                // session.
                if (finishRank < GameManager.cupRaceBestPlaceThisSession) GameManager.cupRaceBestPlaceThisSession = finishRank;

                // A stored progress value of 0 counts as no result yet, so any finish records a
                // rank; otherwise only a better rank than the stored one does.
                if (GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]] == 0 ||
                        finishRank < GameManager.cupRaceProgress[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]]) { // win or better overall rank than before

                    if (finishRank <= GameManager.cupRaceBestPlaceThisSession) {
                        print("cupCurrentRace: " + GameManager.cupCurrentRace[GameManager.cupCurrentChampionship] + "   finishRank: " + finishRank);
                        GameManager.cupRaceProgressNewRank[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]] = finishRank; // only set flag if player improves on their previous progress rank
                    }
                }
                int raceWinnings = GameManager.cupRacePrize[GameManager.cupCurrentChampionship][GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]];
                // adjust for 2nd place and below
                if (finishRank == 2)
                {
                    // Lower places pay a share of the prize rounded to the nearest multiple of 5.
                    // A prize of 100 gives 50 for second place, (25 + 2.5) / 5 = 5.5, truncated to
                    // 5, times 5 = 25 for third, and (12.5 + 2.5) / 5 = 3, times 5 = 15 for fourth
                    // and below.
                    raceWinnings = (int)((raceWinnings * 0.5f + 2.5f) / 5);
                    raceWinnings *= 5;
                }
                else if (finishRank == 3)
                {
                    raceWinnings = (int)((raceWinnings * 0.25f + 2.5f) / 5);
                    raceWinnings *= 5;
                }
                else if (finishRank > 3)
                {
                    raceWinnings = (int)((raceWinnings * 0.125f + 2.5f) / 5);
                    raceWinnings *= 5;
                }
                print("   race winnings: " + raceWinnings);
                print("   pickup cash: " + GameManager.cupPickupCash);
                GameManager.cupRaceCash = raceWinnings;
                // The total winnings accumulate the prize plus the cash collected from pickups
                // during the race.
                GameManager.cupRaceWinnings += (raceWinnings + GameManager.cupPickupCash);
                print("   total winnings: " + GameManager.cupRaceWinnings);
            }
            UnityEngine.AudioSource.PlayClipAtPoint(raceCompletedSound, mainCam.position, GameManager.user_settings_SoundVolume);
            if (finishRank == 1) UnityEngine.AudioSource.PlayClipAtPoint(raceWonSound, mainCam.position, GameManager.user_settings_SoundVolume);
            // After finishing, the player's car is handed to an AI controller.
            localCarBaseLogic.attachControllerOfType(typeof(CarController_AI));
            mainCam.SendMessage("playWinMusic", SendMessageOptions.DontRequireReceiver);
            GameManager.race_PlayerRaceTime[carNo] = bestLapTime;
            GlobalEventController.SendEndOfRaceEvent(carNo, raceTime, GameManager.race_PlayerBestLapTime[carNo]);
            GameManager.race_PlayerRaceTime[carNo] = raceTime;
        }
        if (carNo == 1 && GameManager.twoPlayerMode)
        {
            print("*** local player 2 completed another lap! RACE COMPLETE!!! ***");
            Script__GameUIHandler_P2.raceFinished(finishRank);
            UnityEngine.AudioSource.PlayClipAtPoint(raceCompletedSound, mainCam.position, GameManager.user_settings_SoundVolume);
            if (finishRank == 1) UnityEngine.AudioSource.PlayClipAtPoint(raceWonSound, mainCam.position, GameManager.user_settings_SoundVolume);
            localPlayer2CarBaseLogic.attachControllerOfType(typeof(CarController_AI));
            mainCam.SendMessage("playWinMusic", SendMessageOptions.DontRequireReceiver);
            GameManager.race_PlayerRaceTime[carNo] = bestLapTime;
            GlobalEventController.SendEndOfRaceEvent(carNo, raceTime, GameManager.race_PlayerBestLapTime[carNo]);
        }
        GameManager.race_PlayerRaceTime[carNo] = raceTime;
        // pauseReady is cleared only when a human-driven car finishes: car 0 in single player, or
        // car 0 or car 1 in two-player mode.
        if ((carNo == 0 && !GameManager.twoPlayerMode)
                || ((carNo == 0 || carNo == 1) && GameManager.twoPlayerMode))
            pauseReady = false;
    }

    public virtual void SetCarRaceProgress(int carNo, int totalMarks)
    {
        int ourIndex = currentCarToRank[carNo];
        // Updates stop once the stored marker count reaches totalMarks × maxNoOfMarkers or the car
        // has finished all its laps.
        if (carRaceData[ourIndex].markersPassed >= totalMarks * maxNoOfMarkers)
        {
            return;
        }
        if (carRaceData[ourIndex].NumLapsCompleted() == totalLaps)
        {
            return;
        }
        int numLapsCompletedNow = carRaceData[ourIndex].NumLapsCompleted();
        carRaceData[ourIndex].markersPassed = totalMarks;
        // Array.Sort reorders the entries by CarLapInfo's own comparison. The loop below then
        // rewrites both the car-to-rank map and each entry's index field.
        System.Array.Sort(carRaceData);
        int rank = 0;
        while (rank < Consts.MAX_NUM_CARS)
        {
            currentCarToRank[carRaceData[rank].carNo] = rank;
            carRaceData[rank].index = rank;
            rank++;
        }
        updateRaceUI_RacePosition();
        // The car's rank may have changed during the sort, so its entry is looked up again before
        // the lap count is compared.
        ourIndex = currentCarToRank[carNo];
        int numCompLapsNow = carRaceData[ourIndex].NumLapsCompleted();
        if (numCompLapsNow > numLapsCompletedNow)
        {
            // Lap time is the time since this car's previous lap ended, or since the race started
            // for its first lap.
            float newLapBestTime = Time.time - carLapStartTime[carNo];

            //if player didn't finish fastest lap yet or if lap is faster than the previous fastest lap
            if ((GameManager.race_PlayerBestLapTime[carNo] >= float.MaxValue)
                || (newLapBestTime < GameManager.race_PlayerBestLapTime[carNo]))
            {
                GameManager.race_PlayerBestLapTime[carNo] = newLapBestTime;
            }
            carLapStartTime[carNo] = Time.time;

            // Laps before the last one play a sound; reaching totalLaps - 1 completed laps (for
            // example 4 of 5) plays the final-lap sound.
            if (numCompLapsNow < totalLaps)
            {
                if (carNo == localPlayerCarID)
                {
                    LocalPlayerLapComplete(numCompLapsNow);
                    if (numCompLapsNow == totalLaps - 1)
                        UnityEngine.AudioSource.PlayClipAtPoint(finalLapSound, mainCam.position, GameManager.user_settings_SoundVolume);
                    else
                        UnityEngine.AudioSource.PlayClipAtPoint(lapCompleteSound, mainCam.position, GameManager.user_settings_SoundVolume);
                }
                if (carNo == 1 && GameManager.twoPlayerMode)
                {
                    SplitPlayerLapComplete(numCompLapsNow);
                    if (numCompLapsNow == totalLaps - 1)
                        UnityEngine.AudioSource.PlayClipAtPoint(finalLapSound, mainCam.position, GameManager.user_settings_SoundVolume);
                    else
                        UnityEngine.AudioSource.PlayClipAtPoint(lapCompleteSound, mainCam.position, GameManager.user_settings_SoundVolume);
                }
            }
            else if (numCompLapsNow == totalLaps)
            {
                // Completing the final lap ends the race for this car.
                RaceFinish(carNo);
            }
        }
    }

    public virtual void LocalPlayerLapComplete(int numLapsCompleted)
    {
        // The HUD receives the completed count plus one, for example 2 after the first lap; when
        // lapComplete returns true, the new-best-lap sound plays.
        if (Script__GameUIHandler.lapComplete(numLapsCompleted + 1))
        {
            UnityEngine.AudioSource.PlayClipAtPoint(newBestLapSound, mainCam.position, GameManager.user_settings_SoundVolume);
        }
    }

    public virtual void SplitPlayerLapComplete(int numLapsCompleted)
    {
        // Checks that player two's HUD exists before calling it, and plays the same new-best-lap
        // sound.
        if (Script__GameUIHandler_P2 && Script__GameUIHandler_P2.lapComplete(numLapsCompleted + 1))
        {
            UnityEngine.AudioSource.PlayClipAtPoint(newBestLapSound, mainCam.position, GameManager.user_settings_SoundVolume);
        }
    }

    public virtual void updateRaceUI_RacePosition()
    {
        // Position updates are skipped while the game is paused and resume on the next progress
        // report.
        if (GlobalEventController.isGamePaused) return;

        Script__GameUIHandler.updateRacePosition(currentCarToRank[localPlayerCarID]);
        if (Script__GameUIHandler_P2) Script__GameUIHandler_P2.updateRacePosition(currentCarToRank[1]);
    }

    public virtual void Main()
    {
    }

}
