using UnityEngine;

/// <summary>
/// The race's events that reach past one object: pausing (the game stops and the HUD opens the
/// pause menu, or only hides for a tutorial), the load and start barriers of a race (passed at once
/// when no network session is open, else once every peer has reached them), the end-of-race times of
/// each car (sent to every peer), and the ways out of a multiplayer race (restart, back to the menu).
/// </summary>
public static class GlobalEventController
{
    public static bool isGamePaused;
    public static bool isEveryoneLoaded;
    public static bool isEveryoneReadyToStart;
    /// <summary>Resume is blocked (multiplayer, once the options were shown).</summary>
    public static bool blockOptions;
    /// <summary>Per car: best lap and race time, as sent at its finish.</summary>
    public static float[] lapStore = new float[Consts.MAX_NUM_CARS];
    public static float[] raceStore = new float[Consts.MAX_NUM_CARS];

    /// <summary>Pauses (true) or resumes (false) the race; a second pause or resume does nothing.</summary>
    public static void PauseGame(bool pause)
    {
        if (pause == isGamePaused) return;
        SetPaused(pause);
        if (pause)
        {
            Base_GameLogic_NEW.Script__GameUIHandler.pauseUI();
        }
        else
        {
            blockOptions = false;
            Base_GameLogic_NEW.Script__GameUIHandler.unpauseUI();
        }
    }

    /// <summary>Pauses for a tutorial page: the HUD hides, no pause menu opens.</summary>
    public static void PauseGameInTutorialMode()
    {
        SetPaused(true);
        Base_GameLogic_NEW.Script__GameUIHandler.pauseUIForTutorial();
    }

    static void SetPaused(bool pause)
    {
        isGamePaused = pause;
        GameManager.game_IsPaused = pause;
        Time.timeScale = pause ? 0f : 1f;
    }

    public static void OnLocalPlayerLoaded()
    {
        isEveryoneLoaded = !NetService.isConnected;
        if (!isEveryoneLoaded) TellEveryone("OnRacerLoaded", NetService.netID);
    }

    public static void OnLocalPlayerReadyToStart()
    {
        isEveryoneReadyToStart = !NetService.isConnected;
        if (!isEveryoneReadyToStart) TellEveryone("OnRacerReadyToStart", NetService.netID);
    }

    public static void SendEndOfRaceEvent(int carNo, float raceTime, float bestLapTime)
    {
        lapStore[carNo] = bestLapTime;
        raceStore[carNo] = raceTime;
        if (NetService.isConnected)
            TellEveryone("OnRacerFinished", carNo + ";" + raceTime.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + ";" + bestLapTime.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>Multiplayer: a race event for every peer (itself too), through the lobby that the race
    /// keeps from the menu.</summary>
    static void TellEveryone(string message, string data)
    {
        NetService.BroadcastMessageToEveryone((MultiplayerGUI)Object.FindObjectOfType(typeof(MultiplayerGUI)), message, data, true);
    }

    public static void disable_Resume()
    {
        blockOptions = true;
    }

    /// <summary>Runs the multiplayer race again: the track loads anew, on every peer of the session.</summary>
    public static void RestartMPRace()
    {
        if (NetService.isConnected) TellEveryone("RestartLobbyRace", "");
        else Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>Leaves the multiplayer race: the session closes and the menu loads.</summary>
    public static void MPBackToMenu()
    {
        NetService.CloseSession();
        Application.LoadLevel("Track_Empty");
    }
}
