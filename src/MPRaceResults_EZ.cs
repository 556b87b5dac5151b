/*
 * Fills the race results screen from calls made elsewhere, finding each UI object by name. Rows
 * live in Textfield_1..Textfield_8, and slots 7 and 8 also hold the lap and track records. Start
 * counts results visits per level in P31Prefs. The goto methods leave the screen: multiplayer menu
 * exits go through GlobalEventController, while the other paths show a loading screen, fade audio
 * and load Track_Empty after one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MPRaceResults_EZ : MonoBehaviour
{

    private GameUIHandler Script__GameUIHandler;
    private Base_GameLogic_NEW GameLogic;

    // Use this for initialization
    public virtual void Start()
    {
        Script__GameUIHandler = (GameUIHandler)GameObject.Find("/UI_InGame(Clone)").GetComponent(typeof(GameUIHandler));
        GameLogic = GameObject.Find("/GameLogic").GetComponent(typeof(Base_GameLogic_NEW)) as Base_GameLogic_NEW;

        // The key is the level name plus "_mpResults", starting from 0, so every Start adds one
        // visit for this level.
        var raceCount = P31Prefs.GetInt((string.Empty + Application.loadedLevelName) + "_mpResults", 0);
        P31Prefs.SetInt((string.Empty + Application.loadedLevelName) + "_mpResults", raceCount + 1);
    }

    public virtual void setTrophy(int pos)
    {
        ((UIStateToggleBtn)GameObject.Find("Position").GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(pos);
        // The position toggle gets the raw place, but the trophy has only states up to 3; 5th
        // place shows position state 5 and trophy state 3.
        if (pos > 3)
        {
            pos = 3;
        }
        ((UIStateToggleBtn)GameObject.Find("Trophy").GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(pos);
    }

    public virtual void setTrack(string trackName, bool dayTime, bool reverse)
    {
        ((SpriteText)GameObject.Find("Text_Trackname").GetComponent(typeof(SpriteText)) as SpriteText).Text = trackName;

        // For a non-reverse track, the Reverse marker is hidden and the track name moves to the
        // Text_LowerPosition anchor to fill its place.
        if (!reverse)
        {
            GameObject.Find("Reverse").active = false;

            GameObject.Find("Text_Trackname").transform.position = GameObject.Find("Text_LowerPosition").transform.position;
        }

        if (!dayTime)
        {
            ((UIStateToggleBtn)GameObject.Find("TimeOfDay").GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(1);
        }
    }

    public virtual void showResults(int maxCars)
    {
        var i = 0;
        // Covers slots 1 to 8 and skips any that are not found. With maxCars 6, slots 7 and 8 have
        // their children turned off while the slot object itself is switched back on, so later
        // Finds by name still reach it.
        for (i = 1; i < 9; i++)
        {
            var currentSlot = GameObject.Find(("Textfield_" + i));

            if (currentSlot)
            {
                if (i > maxCars)
                {
                    currentSlot.SetActiveRecursively(false);
                    currentSlot.active = true;
                }
                else
                {
                    currentSlot.SetActiveRecursively(true);
                }
            }
        }
    }

    public virtual void showResult(int placeNum, string driverName, string carName, string fastestLap, string totalTime, bool isYellow)
    {
        // The row's children are switched on first, because GameObject.Find returns only active
        // objects and the child paths below would fail otherwise.
        GameObject.Find(("Textfield_" + placeNum)).SetActiveRecursively(true);
        ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_Name")).GetComponent(typeof(SpriteText)) as SpriteText).Text = driverName;
        ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_Car")).GetComponent(typeof(SpriteText)) as SpriteText).Text = carName;
        ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_FastestLap")).GetComponent(typeof(SpriteText)) as SpriteText).Text = fastestLap;
        ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_TotalTime")).GetComponent(typeof(SpriteText)) as SpriteText).Text = totalTime;

        if (isYellow)
        {
            // The RGBA Vector4 converts implicitly to Color. It marks the player's own row,
            // together with PlayerNotch state 1.
            var yellow = new Vector4(1.0f, 0.8f, 0.4f, 1.0f);

            ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_Name")).GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_Car")).GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_FastestLap")).GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find((("Textfield_" + placeNum) + "/Text_TotalTime")).GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;

            ((UIStateToggleBtn)GameObject.Find((("Textfield_" + placeNum) + "/PlayerNotch")).GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn).SetState(1);
        }
    }

    public virtual void showLapRecord(string name, string carName, string lapRecord, bool isOwnScore)
    {
        ((SpriteText)GameObject.Find("Textfield_7/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Text = name;
        ((SpriteText)GameObject.Find("Textfield_7/Text_FastestLap").GetComponent(typeof(SpriteText)) as SpriteText).Text = lapRecord;
        ((SpriteText)GameObject.Find("Textfield_7/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Text = carName;

        print("Fffu!");

        var yellow = new Vector4(1.0f, 0.8f, 0.4f, 1.0f);

        if (isOwnScore)
        {
            ((SpriteText)GameObject.Find("Textfield_7/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find("Textfield_7/Text_FastestLap").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find("Textfield_7/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
        }
    }

    public virtual void showTrackRecord(string name, string carName, string lapRecord, bool isOwnScore)
    {
        ((SpriteText)GameObject.Find("Textfield_8/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Text = name;
        ((SpriteText)GameObject.Find("Textfield_8/Text_TotalTime").GetComponent(typeof(SpriteText)) as SpriteText).Text = lapRecord;
        ((SpriteText)GameObject.Find("Textfield_8/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Text = carName;

        var yellow = new Vector4(1.0f, 0.8f, 0.4f, 1.0f);

        if (isOwnScore)
        {
            ((SpriteText)GameObject.Find("Textfield_8/Text_Name").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find("Textfield_8/Text_TotalTime").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
            ((SpriteText)GameObject.Find("Textfield_8/Text_Car").GetComponent(typeof(SpriteText)) as SpriteText).Color = yellow;
        }
    }

    public virtual void gotoMenu()
    {
        // In multiplayer, the return to the menu is handed to the MPBackToMenu event after the
        // loading screen shows. Otherwise QuitToMenu runs locally.
        if (GameManager.game_Mode == gameMode.multiplayer)
        {
            Stereo3d.enabled = false;
            GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
            GlobalEventController.MPBackToMenu();
        }
        else
        {
            print("Menu");
            Stereo3d.enabled = false;
            StartCoroutine_Auto(QuitToMenu());
        }
    }

    public virtual IEnumerator QuitToMenu()
    {
        // The network session is closed before the level changes.
        NetService.CloseSession();
        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(0));
        StartCoroutine_Auto(fadeAudio());
        // The fade steps down 0.15 every 0.1 s, so from volume 1 it needs seven steps, about 0.7
        // s, and fits inside this wait.
        yield return new WaitForSeconds(1);
        Application.LoadLevel("Track_Empty");
    }

    public virtual void gotoRaceAgain()
    {
        Debug.Log("Race Again_MP send");
        StartCoroutine_Auto(fadeAudio());
        // Only the audio fade and the RestartMPRace event happen here; no level is loaded.
        GlobalEventController.RestartMPRace();
    }

    public virtual void gotoNewRace()
    {
        print("New Race");
        Stereo3d.enabled = false;
        StartCoroutine_Auto(QuitToRaceSelect());
    }

    public virtual IEnumerator QuitToRaceSelect()
    {
        // Flags the menu to open at quick race track select. The loading screen is chosen by the
        // current race_Track.
        GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
        GameManager.showLoadingScreen(GameManager.levelLoadingScreenNameString(GameManager.race_Track));
        StartCoroutine_Auto(fadeAudio());
        yield return new WaitForSeconds(1);
        Application.LoadLevel("Track_Empty");
    }

    public virtual IEnumerator fadeAudio()
    {
        // The loop ends only once volume is no longer above 0.
        while (AudioListener.volume > 0)
        {
            AudioListener.volume -= 0.15f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public virtual void Main()
    {
    }
}
