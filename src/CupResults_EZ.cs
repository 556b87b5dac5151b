/*
 * Drives the cup results screen. Start re-enables the home button, sets the pointer to mouse mode,
 * finds the in-game UI handler and game logic, and counts how often this level's results have been
 * shown. The set and show methods fill SpriteText labels and toggle buttons that are found by
 * scene-object name, so those names must exist in the scene. Screen exit runs through gotoMenu,
 * which Escape also calls, or gotoRaceAgain, and both share isBusy so only the first request goes
 * through. Each exit shows a loading screen, fades audio and loads a new level.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class CupResults_EZ : MonoBehaviour
{

    #region Variable declare and initialization.
    //script
    private GameUIHandler Script__GameUIHandler;
    private Base_GameLogic_NEW GameLogic;


    //variable
    private bool isBusy;

    #endregion

    #region Start

    public IEnumerator Start()
    {
        DTV.Leon.homeButtonDisabled = false;
        DTV.SetPointerAsMouse(0);

        Script__GameUIHandler = (GameUIHandler)GameObject.Find("/UI_InGame(Clone)").GetComponent(typeof(GameUIHandler));
        GameLogic = GameObject.Find("/GameLogic").GetComponent(typeof(Base_GameLogic_NEW)) as Base_GameLogic_NEW;

        // The counter key is the level name plus "_cupResults", so each track keeps its own count.
        int timesPlayed = CryptoManager.GetInt(string.Empty + Application.loadedLevelName + "_cupResults");
        CryptoManager.SetInt(string.Empty + Application.loadedLevelName + "_cupResults", (timesPlayed + 1));




        // Nothing follows the wait, so the coroutine just ends one second later.
        yield return new WaitForSeconds(1.0f);


    }
    #endregion

    #region Set trophy
    /// <summary>
    /// pos is a zero-based finishing place: 0 gives "1st" through 7 gives "8th", and any other
    /// value leaves the label empty.
    /// </summary>
    public void setTrophy(int pos)
    {

        string levelText = string.Empty;

        if (pos == 0) levelText = "1st";
        if (pos == 1) levelText = "2nd";
        if (pos == 2) levelText = "3rd";
        if (pos == 3) levelText = "4th";
        if (pos == 4) levelText = "5th";
        if (pos == 5) levelText = "6th";
        if (pos == 6) levelText = "7th";
        if (pos == 7) levelText = "8th";

        ((SpriteText)GameObject.Find("Text_Position").GetComponent(typeof(SpriteText)) as SpriteText).Text = levelText;

        // Every place from 4th down shares trophy state 3. For example, pos 6 writes "7th" but
        // sets state 3.
        if (pos > 3) pos = 3;

        ((UIStateToggleBtn)GameObject.Find("Trophy").GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(pos);


    }
    #endregion

    #region Show prize
    public void showPrize(string prize)
    {

        ((SpriteText)GameObject.Find("Text_PrizeMoney").GetComponent(typeof(SpriteText)) as SpriteText).Text = prize;
    }
    #endregion

    #region Set track

    public void setTrack(string trackName, bool dayTime, bool reverse)
    {


        GameObject tempObject = null;

        tempObject = GameObject.Find("Text_Trackname").gameObject ;

        ((SpriteText)GameObject.Find("Text_Trackname").GetComponent(typeof(SpriteText)) as SpriteText).Text = trackName;

        // The Reverse marker is hidden for forward races and left untouched for reverse ones.
        if (!reverse) GameObject.Find("Reverse").active = false;



    }
    #endregion

    #region Results Scoreboard
    // Shows the fields up to maxCars and hides the contents of the rest.
    public void showResults(int maxCars)
    {

        int i = 0;


        // Rows are named Textfield_1 to Textfield_8, so at most eight places are handled.
        for (i = 1; i < 9; i++)
        {
            {
                GameObject field = GameObject.Find("Textfield_" + i);

                if (i > maxCars)
                {
                    // Deactivating recursively and then reactivating only the root keeps the row
                    // object active while its children are hidden. With maxCars 5, rows 6 to 8 are
                    // blanked this way.
                    field.SetActiveRecursively(false);
                    field.active = true;
                }
                else field.SetActiveRecursively(true);
            }
        }


    }
    #endregion

    #region Show Result
    /// <summary>
    /// placeNum is one-based to match the Textfield_ names, and the row is reactivated first in
    /// case showResults blanked it.
    /// </summary>
    public void showResult(int placeNum, string driverName, string carName, string fastestLap, string totalTime, bool isYellow)
    {

        GameObject.Find("Textfield_" + placeNum).SetActiveRecursively(true);

        ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Text = driverName;
        ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Text = carName;
        ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_FastestLap").GetComponent(typeof(SpriteText)) as SpriteText).Text = fastestLap;
        ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_TotalTime").GetComponent(typeof(SpriteText)) as SpriteText).Text = totalTime;

        if (isYellow)
        {

            // The RGBA value (1, 0.8, 0.4, 1) is the highlight colour. Rows passed with isYellow
            // false keep whatever colour they already have.
            Vector4 colString = new Vector4(1.0f, 0.8f, 0.4f, 1.0f);

            ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Color = colString;
            ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Color = colString;
            ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_FastestLap").GetComponent(typeof(SpriteText)) as SpriteText).Color = colString;
            ((SpriteText)GameObject.Find("Textfield_" + placeNum + "/Text_TotalTime").GetComponent(typeof(SpriteText)) as SpriteText).Color = colString;
            ((UIStateToggleBtn)GameObject.Find("Textfield_" + placeNum + "/PlayerNotch").GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(1);

        }

    }
    #endregion

    #region Show Records

    public void showRecords(string lapRecord, bool lapRecordYellow, string trackRecord, bool trackRecordYellow)
    {

        ((SpriteText)GameObject.Find("Text_LapRecord").GetComponent(typeof(SpriteText)) as SpriteText).Text = lapRecord;
        ((SpriteText)GameObject.Find("Text_TrackRecord").GetComponent(typeof(SpriteText)) as SpriteText).Text = trackRecord;

        // This is the same highlight colour as the player's result row, used here for a record the
        // player set.
        Vector4 yellowColString = new Vector4(1.0f, 0.8f, 0.4f, 1.0f);

        if (lapRecordYellow) ((SpriteText)GameObject.Find("Text_LapRecord").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellowColString;
        if (trackRecordYellow) ((SpriteText)GameObject.Find("Text_TrackRecord").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellowColString;

    }
    #endregion

    #region goto Menu

    public void gotoMenu()
    {

        // Setting isBusy before leaving makes repeated Escape presses or button clicks during the
        // load do nothing.
        if (isBusy == false)
        {

            isBusy = true;

            print("Menu");


            Stereo3d.enabled = false;

            QuitToMenu();
        }

    }

    #endregion

    #region QuitToMenu

    public void QuitToMenu()
    {
        // This flag makes the main menu open at career cup select once the menu scene loads.
        GameManager.mainMenu_LaunchAtCareerCupSelect = true;
        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
        // The fade starts, but the level load is requested in the same call without waiting,
        // unlike RestartRace.
        StartCoroutine_Auto(fadeAudio());
        Stereo3d.enabled = false;
        Application.LoadLevel("Track_Empty");
    }

    #endregion

    #region goto Race Again

    public void gotoRaceAgain()
    {

        if (isBusy == false)
        {

            isBusy = true;

            print("Race Again");

            StartCoroutine_Auto(RestartRace());

        }

    }

    #endregion

    #region Restart Race

    /// <summary>
    /// The one-second wait gives fadeAudio time to finish. From volume 1.0 it needs seven 0.1 s
    /// steps to go below zero, about 0.7 s.
    /// </summary>
    public IEnumerator RestartRace()
    {

        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(GameManager.race_Track));

        StartCoroutine_Auto(fadeAudio());

        yield return new WaitForSeconds(1.0f);

        Application.LoadLevel(GameManager.levelFileNameString(GameManager.race_Track));

    }

    #endregion

    #region New Race

    public void gotoNewRace()
    {

        print("New Race");

    }

    #endregion

    #region Quit To Race Select

    /// <summary>
    /// Sets the flag that makes the menu open at quick race track select, then fades audio for one
    /// second before loading level file 0.
    /// </summary>
    public IEnumerator QuitToRaceSelect()
    {

        GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(GameManager.race_Track));

        StartCoroutine_Auto(fadeAudio());

        yield return new WaitForSeconds(1.0f);

        Application.LoadLevel(GameManager.levelFileNameString(0));


    }

    #endregion

    #region FadeAudio

    public IEnumerator fadeAudio()
    {


        // The loop ends once volume is zero or less. Each step lowers it by 0.15 and waits 0.1 s.
        while (AudioListener.volume > 0)
        {

            AudioListener.volume -= 0.15f;

            yield return new WaitForSeconds(0.1f);

        }
    }
    #endregion

    #region Update

    public void Update()
    {

        // Escape calls the same path as the menu button, so isBusy also guards it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            gotoMenu();

        }


    }
    #endregion
}
