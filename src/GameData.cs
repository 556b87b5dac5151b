/*
 * Serializable data holders: one tags a GameObject with a type and tests for the player kinds; the
 * other stores three mission strings.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveEnemyInfo
{
    public virtual bool IsPlayerSide()
    {
        // The non-short-circuit | evaluates both comparisons and is true for either player kind.
        bool ret =  (m_enemy_type == eActiveEnemyType.AET_PLAYER_AIR) | 
                    (m_enemy_type == eActiveEnemyType.AET_PLAYER_GROUND);
        return ret;
    }

    public GameObject           m_enemy_go;
    public eActiveEnemyType     m_enemy_type = eActiveEnemyType.AET_ENEMY_AIR;
}

[Serializable]
public class MissionInfo
{
    public MissionInfo(string _mission_name, string _mission_name_2, string _game_center_id)
    {
        mission_name    = _mission_name;
        mission_name_2  = _mission_name_2;
        game_center_id  = _game_center_id;
    }

    public string   mission_name;
    public string   mission_name_2;
    public string   game_center_id;
}
