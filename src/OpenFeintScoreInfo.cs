/*
 * Holds two mission-name strings and a Game Center ID, serializable so Unity can store its public
 * fields.
 */
using UnityEngine;

[System.Serializable]

public class OpenFeintScoreInfo
{
    public string mission_name;
    public string mission_name_2;
    public string game_center_id;
    /// <summary>
    /// Stores each argument unchanged, with no checks, so null or empty strings are kept as given.
    /// </summary>
    public OpenFeintScoreInfo(string _mission_name, string _mission_name_2, string _game_center_id)
    {
        this.mission_name = _mission_name;
        this.mission_name_2 = _mission_name_2;
        this.game_center_id = _game_center_id;
    }
}
