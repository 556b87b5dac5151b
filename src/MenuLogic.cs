/*
 * Runs the main menu: the options screen, career car selection with its elevator, quick-race car
 * and track selection, the multiplayer lobby, the garage and cup selection. Awake reads each car's
 * saved unlock flag from CryptoManager into cachedCarUnlocks, and Start hands the rest of start-up
 * to a StartGenerator coroutine. Every frame, Update reads the scroll wheel, the arrow keys and
 * the second player's axes, and droidTrack decides which selector they move. The pip builders
 * create one indicator button per car or track, spread evenly between a template and a top
 * position. The sync methods then set each pip's state from currentQuickCar or currentQuickMap and
 * the unlock data, so the builders have to run before any sync.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class MenuLogic : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to true. Because it is static it belongs to the class, not to one menu
    /// instance, and it keeps its value across scene loads until something resets it.
    /// </summary>
    [System.NonSerialized]
    public static bool isBusy;

    /// <summary>
    /// The divN string fields are read by none of these methods; their values only label groups of
    /// fields in the inspector.
    /// </summary>
    public string div0 = "---- LINKING ----";
    public GUIText versionDisplay;

    public GameObject mainCamera;
    public GameObject animated3DButtons;

    public string div111 = "----- Button sounds ----";
    public AudioClip[] soundUpgrades;
    public AudioClip soundStartRace;
    public AudioClip soundPaint;
    public AudioClip soundMoney;
    public AudioClip soundSponsorship;
    public AudioClip soundFirstPlace;
    public AudioClip soundElevator;
    public AudioClip soundPurchasedCar;
    public AudioClip soundBrokenGlass;
    public AudioClip soundNotEnoughMoney;
    public AudioClip soundFruitNinjaUnlock;

    public string div3 = "---- OPTIONS ----";
    public UIBistateInteractivePanel panelOptions;
    public Transform optionsSelectionObject;
    public UIBistateInteractivePanel optionsAudioPanel;
    public UIBistateInteractivePanel optionsControlsPanel;
    public UISlider optionsSoundSlider;
    public UISlider optionsMusicSlider;
    public UIBistateInteractivePanel[] optionsControlModePanelsLeft;
    public UIBistateInteractivePanel[] optionsControlModePanelsRight;
    public UIStateToggleBtn optionsButtonFlipControls;
    public UIStateToggleBtn optionsButtonAutoAccel;
    public UIButton[] optionsAccelerators;
    public GameObject creditContainer;
    public UIStateToggleBtn optionsShakeToggle;
    public UIStateToggleBtn optionsAudioToggle;
    public GameObject multiplayerEnabled;

    public string div4 = "---- CAREER CAR SELECT ----";
    public UIBistateInteractivePanel carPerformancePanel;
    public UIButton carStatBaseLevelDisplay_Tyres;
    public UIButton carStatBaseLevelDisplay_Nitro;
    public UIButton carStatBaseLevelDisplay_Accel;
    public UIButton carStatBaseLevelDisplay_Speed;
    public UIButton[] carStatUpgradePip;
    public GameObject carNameLabelHolder;
    public UIBistateInteractivePanel carSelectPanel;
    public Transform[] elevator;
    Transform[] dynamicElevator;
    Vector3[] elevatorFloorReset;
    public Transform elevatorDummy;
    public float elevatorSpeed;
    public int currentCar;
    public Transform[] loadedCars;
    float spawnOffset;
    bool doubleMove;
    /// <summary>
    /// Seventeen scene names, in day and night pairs, except QuickRace_Lev8, which has only one
    /// entry.
    /// </summary>
    string[] careerCupMaps = new string[]{
    "QuickRace_Lev1", "QuickRace_Lev1-Night",
    "QuickRace_Lev2", "QuickRace_Lev2-Night",
    "QuickRace_Lev3", "QuickRace_Lev3-Night",
    "QuickRace_Lev4", "QuickRace_Lev4-Night",
    "QuickRace_Lev5", "QuickRace_Lev5-Night",
    "QuickRace_Lev8",
    "QuickRace_Lev9", "QuickRace_Lev9-Night",
    "QuickRace_Lev10", "QuickRace_Lev10-Night",
    "QuickRace_Lev11", "QuickRace_Lev11-Night"};
    int[] currentStatUpgradeLevel = new int[4]; //<< These will hold the locally used version of the Global variable.
    int[] tempStatUpgradeLevel = new int[4]; //<< holds the storage var for back out of changes.
    int cashSpentOnUpgradesThisSession;
    public SpriteText carSelectCash;
    public GameObject careerTextContainer;
    public GameObject cashTextContainer;
    /// <summary>
    /// buildSelectPips fills this with one toggle per entry of carResourceName.
    /// </summary>
    UIStateToggleBtn[] carPips;
    public GameObject carSelectPipTemplate;
    public Transform carSelectPipTop;
    public UIBistateInteractivePanel purchaseConfirmPanel;
    public UIBistateInteractivePanel purchaseConfirmPoor;
    public UIBistateInteractivePanel purcahseConfirmPoorNoStore;
    public bool unlockText;
    public GameObject priceText;
    public UIButton paintChangeButton;
    public string div5 = "---- CARS ----";
    public string[] carResourceName;
    public Material[] carMaterials;
    public int[] carSkinCount;
    public SpriteText carName;
    public string[] carNames;
    public Transform[] elevatorCar;
    /// <summary>
    /// Keys have the form "&lt;car display name&gt;_unlocked" and values are the ints read from
    /// CryptoManager. syncQRCarPips treats a value of 1 as unlocked; any other value, or a missing
    /// key, counts as locked.
    /// </summary>
    public Hashtable cachedCarUnlocks;
    public GameObject buttonLockedCareerCar;
    public GameObject buttonSelectCareerCar;
    public Transform buttonContainer;
    public SpriteText textUnlockPrice;
    public string div6 = "---- QuickRace ----";
    public UIBistateInteractivePanel quickRacePanel;
    public UIBistateInteractivePanel quickRaceTrackPanel;
    public GameObject quickRaceScreen;
    public GameObject quickRaceTrackSelectScreen;
    public GUITexture quickRaceGUI;
    /// <summary>
    /// Index into GameManager.quickraceTrackLocked and trackPips; currentQuickCar below indexes
    /// carDisplayName, quickRaceCars and qrCarPips.
    /// </summary>
    int currentQuickMap;
    int currentQuickCar;
    public GameObject[] quickRaceCars;
    public GameObject quickRaceCamera;
    public UIButton button_QuickRaceTrackSelectStart;
    public GameObject quickRaceText;
    public GameObject quickRaceSelectButton;
    public SpriteText quickRaceTrackLapRecord;
    public GameObject lockBackground;
    /// <summary>
    /// syncTrackPips sets this to true while the selected track is locked and to false otherwise.
    /// </summary>
    bool greyCheck;

    public string div7 = "---- Multiplayer ----";
    public GameObject multiplayerMenuObject;
    public MultiplayerGUI multiplayerGUILogic;
    public UIBistateInteractivePanel multiplayerPanel;
    public UIBistateInteractivePanel hostPanel;
    public UIBistateInteractivePanel joinPanel;
    public UIButton mpHostReadyButton;
    public UIButton mpHostCarButton;
    public UIButton mpHostEditButton;
    public UIStateToggleBtn  mpUpgradesButton; //<< this one is hidden and purposed here to hold a table with values for upgrades enabled checkout UIStateToggleBtn.cs
    public UIButton mpHostStartButton;
    public UIButton mpHostWaitingButton;
    public UIButton mpHostLeftButton;
    public UIButton mpHostRightButton;
    public UIStateToggleBtn mpHostUpgradesButton; //<< on off button for upgrades
    public UIStateToggleBtn mpHostUpgradesLabel; //<< label for upgrades
    public UIStateToggleBtn mpHostLapsButton; //<< on off button for laps
    public UIStateToggleBtn mpHostLapsLabel; //<< label for laps
    public UIButton mpHostPaintButton;
    public UIButton mpHostPaintLabel; 
    public UIButton[] mpHostPlayerNotch;
    public SpriteText[] mpHostPlayerLabel; //<< this is actually an array of sprites
    public SpriteText[] mpHostCarLabel;
    public SpriteText[] mpHostPaintjobLabel;
    public SpriteText[] mpHostStatusLabel; //<< also an array of sprites
    public string mpName; //<< Saved and loaded from the player name UITextField

	public UIBistateInteractivePanel loginPanel;
	public GameObject loginGamePanel;
	public UIButton mpLoginWifiButton;
	public UIButton mpLoginBluetoothButton;

	public UIBistateInteractivePanel hostOrJoinPanel;
	public GameObject[] hostedGamePanel;
	public GameObject searchingPanel;
	public SpriteText searchingMessageTextObject;
	public string searchingMessage = "SEARCHING FOR GAMES";
	/// <summary>
	/// Seconds gathered toward the next dot of the searching animation in Update; points holds the
	/// dots appended to searchingMessage.
	/// </summary>
	float timer;
	string points = "...";
	public SpriteText[] hostedGameIP;
	public SpriteText[] hostedGamePlayerCount;
	public SpriteText[] hostedGamePing;
    public UITextField nameTextField;
	public SpriteText turnText;
    public bool secondPlayerSelection;
    public string div13 = "---- Multiplayer Online Facilitation ----";
    public MMRGameCenterFacilitator mmrGameCenterFacilitator;
    public SpriteText feedbackTextSteps;
    public string[] feedbackTexts = new string[]{
        "",
        "",
        ""
    };
    public SpriteText[] feedbackMenuTextHeadings;
    public SpriteText[] feedbackMenuTextItems;
    public GameObject onlineCarrierWarning;
    public GameObject onlineGamePanel;
    public UIBistateInteractivePanel onlinePanel;
    public UIButton onlinePanelButton;
    public UIButton onlineSignInGameCenterButton;
    public GameObject onlineSignInGameCenterButtonObject;
    public UIButton onlineVersionMissmatchButton;
    public GameObject onlineVersionMissmatchButtonObject;
    public GameObject onlineDisabledButton;
    public GameObject onlineFeedbackGamePanel;
    public UIBistateInteractivePanel onlineFeedbackPanel;
    public GameObject onlineCancelButton;
    public GameObject onlineHeadingOnlineMultiplayer;

    public string div11 = "---- Multiplayer Join ----";
    public UIStateToggleBtn mpJoinUpgradesLabel; //<< Added for Android labels
    public UIStateToggleBtn mpJoinLapsLabel; //<< Added for Android labels
    public UIButton mpJoinPaintLabel;
    public UIButton mpJoinPaintButton;
    public UIButton mpJoinReadyButton;
    public UIButton mpJoinEditButton;
    public UIButton mpJoinCarButton;
    public bool mainMenu_LaunchAtMultiplayer; //<< countdown bool for returning from a race into the multiplayer menu

    public string div8 = "---- Garage ----";
    public UIBistateInteractivePanel garagePanel;
    public UIBistateInteractivePanel upgradesPanel;
    public UIButton[] purchaseButtons;
    public SpriteText[] upgradePrices;
    public SpriteText winningsText;
    public GameObject upgradesTextContainer;
    public UIBistateInteractivePanel panelConfirm;
    public bool navToCups = true;
    public GameObject winningsTextContainer;
    public UIBistateInteractivePanel sponsorPanel; //<< the pop up ad for sponors and/or painting themes 
    public string sponsorReturn; //<< contigency for which screen the sponsor window will return to. a string that matches the name of the screen
   

    public string div9 = "---- CUP SELECT ----";
    public UIBistateInteractivePanel cupsPanel;
    public GameObject careerRaceScreen;
    public GUITexture cupSelectGUI;
    public UIButton cupSelectLeftArrow;
    public UIButton cupSelectRightArrow;
    public GameObject cupSelectOverlayPanel;
    public ParticleEmitter particleEmitter_NewTrophyBurst;
    public ParticleEmitter particleEmitter_LockShatterBurst;
    public ParticleEmitter particleEmitter_TrackRevealBurst;
    public SpriteText cupNameSpriteText;
    public GameObject careerTrophyCupsContainer;
    public GameObject[] careerTrophyCups;

    public UIStateToggleBtn champBanner;

    public string div1 = "---- SOUNDS ----";
    public AudioClip touchSound;
    
    public string div2 = "---- GLOBALS ----";
    float soundVolume;
    public Vector3[] optionsSelectionObjectPos;
    public float slideObjectTolerance = 0.01f;
    public float optionsSelectionSlideSpeed = 10;

    public string div10 = "---- Track Naming ----";
    public int currentMpTrack;
    public GameObject[] cupGUIPanels;  //< swap panels for cup information over the gui trophies
    public GameObject cupPrizeOverlay;
    public GameObject[] cupLocks;
    /// <summary>
    /// Update checks this value to route input: 1 moves the quick-race car selection, 2 the
    /// quick-race track, 3 the options sound and music sliders, 7 the elevator and 9 the cup
    /// selection.
    /// </summary>
    public int droidTrack;
    public GameObject panelConfirmExit;

    public string div12 = "------ Store Cash ------";
    public GameObject sponsorTextContainer;
    public SpriteText sponsorCash;

    /// <summary>
    /// True when the camera aspect times ten rounds to 13, which covers aspects of roughly 1.25 to
    /// 1.35. A 4:3 screen gives 1.333, then 13.33, then 13, so it is true; a 16:9 screen gives
    /// 17.78, which rounds to 18, so it is false.
    /// </summary>
    private bool iPadAspect = false;

    /// <summary>
    /// Stops a held "p" key from calling ResetAllCarStats again in later frames of the same menu
    /// instance.
    /// </summary>
    bool hasResetAll;

    /// <summary>
    /// Makes the second player's stick step once per push. Each move clears the flag, and it is set
    /// again only after all three player-two axes read zero.
    /// </summary>
    public bool canAcceptJoystickInput;

    public UIStateToggleBtn[] trackPips;
    public GameObject trackSelectPipTemplate;
    public Transform trackSelectPipTop;
    public UIStateToggleBtn[] qrCarPips;
    public UIButton qrCarSelectButton;
    public GameObject genericLock;
    public GameObject lockPaintButton;
    public GameObject textUnlockInCareer;
    bool isElevating;
    int quickCarSkin = 1;
    public GameObject quickRacePaintButton;
    bool leaveLocked;
    public Color[] UpgradePipColor;
    public UIBistateInteractivePanel mpErrorPanel;
    public SpriteText mpErrorText;
    public UIButton mpErrorOkButton;
    bool updatingCupScreen;
    public UIBistateInteractivePanel chooseCareerPanel;
    public UIBistateInteractivePanel careerPurchaseSuccess;
    public UIBistateInteractivePanel careerPurchaseFail;
    public UIBistateInteractivePanel careerCarSuggestion;
    public bool isCupPopUp;
    public GameObject guiCam;
    public GameObject unlockCam;
    public bool inSecretUnlock;
    public SpriteText unlockSecretText;
    public GameObject endOfGameText;
    public bool inLobby;
    public GameObject mpCamera;
    public SpriteText mpTrackNameLabel;
    bool garageStore;
    public UIBistateInteractivePanel genericConfirmPanel;
    public SpriteText genericConfirmText;
    string genericPanelIntent;

    [System.NonSerialized()]
    public static bool onFrontPage = false;

    /// <summary>
    /// Builds cachedCarUnlocks, which the quick-race pip and lock code reads, so this has to finish
    /// before those methods run.
    /// </summary>
    public virtual void Awake()
    {
        UnityEngine.DTV.SetPointerTextureForDevice(0, "Cursor", new Vector2(0, 0));
        UnityEngine.DTV.SetPointerTextureForDevice(1, "Cursor-2", new Vector2(0, 0));
        UnityEngine.DTV.SetPointerAsMouse(0);

        // Scaling by ten before rounding sorts aspects to one decimal place; see iPadAspect for
        // worked values.
        int roundAspect = (int)Mathf.Round(Camera.main.aspect * 10);

        if (roundAspect == 13)
            iPadAspect = true;

        isBusy = true;//Suppresses unlocking animation causing no pips to be yellow instead of locked
        // The object is active only for this lookup. Switching it on also lets its components run
        // their enable callbacks once before it is switched off again.
        multiplayerMenuObject.active = true;
        multiplayerGUILogic = (MultiplayerGUI)multiplayerMenuObject.GetComponent(typeof(MultiplayerGUI));
        multiplayerMenuObject.active = false;
        Camera.main.audio.enabled = true;
        Camera.main.audio.playOnAwake = true;
        cachedCarUnlocks = new Hashtable();
        // The loop count comes from carResourceName, but the loop indexes
        // GameManager.carDisplayName and carPurchasePrice, so both must be at least as long.
        // Hashtable.Add throws if two cars share a display name.
        for (int i = 0; i < carResourceName.Length; i++)
        {
            string unlockIndex = GameManager.carDisplayName[i] + "_unlocked";
            int unlockIndexValue = CryptoManager.GetInt(unlockIndex);

            // A car with no saved key is treated as unlocked when the player owns either unlock
            // bundle and the car's price is above zero. For example, a car priced 20000 with no
            // key and ownsCarUnlocks at 1 gets 1. A car with a price of zero or below keeps
            // whatever GetInt returned.
            if (!CryptoManager.HasKey(unlockIndex) && (CryptoManager.GetInt("ownsCarUnlocks") == 1 || CryptoManager.GetInt("ownsAllTheThings") == 1) && GameManager.carPurchasePrice[i] > 0)
                unlockIndexValue = 1;
            
            // The bundle-derived 1 is kept only in this cache; it is not written back to
            // CryptoManager here.
            cachedCarUnlocks.Add(unlockIndex, unlockIndexValue);
        }
    }

	/// <summary>
	/// Sets the blend weights, then runs the menu start-up routine (StartGenerator in
	/// MenuLogic.BooGenerators.cs) as a coroutine.
	/// </summary>
	public virtual IEnumerator Start()
	{
		QualitySettings.blendWeights = BlendWeights.FourBones;
		return new StartGenerator(this).GetEnumerator();
	}

    /// <summary>
    /// Writes 0 to the four upgrade keys of every car index, for example "car3Tires", "car3Nitro",
    /// "car3Accel" and "car3Speed" for index 3. Cash and unlock keys are left alone.
    /// </summary>
    public virtual void ResetAllCarStats()
    {
        for (int a = 0; a < GameManager.carDisplayName.Length; a++)
        {
            CryptoManager.SetInt("car" + a + "Tires", 0);
            CryptoManager.SetInt("car" + a + "Nitro", 0);
            CryptoManager.SetInt("car" + a + "Accel", 0);
            CryptoManager.SetInt("car" + a + "Speed", 0);
        }
        // Reloading the menu scene makes the new menu instance read the zeroed values from
        // scratch.
        Application.LoadLevel("Main_Menu_PC");
    }

    /// <summary>
    /// Expects one string such as "somecar_unlocked|3": the cache key, then the quick-race pip
    /// index. A missing second part throws IndexOutOfRangeException, and a non-numeric index throws
    /// FormatException.
    /// </summary>
    public virtual void UnlockCachedCars(string joinedParams)
    {
        var separator = "|"; //<< SendMessage only accepts limited number of variables as attributes, therefore send them joined as string.
        // Split takes a char, so only the first character of separator is used.
        var splitParams = joinedParams.Split(separator[0]); //<< Should contain 0 - unlock index, 1 - pip index
        var unlockIndex = splitParams[0];
        var pipIndex = int.Parse(splitParams[1]);
        
        // Only the in-memory cache changes here; storage is not touched.
        cachedCarUnlocks[unlockIndex] = 1;
        
        LockCars(); //<< Update buttons
        
        qrCarPips[pipIndex].SetState(1); //<< Set qr selection Pip icon to selected car
        syncPips(); //<< Sync all pip
    }

    /// <summary>
    /// The "p" reset works only when GameManager.isPC is set.
    /// </summary>
    public virtual void Update()
    {
    if (GameManager.isPC && !hasResetAll && Input.GetKey("p"))
    {
        hasResetAll = true;
        ResetAllCarStats();
    }

    // mp searching animation
        if (searchingMessageTextObject.gameObject.active) {
                timer += Time.deltaTime;
                
                // Subtracting one second, instead of setting the timer to zero, keeps the leftover
                // fraction, so dots come at a steady one per second even when frames are uneven.
                if (timer > 1) {
                    points+=".";
                    timer--;
                    // points starts at three dots. It grows by one dot a second, and once it
                    // reaches eleven it is emptied, so the cycle runs from empty up to eleven
                    // dots.
                    if (points.Length>10)
                        points=string.Empty;
				}
                searchingMessageTextObject.Text = searchingMessage+points;
            }

        // Runs only while the options audio panel is showing with droidTrack at 3.
        if (droidTrack == 3 && optionsAudioPanel.IsShowing) {


            // Scrolling down or pressing the right arrow gives a negative change and raises a
            // slider. Scrolling up or pressing the left arrow gives a positive change and lowers
            // it.
            float iechange = Input.GetAxis("Mouse ScrollWheel");

            // Arrow keys count only in frames where the wheel did not move, so the two can't add
            // together.
            if (iechange == 0) {
                if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                    iechange = 1;
                } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                    iechange = -1;
                }
            }

            if (iechange != 0) {
                RaycastHit hit;
                Ray ray = (guiCam.camera as Camera).ScreenPointToRay(Input.mousePosition);

                // The ray is cast from the GUI camera through the mouse and hits only colliders on
                // layer 20, within 1000 units. The name of the collider under the pointer decides
                // which slider changes.
                if (Physics.Raycast(ray, out hit, 1000f, 1<<20)) {
                    print (hit.transform.name);
                    if (hit.transform.name == "Sound-Volume-Collider") {
                        // Each step changes the value by 0.1, so ten wheel notches cover the range
                        // from 0 to 1.
                        if (iechange < 0) {
                            optionsSoundSlider.Value = optionsSoundSlider.Value + 0.1f;
                        }
                        if (iechange > 0) {
                            optionsSoundSlider.Value = optionsSoundSlider.Value - 0.1f;
                        }
                    }
                    if (hit.transform.name == "Music-Volume-Collider") {
                        if (iechange < 0) {
                            optionsMusicSlider.Value = optionsMusicSlider.Value + 0.1f;
                        }
                        if (iechange > 0) {
                            optionsMusicSlider.Value = optionsMusicSlider.Value - 0.1f;
                        }
                    }
                }
            }
        }

        // Player two's stick works only in quick-race car selection (droidTrack 1) while
        // secondPlayerSelection is true.
        if (GameManager.secondPlayerAndroid)
        {
            if (droidTrack == 1 && secondPlayerSelection == true)
            {
                if (canAcceptJoystickInput)
                {
                    // Only the first active axis in this order acts each frame: right steer
                    // changes the car, vertical changes the paint, NOS confirms.
                    if (Input.GetAxis("PlayerTwoRightSteer") < 0)
                    {
                        QuickRaceCarSelectLeftArrow();
                        canAcceptJoystickInput = false;
                    }
                    else if (Input.GetAxis("PlayerTwoRightSteer") > 0)
                    {
                        QuickRaceCarSelectRightArrow();
                        canAcceptJoystickInput = false;
                    }
                    else if (Input.GetAxis("PlayerTwoVertical") < 0)
                    {
                        changeQuickCarMaterial();
                        canAcceptJoystickInput = false;
                    }
                    else if (Input.GetAxis("PlayerTwoVertical") > 0)
                    {
                        changeQuickCarMaterialReverse(currentQuickCar);
                        canAcceptJoystickInput = false;
                    }
                    else if (Input.GetAxis("PlayerTwoNOS") > 0)
                    {
                        confirmQuickCarSelect();
                    }
                }

                // The flag is set again only when every player-two axis is centred, so holding a
                // direction does not repeat the move.
                if (Input.GetAxis("PlayerTwoNOS") == 0 && Input.GetAxis("PlayerTwoRightSteer") == 0 && Input.GetAxis("PlayerTwoVertical") == 0)
                    canAcceptJoystickInput = true;
            }
        }

        // Player one's wheel and arrow keys change the quick-race car only while the selected
        // car's model is active.
        if (droidTrack == 1 && quickRaceCars[currentQuickCar].active) 
        {

            if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.RightArrow))
            {
                // && binds tighter than ||, so this blocks player one only in two-player mode
                // while player two is choosing and GameManager.secondPlayerMMRC is false.
                if(GameManager.secondPlayerMMRC || (GameManager.twoPlayerMode && !secondPlayerSelection || !GameManager.twoPlayerMode))
                    QuickRaceCarSelectRightArrow();
            }
            else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if(GameManager.secondPlayerMMRC || (GameManager.twoPlayerMode && !secondPlayerSelection || !GameManager.twoPlayerMode))
                    QuickRaceCarSelectLeftArrow();
            }
        }
        
        // Scrolling down or pressing the down arrow moves the elevator down; scrolling up or
        // pressing the up arrow moves it up.
        if (droidTrack == 7)
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.DownArrow)) {
                escalateDown();
            }
            else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.UpArrow))
            {
                escalateUp();
            }
        }

        if (droidTrack == 9)
        {
            // Each direction works only while its arrow button's object is active, so input can't
            // step past the first or last cup.
            if ((Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.RightArrow)) && cupSelectRightArrow.gameObject.active)
            {
                CupSelectRightArrow();
            }
            else if ((Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.LeftArrow)) && cupSelectLeftArrow.gameObject.active)
            {
                CupSelectLeftArrow();
            }
        }
        
        // Quick-race track selection uses the same mapping as the car selector: down or right
        // moves right, up or left moves left.
        if (droidTrack == 2)
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.RightArrow))
            {
                QuickRaceTrackSelectRightArrow();
            }
            else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                QuickRaceTrackSelectLeftArrow();
            }
        }
    }

    /// <summary>
    /// Adds 500 to career cash and saves it under "careerCash" right away. The amount matches the
    /// reward promised in the Review prompt.
    /// </summary>
    public virtual void RewardForRate()
    {
        print("Award received!");
        GameManager.careerCash += 500;
        CryptoManager.SetInt("careerCash", GameManager.careerCash);
        UpdateCareerCashDisplay();
        // Needs an active object named "Text_Winnings" with a SpriteText component.
        // GameObject.Find returns null when there is none, and the next call would then throw.
        SpriteText newtext = (SpriteText)GameObject.Find("Text_Winnings").GetComponent(typeof(SpriteText));
        newtext.Text = "$" + GameManager.careerCash;
    }


    /// <summary>
    /// Taps in the first two seconds after the level loads are ignored. After that,
    /// GameManager.isHD chooses between the two gift links.
    /// </summary>
    public virtual void PurchaseGift()
        {
        if (Time.timeSinceLevelLoad < 1f)
            return;
        if (Time.timeSinceLevelLoad < 2f)//<< delay to prevent clock icon wasting.
            return;
        print("Opening iTunes");
        if(GameManager.isHD)  OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_HD_APP_ID&productType=C&pricingParameter=STDQ");
        else OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_APP_ID&productType=C&pricingParameter=STDQ");
        }

    /// <summary>
    /// Shows the rating prompt with the review link for the HD or the standard app, chosen by
    /// GameManager.isHD.
    /// </summary>
    public virtual void Review()
    {
        if(GameManager.isHD)  EtceteraBinding.askForReview("Please rate our game :)",  "Like the game? Please leave us a rating, or even better, a review! As a thankyou you'll receive 500 career cash, free!", "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_HD_APP_ID");
        else EtceteraBinding.askForReview("Please rate our game :)",  "Like the game? Please leave us a rating, or even better, a review! As a thankyou you'll receive 500 career cash, free!", "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID");
    }
    /// <summary>
    /// PurchaseGift sends both of its links through here.
    /// </summary>
    public virtual void OpenURL(string url)
        {
        Application.OpenURL(url);
        }

    public virtual void sponsorSound()
    {
        beep(soundSponsorship);
    }

    //QUICK RACING ADDONS
    public virtual void buildSelectPips()
    {
        carPips = new UIStateToggleBtn[carResourceName.Length];
        GameObject tempPips = null;
        
        // Moving the template before the loop shifts every pip's start point on 4:3-like screens.
        if (iPadAspect)
            carSelectPipTemplate.transform.localPosition = new Vector3(14.28819f, -7.770154f, -0.458786f);

        for (int n = 0; n < carResourceName.Length; n++)
        {
            // The 1f keeps the division in floating point; integer division would put every pip
            // after the first at t = 0.
            tempPips = (GameObject)Instantiate(carSelectPipTemplate, Vector3.Lerp(carSelectPipTemplate.transform.position, carSelectPipTop.position, 1f / (carResourceName.Length - 1) * n), carSelectPipTemplate.transform.rotation);
            carPips[n] = (UIStateToggleBtn)tempPips.GetComponent(typeof(UIStateToggleBtn));
            // Assigning parent keeps each pip's world position, so the spacing set at creation
            // stays the same.
            tempPips.transform.parent = carSelectPanel.gameObject.transform;
        }
    }

	/// <summary>
	/// Makes one pip per entry of GameManager.quickraceTrackLocked except the last, so the last
	/// entry never gets a pip.
	/// </summary>
	public virtual void buildTrackSelectPips()
	{
		// Spacing divides by the same Length - 1 while n stops at Length - 2, so the last pip
		// falls short of the top marker. With 11 entries there are 10 pips, at t from 0 to 0.9.
		trackPips = new UIStateToggleBtn[GameManager.quickraceTrackLocked.Length-1];
		GameObject tempPips = null;

		if (iPadAspect)
		{
			trackSelectPipTemplate.transform.localPosition = new Vector3(-9.282464f, -6.559397f, -0.458786f);
			trackSelectPipTop.localPosition = new Vector3(9.622645f, -6.559397f, -0.458786f);
		}

		for (int n = 0; n < GameManager.quickraceTrackLocked.Length-1; n++)
		{
			// The iPad block above moves both ends first, so the whole row shifts on those
			// screens.
			tempPips = (GameObject)Instantiate(trackSelectPipTemplate, Vector3.Lerp(trackSelectPipTemplate.transform.position, trackSelectPipTop.position, 1f / (GameManager.quickraceTrackLocked.Length-1) * n), trackSelectPipTemplate.transform.rotation);
			trackPips[n] = (UIStateToggleBtn)tempPips.GetComponent(typeof(UIStateToggleBtn));
			tempPips.transform.parent = quickRaceTrackPanel.gameObject.transform;
		}
	}

    /// <summary>
    /// One pip per car, using the track template and top marker, and parented to the quick-race
    /// panel. Any iPad repositioning done earlier by buildTrackSelectPips carries over to these
    /// pips too.
    /// </summary>
    public virtual void buildQRCarPips()
    {
        qrCarPips = new UIStateToggleBtn[GameManager.carDisplayName.Length];
        GameObject tempPips = null;

        for (int n = 0; n < GameManager.carDisplayName.Length; n++)
            {
            // The last car's t is (Length - 1) / (Length - 1) = 1, so this row reaches the top
            // marker, unlike the track row.
            tempPips = (GameObject)Instantiate(trackSelectPipTemplate, Vector3.Lerp(trackSelectPipTemplate.transform.position, trackSelectPipTop.position, 1f / (GameManager.carDisplayName.Length-1) * n ), trackSelectPipTemplate.transform.rotation);
            qrCarPips[n] = (UIStateToggleBtn)tempPips.GetComponent(typeof(UIStateToggleBtn));
            tempPips.transform.parent = quickRacePanel.gameObject.transform;
            }
    }

    /// <summary>
    /// Pip states: 1 means selected and unlocked, 3 selected and locked, 0 unlocked and not
    /// selected, 2 locked and not selected. While the select button is visible, it also updates the
    /// lock overlay, the paint button and the career-unlock hint for currentQuickCar.
    /// </summary>
    public virtual void syncQRCarPips()
    {
        // Hidden first; every visible-select-button branch below shows the paint button again, so
        // it stays hidden only while that button is inactive.
        quickRacePaintButton.SetActiveRecursively(false);
        
        for(int i = 0; i < qrCarPips.Length; i++)//<< Sets current pip to yellow or green, secondarily, yellow or grey if slected or not
        {
            if(currentQuickCar == i)//<< If its the selected one
            {
                // Object.Equals compares the boxed cache value with 1 by value. A missing key
                // gives null and the pip shows as locked.
                if(Equals(cachedCarUnlocks[GameManager.carDisplayName[i]+"_unlocked"], 1))
                    qrCarPips[i].SetState(1);
                else
                    qrCarPips[i].SetState(3); //<< make the pips for QR cars yellow and not active
            }
            else if (Equals(cachedCarUnlocks[GameManager.carDisplayName[i]+"_unlocked"], 1))
                qrCarPips[i].SetState(0);
            else
                qrCarPips[i].SetState(2);
            
            // The lock and paint updates depend only on currentQuickCar, so every pass of the loop
            // gives the same result.
            if(qrCarSelectButton.gameObject.active)
            {
               
                if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(cachedCarUnlocks[GameManager.carDisplayName[currentQuickCar]+"_unlocked"], 1))
                {
                    quickRacePaintButton.SetActiveRecursively(true);
                    (quickRacePaintButton.GetComponent(typeof(UIButton))as UIButton).Color = Color.white;
                    lockPaintButton.collider.enabled = true;
                    genericLock.active = false;
                    textUnlockInCareer.active = false;
                }
                else
                {
                    genericLock.active = true;
                    // A price below zero marks a car that can't be bought and is unlocked in a
                    // championship; the hint text is set only for indices 4, 11, 12, 15 and 19.
                    // Other negative-price indices keep whatever text the label already had.
                    if(GameManager.carPurchasePrice[currentQuickCar] < 0)
                    {
                        textUnlockInCareer.active = true;
                        if(currentQuickCar == 4 || currentQuickCar == 11 || currentQuickCar == 12) ((textUnlockInCareer.GetComponent(typeof(SpriteText))) as SpriteText).Text = "Unlock in Original Championship";
                        if(currentQuickCar == 15) ((textUnlockInCareer.GetComponent(typeof(SpriteText))) as SpriteText).Text = "Unlock in Bonus Championship";
                        if(currentQuickCar == 19) ((textUnlockInCareer.GetComponent(typeof(SpriteText))) as SpriteText).Text = "Unlock in Extended Championship";
                        quickRacePaintButton.SetActiveRecursively(true);
                        genericLock.active = true;
                    }
                    else
                    {
                        textUnlockInCareer.active = false;
                        quickRacePaintButton.SetActiveRecursively(true);
                        (quickRacePaintButton.GetComponent(typeof(UIButton))as UIButton).Color = Color.white;
                        lockPaintButton.collider.enabled = true;
                    }
                }

            }
            else genericLock.active = false;
            
            
            
            (qrCarSelectButton).Color = Color.white;
            
        }
    }
    
    /// <summary>
    /// Uses the same four pip states as syncQRCarPips. Here GameManager.quickraceTrackLocked is
    /// true for a locked track, so the test is negated.
    /// </summary>
    public virtual void syncTrackPips()
    {
        for(int i = 0; i < GameManager.quickraceTrackLocked.Length-1; i++)//<< Sets current pip to yellow or green, secondarily, yellow or grey if slected or not
        {
            if(currentQuickMap == i)//<< If its the selected one
            {
                // The loop stops at Length - 2, matching the pips made by buildTrackSelectPips.
                if(!GameManager.quickraceTrackLocked[i])
                    trackPips[i].SetState(1);
                else
                    trackPips[i].SetState(3); //<< make the pips yellow and not active
            }
            else if (!GameManager.quickraceTrackLocked[i])
                trackPips[i].SetState(0);
            else
                trackPips[i].SetState(2);
        }
        //This adds the lock to the Quickrace track menu
        if(trackPips[0].gameObject.active)
        {
            // The lock overlay, its background and greyCheck all follow the selected track's
            // locked flag, but only while the first track pip is active.
            if(GameManager.quickraceTrackLocked[currentQuickMap])
            {
                    genericLock.active = true;
                    lockBackground.active = true;
                    greyCheck = true;
            }
            else
            {
                genericLock.active = false;
                lockBackground.active = false;
                greyCheck = false;
            }
        }
    }
}
