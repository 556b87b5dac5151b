using UnityEngine;

/// <summary>
/// The racing title's game state and data, shared by the boot, the menu and the races: the cars
/// with their prices and stats, the tracks (levels), the championships with their cups, career
/// progress and cash, the player's settings and the setup of the next race. It sits on the
/// "GameManager" object of the boot scene, which is kept across level loads: its Awake reads the
/// saved progress and settings, its child "LoadingScreen" shows the loading images, and network
/// sessions send it the lowest client version.
/// </summary>
public class GameManager : MonoBehaviour
{
    // ---- build and platform

    public static string gameVersion = "1.7.1";
    public static string currentLiveVersionDTV = "1.7.1";
    /// <summary>Lowest game version among the peers of a network session.</summary>
    public static string minClientVersion = "1.7";
    public static bool isHD = false;
    public static bool isDroid = false;
    public static bool isPC = false;
    public static bool hasStore = true;
    public static bool debugOn = false;
    public static bool debugVerbose = false;
    public static bool global_UNLOCKALLCARS = false;

    // ---- settings

    public static float user_settings_SoundVolume = 1f;
    public static int user_settings_ControlScheme = 0;
    public static bool user_settings_ControlFlip = false;
    public static bool user_settings_ControlAutoAccelerate = false;

    // ---- cars: index 0..19; the secret cars (price -1) are won in the championships

    public static string[] carDisplayName = {
        "Car 1", "Car 2", "Car 3", "Car 4", "Car 5",
        "Car 6", "Car 7", "Car 8", "Car 9", "Car 10",
        "Car 11", "Car 12", "Car 13", "Car 14", "Car 15",
        "Car 16", "Car 17", "Car 18", "Car 19", "Car 20" };

    /// <summary>Price in career cash: 0 free, -1 won in a championship only.</summary>
    public static int[] carPurchasePrice = {
        0, 0, 0, 0, -1,
        5000, 7500, 10000, 12500, 15000,
        20000, -1, -1, 25000, 30000,
        -1, 35000, 40000, 50000, -1 };

    public static int[] carSkinCount = {
        4, 4, 4, 4, 4,
        4, 4, 4, 4, 4,
        4, 4, 1, 4, 4,
        4, 4, 4, 4, 4 };

    public const float MaxPossibleTyres = 10f;
    public const float MaxPossibleNitro = 6f;
    public const float MaxPossibleAccel = 4f;
    public const float MaxPossibleSpeed = 14f;

    /// <summary>Per car: tyres, nitro, accel, speed before any upgrade.</summary>
    public static float[][] carBaseStats = {
        new float[] { 4.0f, 1, 1.5f, 8.0f },
        new float[] { 4.5f, 1, 1.6f, 8.2f },
        new float[] { 5.0f, 1, 1.7f, 8.4f },
        new float[] { 5.0f, 2, 1.8f, 8.6f },
        new float[] { 6.5f, 2, 2.4f, 10.0f },
        new float[] { 5.5f, 2, 1.9f, 8.8f },
        new float[] { 5.5f, 2, 2.0f, 9.0f },
        new float[] { 6.0f, 2, 2.0f, 9.2f },
        new float[] { 6.0f, 2, 2.1f, 9.4f },
        new float[] { 6.5f, 2, 2.2f, 9.6f },
        new float[] { 6.5f, 3, 2.3f, 9.8f },
        new float[] { 7.0f, 3, 2.5f, 10.2f },
        new float[] { 7.5f, 3, 2.7f, 10.8f },
        new float[] { 7.0f, 3, 2.4f, 10.0f },
        new float[] { 7.0f, 3, 2.5f, 10.2f },
        new float[] { 7.5f, 3, 2.8f, 11.0f },
        new float[] { 7.5f, 3, 2.6f, 10.4f },
        new float[] { 8.0f, 3, 2.7f, 10.6f },
        new float[] { 8.0f, 3, 2.8f, 10.8f },
        new float[] { 8.5f, 3, 3.0f, 11.5f } };

    /// <summary>Per car: tyres, nitro, accel, speed with every upgrade bought.</summary>
    public static float[][] carFullyUpgradedStats = {
        new float[] { 6.0f, 3, 2.3f, 9.6f },
        new float[] { 6.5f, 3, 2.4f, 9.8f },
        new float[] { 7.0f, 3, 2.5f, 10.0f },
        new float[] { 7.5f, 4, 2.7f, 10.6f },
        new float[] { 9.0f, 4, 3.4f, 12.5f },
        new float[] { 8.0f, 4, 2.8f, 10.8f },
        new float[] { 8.0f, 4, 2.9f, 11.0f },
        new float[] { 8.5f, 5, 3.0f, 11.4f },
        new float[] { 8.5f, 5, 3.1f, 11.6f },
        new float[] { 9.0f, 5, 3.2f, 11.8f },
        new float[] { 9.0f, 5, 3.3f, 12.0f },
        new float[] { 9.5f, 5, 3.5f, 12.6f },
        new float[] { 10.0f, 6, 3.9f, 13.5f },
        new float[] { 9.5f, 5, 3.4f, 12.4f },
        new float[] { 9.5f, 6, 3.5f, 12.6f },
        new float[] { 10.0f, 6, 3.8f, 13.4f },
        new float[] { 10.0f, 6, 3.7f, 13.0f },
        new float[] { 10.0f, 6, 3.8f, 13.2f },
        new float[] { 10.0f, 6, 3.9f, 13.6f },
        new float[] { 10.0f, 6, 4.0f, 14.0f } };

    /// <summary>Per car: how many upgrade steps each stat has (at most 20 in all).</summary>
    public static int[][] carNumUpgrades = {
        new int[] { 2, 2, 2, 2 },
        new int[] { 2, 2, 2, 2 },
        new int[] { 2, 2, 2, 2 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 3, 3, 3 },
        new int[] { 3, 3, 3, 3 },
        new int[] { 3, 3, 3, 3 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 2, 3, 3 },
        new int[] { 3, 3, 3, 3 },
        new int[] { 4, 2, 4, 4 },
        new int[] { 4, 3, 4, 4 },
        new int[] { 3, 3, 3, 3 },
        new int[] { 4, 3, 4, 4 },
        new int[] { 4, 3, 4, 4 },
        new int[] { 5, 3, 5, 5 },
        new int[] { 4, 3, 4, 4 } };

    /// <summary>Price of the next step per stat (tyres, nitro, accel, speed) by the level reached;
    /// one entry more than the most steps a stat has.</summary>
    public static int[][] upgradeValue = {
        new int[] { 500, 1000, 1500, 2500, 4000, 6000 },
        new int[] { 750, 1500, 2500, 4000, 6000, 8000 },
        new int[] { 500, 1000, 2000, 3000, 4500, 6500 },
        new int[] { 600, 1200, 2200, 3500, 5000, 7000 } };

    // ---- levels: 0 is the main menu, 1..17 the tracks (day and night versions)

    public static string[] levelFileName = {
        "MainMenu_EZGui",
        "Track1", "Track1_Night", "Track2", "Track2_Night", "Track3", "Track3_Night",
        "Track4", "Track4_Night", "Track5", "Track5_Night", "Track8",
        "Track9", "Track9_Night", "Track10", "Track10_Night", "Track11", "Track11_Night" };

    public static string[] levelDisplayName = {
        "Main Menu (Day)",
        "Track 1 (Day)", "Track 1 (Night)", "Track 2 (Day)", "Track 2 (Night)", "Track 3 (Day)", "Track 3 (Night)",
        "Track 4 (Day)", "Track 4 (Night)", "Track 5 (Day)", "Track 5 (Night)", "Track 8 (Day)",
        "Track 9 (Day)", "Track 9 (Night)", "Track 10 (Day)", "Track 10 (Night)", "Track 11 (Day)", "Track 11 (Night)" };

    public static string[] loadingScreenName = {
        "MenuScreen_OutofFocus_WithLogo",
        "Loading_Track1", "Loading_Track1_Night", "Loading_Track2", "Loading_Track2_Night", "Loading_Track3", "Loading_Track3_Night",
        "Loading_Track4", "Loading_Track4_Night", "Loading_Track5", "Loading_Track5_Night", "Loading_Track8",
        "Loading_Track9", "Loading_Track9_Night", "Loading_Track10", "Loading_Track10_Night", "Loading_Track11", "Loading_Track11_Night" };

    /// <summary>Quick race: the track select image of track n+1.</summary>
    public static string[] quickRaceTrackSelectScreens = {
        "QuickRace_Lev1", "QuickRace_Lev1-Night", "QuickRace_Lev2", "QuickRace_Lev2-Night",
        "QuickRace_Lev3", "QuickRace_Lev3-Night", "QuickRace_Lev4", "QuickRace_Lev4-Night",
        "QuickRace_Lev5", "QuickRace_Lev5-Night", "QuickRace_Lev8", "QuickRace_Lev9", "QuickRace_Lev9-Night",
        "QuickRace_Lev10", "QuickRace_Lev10-Night", "QuickRace_Lev11", "QuickRace_Lev11-Night" };

    /// <summary>Quick race: whether track n+1 is still locked (opened by the career).</summary>
    public static bool[] quickraceTrackLocked = new bool[17];

    /// <summary>Quick race: best lap of track n+1; 599.99 means none yet.</summary>
    public static float[] bestQRLapTimeForTrack = new float[17];

    // ---- championships: 0 original, 1 bonus, 2 extended; cups of four races, a cup a page

    public static int[][] racesInCup = { new int[19], new int[12], new int[12] };
    public static int[] totalCupPages = { 19, 12, 12 };
    public static string[][] cupSelectionPageNames = new string[3][];
    /// <summary>Track of each race; a negative number is the track driven in reverse.</summary>
    public static int[][] cupTrack = new int[3][];
    public static int[][] cupRaceLaps = new int[3][];
    public static int[][] cupRacePrize = new int[3][];
    /// <summary>Image of each track on the cup pages.</summary>
    public static string[] cupTrackArt = new string[18];
    public static float cupRaceWinningsMultiplier = 1f;
    /// <summary>Per championship: trophy won (1 gold .. 3 bronze; 4: none).</summary>
    public static int[] championshipTrophy = { 4, 4, 4 };

    // ---- career progress (saved)

    public static int careerCash;
    /// <summary>Per race: 0 locked, 1..3 best place on the podium, 4..8 other places, 9 open and not yet raced.</summary>
    public static int[][] cupRaceProgress = new int[3][];
    /// <summary>Per race: a better place won in the race just run (0: none), set by the race.</summary>
    public static int[][] cupRaceProgressNewRank = new int[3][];
    public static int[] highestUnlockedCup = new int[3];
    /// <summary>Per championship: how many cup pages are open.</summary>
    public static int[] highestUnlockedCupPage = new int[3];
    public static int[] racesCompletedInCurrentCup = new int[3];

    // ---- the menu's place and the race being set up

    public static int cupCurrentChampionship;
    public static int[] cupCurrentRace = new int[3];
    public static int currentlySelectedCupPage;
    /// <summary>0: the menu shows the championship choice; 1..3: it goes straight to that championship.</summary>
    public static int cup_tracer;
    public static int cupRaceWinnings;
    public static int cupPickupCash;
    public static bool twoPlayerMode;
    public static bool secondPlayerAndroid;
    public static bool secondPlayerMMRC;
    public static bool mainMenu_LaunchAtQuickRaceTrackSelect;
    public static bool mainMenu_LaunchAtCareerCupSelect;
    public static MPPlayer localPlayer = new MPPlayer();
    public static gameMode game_Mode = gameMode.none;
    /// <summary>Track of the race set up last (1-based; negative: reversed).</summary>
    public static int race_Track;
    public static bool race_Reverse;
    public static int race_NumLaps;
    public static int race_NumCars;

    // ---- the race: its racers, results and records, the settings it reads, the pickups and the
    // lap markers (a car respawns at the last one it passed)

    /// <summary>Per car: the racer's name, car, nitro upgrade and wins (kept across races).</summary>
    public static MPPlayer[] MPplayer = NewRacers();
    /// <summary>Per finishing place (0-based): the car that took it; -1 while nobody has.</summary>
    public static int[] race_PlayerInFinishedPosition = new int[Consts.MAX_NUM_CARS];
    /// <summary>Per car: its best lap of this race; float.MaxValue until it has driven one.</summary>
    public static float[] race_PlayerBestLapTime = NewTimes(float.MaxValue);
    /// <summary>Per car: its total race time once it has finished.</summary>
    public static float[] race_PlayerRaceTime = NewTimes(0f);
    /// <summary>Quick race: best race time of track n+1; 599.99 means none yet.</summary>
    public static float[] bestQRRaceTimeForTrack = new float[17];
    /// <summary>Career: the best place of the races run since the game started.</summary>
    public static int cupRaceBestPlaceThisSession = int.MaxValue;
    /// <summary>Career: the placing prize of the race just run (without pickups).</summary>
    public static int cupRaceCash;
    public static bool game_IsPaused;
    /// <summary>Screen diagonal in inches; more than 6 on a phone build is a tablet.</summary>
    public static float screenPhysicalSize;
    /// <summary>Keys and pads drive the car (the trigger axes accelerate).</summary>
    public static bool user_settings_keyboardon = true;
    public static float pcKeySteeringMultiplier = 1f;
    public static GameObject[] pickupPrefab = new GameObject[0];
    public static AudioClip[] pickupSound = new AudioClip[0];
    /// <summary>Pickup indices: a uniform pick from the list gives each pickup its odds.</summary>
    public static int[] pickupProbabilityList = new int[0];
    /// <summary>The track's lap markers 0..12 in driving order (the Spawner fills it).</summary>
    public static Transform[] lapMarkerTransform = new Transform[13];
    public static bool TEST_BalanceTestMode;
    public static int TEST_LapsCompleted;
    public static float TEST_AverageLapTime;

    static MPPlayer[] NewRacers()
    {
        MPPlayer[] racers = new MPPlayer[Consts.MAX_NUM_CARS];
        for (int i = 0; i < racers.Length; i++) racers[i] = new MPPlayer();
        return racers;
    }

    static float[] NewTimes(float value)
    {
        float[] times = new float[Consts.MAX_NUM_CARS];
        for (int i = 0; i < times.Length; i++) times[i] = value;
        return times;
    }

    public static string carTypeString(int carType)
    {
        return carDisplayName[carType];
    }

    /// <summary>A quick race's lap of track trackIndex+1: kept and saved when it beats the record;
    /// true on a new record. The other modes keep no records.</summary>
    public static bool submitNewBestLapTime(int mode, int trackIndex, float time)
    {
        return submitRecord(mode, bestQRLapTimeForTrack, "bestQRLapTime", trackIndex, time);
    }

    public static bool submitNewBestRaceTime(int mode, int trackIndex, float time)
    {
        return submitRecord(mode, bestQRRaceTimeForTrack, "bestQRRaceTime", trackIndex, time);
    }

    static bool submitRecord(int mode, float[] records, string key, int trackIndex, float time)
    {
        if (mode != (int)gameMode.quickRace || time >= records[trackIndex]) return false;
        records[trackIndex] = time;
        PlayerPrefs.SetFloat(key + trackIndex, time);
        return true;
    }

    static GameManager()
    {
        int[] prizeBase = { 500, 1500, 2500 };
        int[] trackStep = { 1, 5, 7 };
        for (int ch = 0; ch < 3; ch++)
        {
            int races = racesInCup[ch].Length * 4;
            cupSelectionPageNames[ch] = new string[racesInCup[ch].Length];
            cupTrack[ch] = new int[races];
            cupRaceLaps[ch] = new int[races];
            cupRacePrize[ch] = new int[races];
            for (int cup = 0; cup < racesInCup[ch].Length; cup++)
            {
                racesInCup[ch][cup] = 4;
                cupSelectionPageNames[ch][cup] = "Cup " + (cup + 1);
            }
            for (int r = 0; r < races; r++)
            {
                // The bonus championship drives every fourth race in reverse, the extended one
                // every other race.
                int track = (r * trackStep[ch]) % 17 + 1;
                bool reverse = (ch == 1 && r % 4 == 3) || (ch == 2 && r % 2 == 1);
                cupTrack[ch][r] = reverse ? -track : track;
                cupRaceLaps[ch][r] = 3 + r % 3;
                cupRacePrize[ch][r] = prizeBase[ch] + 250 * (r / 4);
            }
        }
        for (int t = 1; t < cupTrackArt.Length; t++) cupTrackArt[t] = "CupArt_" + levelFileName[t];
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        loadGameData();
    }

    /// <summary>Reads the saved cash, career progress and settings; what was never saved starts
    /// as a new player's.</summary>
    static void loadGameData()
    {
        careerCash = CryptoManager.GetInt("careerCash");
        user_settings_SoundVolume = P31Prefs.GetFloat("soundVolume", 1f);
        user_settings_ControlScheme = P31Prefs.GetInt("controlScheme", 0);
        user_settings_ControlFlip = P31Prefs.GetInt("controlRight", 0) == 1;
        user_settings_ControlAutoAccelerate = P31Prefs.GetInt("controlAutoAccel", 0) == 1;
        for (int ch = 0; ch < 3; ch++)
        {
            // A new career has the races of its first cup open.
            cupRaceProgress[ch] = new int[cupTrack[ch].Length];
            for (int r = 0; r < racesInCup[ch][0]; r++) cupRaceProgress[ch][r] = 9;
            string saved = PlayerPrefs.GetString("cupRaceProgress" + ch, "");
            if (saved.Length > 0)
            {
                string[] values = saved.Split(',');
                for (int r = 0; r < values.Length && r < cupRaceProgress[ch].Length; r++) cupRaceProgress[ch][r] = int.Parse(values[r]);
            }
            cupRaceProgressNewRank[ch] = new int[cupTrack[ch].Length];
            highestUnlockedCup[ch] = PlayerPrefs.GetInt("highestUnlockedCup" + ch, 0);
            highestUnlockedCupPage[ch] = PlayerPrefs.GetInt("highestUnlockedCupPage" + ch, 1);
            racesCompletedInCurrentCup[ch] = PlayerPrefs.GetInt("racesCompletedInCurrentCup" + ch, 0);
        }
        // A new career has the tracks of the original championship's first cup open in quick race.
        string locked = PlayerPrefs.GetString("quickraceTrackLocked", "");
        for (int t = 0; t < quickraceTrackLocked.Length; t++)
        {
            if (locked.Length > t) quickraceTrackLocked[t] = locked[t] == '1';
            else quickraceTrackLocked[t] = t >= 4;
            bestQRLapTimeForTrack[t] = PlayerPrefs.GetFloat("bestQRLapTime" + t, 599.99f);
            bestQRRaceTimeForTrack[t] = PlayerPrefs.GetFloat("bestQRRaceTime" + t, 599.99f);
        }
    }

    public static void saveCareerModeProgress()
    {
        for (int ch = 0; ch < 3; ch++)
        {
            PlayerPrefs.SetString("cupRaceProgress" + ch, string.Join(",", System.Array.ConvertAll(cupRaceProgress[ch], p => p.ToString())));
            PlayerPrefs.SetInt("highestUnlockedCup" + ch, highestUnlockedCup[ch]);
            PlayerPrefs.SetInt("highestUnlockedCupPage" + ch, highestUnlockedCupPage[ch]);
            PlayerPrefs.SetInt("racesCompletedInCurrentCup" + ch, racesCompletedInCurrentCup[ch]);
        }
        string locked = "";
        foreach (bool l in quickraceTrackLocked) locked += l ? "1" : "0";
        PlayerPrefs.SetString("quickraceTrackLocked", locked);
    }

    /// <summary>Sets up the next race. The fourth and last arguments are read by no file.</summary>
    public static void initGame(gameMode mode, int track, int laps, int option, int numCars, bool flag)
    {
        game_Mode = mode;
        race_Track = track;
        race_Reverse = track < 0;
        race_NumLaps = laps;
        race_NumCars = numCars;
    }

    public static string levelFileNameString(int track)
    {
        return levelFileName[Mathf.Abs(track)];
    }

    public static string levelDisplayNameString(int track)
    {
        return levelDisplayName[Mathf.Abs(track)];
    }

    public static string levelLoadingScreenNameString(int track)
    {
        return loadingScreenName[Mathf.Abs(track)];
    }

    /// <summary>Shows the named loading image until the next level has loaded.</summary>
    public static void showLoadingScreen(string textureName)
    {
        GameObject loadingScreen = GameObject.Find("/GameManager/LoadingScreen");
        if (loadingScreen != null) loadingScreen.SendMessage("setTexture", textureName);
    }

    /// <summary>1: screen shake on, 0: off.</summary>
    public static void SetShake(int state)
    {
        PlayerPrefs.SetInt("user_settings_ShakeOn", state);
    }

    /// <summary>1: audio off, 0: on.</summary>
    public static void SetAudio(int state)
    {
        PlayerPrefs.SetInt("user_settings_AudioOn", state);
    }

    /// <summary>Sent by a network session with the lowest game version among its peers.</summary>
    public void SetMinClientVersion(string version)
    {
        minClientVersion = version;
    }
}
