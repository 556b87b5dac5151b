/*
 * Runs the in-game upgrade shop as a Unity immediate-mode GUI overlay. Awake builds a static
 * catalogue of ShopData entries once, with one entry per purchasable level of each weapon slot,
 * and then hides the object. OnShowShop opens the shop: it pauses audio, unlocks entries whose
 * kill-count targets are met and resets the selection. OnGUI steps through a numbered state
 * machine of fades into and out of the shop, and calls GUIShop to draw the grid and the detail
 * panel while the shop is visible. ShowItemButton draws one grid cell per slot, picks the entry
 * for the player's next level, and sets the selection and whether Buy is allowed; GUIShop reads
 * both when it draws the panel and handles a purchase.
 */
using System;

#pragma warning disable 219
#pragma warning disable 1634, 1691
#pragma warning disable 162
#pragma warning disable 1717, 1718

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Only one instance is live, kept in s_instance. The catalogue and the selected index are static,
/// so every instance shares them and they outlive any single component.
/// </summary>
[Serializable]
public class gui_shop : MonoBehaviour
{
    public  GUISkin mySkin;
    public  Texture shop_double_shot;
    public  Texture shop_triple_shot;
    public  Texture shop_quad_shot;
    public  Texture shop_auto_rockets;
    public  Texture shop_super_bomb;
    public  Texture shop_background;
    public  Texture shop_turret;
    public  Texture shop_extra_life;
    public  Texture shop_side_planes;
    public  Texture shop_sw_timewarp;
    public  Texture shop_sw_lighting;
    public  Texture shop_sw_shield;
    public  Texture shop_sw_rockets;
    public  Texture shop_star;
    public  Texture shop_locked;
    public  Texture shop_new;
    public  Texture shop_locked_progress;
    public  Texture shop_locked_dark;
    /// <summary>
    /// Indexed directly by weapon_slot, which runs from 1 to 10 in the catalogue. ShowItemButton
    /// checks the array length and for a non-null texture before drawing, so a shorter array or an
    /// empty element just leaves the cell without an icon.
    /// </summary>
    public  Texture[] shop_icons;
    [NonSerialized]
    public static UnityScript.Lang.Array s_shop_data;
    private eShopMenuType m_menu_type;
    [NonSerialized]
    public static int s_shop_selected_item_ix = -1;
    [NonSerialized]
    public static gui_shop s_instance;
    /// <summary>
    /// Shop phase: 0 darkens over the game, 1 uncovers the shop, 2 is interactive, 3 darkens over
    /// the shop, 4 uncovers the game, 5 closes on the next OnGUI pass, and 6 is closed. Each fade
    /// advances once k reaches 1.
    /// </summary>
    private int m_state;
    /// <summary>
    /// Real-time start of the current fade. It is reset at every state step, so each fade lasts
    /// half a second.
    /// </summary>
    private float m_fade_in_start_time;
    /// <summary>
    /// Whether the selected entry can be bought. ShowItemButton recomputes it when it draws the
    /// selected cell, and it is cleared on opening and after a purchase.
    /// </summary>
    private bool m_buy_enabled;
    /// <summary>
    /// Keyboard cursor row in the five-row, two-column grid. Arrow keys keep it within rows 0 to 4,
    /// and the cell at the cursor takes the selection.
    /// </summary>
    private int m_select_item_row;
    private int m_select_item_column;
    private GUIMy m_gui_my;
    private Vector2 m_list_scroll_pos;
    private int m_list_prev_mouse_pos_y;
    private int m_list_start_mouse_pos_y;
    private bool m_list_mouse_down;
    private bool m_list_scrolling;
    private bool m_list_wait_button_up;
    private float m_list_scroll_speed;
    private float m_prev_time;
    private float m_prev_time_delta;
    private float m_prev_shift_delta;
    /// <summary>
    /// Sets field defaults for a new component; Awake repeats the menu type and does the real
    /// setup.
    /// </summary>
    public gui_shop()
    {
        m_menu_type = eShopMenuType.SHOP_MENU_MAIN;
        m_list_scroll_pos = Vector2.zero;
    }
    /// <summary>
    /// Adds the GUIMy helper that provides the Accept and Cancel buttons, and registers this
    /// component as s_instance. It then fills the catalogue if it is empty and deactivates the
    /// object, so the shop stays hidden until the object is activated again.
    /// </summary>
    public virtual void Awake()
    {
        m_gui_my = (GUIMy)gameObject.AddComponent(typeof(GUIMy));
        useGUILayout = false;
        s_instance = this;
        m_menu_type = eShopMenuType.SHOP_MENU_MAIN;
        int i = 0;
        // Because the catalogue is static, a later instance reuses it, and this check keeps
        // entries from being added twice.
        if (RuntimeServices.EqualityOperator(s_shop_data, null))
        {
            s_shop_data = new UnityScript.Lang.Array();
            ShopData data = new ShopData();
            // Cannon (slot 1) has fourteen levels, weapon_update 1 to 14, each with max_update 14.
            // ShowItemButton offers the entry whose weapon_update is one above the player's
            // current weapon_upgrade.
            data.button_name = "Cannon";
            data.item_name = "Single\nShot";
            data.description = "Power: 2";
            data.weapon_slot = 1;
            data.weapon_update = 1;
            data.max_update = 14;
            data.item_texture = shop_double_shot;
            data.price = 400;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Single\nShot";
            data.description = "Power: 3";
            data.weapon_slot = 1;
            data.weapon_update = 2;
            data.max_update = 14;
            data.item_texture = shop_double_shot;
            data.price = 400;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Double\nShot";
            data.description = "Power: 1";
            data.weapon_slot = 1;
            data.weapon_update = 3;
            data.max_update = 14;
            data.item_texture = shop_double_shot;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Double\nShot";
            data.description = "Power: 2";
            data.weapon_slot = 1;
            data.weapon_update = 4;
            data.max_update = 14;
            data.item_texture = shop_double_shot;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Double\nShot";
            data.description = "Power: 3";
            data.weapon_slot = 1;
            data.weapon_update = 5;
            data.max_update = 14;
            data.item_texture = shop_double_shot;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Triple\nShot";
            data.description = "Power: 1";
            data.weapon_slot = 1;
            data.weapon_update = 6;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 600;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Triple\nShot";
            data.description = "Power: 2";
            data.weapon_slot = 1;
            data.weapon_update = 7;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 600;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Triple\nShot";
            data.description = "Power: 3";
            data.weapon_slot = 1;
            data.weapon_update = 8;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 600;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Spread\nTriple Shot";
            data.description = "Power: 1";
            data.weapon_slot = 1;
            data.weapon_update = 9;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 700;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Spread\nTriple Shot";
            data.description = "Power: 2";
            data.weapon_slot = 1;
            data.weapon_update = 10;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 700;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Spread\nTriple Shot";
            data.description = "Power: 3";
            data.weapon_slot = 1;
            data.weapon_update = 11;
            data.max_update = 14;
            data.item_texture = shop_triple_shot;
            data.price = 700;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Quad\nShot";
            data.description = "Power: 1";
            data.weapon_slot = 1;
            data.weapon_update = 12;
            data.max_update = 14;
            data.item_texture = shop_quad_shot;
            data.price = 800;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Quad\nShot";
            data.description = "Power: 2";
            data.weapon_slot = 1;
            data.weapon_update = 13;
            data.max_update = 14;
            data.item_texture = shop_quad_shot;
            data.price = 800;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Cannon";
            data.item_name = "Quad\nShot";
            data.description = "Power: 3";
            data.weapon_slot = 1;
            data.weapon_update = 14;
            data.max_update = 14;
            data.item_texture = shop_quad_shot;
            data.price = 800;
            s_shop_data.Add(data);
            data = new ShopData();
            // Bomb (slot 2) has levels 1 to 3. Only the first is locked, behind 100 destroyed
            // buildings, so later levels carry no unlock condition.
            data.button_name = "Bomb";
            data.item_name = "Super\nBomb";
            data.description = "Large\narea of effect";
            data.weapon_slot = 2;
            data.weapon_update = 1;
            data.max_update = 3;
            data.item_texture = shop_super_bomb;
            data.price = 450;
            data.locked = true;
            data.locked_button_name = "Bomb 100\nbuildings";
            data.locked_description = "Bomb\n100 buildings";
            data.locked_condition_enemy = eEnemyType.ET_BUILDING;
            data.locked_condition_cnt = 100;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Bomb";
            data.item_name = "Super\nBomb";
            data.description = "Faster reload";
            data.weapon_slot = 2;
            data.weapon_update = 2;
            data.max_update = 3;
            data.item_texture = shop_super_bomb;
            data.price = 450;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Bomb";
            data.item_name = "Super\nBomb";
            data.description = "Faster reload";
            data.weapon_slot = 2;
            data.weapon_update = 3;
            data.max_update = 3;
            data.item_texture = shop_super_bomb;
            data.price = 450;
            s_shop_data.Add(data);
            // Extra lives (slot 6) get weapon_update 0 up to s_max_lifes_cnt - 1. The grid passes
            // lifes_cnt - 1 as the current level, so with 2 lives the offered entry is
            // weapon_update 2.
            for (i = 0; i < player_controller.s_max_lifes_cnt; i++)
            {
                data = new ShopData();
                data.button_name = "Extra Life";
                data.item_name = "Extra\nLife";
                data.description = "+ 1 life";
                data.weapon_slot = 6;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_lifes_cnt - 1;
                data.item_texture = shop_extra_life;
                data.price = 500;
                s_shop_data.Add(data);
            }
            data = new ShopData();
            // Homing rockets here and the turret below number their levels from 0 to 2. Only their
            // level-0 entry is locked.
            data.button_name = "Homing\nRockets";
            data.item_name = "Homing\nRockets";
            data.description = "Firerate: 1";
            data.weapon_slot = 3;
            data.weapon_update = 0;
            data.max_update = 2;
            data.item_texture = shop_auto_rockets;
            data.price = 500;
            data.locked = true;
            data.locked_button_name = "Destroy 150\nAircrafts";
            data.locked_description = "Destroy\n150 Aircrafts";
            data.locked_condition_enemy = eEnemyType.ET_AIR_ENEMY;
            data.locked_condition_cnt = 150;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Homing\nRockets";
            data.item_name = "Homing\nRockets";
            data.description = "Firerate: 2";
            data.weapon_slot = 3;
            data.weapon_update = 1;
            data.max_update = 2;
            data.item_texture = shop_auto_rockets;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Homing\nRockets";
            data.item_name = "Homing\nRockets";
            data.description = "Firerate: 3";
            data.weapon_slot = 3;
            data.weapon_update = 2;
            data.max_update = 2;
            data.item_texture = shop_auto_rockets;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Turret";
            data.item_name = "Turret";
            data.description = "Auto fire\nto enemy units";
            data.weapon_slot = 4;
            data.weapon_update = 0;
            data.max_update = 2;
            data.item_texture = shop_turret;
            data.price = 500;
            data.locked = true;
            data.locked_button_name = "Destroy 25\nturrets";
            data.locked_description = "Destroy\n25 turrets";
            data.locked_condition_enemy = eEnemyType.ET_TURRET;
            data.locked_condition_cnt = 25;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Turret";
            data.item_name = "Turret";
            data.description = "+ 1 life";
            data.weapon_slot = 4;
            data.weapon_update = 1;
            data.max_update = 2;
            data.item_texture = shop_turret;
            data.price = 500;
            s_shop_data.Add(data);
            data = new ShopData();
            data.button_name = "Turret";
            data.item_name = "Turret";
            data.description = "+ 1 life";
            data.weapon_slot = 4;
            data.weapon_update = 2;
            data.max_update = 2;
            data.item_texture = shop_turret;
            data.price = 500;
            s_shop_data.Add(data);
            // Wingmen (slot 5) reuse the life count as their level range, 0 to s_max_lifes_cnt -
            // 1. Level 0 has an empty description.
            for (i = 0; i <= (player_controller.s_max_lifes_cnt - 1); i++)
            {
                data = new ShopData();
                data.button_name = "Wingmen";
                data.item_name = "Wingmen";
                data.description = (i != 0) ? "+ 1 life" : string.Empty;
                data.weapon_slot = 5;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_lifes_cnt - 1;
                data.item_texture = shop_side_planes;
                data.price = 500;
                s_shop_data.Add(data);
            }
            // Each special weapon (slots 7 to 10) has a level-0 entry that buys the weapon, plus
            // levels 1 to s_max_sw_upgrade priced at 100 each. Buying a level-0 entry in GUIShop
            // passes level 2 to UpdateWeaponsFromShop.
            for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
            {
                data = new ShopData();
                data.button_name = "TimeWarp";
                data.item_name = "TimeWarp";
                data.description = (i == 0) ? "Slowdown time" : "Ammo";
                data.weapon_slot = 7;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_sw_upgrade;
                data.item_texture = shop_sw_timewarp;
                data.price = (i == 0) ? 600 : 100;
                // Only level 0 carries the unlock condition.
                if (i == 0)
                {
                    data.locked = true;
                    data.locked_button_name = "50 Ground\nEnemies";
                    data.locked_description = "Destroy\n50 Ground Enemies";
                    data.locked_condition_enemy = eEnemyType.ET_GROUND_ENEMY;
                    data.locked_condition_cnt = 50;
                }
                s_shop_data.Add(data);
            }
            for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
            {
                data = new ShopData();
                data.button_name = "Lightning";
                data.item_name = "Lightning";
                data.description = (i == 0) ? string.Empty : "Ammo";
                // Lightning has no unlock condition. Its locked_description is shown instead
                // whenever the plane model index is not 0, which the shop treats like a lock.
                data.locked_description = "Not available for this plane";
                data.weapon_slot = 9;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_sw_upgrade;
                data.item_texture = shop_sw_lighting;
                data.price = (i == 0) ? 750 : 100;
                s_shop_data.Add(data);
            }
            for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
            {
                data = new ShopData();
                data.button_name = "Shield";
                data.item_name = "Shield";
                data.description = (i == 0) ? string.Empty : "Ammo";
                data.weapon_slot = 8;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_sw_upgrade;
                data.item_texture = shop_sw_shield;
                data.price = (i == 0) ? 1000 : 100;
                if (i == 0)
                {
                    data.locked = true;
                    data.locked_button_name = "Destroy 75\nSquadrons";
                    data.locked_description = "Destroy 75\nAircraft Squadrons";
                    data.locked_condition_enemy = eEnemyType.ET_FORMATION;
                    data.locked_condition_cnt = 75;
                }
                s_shop_data.Add(data);
            }
            for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
            {
                data = new ShopData();
                data.button_name = "Super\nRockets";
                data.item_name = "Super\nRockets";
                data.description = (i == 0) ? "Homing Rockets" : "Ammo";
                data.weapon_slot = 10;
                data.weapon_update = i;
                data.max_update = player_controller.s_max_sw_upgrade;
                data.item_texture = shop_sw_rockets;
                data.price = (i == 0) ? 1250 : 100;
                if (i == 0)
                {
                    data.locked = true;
                    data.locked_button_name = "Destroy 500\nEnemies";
                    data.locked_description = "Destroy\n500 Enemies";
                    data.locked_condition_enemy = eEnemyType.ET_ENEMY;
                    data.locked_condition_cnt = 500;
                }
                s_shop_data.Add(data);
            }
        }

        // Deactivated right after setup, so Update and OnGUI run only once the object is activated
        // again.
        gameObject.active = false;
    }
    public virtual void Update()
    {
        // Refreshes once per frame the input state that GUIShop later reads through InputMy's key
        // getters.
        InputMy.UpdateState();
    }
    /// <summary>
    /// Unity calls this for every GUI event, possibly several times per frame. The shop is drawn
    /// first and the fade overlay second, so the overlay covers it.
    /// </summary>
    public virtual void OnGUI()
    {
        useGUILayout = false;
        GUI.skin = mySkin;
        // States 1 to 3 draw the shop: while it fades in, while it is interactive, and while it
        // fades out.
        if (m_state == 1 || m_state == 2 || m_state == 3)
        {
            // StartCoroutine runs GUIShop synchronously up to its first yield, so all of its GUI
            // calls happen inside this OnGUI call. It yields only after a mouse release.
            StartCoroutine_Auto(GUIShop());
            GUIMy.RenderCursor();
        }
        // States 0, 1, 3 and 4 draw the black overlay. k grows by 2 per real second, so each fade
        // lasts 0.5 s; at 0.25 s, k is 0.5 and the alpha is 0.5 in either direction.
        if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4)
        {
            float k = 2f * (Time.realtimeSinceStartup - m_fade_in_start_time);
            Color prev_color = GUI.color;
            // Tinting the background texture black gives a plain overlay. States 0 and 3 darken
            // with alpha k, and states 1 and 4 uncover with alpha 1 - k. The clamp holds alpha in
            // 0 to 1 once k passes 1.
            GUI.color = new Color(0, 0, 0, Mathf.Clamp((m_state == 1 || m_state == 4) ? (1f - k) : k, 0, 1));
            GUI.DrawTexture(PlatformUtils.GuiRectFull(), shop_background);
            GUI.color = prev_color;
            // When a fade completes, the next state starts with a fresh timer. Entering state 2
            // shows the cursor, and shows ads only when ads are enabled and the ad-offset call
            // returns true.
            if (k >= 1f)
            {
                m_fade_in_start_time = Time.realtimeSinceStartup;
                m_state++;
                if (m_state == 2)
                {
                    if (globals.s_ads_enabled && PlatformUtils.GuiAdsOffset())
                    {
                        AdsUtils.ShowAds();
                        AdsUtils.RequestFreshAd();
                    }
                    GUIMy.ShowCursor();
                }
            }
        }
        // State 5 runs once after the last fade and moves straight to 6.
        if (m_state == 5)
        {
            m_state = 6;
            // Clears every "new" badge, so it shows only on the visit during which the entry
            // unlocked; the PlayerPrefs key set in OnShowShop keeps it from being set again.
            for (int j = 0; j < s_shop_data.length; j++)
            {
                ShopData data = (ShopData)s_shop_data[j];
                data.locked_new = false;
            }
            PlatformUtils.GuiAdsOffsetReset();
            // Restores normal time and audio, and tells the player object to apply the bought
            // upgrades. It then hides the shop until it is opened again.
            Time.timeScale = 1f;
            player_controller.s_paused = false;
            player_controller.PlayMusicAndSounds(true);
            player_controller.s_player.SendMessage("OnWeaponUpgrade");
            gameObject.active = false;
        }
    }
    /// <summary>
    /// Opens the shop. It starts the first fade, pauses audio, refreshes the kill statistics and
    /// re-evaluates every locked entry, then resets the selection and input. The fade timer uses
    /// realtimeSinceStartup, which Time.timeScale does not scale.
    /// </summary>
    public virtual void OnShowShop()
    {
        m_state = 0;
        player_controller.PauseMusicAndSounds();
        m_fade_in_start_time = Time.realtimeSinceStartup;
        m_buy_enabled = false;
        globals.StatsRecalcEnemies();
        for (int i = 0; i < s_shop_data.length; i++)
        {
            ShopData shop_data = (ShopData)s_shop_data[i];
            if (shop_data.locked)
            {
                // Progress is kills of the required enemy type divided by the target; for example,
                // 40 of 100 buildings gives 0.4. A zero target gives 0 instead of a division by
                // zero.
                if (shop_data.locked_condition_cnt != 0)
                    shop_data.unlock_progress = ((float)(globals.s_stats_overall_killed[(int)shop_data.locked_condition_enemy])) / shop_data.locked_condition_cnt;
                else
                    shop_data.unlock_progress = 0;
                // The global flags unlock everything without marking entries new. Otherwise an
                // entry unlocks once the kill count reaches its target, so any entry still locked
                // has progress below 1.
                if (globals.s_all_weapons_unlocked || globals.s_chinese_version)
                    shop_data.locked = false;
                else if (shop_data.locked_condition_enemy != eEnemyType.ET_NONE && shop_data.locked_condition_cnt <= globals.s_stats_overall_killed[(int)shop_data.locked_condition_enemy])
                {
                    shop_data.locked = false;
                    // The key is button_name plus a suffix, so the "new" badge appears the first
                    // time an entry with that button name unlocks, and not again while the key is
                    // stored.
                    if (!PlayerPrefs.HasKey(RuntimeServices.op_Addition(shop_data.button_name, "_unlocked5")))
                    {
                        shop_data.locked_new = true;
                        PlayerPrefs.SetInt(RuntimeServices.op_Addition(shop_data.button_name, "_unlocked5"), 1);
                    }
                }
            }
        }
        // The return value is ignored here; when state 2 starts, the same call decides whether ads
        // are shown.
        if (globals.s_ads_enabled)
            PlatformUtils.GuiAdsOffset();
        InitShopSelect();

        InputMy.ClearState();
    }
    /// <summary>
    /// Clears the selection so the first cell drawn, the cannon at row 0 and column 0, claims it.
    /// Puts the keyboard cursor on that cell and zeroes the list-drag fields.
    /// </summary>
    public virtual void InitShopSelect()
    {
        s_shop_selected_item_ix = -1;
        m_list_mouse_down = false;
        m_list_scrolling = false;
        m_list_wait_button_up = false;
        m_list_scroll_speed = 0;
        m_prev_time = Time.realtimeSinceStartup;
        m_prev_time_delta = 0;
        m_select_item_row = 0;
        m_select_item_column = 0;
    }
    /// <summary>
    /// Draws one pass of the shop: the backdrop, the five-by-two grid of slot cells inside a scroll
    /// view, the detail panel with its Buy button, and the Back button. Order matters, because
    /// ShowItemButton updates the selection and m_buy_enabled before the panel reads them.
    /// </summary>
    public virtual IEnumerator GUIShop()
    {
        // Set only in the unlocked branch of the panel, and read by the Buy handler. Buy can only
        // be enabled after that branch runs, because m_buy_enabled requires an unlocked entry.
        bool is_special_weapon = default(bool);
        Color prev_color = GUI.color;
        if (!PlatformUtils.IsIPhone())
            GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0, 0, 0, 0.85f));
        GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), shop_background);
        GUIMy.Rectangle(PlatformUtils.GuiRect(0, 0, 320, 480));
        // Input.mousePosition counts y from the bottom while GUI counts it from the top; flipping
        // gives the distance from the top edge.
        int screen_pos_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
        int max_scroll_pos_y = 200;
        int scroll_height = 284;
        // Debug aid: a mouse-down in the top 60 units adds 1000 coins.
        if (Event.current.type == EventType.MouseDown && globals.s_debug && !(screen_pos_y >= 60))
            player_controller.s_player_coins = player_controller.s_player_coins + 1000;
        GUI.BeginScrollView(PlatformUtils.GuiRect(0, 129, 320, scroll_height), m_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 300, max_scroll_pos_y));
        int item_row = 0;
        // Only one arrow is applied per pass, checked in the order left, right, down, up. The
        // bounds keep the cursor in columns 0 to 1 and rows 0 to 4, matching the ten cells below.
        if (InputMy.GetLeftKey() && m_select_item_column > 0)
            m_select_item_column--;
        else if (InputMy.GetRightKey() && m_select_item_column < 1)
            m_select_item_column++;
        else if (InputMy.GetDownKey() && m_select_item_row < 4)
            m_select_item_row++;
        else if (InputMy.GetUpKey() && m_select_item_row > 0)
            m_select_item_row--;
        // Each call passes a slot and the player's current level for it, and the row advances
        // after each pair. Extra lives pass lifes_cnt - 1, and slots 7, 9, 8 and 10 read
        // special_weapons indices 0, 2, 3 and 1.
        ShowItemButton(1, player_controller.s_instance.weapon_upgrade, item_row, 0);
        ShowItemButton(2, player_controller.s_instance.weapon_upgrade_2, item_row, 1);
        item_row++;
        ShowItemButton(3, player_controller.s_instance.weapon_upgrade_3, item_row, 0);
        ShowItemButton(4, player_controller.s_instance.weapon_upgrade_turret, item_row, 1);
        item_row++;
        ShowItemButton(5, player_controller.s_instance.weapon_upgrade_side_planes, item_row, 0);
        ShowItemButton(6, player_controller.s_instance.lifes_cnt - 1, item_row, 1);
        item_row++;
        ShowItemButton(7, player_controller.s_instance.special_weapons[0].upgrade, item_row, 0);
        ShowItemButton(9, player_controller.s_instance.special_weapons[2].upgrade, item_row, 1);
        item_row++;
        ShowItemButton(8, player_controller.s_instance.special_weapons[3].upgrade, item_row, 0);
        ShowItemButton(10, player_controller.s_instance.special_weapons[1].upgrade, item_row, 1);
        GUI.EndScrollView();
        // Nothing is drawn in the detail panel until some cell has claimed the selection.
        if (s_shop_selected_item_ix != -1)
        {
            ShopData shop_item = (ShopData)s_shop_data[s_shop_selected_item_ix];
            // Lightning on a plane other than model 0 gets the lock image and locked_description.
            // Its title still shows item_name, because its locked flag is false.
            if (shop_item.locked || (shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix != 0))
                GUI.DrawTexture(PlatformUtils.GuiRect(12, 6, 120, 120), shop_locked);
            else if (shop_item.item_texture)
                GUI.DrawTexture(PlatformUtils.GuiRect(10, 4, 125, 125), shop_item.item_texture);
            GUI.color = new Color(0.3f, 0.2f, 0, 1);
            GUIMy.Label(PlatformUtils.GuiRect(134, 6, 118, 40), !shop_item.locked ? shop_item.item_name : "Locked", new GUIStyle("text_small"));
            GUI.color = new Color(0, 0, 0, 1);
            GUIMy.Label(PlatformUtils.GuiRect(138, 38, 170, 60), !(shop_item.locked || (shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix != 0)) ? shop_item.description : shop_item.locked_description, new GUIStyle("text_small"));
            GUI.color = prev_color;
            // The price appears only while the entry can be bought, so maxed and locked entries
            // show none.
            if (m_buy_enabled)
                GUI.Label(PlatformUtils.GuiRect(265, 3, 50, 20), shop_item.price.ToString(), new GUIStyle("text_small_666"));
            // The full progress bar is drawn first, then a dark strip covers the unreached part.
            // With progress 0.4, the strip starts at 139 + 69.6 and is 104.4 wide, and the label
            // shows kills over target.
            if (shop_item.locked)
            {
                GUI.DrawTexture(PlatformUtils.GuiRect(139, 106, 174, 22), shop_locked_progress);
                GUI.DrawTexture(PlatformUtils.GuiRect(139 + (shop_item.unlock_progress * 174), 106, 174 * (1 - shop_item.unlock_progress), 22), shop_locked_dark);
                globals.ShadowTextSmall(PlatformUtils.GuiRect(139, 106, 174, 22), RuntimeServices.op_Addition(RuntimeServices.op_Addition(globals.s_stats_overall_killed[(int)shop_item.locked_condition_enemy].ToString(), " / "), shop_item.locked_condition_cnt.ToString()), new Color(1, 1, 1, 1), eTextAlign.TA_CENTER);
            }
            else
            {
                // Cannon stars are smaller (11 instead of 16) and 2 lower, so its 15 stars for
                // levels 0 to 14 span 165 units from x 144.
                int icon_size = (shop_item.weapon_slot != 1) ? 16 : 11;
                int icon_offset_y = (shop_item.weapon_slot != 1) ? 0 : 2;
                is_special_weapon = shop_item.weapon_slot == 7 || shop_item.weapon_slot == 8 || shop_item.weapon_slot == 9 || shop_item.weapon_slot == 10;
                // Bomb and special weapons tint star 0 red, both lit and dimmed.
                bool red_first_star = is_special_weapon || shop_item.weapon_slot == 2;
                int upd_i;
                // When Buy is enabled, the selected entry is the next level, so the owned levels
                // are 0 to weapon_update - 1. Otherwise the entry is the owned top level and all
                // its stars are lit. For example, cannon entry 4 while buyable lights stars 0 to 3
                // and dims stars 4 to 14.
                int act_update = !m_buy_enabled ? shop_item.weapon_update : (shop_item.weapon_update - 1);
                for (upd_i = 0; upd_i <= act_update; upd_i++)
                {
                    GUI.color = !(red_first_star && upd_i == 0) ? new Color(1, 1, 1, 1) : new Color(1, 0.5f, 0.5f, 1);
                    GUI.DrawTexture(PlatformUtils.GuiRect(144 + (upd_i * icon_size), 109 + icon_offset_y, icon_size, icon_size), shop_star);
                }
                // The remaining stars up to max_update are drawn at half brightness.
                for (upd_i = act_update + 1; upd_i <= shop_item.max_update; upd_i++)
                {
                    GUI.color = !(red_first_star && upd_i == 0) ? new Color(0.5f, 0.5f, 0.5f, 1) : new Color(0.5f, 0.25f, 0.25f, 1);
                    GUI.DrawTexture(PlatformUtils.GuiRect(144 + (upd_i * icon_size), 109 + icon_offset_y, icon_size, icon_size), shop_star);
                }
                GUI.color = prev_color;
            }
            GUI.Label(PlatformUtils.GuiRect(80, 396, 180, 50), player_controller.s_player_coins.ToString(), new GUIStyle("text_small_666"));
            // Buy is clickable only with enough coins and a buyable entry. GUI.enabled is set back
            // to true after the button.
            GUI.enabled = shop_item.price <= player_controller.s_player_coins && m_buy_enabled;
            // Purchases act only in state 2, because the panel is also drawn during the fades.
            if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(180, 430, 120, 50), "Buy"))
                if (m_state == 2)
                {
                    player_controller.s_player_coins -= shop_item.price;
                    // A special weapon's level-0 purchase hands level 2 to the player and moves
                    // the selection two entries on. The step below adds one more unless the entry
                    // is the last level; for TimeWarp with levels above 0, index n becomes n + 3.
                    if (is_special_weapon && shop_item.weapon_update == 0)
                    {
                        player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update + 2);
                        s_shop_selected_item_ix += 2;
                    }
                    else
                        player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update);
                    if (shop_item.weapon_update < shop_item.max_update)
                        s_shop_selected_item_ix++;
                    // Buy stays disabled until ShowItemButton re-evaluates the selection on the
                    // next pass.
                    m_buy_enabled = false;
                }
            GUI.enabled = true;
        }
        // Back or the cancel key starts the closing fade, from state 2 only, after hiding ads.
        if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(20, 430, 120, 50), "Back") || InputMy.GetCancelKey())
            if (m_state == 2)
            {
                AdsUtils.HideAds();
                m_state = 3;
                m_fade_in_start_time = Time.realtimeSinceStartup;
            }
        // Ends a list drag on mouse release. The wait flag is cleared when the coroutine resumes
        // after the yield, on a later frame.
        if (Input.GetMouseButtonUp(0) && m_list_mouse_down)
        {
            m_list_mouse_down = false;
            yield return null;
            m_list_wait_button_up = false;
        }
    }
    /// <summary>
    /// Draws the grid cell for one weapon slot. It picks the entry whose weapon_update is
    /// _act_update + 1, the next level to buy, or, when the top level is owned, the entry whose
    /// weapon_update equals both max_update and _act_update. For example, cannon at level 3 shows
    /// entry 4, and at level 14 it shows entry 14 marked Full. The cell also moves the selection on
    /// clicks or keyboard position and, for the selected entry, sets m_buy_enabled.
    /// </summary>
    public virtual void ShowItemButton(int _shop_item_slot, int _act_update, int _row, int _col)
    {
        ShopData shop_data = null;
        Color prev_color = GUI.color;
        for (int i = 0; i < s_shop_data.length; i++)
        {
            shop_data = (ShopData)s_shop_data[i];
            if (shop_data.weapon_slot == _shop_item_slot)
                if (shop_data.weapon_update == (_act_update + 1) || (shop_data.max_update == shop_data.weapon_update && shop_data.weapon_update == _act_update))
                {
                    // Lightning (slot 9) counts as unavailable on any plane model other than 0,
                    // and from here on it is handled like a locked entry.
                    bool is_special_weapon = shop_data.weapon_slot == 9 && player_controller.s_plane_model_ix != 0;
                    // With no selection yet, the first matching cell drawn takes it;
                    // InitShopSelect relies on this.
                    if (s_shop_selected_item_ix == -1)
                        s_shop_selected_item_ix = i;
                    // Gray tint for the owned top level, an unaffordable price, a lock, or an
                    // unavailable weapon.
                    if (shop_data.weapon_update == _act_update)
                        GUI.color = new Color(0.75f, 0.75f, 0.75f, 1);
                    else if (shop_data.price > player_controller.s_player_coins || shop_data.locked || is_special_weapon)
                        GUI.color = new Color(0.75f, 0.75f, 0.75f, 1);
                    // Cells sit 153 apart in columns and 56 apart in rows. The rect GuiRect
                    // returns is then grown by 6 on each side, in the units GuiRect returns.
                    Rect btn_rect = PlatformUtils.GuiRect(3 + 6 + (_col * 153), 4 + (56 * _row), 152, 52);
                    btn_rect.x -= 6;
                    btn_rect.y -= 6;
                    btn_rect.width += 12;
                    btn_rect.height += 12;
                    // Locked entries show their unlock target as the label, and the selected cell
                    // uses the highlighted style.
                    if (GUIMy.ButtonStatic(btn_rect, !shop_data.locked ? shop_data.button_name : shop_data.locked_button_name, s_shop_selected_item_ix != i ? "button_small_left" : "button_small_left_selected"))
                    {
                        // Clicks count only while the shop is shown. They also move the keyboard
                        // cursor to the clicked cell, so the two stay in step.
                        if (m_state == 1 || m_state == 2)
                        {
                            s_shop_selected_item_ix = i;
                            m_select_item_row = _row;
                            m_select_item_column = _col;
                        }
                    }
                    else if (m_state == 1 || m_state == 2)
                        if (s_shop_selected_item_ix != i && m_select_item_row == _row && m_select_item_column == _col)
                            s_shop_selected_item_ix = i;
                    // Locked or unavailable entries show the lock image instead of an icon and a
                    // price.
                    if (shop_data.locked || is_special_weapon)
                        GUI.DrawTexture(PlatformUtils.GuiRect(126 + (_col * 153), 14 + (56 * _row), 34, 34), shop_locked);
                    else
                    {
                        // The icon is looked up by slot number, and the "new" badge is drawn only
                        // together with an icon.
                        if (shop_data.weapon_slot < shop_icons.Length && shop_icons[shop_data.weapon_slot])
                        {
                            if (shop_data.locked_new)
                                GUI.DrawTexture(PlatformUtils.GuiRect(11 + (_col * 153), 6 + (56 * _row), 24, 24), shop_new);
                            GUI.DrawTexture(PlatformUtils.GuiRect(126 + (_col * 153), 21 + (56 * _row), 32, 32), shop_icons[shop_data.weapon_slot]);
                        }
                        // Shows the price while a higher level exists, and "Full" otherwise.
                        if (_act_update < shop_data.max_update)
                            globals.ShadowTextSmall(PlatformUtils.GuiRect(119 + (_col * 153), 4 + (56 * _row), 42, 20), shop_data.price.ToString(), new Color(1.2f, 1.2f, 1.2f, 1), eTextAlign.TA_CENTER, false);
                        else
                            globals.ShadowTextSmall(PlatformUtils.GuiRect(119 + (_col * 153), 4 + (56 * _row), 42, 20), "Full", new Color(1, 0.732f, 0.264f, 1), eTextAlign.TA_CENTER);
                    }
                    GUI.color = prev_color;
                    // Buy needs a level above the owned one and no lock or plane restriction.
                    if (s_shop_selected_item_ix == i)
                        m_buy_enabled = _act_update < shop_data.max_update && !shop_data.locked && !is_special_weapon;
                    // At the top level the match is final, so the scan stops.
                    if (shop_data.max_update == shop_data.weapon_update && shop_data.weapon_update == _act_update)
                        return;
                }
        }
    }
    public virtual void Main()
    {
    }
}
