/*
 * Runs the mission-complete screen. Awake restores the music volume, picks the enemy icon set from
 * s_stast_type_name, reads the saved total score and shows ads. Start fills sample statistics when
 * globals.s_debug is set and no statistics exist. OnGUI redraws everything on each call: score
 * rows, the static last-highest column with new-record icons, a centred grid of per-enemy kill
 * percentages, and a Continue button. Continue or the cancel key only sets m_load_next_level, and
 * a later OnGUI call does the actual level load.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class gui_victory_level : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin mySkin;
    public UnityEngine.Texture gui_victory_texture;
    public UnityEngine.Texture new_icon_texture;
    public UnityEngine.Color color_total_score = new UnityEngine.Color(1f, 1f, 1f, 1f);
    public UnityEngine.Color color_mission_score = new UnityEngine.Color(1f, 1f, 1f, 1f);
    public UnityEngine.Color color_kill_percentage = new UnityEngine.Color(1f, 1f, 1f, 1f);
    public UnityEngine.Color color_highest_score = new UnityEngine.Color(1f, 1f, 1f, 1f);
    public UnityEngine.Texture[] enemy_textures;
    public UnityEngine.Texture[] enemy_textures_siberia;
    public UnityEngine.Texture[] enemy_textures_egypt;
    public UnityEngine.Texture[] enemy_textures_sea;
    public UnityEngine.Texture[] enemy_textures_normandy;
    /// <summary>
    /// These statics are not serialized, so they keep their values across scene loads for the whole
    /// run. The three s_last_highest_* values fill the "Last Highest Score" column and are the
    /// thresholds for the new-record icons.
    /// </summary>
    [System.NonSerialized] public static bool s_show_full_version_info;
    [System.NonSerialized] public static int s_last_highest_total_score;
    [System.NonSerialized] public static int s_last_highest_mission_score;
    [System.NonSerialized] public static int s_last_highest_kill_percentage;
    /// <summary>
    /// Selects the enemy icon array in Awake. Any name not matched there, including the default
    /// "green", falls back to enemy_textures.
    /// </summary>
    [System.NonSerialized] public static string s_stast_type_name = "green";
    private bool m_load_next_level;
    private UnityEngine.Texture[] m_enemy_textures;
    private GUIMy m_gui_my;
    private int m_total_score = 0;
    /// <summary>
    /// Column x positions and the first column's width, in PlatformUtils.GuiRect units, where a
    /// full row spans 0 to 320.
    /// </summary>
    [System.NonSerialized] public static int m_score_1_col_x;
    [System.NonSerialized] public static int m_score_1_col_w = 70;
    [System.NonSerialized] public static int m_score_2_col_x;

    /// <summary>
    /// Fixes the label/value split at x 155 and the highest-score column at x 255, which leaves
    /// that column 65 units wide.
    /// </summary>
    static gui_victory_level()
    {
        float col0_start = 155f;
        float col1_start = 255f;
        m_score_1_col_x = (int)col0_start;
        m_score_2_col_x = (int)col1_start;
    }

    public virtual void Awake()
    {
        // This instance is used only for ButtonAccept in OnGUI.
        m_gui_my = this.gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

        float musvol = 1f;
        // Without a saved music_volume, the music plays at full volume 1.
        if (UnityEngine.PlayerPrefs.HasKey("music_volume"))
        {
            musvol = UnityEngine.PlayerPrefs.GetFloat("music_volume");
        }

        UnityEngine.GameObject music_go = UnityEngine.GameObject.Find("Music");
        // Stays null when no object named "Music" exists, and in that case the music setup below
        // is skipped.
        UnityEngine.AudioSource music = !music_go ? null : music_go.audio;

        if (music)
        {
            // ignoreListenerVolume stops AudioListener.volume from scaling the music. Equal 20000
            // min and max distances keep the source far beyond any rolloff range.
            music.ignoreListenerVolume = true;
            music.volume = musvol;
            music.minDistance = 20000f;
            music.maxDistance = 20000f;
            music.Play();
        }

        if (s_stast_type_name == "siberia") m_enemy_textures = enemy_textures_siberia;
        else if (s_stast_type_name == "sea") m_enemy_textures = enemy_textures_sea;
        else if (s_stast_type_name == "egypt") m_enemy_textures = enemy_textures_egypt;
        else if (s_stast_type_name == "normandia") m_enemy_textures = enemy_textures_normandy;
        else m_enemy_textures = enemy_textures;

        if (globals.s_chinese_version || PlatformUtils.IsLandscape())
        {
            // Reloads the background by its own name through GUIMy.LoadGUITexture and keeps the
            // inspector texture when nothing is returned.
            UnityEngine.Texture t = GUIMy.LoadGUITexture(this.gui_victory_texture.name);
            if (t) this.gui_victory_texture = t;
        }

        m_total_score = UnityEngine.PlayerPrefs.GetInt(globals.GetTotalScoreID(), 0);
        // When this mission scored below the last highest mission score, the shortfall is
        // subtracted from the saved total. Example: saved 23000, last highest 12000, mission 10000
        // gives 23000 - 2000 = 21000.
        if (globals.s_mission_score < s_last_highest_mission_score)
        {
            m_total_score -= s_last_highest_mission_score - globals.s_mission_score;
        }

        AdsUtils.ShowAds();
        AdsUtils.RequestFreshAd();

        GUIMy.ShowCursor();

        if (PlatformUtils.IsLandscape())
            PlatformUtils.SetWideGui(true);
    }

    public virtual void Start()
    {
        // Builds sample data for entries 1 to 29 with killed = i and spawned = (i + 1) * 2. Entry
        // 3 therefore shows 3 * 100 / 8 = 37 %. Entry 0 is skipped here, and OnGUI ignores it too.
        if (globals.s_debug && RuntimeServices.EqualityOperator(globals.s_stats_killed, null))
        {
            globals.InitStatsArrays();
            for (int i = 0; i < 30; i++)
            {
                if (i == 0) continue;
                globals.s_stats_killed[i] = i;
                globals.s_stats_spawned[i] = (i + 1) * 2;
            }

            globals.s_destroyed_enemies_count = 6;
            globals.s_spawned_enemies_count = 50;
            globals.s_mission_score = 15000;
            m_total_score = 23000;
            s_last_highest_total_score = 20000;
            s_last_highest_mission_score = 12000;
            s_last_highest_kill_percentage = 10;

            // Repeats the Awake adjustment because the totals were just overwritten. With these
            // numbers 15000 is not below 12000, so the total stays at 23000.
            if (globals.s_mission_score < s_last_highest_mission_score)
            {
                m_total_score -= s_last_highest_mission_score - globals.s_mission_score;
            }
        }

        InputMy.ClearState();
    }

    public virtual void OnGUI()
    {
        UnityEngine.GUI.skin = this.mySkin;

        // Goes to the last scene in the build list instead of the checkpoint. The return skips all
        // drawing for that call.
        if (s_show_full_version_info && m_load_next_level)
        {
            gui_victory_finished_game_level.s_from_main_menu = false;
            globals.LoadLevelMy(UnityEngine.Application.levelCount - 1, false);
            return;
        }

        UnityEngine.GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");
        if (this.gui_victory_texture)
        {
            if (PlatformUtils.IsLandscape()) UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), this.gui_victory_texture, UnityEngine.ScaleMode.StretchToFill, false);
            else UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRectFull(), this.gui_victory_texture, UnityEngine.ScaleMode.StretchToFill, false);
        }

        int kill_percentage = globals.GetKillPercentage();
        // In landscape the coloured row bars reach 10 units further left and are widened to match.
        float offset_x = !PlatformUtils.IsLandscape() ? 0f : 10f;
        GUIMy.BoxColored(PlatformUtils.GuiRect(m_score_2_col_x, 55, 320 - m_score_2_col_x, 100), this.color_highest_score);
        GUIMy.BoxColored(PlatformUtils.GuiRect(-offset_x, 95, 320 + offset_x, 20), this.color_total_score);
        GUIMy.BoxColored(PlatformUtils.GuiRect(-offset_x, 115, 320 + offset_x, 20), this.color_mission_score);
        GUIMy.BoxColored(PlatformUtils.GuiRect(-offset_x, 135, 320 + offset_x, 20), this.color_kill_percentage);

        globals.EmbosedText(PlatformUtils.GuiRect(0, 5, 320, 40), "Mission Completed", new UnityEngine.Color(0.2f, 0.1f, 0.05f, 1f), true);
        globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 30, 320, 30), globals.GetMissionName(), new UnityEngine.Color(0f, 0f, 0f, 1f), false);
        globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 50, 320, 30), ((!globals.IsArcade()) ? "Survival" : "Arcade") + " - " + globals.GetDifficultyText(), new UnityEngine.Color(0.2f, 0.1f, 0.05f, 1f), false);

        // When s_endless_score_visible is set, the first row reads "Score:" and shows
        // player_controller.s_player_score instead of m_total_score. Labels are right-aligned to
        // end at m_score_1_col_x, and the longer labels start at -50.
        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 90, m_score_1_col_x, 30), (!globals.s_endless_score_visible) ? "Total Score:" : "Score:", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(-50, 110, m_score_1_col_x + 50, 30), "Mission Score:", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(-50, 130, m_score_1_col_x + 50, 30), "Kill Percentage:", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 150, m_score_1_col_x, 30), (!globals.s_chinese_version) ? "$:" : "$ :", new UnityEngine.Color(1f, 0.8f, 0f, 1f), eTextAlign.TA_RIGHT, false);

        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 90, m_score_1_col_w, 30), (!globals.s_endless_score_visible) ? m_total_score.ToString() : player_controller.s_player_score.ToString(), new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 110, m_score_1_col_w, 30), globals.s_mission_score.ToString(), new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 130, 70, 30), kill_percentage + " %", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 150, m_score_1_col_w, 30), player_controller.s_player_coins.ToString(), new UnityEngine.Color(1f, 0.8f, 0f, 1f), eTextAlign.TA_RIGHT, false);

        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x - 20, 50, 320 - m_score_2_col_x + 40, 50), "Last\nHighest\nScore", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER, false, 0.75f);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x - 10, 90, 320 - m_score_2_col_x - 5 + 10, 30), s_last_highest_total_score.ToString(), new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false, 0.75f);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x - 10, 110, 320 - m_score_2_col_x - 5 + 10, 30), s_last_highest_mission_score.ToString(), new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false, 0.75f);

        // The comparison is strict, so equalling the old record shows no icon. The icons sit at x
        // 155 + 70 + 5 = 230, just right of the value column. The total-score icon is left out in
        // endless mode.
        if (globals.s_mission_score > s_last_highest_mission_score)
        {
            if (!globals.s_endless_score_visible) UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRect(m_score_1_col_x + m_score_1_col_w + 5, 95, 20, 20), this.new_icon_texture);
            UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRect(m_score_1_col_x + m_score_1_col_w + 5, 115, 20, 20), this.new_icon_texture);
        }
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x, 130, 320 - m_score_2_col_x - 5, 30), s_last_highest_kill_percentage + " %", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_RIGHT, false, 0.75f);
        if (kill_percentage > s_last_highest_kill_percentage)
        {
            UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRect(m_score_1_col_x + m_score_1_col_w + 5, 135, 20, 20), this.new_icon_texture);
        }

        // Two passes use the same filter (index above 0, spawned above 0, texture present), so
        // total_icons equals the number of icons drawn, and the last-row centring depends on that.
        // Both stats arrays must be at least as long as m_enemy_textures.
        if (globals.s_stats_killed != null)
        {
            int total_icons = 0;
            int i;
            for (i = 0; i < m_enemy_textures.Length; i++)
            {
                if (globals.s_stats_spawned[i] > 0 && i != 0)
                {
                    if (m_enemy_textures[i]) total_icons++;
                }
            }

            float icon_scale = 15;
            int icon_index = 0;
            for (i = 0; i < m_enemy_textures.Length; i++)
            {
                if (globals.s_stats_spawned[i] > 0 && i != 0)
                {
                    if (!m_enemy_textures[i]) continue;

                    // Reuses kill_percentage for each enemy type with truncating integer division.
                    // The spawned > 0 filter rules out division by zero.
                    kill_percentage = (globals.s_stats_killed[i] * 100) / globals.s_stats_spawned[i];

                    // Lays the icons out in four columns 77 units apart, with rows 87 units apart
                    // starting at y 180.
                    int x = (int)((icon_index % 4) * 77);

                    // Centres a partial last row by shifting it half the width of its empty slots.
                    // Example: with 6 icons, 6 % 4 = 2, so icons 4 and 5 shift by 2 * 77 * 0.5 =
                    // 77 and land at x 77 and 154.
                    if (total_icons % 4 != 0 && icon_index >= total_icons - (total_icons % 4))
                        x += (int)(((4 - (total_icons % 4)) * 77) * 0.5f);

                    // Each icon is drawn 65 units square (50 + icon_scale) and nudged 7.5 left and
                    // 6 up from its slot origin.
                    UnityEngine.GUI.DrawTexture(PlatformUtils.GuiRect(x + 17 - icon_scale * 0.5f, (int)(icon_index / 4) * 87 + 180 - icon_scale * 0.4f, 50 + icon_scale, 50 + icon_scale),
                                                m_enemy_textures[i], UnityEngine.ScaleMode.ScaleToFit);

                    globals.ShadowTextSmall(PlatformUtils.GuiRect(x + 10, (int)(icon_index / 4) * 87 + 230, 64, 20), kill_percentage + " %", new UnityEngine.Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER, false);

                    icon_index++;
                }
            }
        }

        // Loading happens on the OnGUI call after the one that set the flag. The Chinese version
        // drops the background reference and unloads unused assets first. timeScale is reset to 1
        // before globals.LoadCheckpointAndLevel runs.
        if (this.m_load_next_level)
        {
            if (globals.s_chinese_version)
            {
                this.gui_victory_texture = null;
                UnityEngine.Resources.UnloadUnusedAssets();
            }

            UnityEngine.Time.timeScale = 1f;
            globals.LoadCheckpointAndLevel();
        }
        else if (m_gui_my.ButtonAccept(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRectFullY(40, 430, 240, 40) : PlatformUtils.GuiRect(40, 430, 240, 40), "Continue"))
        {
            // Portrait places the button with GuiRectFullY and landscape with GuiRect. Both paths
            // only set the flag.
            m_load_next_level = true;
        }
        else if (InputMy.GetCancelKey()) m_load_next_level = true;

        // Drawn last, so the cursor appears above every other element.
        GUIMy.RenderCursor();
    }

    public virtual void Main()
    {
    }
}
