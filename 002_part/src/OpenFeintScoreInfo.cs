using UnityEngine;

[System.Serializable]

public class OpenFeintScoreInfo
{
    public string mission_name_2;
    public string game_center_id;
    public virtual void  MissionInfo(string _mission_name, string _mission_name_2, string _game_center_id)
    {
        // The first mission name is held only in a local and never stored; only the second name
        // and the board identifier are kept.
        string mission_name = _mission_name;
        this.mission_name_2 = _mission_name_2;
        this.game_center_id = _game_center_id;
    }
}
