/*
 * Holds one achievement's settings and progress as public fields, with defaults set by the
 * constructor.
 */
using UnityEngine;

/// <summary>
/// The attribute lets Unity and .NET serializers store these public fields, so renaming one can
/// drop values already saved.
/// </summary>
[System.Serializable]
public class AchievementMy
{
    public bool done;
    public string short_name;
    public string text_1;
    public string text_2;
    public string text_1_long;
    public string text_2_long;
    public string identifier;
    public int identifier_OpenFeint;
    public int condition_count;
    public int percentage;
    public eEnemyType enemy_type;
    public eStatsWeaponType weapon_type;
    public eAchievementsType achievement_type;
    public int mission_ix;
    public Texture icon;
    public eGameMode game_mode;
    public int points;

    public AchievementMy()
    {
        // Every string field starts empty rather than null.
        this.short_name = string.Empty;
        this.text_1 = string.Empty;
        this.text_2 = string.Empty;
        this.text_1_long = string.Empty;
        this.text_2_long = string.Empty;
        this.identifier = string.Empty;
        this.enemy_type = eEnemyType.ET_ENEMY;
        this.weapon_type = eStatsWeaponType.SWT_NONE;
        this.achievement_type = eAchievementsType.AT_NORMAL;
        // Defaults are mission index -1, arcade mode and 10 points, and serialized data may
        // overwrite them.
        this.mission_ix = -1;
        this.game_mode = eGameMode.GM_ARCADE;
        this.points = 10;
    }
}
