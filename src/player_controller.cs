/*
 * Turns touch, tilt, gyro, on-screen joystick, keyboard or mouse input into an aim point in screen
 * pixels. It casts that point onto the horizontal plane at the player's height and steers the
 * aircraft toward the hit, panning the camera sideways when the aim nears the screen edges. It
 * also keeps health, lives, score, coins and the upgrade levels that choose which child weapon
 * objects fire, and lays out the HUD quads, whose mesh is rebuilt at most once per frame when
 * m_gui_need_update is set. Awake fills the static fields other code reads, Start needs
 * camera_movement's camera, and checkpoints live in PlayerPrefs.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class player_controller : MonoBehaviour
{
	/// <summary>
	/// Set while ShowBombReloadBar waits to flash the reload bar; a new call clears it, so an
	/// earlier run that is still waiting skips its remaining steps.
	/// </summary>
	private bool m_inside_bomb_reload_cr;

	public float smooth = 2f;

	/// <summary>
	/// Largest bank in degrees: move_speed.x at plus or minus max_speed maps to plus or minus
	/// tiltAngle of roll, and pitch is held to a quarter of it.
	/// </summary>
	public float tiltAngle = 30f;

	public float delta_x = 20f;

	public float delta_z = 30f;

	/// <summary>
	/// Cap on lives for pickups and the shop; the pickup cap leaves counts of 50 or more untouched.
	/// </summary>
	[NonSerialized]
	public static int s_max_lifes_cnt = 4;

	[NonSerialized]
	public static int s_max_sw_upgrade = 5;

	/// <summary>
	/// Camera pose captured in Start; the default camera position when a spline hands back and the
	/// play-time estimate in the FPS readout both measure from it.
	/// </summary>
	[NonSerialized]
	public static Vector3 cam_start_position = Vector3.zero;

	[NonSerialized]
	public static Quaternion cam_start_rotation = Quaternion.identity;

	/// <summary>
	/// Hit points on a 0 to 100 scale; the health bar's width grows with 100 minus this value.
	/// </summary>
	public float health = 100f;

	public GameObject particle_explosion;

	/// <summary>
	/// When not EXPLOSION_SET_NONE, Awake fetches this set's air explosion, which plays where the
	/// player loses a life.
	/// </summary>
	public eExplosionSetType explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;

	public GUIQuadObj gui_health_bar;

	public GUIQuadObj gui_bomb_reload_bar;

	public GUIQuadObj gui_bomb_reload_bar_dark;

	public GUIQuadObj gui_bomb_btn;

	public GUIQuadObj gui_background_1;

	public GUIQuadObj gui_background_2;

	public GUIQuadObj gui_background_3;

	public GUIQuadObj gui_background_4;

	public GUIQuadObj gui_background_5;

	public GUITexture gui_background_wide_left;

	public GUITexture gui_background_wide_right;

	public GUIText gui_score;

	public GUIText gui_coins;

	public GUIText gui_fps;

	public GUITexture gui_cursor;

	public GUITexture gui_sw_selection_bg;

	public GUIQuadObj gui_lifes;

	public GUIText gui_info_text;

	public GUITexture gui_info_texture;

	public GUITexture gui_info_icon;

	public GUITexture gui_pause_texture;

	public GameObject gui_pause_menu;

	public GUIQuadMgr gui_manager;

	public float max_speed = 20f;

	public float acceleration_tilt = 800f;

	public float acceleration_joypad = 400f;

	public float camera_speed_touch = 150f;

	public float camera_speed_relative = 150f;

	public float camera_speed_tilt = 75f;

	public float camera_speed_joypad = 75f;

	public float camera_speed_gyro = 75f;

	public float camera_death_zone = 10f;

	public float camera_out_death_zone = 100f;

	/// <summary>
	/// One entry per selectable aircraft; s_plane_model_ix picks the active one, and each entry
	/// supplies the transform, shadow, renderer, hit material and an optional plane-specific
	/// special weapon.
	/// </summary>
	public PlayerPlaneModel[] plane_models_list;

	private Material m_material_hit;

	/// <summary>
	/// Index into weapons_list, the children of player_weapons1; each lost life lowers it by one,
	/// but not below 0.
	/// </summary>
	public int weapon_upgrade;

	/// <summary>
	/// Index into weapons_2_list, the group whose OnBombFire is started for bombs; a lost life also
	/// lowers it, not below 0.
	/// </summary>
	public int weapon_upgrade_2;

	/// <summary>
	/// Index into weapons_3_list, or -1 for no third weapon group.
	/// </summary>
	public int weapon_upgrade_3 = -1;

	/// <summary>
	/// The turret object is active whenever this is not -1.
	/// </summary>
	public int weapon_upgrade_turret = -1;

	/// <summary>
	/// Side planes are shown while this is not -1; each lost life lowers it by one, and reaching -1
	/// damages both side planes and tells every slotted special weapon.
	/// </summary>
	public int weapon_upgrade_side_planes = -1;

	/// <summary>
	/// Remaining lives; one is taken whenever health reaches 0, and the run ends once the count
	/// drops to 0 or below.
	/// </summary>
	public int lifes_cnt = 3;

	/// <summary>
	/// Starting coins for arcade runs; other modes start with 1200 on levels below index 6 and
	/// start_coins_survival from index 6 on.
	/// </summary>
	public int start_coins;

	public int start_coins_survival = 1000;

	public Joystick_2 joystick_scr;

	public Vector3 shadow_offset = Vector3.zero;

	public SidePlane side_plane_left;

	public SidePlane side_plane_right;

	public GameObject turret_player;

	/// <summary>
	/// Width in pixels of the screen-edge bands that pan the camera; Awake rescales it on tall
	/// portrait screens and derives s_screen_camera_zone_min and max from it.
	/// </summary>
	public float screen_pos_camera_zone = 100f;

	public GameObject player_weapons1;

	public GameObject player_weapons2;

	public GameObject player_weapons3;

	/// <summary>
	/// Inspector list of special weapons; Awake spreads it into special_weapons by weapon_type and
	/// into special_weapons_slots by weapon_slot.
	/// </summary>
	public PlayerSpecialWeapon[] special_weapons_list;

	/// <summary>
	/// Indexed by each weapon's weapon_type, so the seven entries must cover every type value;
	/// bonus pickups and the shop reach weapons here by fixed index.
	/// </summary>
	[NonSerialized]
	public PlayerSpecialWeapon[] special_weapons = new PlayerSpecialWeapon[7];

	/// <summary>
	/// Indexed by weapon_slot: the weapon that the HUD button or key for that slot fires. Awake
	/// keeps the first list entry per slot, and UpdatePlaneModel lets the selected plane's own
	/// weapon take its slot.
	/// </summary>
	[NonSerialized]
	public PlayerSpecialWeapon[] special_weapons_slots = new PlayerSpecialWeapon[7];

	private Camera m_camera;

	/// <summary>
	/// Per-frame displacement, move_speed times the unscaled frame time, added into m_rel_pos.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;

	/// <summary>
	/// Stick, tilt or key direction with length at most 1; x steers the aim horizontally, z
	/// vertically on screen, and y stays 0.
	/// </summary>
	private Vector3 input_dir = Vector3.zero;

	private Vector3 move_speed = Vector3.zero;

	private bool grounded = true;

	private float roll;

	private Vector3 start_position = Vector3.zero;

	/// <summary>
	/// Cleared only when the last life is lost; from then on Update only advances bullets and the
	/// death timer.
	/// </summary>
	private bool alive = true;

	/// <summary>
	/// Seconds left after the final death before OnGameOver; set to 3 and counted down with the
	/// unscaled frame time.
	/// </summary>
	private float death_timer;

	/// <summary>
	/// Accumulators for the FPS readout, reset every six frames.
	/// </summary>
	private float frames_time;

	private int frames_cnt;

	/// <summary>
	/// Built in Awake from the children of player_weapons1 in hierarchy order, so child order is
	/// the upgrade order.
	/// </summary>
	private weapons[] weapons_list;

	private weapons[] weapons_2_list;

	private weapons[] weapons_3_list;

	private weapons active_weapons;

	private weapons active_weapons_2;

	private weapons active_weapons_3;

	private float cam_roll;

	private float cam_side_speed;

	/// <summary>
	/// Bank target from horizontal speed, recomputed each frame in Update.
	/// </summary>
	private float tiltAroundZ;

	/// <summary>
	/// Player offset from the camera-following anchor in world units; Update steers it toward the
	/// aim point and adds it to the camera-based position each frame.
	/// </summary>
	private Vector3 m_rel_pos = Vector3.zero;

	private Transform m_transform;

	private Transform m_cam_transform;

	private Renderer m_plane_renderer;

	/// <summary>
	/// True during the 0.1 second hit flash; OnDamage ignores all damage while it is set.
	/// </summary>
	private bool m_inside_material_change;

	/// <summary>
	/// The renderer's original shared material, saved so the hit flash can be undone.
	/// </summary>
	private Material m_shared_material;

	/// <summary>
	/// Set for the three seconds of ProcessAfterDeath; OnDamage ignores damage while it holds.
	/// </summary>
	private bool m_invulnerable;

	/// <summary>
	/// Gain from distance-to-aim-point to speed: 10 normally, dropped to 0 at respawn and raised
	/// back over three seconds.
	/// </summary>
	private float m_move_speed_ratio = 10f;

	/// <summary>
	/// Aim point in screen pixels that every control mode writes; the plane flies toward where this
	/// pixel's camera ray meets the player's height plane.
	/// </summary>
	private Vector3 m_screen_pos = Vector3.zero;

	/// <summary>
	/// Anchor for relative touch control: the aim point equals this plus the scaled finger
	/// position.
	/// </summary>
	private Vector3 m_rel_screen_start_pos = Vector3.zero;

	/// <summary>
	/// Dirty flag; HUD changes set it and Update rebuilds the quad mesh once, then clears it.
	/// </summary>
	private bool m_gui_need_update;

	/// <summary>
	/// When false, Update ignores steering input, lets the camera pan decay, and sets move_speed
	/// toward x 0, z 30 relative to the anchor.
	/// </summary>
	private bool m_controls_enabled = true;

	/// <summary>
	/// Edge-pan rate: one zone width past the edge pans 50 world units per second.
	/// </summary>
	private float m_controlls_camera_speed = 50f;

	private explosion m_explosion_killed;

	private Transform m_plane_transform;

	private Transform plane_shadow;

	/// <summary>
	/// Horizontal HUD offset from the screen aspect, set in UpdateGuiPositions and added to most
	/// HUD placements; portrait screens wider than 3:4 give negative values.
	/// </summary>
	private int m_gui_shift_x;

	/// <summary>
	/// Pixels added to the touch y so the aim point sits above the finger.
	/// </summary>
	private float m_finger_touch_offset_y = 56f;

	/// <summary>
	/// Cursor position in pixels for the standalone weapon-selection wheel.
	/// </summary>
	private Vector2 m_cursor_pos = Vector2.zero;

	/// <summary>
	/// True while the standalone weapon wheel is open; keyboard steering input is zeroed and mouse
	/// steering is frozen meanwhile.
	/// </summary>
	private bool m_sw_selection_visible;

	/// <summary>
	/// Slot picked in the wheel, or -1 for none; it fires when the select button is released.
	/// </summary>
	private int m_sw_selected_weapon_ix = -1;

	/// <summary>
	/// Mouse position when keyboard control last took over; moving more than 20 pixels from it
	/// switches to mouse control.
	/// </summary>
	private Vector2 m_prev_mouse_pos = Vector2.zero;

	/// <summary>
	/// Horizontal plane at the player's height: with normal -up, Unity's plane equation gives y
	/// equal to distance. Update refreshes the distance each frame.
	/// </summary>
	[NonSerialized]
	public static Plane s_player_plane;

	[NonSerialized]
	public static int s_player_score;

	[NonSerialized]
	public static int s_player_coins;

	[NonSerialized]
	public static bool s_paused;

	/// <summary>
	/// Current eControllsType as an int; Update picks one input branch from it each frame.
	/// </summary>
	[NonSerialized]
	public static int s_controlls_type = 0;

	[NonSerialized]
	public static Transform s_player_transform;

	[NonSerialized]
	public static Collider s_player_collider;

	[NonSerialized]
	public static GameObject s_player;

	/// <summary>
	/// Accelerometer y reading treated as neutral for tilt control.
	/// </summary>
	[NonSerialized]
	private static float s_controlls_zero_pos = -0.5f;

	/// <summary>
	/// Tilt deflection that gives full input; smaller is more sensitive. SetControllsSensitivity
	/// stores 0.7 minus the clamped setting.
	/// </summary>
	[NonSerialized]
	private static float s_controlls_sensitivity = 0.35f;

	/// <summary>
	/// Gains for tilt beyond the dead zone. Static initializers run in textual order, so these read
	/// the two values above: with 0.35 and -0.5, min(0.35, 0.5) and min(0.35, 0.8) both give 1 /
	/// 0.35, about 2.86. The second term of each Min caps the divisor by the axis travel left from
	/// the zero position.
	/// </summary>
	[NonSerialized]
	private static float s_acc_sens_min_y = 1f / Mathf.Min(s_controlls_sensitivity, 1f + s_controlls_zero_pos);

	[NonSerialized]
	private static float s_acc_sens_max_y = 1f / Mathf.Min(s_controlls_sensitivity, 0.3f - s_controlls_zero_pos);

	[NonSerialized]
	private static float s_acc_sens_x = 1f / s_controlls_sensitivity;

	/// <summary>
	/// Tilt readings within 0.028 of neutral are ignored, and the gains apply only to the excess
	/// beyond it.
	/// </summary>
	[NonSerialized]
	public static float s_acc_death_zone_x = 0.028f;

	[NonSerialized]
	public static float s_acc_death_zone_y = 0.028f;

	[NonSerialized]
	public static GameObject s_gui_pause_menu;

	[NonSerialized]
	public static float s_player_height;

	/// <summary>
	/// World position written to the player transform at the end of Update and kept here for other
	/// code.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_player_pos = Vector3.zero;

	/// <summary>
	/// Player height minus camera height, set in Start and blended by the timed transition in
	/// Update.
	/// </summary>
	[NonSerialized]
	public static float s_player_cam_offset_y;

	[NonSerialized]
	public static float s_start_player_cam_offset_y;

	/// <summary>
	/// Inputs of the timed transition: Update runs it while both s_lerp_timer and s_lerp_len are
	/// non-zero, counting the timer down to 0.
	/// </summary>
	[NonSerialized]
	public static float s_lerp_start_fov = 60f;

	[NonSerialized]
	public static float s_lerp_end_fov = 60f;

	/// <summary>
	/// Sideways camera pan in world units, driven by the screen-edge zones and held within plus or
	/// minus camera_out_death_zone.
	/// </summary>
	[NonSerialized]
	public static float s_cam_rel_pos_x;

	[NonSerialized]
	public static float s_lerp_len;

	[NonSerialized]
	public static float s_lerp_timer;

	[NonSerialized]
	public static Vector3 s_lerp_start_player_pos;

	[NonSerialized]
	public static Quaternion s_lerp_start_player_rot;

	[NonSerialized]
	public static Vector3 s_lerp_start_cam_pos;

	[NonSerialized]
	public static Quaternion s_lerp_start_cam_rot;

	[NonSerialized]
	public static float s_lerp_start_player_cam_offset_y;

	[NonSerialized]
	public static float s_lerp_end_player_cam_offset_y;

	[NonSerialized]
	public static player_controller s_instance;

	/// <summary>
	/// Extra model rotations: s_local_roll x turns toward -180 at high backward speed and its z
	/// spins a full turn at high sideways speed, s_local_roll_dest holds that spin's target, and
	/// s_local_roll_2 carries the speed-based bank and pitch.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_local_roll = Vector3.zero;

	[NonSerialized]
	public static Vector3 s_local_roll_dest = Vector3.zero;

	[NonSerialized]
	public static Vector3 s_local_roll_2 = Vector3.zero;

	[NonSerialized]
	public static int s_level_ix;

	/// <summary>
	/// Limits of the aim point in pixels; Awake resets them from the screen size and ClampScreenPos
	/// applies them.
	/// </summary>
	[NonSerialized]
	public static float s_max_touch_pos_x = 310f;

	[NonSerialized]
	public static float s_max_touch_pos_y = 390f;

	[NonSerialized]
	public static float s_min_touch_pos_x = 10f;

	[NonSerialized]
	public static float s_min_touch_pos_y;

	/// <summary>
	/// An aim x beyond these pixel bounds pans the camera; Awake recomputes both.
	/// </summary>
	[NonSerialized]
	public static float s_screen_camera_zone_max = 250f;

	[NonSerialized]
	public static float s_screen_camera_zone_min = 70f;

	[NonSerialized]
	public static int s_plane_model_ix;

	[NonSerialized]
	public static bool s_fps_visible;

	/// <summary>
	/// Collision radius; s_player_hit_radius_sq holds the square of the current radius, 36 normally
	/// or 19.36 with the small one.
	/// </summary>
	[NonSerialized]
	public static float s_player_hit_radius = 6f;

	[NonSerialized]
	public static float s_player_hit_radius_small = 4.4f;

	[NonSerialized]
	public static float s_player_hit_radius_sq = player_controller.s_player_hit_radius * player_controller.s_player_hit_radius;

	[NonSerialized]
	private static Vector3 s_shadow_pos;

	public virtual void Awake()
	{
		// Outside debug builds the FPS text is hidden and the reference dropped, which turns off
		// every later gui_fps branch.
		if (!globals.s_debug)
		{
			if (gui_fps)
			{
				if ((bool)gui_fps)
				{
					gui_fps.enabled = false;
				}
				gui_fps = null;
			}
		}
		// Registered first so static helpers such as SaveCheckpointStatic and WorldPause find this
		// instance.
		s_instance = this;
		// When the main menu is set up or the debug flag forces plane selection, the level starts
		// frozen with timeScale 0 until something unpauses it.
		if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
		{
			s_paused = true;
			Time.timeScale = 0f;
		}
		else
		{
			s_paused = false;
			Time.timeScale = 1f;
		}
		m_transform = transform;
		// The spawn height defines the flight plane until Update moves the player.
		start_position = m_transform.position;
		s_player_height = start_position.y;
		s_player_plane.distance = s_player_height;
		s_player_plane.normal = -Vector3.up;
		player_controller.s_player_transform = m_transform;
		player_controller.s_player_collider = (Collider)GetComponentInChildren(typeof(Collider));
		player_controller.s_cam_rel_pos_x = 0f;
		player_controller.s_lerp_len = 0f;
		player_controller.s_lerp_timer = 0f;
		player_controller.s_player = gameObject;
		player_controller.s_gui_pause_menu = gui_pause_menu;
		// Each group's children become its upgrade steps: child i is the weapon set used at
		// upgrade level i. A child without a weapons component leaves a null entry.
		weapons_list = new weapons[player_weapons1.transform.childCount];
		int ix = 0;
		foreach (Transform child in player_weapons1.transform)
		{
			weapons_list[ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			ix = ix + 1;
		}
		weapons_2_list = new weapons[player_weapons2.transform.childCount];
		ix = 0;
		foreach (Transform child in player_weapons2.transform)
		{
			weapons_2_list[ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			ix = ix + 1;
		}
		weapons_3_list = new weapons[player_weapons3.transform.childCount];
		ix = 0;
		foreach (Transform child in player_weapons3.transform)
		{
			weapons_3_list[ix] = (weapons)child.gameObject.GetComponent(typeof(weapons));
			ix = ix + 1;
		}
		// Scene index, later advanced by SaveCheckpointStatic at level end.
		player_controller.s_level_ix = Application.loadedLevel;
		player_controller.s_player_score = 0;
		// Arcade uses start_coins; otherwise levels below index 6 get 1200 and the rest
		// start_coins_survival. A checkpoint load in Start can still replace this.
		player_controller.s_player_coins = (!globals.IsArcade()) ? ((player_controller.s_level_ix < 6) ? 1200 : start_coins_survival) : start_coins;
		// With the max-upgrade debug flag the player gets at least 1000 coins and side planes at
		// level 1.
		if (globals.s_max_weapons_upgrade)
		{
			if (player_controller.s_player_coins < 1000)
			{
				player_controller.s_player_coins = 1000;
			}
			this.weapon_upgrade_side_planes = 1;
		}
		// Landscape keeps 3% margins at the sides and 5% at the top; portrait keeps 10 pixels at
		// the sides and a top band of 70 pixels scaled from a 480-pixel height, so 157.5 pixels on
		// a 1080-pixel-high screen.
		if (PlatformUtils.IsLandscape())
		{
			player_controller.s_max_touch_pos_x = (float)PlatformUtils.GetScreenWidth() * 0.97f;
			player_controller.s_min_touch_pos_x = (float)PlatformUtils.GetScreenWidth() * 0.03f;
			player_controller.s_max_touch_pos_y = (float)PlatformUtils.GetScreenHeight() * 0.95f;
		}
		else
		{
			player_controller.s_min_touch_pos_x = 10f;
			player_controller.s_max_touch_pos_x = (float)PlatformUtils.GetScreenWidth() - 10f;
			player_controller.s_max_touch_pos_y = (float)PlatformUtils.GetScreenHeight() - 70f * (float)PlatformUtils.GetScreenHeight() / 480f;
		}
		// Steering rates are pixels per second, so they scale with screen height against 480: at
		// 960 pixels acceleration_tilt goes from 800 to 1600.
		this.acceleration_tilt *= (float)PlatformUtils.GetScreenHeight() / 480f;
		this.acceleration_joypad *= (float)PlatformUtils.GetScreenHeight() / 480f;
		// Here the pan bounds become the screen edges, 0 and the full width. The clamped aim point
		// always stays inside the touch bounds, which lie within the screen, so no edge panning
		// happens on these setups.
		if ((PlatformUtils.IsiPad() || PlatformUtils.IsLandscape()))
		{
			player_controller.s_screen_camera_zone_max = (float)PlatformUtils.GetScreenWidth();
			player_controller.s_screen_camera_zone_min = 0;
		}
		else
		{
			// Only screens taller than 3:2 grow the zones. For 1080 by 1920: 1920/1080 is about
			// 1.78, minus 1.5 is 0.28, times 1.8 gives about 0.5, so zone_scale is about 1.5; the
			// 100-pixel zone becomes 1.5 * 1080 * 100 / 320, about 506 pixels, giving min 506 and
			// max 574.
			float zone_scale = 1f + 1.8f * Mathf.Max(1f * PlatformUtils.GetScreenHeight() / PlatformUtils.GetScreenWidth() - 1.5f, 0f);
			this.screen_pos_camera_zone = zone_scale * PlatformUtils.GetScreenWidth() * this.screen_pos_camera_zone / 320f;
			player_controller.s_screen_camera_zone_max = (float)PlatformUtils.GetScreenWidth() - this.screen_pos_camera_zone;
			player_controller.s_screen_camera_zone_min = this.screen_pos_camera_zone;
			this.camera_out_death_zone *= zone_scale;
		}
		// Finger offset is 56 pixels scaled from a 1024-pixel height on the first platform check,
		// from 480 on the second, and otherwise a tenth of the screen height.
		if (PlatformUtils.IsiPad())
		{
			this.m_finger_touch_offset_y = 56f * (float)PlatformUtils.GetScreenHeight() / 1024f;
		}
		else if (PlatformUtils.IsIPhone())
		{
			this.m_finger_touch_offset_y = 56f * (float)PlatformUtils.GetScreenHeight() / 480f;
		}
		else
		{
			this.m_finger_touch_offset_y = (float)PlatformUtils.GetScreenHeight() * 0.1f;
		}
		if (this.explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
		{
			this.m_explosion_killed = ExplosionSetList.GetExplosionSet(this.explosion_type).explosion_air;
		}
		// The last list entry of each type wins in special_weapons, while each slot keeps the
		// first entry that claims it.
		for (ix = 0; ix < this.special_weapons_list.Length; ix++)
		{
			PlayerSpecialWeapon weapon = this.special_weapons_list[ix];
			this.special_weapons[(int)weapon.weapon_type] = weapon;
			if (!(bool)this.special_weapons_slots[(int)weapon.weapon_slot])
			{
				this.special_weapons_slots[(int)weapon.weapon_slot] = weapon;
			}
		}
		// Every plane's own weapon is registered by type so layout and checkpoint code covers it;
		// only UpdatePlaneModel gives one a slot.
		for (ix = 0; ix < this.plane_models_list.Length; ix++)
		{
			PlayerSpecialWeapon plane_weapon = this.plane_models_list[ix].player_special_weapon;
			if ((bool)plane_weapon)
			{
				this.special_weapons[(int)plane_weapon.weapon_type] = plane_weapon;
			}
		}
	}

	public virtual void Start()
	{
		// camera_movement must have published its camera transform before this Start runs.
		this.m_camera = camera_movement.s_camera_transform.camera;
		this.m_cam_transform = camera_movement.s_camera_transform;
		cam_start_position = this.m_cam_transform.position;
		cam_start_rotation = this.m_cam_transform.rotation;
		// Kept so Update can place the player relative to the camera each frame.
		player_controller.s_player_cam_offset_y = this.start_position.y - cam_start_position.y;
		player_controller.s_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		this.OnSetNormalCollider();
		if ((bool)this.gui_pause_texture)
		{
			if ((bool)this.gui_pause_texture)
			{
				this.gui_pause_texture.gameObject.active = false;
			}
		}
		if ((bool)this.gui_info_text)
		{
			this.gui_info_text.gameObject.active = false;
		}
		if ((bool)this.gui_info_texture)
		{
			this.gui_info_texture.gameObject.active = false;
		}
		if ((bool)this.gui_info_icon)
		{
			this.gui_info_icon.gameObject.active = false;
		}
		// A pending checkpoint is restored; otherwise, when coming from the main menu, the level
		// index and difficulty are saved and the stored player state is discarded.
		if (globals.s_load_check_point)
		{
			this.OnLoadCheckpoint();
		}
		else
		{
			if (gui_main_menu.s_initialized)
			{
				this.OnSaveStartCheckpoint();
			}
		}
		globals.LoadStatsOverall();
		camera_movement.s_prev_cam_pos = this.m_cam_transform.position;
		// UpdatePlaneModel runs before the GUI calls because it picks the renderer and slots the
		// plane weapon that the texture and layout updates use.
		this.UpdatePlaneModel();
		this.UpdateGuiPositions();
		this.joystick_scr.InitJoystick();
		this.UpdateJoystickGui();
		this.RecalcAllSpecialWeaponTextures((eButtonLayout)gui_settings.s_buttons_layout);
		this.UpdateLivesCnt();
		this.UpdateHealthBar();
		this.UpdateScoreAndCoins();
		this.UpdateSpecialWeaponTextures();
		PlatformUtils.InitTouch();
		InputMy.ClearState();
		// The aim starts at horizontal centre, 20 pixels above the bottom.
		this.m_screen_pos = new Vector3(x: (float)PlatformUtils.GetScreenWidth() * 0.5f, y: 20f, z: 0f);
		this.m_prev_mouse_pos = (Vector2)Input.mousePosition;
		if ((bool)WorldClipper.s_instance)
		{
			WorldClipper.s_instance.OnPlayerInitialized();
		}
		GUIManager.s_instance.gui_camera.depth = !PlatformUtils.IsLandscape() ? 1.5f : 3f;
		if(globals.s_sony_xperia)
		StartCoroutine(PlatformUtils.CheckSecondaryTouchPad());
		// Standalone builds start in keyboard or joystick mode; Update switches to mouse once the
		// mouse moves.
		if(PlatformUtils.IsStandalone())
		{
			s_controlls_type=(int)eControllsType.CTRL_KEYBOARD_OR_JOYSTICK;
		}
	}

	/// <summary>
	/// Switches the visible aircraft to s_plane_model_ix and rebinds everything tied to it: cached
	/// transform, shadow, renderer, hit material, the plane's special weapon slot, and the active
	/// weapon sets.
	/// </summary>
	public virtual void UpdatePlaneModel()
	{
		this.m_plane_transform = this.plane_models_list[player_controller.s_plane_model_ix].gameObject.transform;
		this.plane_shadow = this.plane_models_list[player_controller.s_plane_model_ix].shadow;
		this.m_plane_renderer = this.plane_models_list[player_controller.s_plane_model_ix].plane_renderer;
		this.m_material_hit = this.plane_models_list[player_controller.s_plane_model_ix].material_hit;
		if ((bool)this.m_plane_renderer)
		{
			// Saved so SetDefaultMaterial can restore it after ChangeHitMaterial swaps in the hit
			// material.
			this.m_shared_material = this.m_plane_renderer.sharedMaterial;
		}
		for (int ix = 0; ix < this.plane_models_list.Length; ix++)
		{
			// Only the selected model stays active; every plane weapon is reinitialised, and only
			// the selected plane's weapon is enabled and put in its slot, replacing what that slot
			// held.
			this.plane_models_list[ix].gameObject.SetActiveRecursively(ix == player_controller.s_plane_model_ix);
			PlayerSpecialWeapon plane_weapon = this.plane_models_list[ix].player_special_weapon;
			if ((bool)plane_weapon)
			{
				plane_weapon.InitWeapon();
				if (ix == player_controller.s_plane_model_ix)
				{
					this.special_weapons_slots[(int)plane_weapon.weapon_slot] = plane_weapon;
					plane_weapon.gameObject.active = true;
				}
				else
				{
					plane_weapon.gameObject.active = false;
				}
			}
		}
		// special_weapons[3] is the weapon that BONUS_SW_SHIELD upgrades; it is reinitialised on
		// every plane change.
		this.special_weapons[3].InitWeapon();
		this.plane_models_list[player_controller.s_plane_model_ix].InitPlaneModel();
		this.OnWeaponUpgrade();
		this.UpdateSpecialWeaponTextures();
	}

	/// <summary>
	/// Places and scales HUD elements for the current resolution and orientation, and sets
	/// m_gui_shift_x, which RecalcSpecialWeaponTexturePos, UpdateHealthBar and UpdateBombReloadBar
	/// read afterwards.
	/// </summary>
	public virtual void UpdateGuiPositions()
	{
		this.m_gui_shift_x = -(PlatformUtils.GetScreenWidth() / 2) + 70;
		Debug.Log("m_gui_shift_x: " + this.m_gui_shift_x);
		GUIMy.UpdateByScreenResolution();
		// 1024 * width / height is integer division: 1080 by 1920 gives 576, so the shift is (768
		// - 576) * 0.5 = 96, while 768 by 1024 gives 0.
		this.m_gui_shift_x = (int)((768 - 1024 * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight()) * 0.5f);
		// In portrait the five background pieces move by 1, 0.25, -0.5, -0.75 and -1 times the
		// shift, and pieces 2 and 4 stretch in step; the location reads and writes are offsets
		// from the current values.
		Vector2 location = this.gui_background_1.Location;
		this.gui_background_1.Location = new Vector2(location.x + this.m_gui_shift_x, location.y);
		location = this.gui_background_2.Location;
		this.gui_background_2.Location = new Vector2(location.x + this.m_gui_shift_x * 0.25f, location.y);
		this.gui_background_2.Scale = new Vector2(1f - 1.5f * this.m_gui_shift_x / this.gui_background_2.Width, 1f);
		location = this.gui_background_3.Location;
		this.gui_background_3.Location = new Vector2(location.x - this.m_gui_shift_x * 0.5f, location.y);
		location = this.gui_background_4.Location;
		this.gui_background_4.Location = new Vector2(location.x - this.m_gui_shift_x * 0.75f, location.y);
		this.gui_background_4.Scale = new Vector2(1f - 0.5f * this.m_gui_shift_x / this.gui_background_4.Width, 1f);
		location = this.gui_background_5.Location;
		this.gui_background_5.Location = new Vector2(location.x - this.m_gui_shift_x, location.y);
		location = this.gui_lifes.Location;
		this.gui_lifes.Location = new Vector2(location.x - this.m_gui_shift_x, location.y);
		location = this.gui_bomb_reload_bar_dark.Location;
		this.gui_bomb_reload_bar_dark.Location = new Vector2(location.x - this.m_gui_shift_x * 0.75f, location.y);
		this.gui_bomb_reload_bar_dark.Scale = new Vector2(1f - 0.5f * this.m_gui_shift_x / this.gui_bomb_reload_bar_dark.Width, 1f);
		// Landscape shows the two wide side panels in place of the five portrait background
		// pieces.
		this.gui_background_wide_left.gameObject.active = PlatformUtils.IsLandscape();
		this.gui_background_wide_right.gameObject.active = PlatformUtils.IsLandscape();
		this.gui_background_1.Visible = !PlatformUtils.IsLandscape();
		this.gui_background_2.Visible = !PlatformUtils.IsLandscape();
		this.gui_background_3.Visible = !PlatformUtils.IsLandscape();
		this.gui_background_4.Visible = !PlatformUtils.IsLandscape();
		this.gui_background_5.Visible = !PlatformUtils.IsLandscape();
		this.gui_manager.DoMeshUpdate();
		this.gui_cursor.gameObject.active = false;
		// The cursor is 32 pixels square at a 700-pixel screen height, scaled linearly.
		float cursor_size = 32f * PlatformUtils.GetScreenHeight() / 700f;
		Rect rect = this.gui_cursor.pixelInset;
		rect.width = cursor_size;
		rect.height = cursor_size;
		this.gui_cursor.pixelInset = rect;
		this.gui_sw_selection_bg.gameObject.active = false;
		Vector3 vec;
		float icon_size;
		// Landscape places score and coins text in viewport units near the top-left and scales
		// quad positions by GUIMy.s_wide_scale.
		if (PlatformUtils.IsLandscape())
		{
			vec = this.gui_score.transform.localScale;
			vec.x = 0.4f;
			vec.y = 0.4f * GUIMy.s_aspect_ratio;
			this.gui_score.transform.localScale = vec;
			this.gui_score.transform.position = new Vector3(0.133f, 1f - GUIMy.s_wide_scale * 0.029f, this.gui_score.transform.position.z);
			vec = this.gui_coins.transform.localScale;
			vec.x = 0.4f;
			vec.y = 0.4f * GUIMy.s_aspect_ratio;
			this.gui_coins.transform.localScale = vec;
			this.gui_coins.transform.position = new Vector3(0.08f, 1f - GUIMy.s_wide_scale * 0.162f, this.gui_coins.transform.position.z);
			this.gui_lifes.Location = new Vector2(GUIMy.s_wide_scale * 48f + this.m_gui_shift_x, GUIMy.s_wide_scale * 325f);
			this.gui_lifes.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
			this.gui_health_bar.Scale = new Vector2(1f, GUIMy.s_wide_scale * 1.1f * 1.3f);
			this.gui_bomb_reload_bar_dark.Location = new Vector2(GUIMy.s_wide_scale * 80f + this.m_gui_shift_x, GUIMy.s_wide_scale * 253f);
			this.gui_bomb_reload_bar_dark.Scale = new Vector2(GUIMy.s_wide_scale * 0.55f, GUIMy.s_wide_scale * 1.1f);
			// Panel sizes come from base pixel sizes (156 by 237 left, 139 by 208 right) scaled by
			// height over 480 and the wide scale; rect.y puts each panel's top edge one pixel
			// above the screen top.
			float bg_scale = PlatformUtils.GetScreenHeight() / 480f;
			bg_scale *= GUIMy.s_wide_scale;
			rect = this.gui_background_wide_left.pixelInset;
			rect.x = 0f;
			rect.y = PlatformUtils.GetScreenHeight() - 237f * bg_scale + 1f;
			rect.width = 156f * bg_scale;
			rect.height = 237f * bg_scale;
			this.gui_background_wide_left.pixelInset = rect;
			rect = this.gui_background_wide_right.pixelInset;
			rect.x = PlatformUtils.GetScreenWidth() - 139f * bg_scale;
			rect.y = PlatformUtils.GetScreenHeight() - 208f * bg_scale + 1f;
			rect.width = 139f * bg_scale;
			rect.height = 208f * bg_scale;
			this.gui_background_wide_right.pixelInset = rect;
			vec = this.gui_info_icon.transform.localPosition;
			vec.y = 0.8f;
			this.gui_info_icon.transform.localPosition = vec;
			icon_size = 64f * PlatformUtils.GetScreenHeight() / 768f;
			rect = this.gui_info_icon.pixelInset;
			rect.x = -icon_size * 0.5f;
			rect.width = icon_size;
			rect.height = icon_size;
			this.gui_info_icon.pixelInset = rect;
			vec = this.gui_info_text.transform.localPosition;
			vec.y = 0.96f;
			this.gui_info_text.transform.localPosition = vec;
			vec = this.gui_info_texture.transform.localPosition;
			vec.y = 0.93f;
			this.gui_info_texture.transform.localPosition = vec;
			vec = this.gui_info_texture.transform.localScale;
			vec.x = 0.6f;
			this.gui_info_texture.transform.localScale = vec;
			// IsDTV gets panels 30% larger, both at the left panel's size, and its own fixed
			// positions for score, coins, lives and the reload bar.
			if (PlatformUtils.IsDTV())
			{
				bg_scale *= 1.3f;
				rect = this.gui_background_wide_left.pixelInset;
				rect.x = 0f;
				rect.y = PlatformUtils.GetScreenHeight() - 237f * bg_scale + 1f;
				rect.width = 156f * bg_scale;
				rect.height = 237f * bg_scale;
				this.gui_background_wide_left.pixelInset = rect;
				rect = this.gui_background_wide_right.pixelInset;
				rect.x = PlatformUtils.GetScreenWidth() - 156f * bg_scale;
				rect.y = PlatformUtils.GetScreenHeight() - 237f * bg_scale + 1f;
				rect.width = 156f * bg_scale;
				rect.height = 237f * bg_scale;
				this.gui_background_wide_right.pixelInset = rect;
				vec = this.gui_score.transform.localScale;
				vec.x = 0.5f;
				vec.y = 0.5f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
				this.gui_score.transform.localScale = vec;
				this.gui_score.transform.position = new Vector3(0.127f, 1f - GUIMy.s_wide_scale * 0.022f * bg_scale, this.gui_score.transform.position.z);
				vec = this.gui_coins.transform.localScale;
				vec.x = 0.4f;
				vec.y = 0.4f * GUIMy.s_aspect_ratio;
				this.gui_coins.transform.localScale = vec;
				this.gui_coins.transform.position = new Vector3(0.103f, 1f - GUIMy.s_wide_scale * 0.22f, this.gui_coins.transform.position.z);
				this.gui_lifes.Location = new Vector2(63f + this.m_gui_shift_x, 420f);
				this.gui_bomb_reload_bar_dark.Location = new Vector2((169f + this.m_gui_shift_x) * bg_scale, 387f * bg_scale);
				this.gui_bomb_reload_bar_dark.Scale = new Vector2(1.34f * bg_scale, 1.41f * bg_scale);
			}
		}
		else
		{
			// Portrait aligns score and coins text with the left edges of background pieces 3 and
			// 5, converted to viewport fractions.
			vec = this.gui_score.transform.localScale;
			vec.y = 1f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
			this.gui_score.transform.localScale = vec;
			Rect screen_rect = this.gui_background_3.GetScreenRectMy();
			this.gui_score.transform.localPosition = new Vector3(screen_rect.xMin / PlatformUtils.GetScreenWidth(), 1f - 8f * PlatformUtils.GetScreenHeight() / (1024f * PlatformUtils.GetScreenWidth()), 0f);
			vec = this.gui_coins.transform.localScale;
			vec.y = 1f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
			this.gui_coins.transform.localScale = vec;
			screen_rect = this.gui_background_5.GetScreenRectMy();
			this.gui_coins.transform.localPosition = new Vector3(screen_rect.xMin / PlatformUtils.GetScreenWidth(), 1f - 8f * PlatformUtils.GetScreenHeight() / (1024f * PlatformUtils.GetScreenWidth()), 0f);
			vec = this.gui_info_icon.transform.localPosition;
			vec.y = 0.74f;
			this.gui_info_icon.transform.localPosition = vec;
			vec = this.gui_info_text.transform.localPosition;
			vec.y = 0.858f;
			this.gui_info_text.transform.localPosition = vec;
			vec = this.gui_info_texture.transform.localPosition;
			vec.y = 0.83f;
			this.gui_info_texture.transform.localPosition = vec;
			vec = this.gui_info_texture.transform.localScale;
			vec.x = 1.25f;
			this.gui_info_texture.transform.localScale = vec;
			icon_size = 64f * PlatformUtils.GetScreenWidth() / 768f;
			rect = this.gui_info_icon.pixelInset;
			rect.x = -icon_size * 0.5f;
			rect.width = icon_size;
			rect.height = icon_size;
			this.gui_info_icon.pixelInset = rect;
		}
		// Icons scale by 1.75 * height / 960, about 1.97 at 1080 pixels. The factor multiplies the
		// current insets, so each call scales them again from their last size.
		float sw_scale = 1.75f * PlatformUtils.GetScreenHeight() / 960f;
		for (int ix = 0; ix < this.special_weapons.Length; ix++)
		{
			PlayerSpecialWeapon weapon = this.special_weapons[ix];
			if (!(bool)weapon)
			{
				continue;
			}
			weapon.gui_mac_icon.gameObject.active = false;
			rect = weapon.gui_mac_icon.pixelInset;
			rect.width = rect.width * sw_scale;
			rect.height = rect.height * sw_scale;
			weapon.gui_mac_icon.pixelInset = rect;
			if ((bool)weapon.gui_mac_active_icon)
			{
				weapon.gui_mac_active_icon.gameObject.active = false;
				rect = weapon.gui_mac_active_icon.pixelInset;
				rect.width = weapon.gui_mac_icon.pixelInset.width;
				rect.height = weapon.gui_mac_icon.pixelInset.height;
				weapon.gui_mac_active_icon.pixelInset = rect;
			}
		}
		rect = this.gui_sw_selection_bg.pixelInset;
		rect.width = rect.width * sw_scale;
		rect.height = rect.height * sw_scale;
		this.gui_sw_selection_bg.pixelInset = rect;
	}

	/// <summary>
	/// Keeps m_screen_pos inside the touch bounds. In landscape the allowed x range narrows as the
	/// aim rises: border = width * 0.14 * y / height, so at 1920 by 1080 with y 540 the border is
	/// 134.4 pixels on each side.
	/// </summary>
	private void ClampScreenPos()
	{
		if (PlatformUtils.IsLandscape())
		{
			this.m_screen_pos.y = Mathf.Clamp(this.m_screen_pos.y, 0f, s_max_touch_pos_y);
			float border = PlatformUtils.GetScreenWidth() * 0.14f * this.m_screen_pos.y / PlatformUtils.GetScreenHeight();
			this.m_screen_pos.x = Mathf.Clamp(this.m_screen_pos.x, s_min_touch_pos_x + border, s_max_touch_pos_x - border);
		}
		else
		{
			this.m_screen_pos.x = Mathf.Clamp(this.m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
			this.m_screen_pos.y = Mathf.Clamp(this.m_screen_pos.y, 0f, s_max_touch_pos_y);
		}
	}

	/// <summary>
	/// Fills the debug readout while s_fps_visible is on and blanks it otherwise; nothing happens
	/// when gui_fps was cleared in Awake.
	/// </summary>
	private void UpdateFpsText()
	{
		if ((bool)this.gui_fps)
		{
			if (s_fps_visible)
			{
				this.frames_time += Time.deltaTime;
				this.frames_cnt++;
				// Refreshes every six frames, with fps averaged over the time those frames took.
				if (this.frames_cnt > 5)
				{
					int fps = (int)(this.frames_cnt / this.frames_time);
					// Play time is estimated as camera travel along z since Start divided by
					// camera speed; speeds of 0.1 or less give 0.
					int time_sec = (int)(camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);
					// Percent of spawned enemies killed by the slot-2 special weapon, reading
					// stats index 5 instead of 2 when that weapon is SW_SPHERE; 0 when nothing has
					// spawned.
					int sw_kill = globals.s_spawned_enemies_count == 0 ? 0 : 100 * globals.s_stats_killing_weapon[this.special_weapons_slots[2].weapon_type != eSpecialWeaponType.SW_SPHERE ? 2 : 5] / globals.s_spawned_enemies_count;
					this.gui_fps.text = "FPS: " + fps.ToString() + "       Time: " + Mathf.Ceil((float)(time_sec / 60)).ToString() + ":" + (time_sec % 60).ToString("d2") + "     Diff: " + globals.s_difficulty.ToString() + "    Kill: " + globals.GetKillPercentage().ToString() + " %" + " D:" + globals.s_destroyed_enemies_count.ToString() + " S:" + globals.s_spawned_enemies_count.ToString() + " KPH:" + globals.s_game_mode_save_data.kill_percentage_high.ToString() + " SCH:" + globals.s_game_mode_save_data.score_high.ToString() + " SwKill:" + sw_kill.ToString() + " %";
					this.frames_cnt = 0;
					this.frames_time = 0f;
				}
			}
			else
			{
				this.gui_fps.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Runs once per frame in a fixed order: camera update, pause check, death handling, timed
	/// transition, weapon activation, the current control mode writing m_screen_pos, camera pan,
	/// ray to the flight plane, rolls, then player, side-plane and shadow positions. Returns early
	/// while paused or when deltaTime is 0.
	/// </summary>
	public virtual void Update()
	{
		// The camera advances first so the rest of the frame uses this frame's camera position.
		camera_movement.s_instance.UpdateInternal();
		// Input state refreshes only while time moves.
		if (Time.deltaTime != 0f)
		{
			PlatformUtils.UpdateTouches();
			InputMy.UpdateState();
		}
		if (Time.deltaTime != 0f && !player_controller.s_paused)
		{
			// Pause triggers: a new touch on background piece 1 (x scaled by 1.5 before the hit
			// test, not on standalone or IsDTV), Escape, Menu, Pause, the controller pause button,
			// or, with globals.s_sony_xperia set, Return in place of Escape.
			if ((!PlatformUtils.IsStandalone() && PlatformUtils.GetTouchBegan() && (bool)this.gui_background_1 && (this.gui_background_1.HitTest(GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x * 1.5f, PlatformUtils.GetBeganTouchPos().y, 1f))) && !PlatformUtils.IsDTV()))
				|| (!globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Escape))
				|| Input.GetKeyDown(KeyCode.Menu)
				|| Input.GetKeyDown(KeyCode.Pause)
				|| InputMy.GetPauseControllerButton()
				|| (globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Return)))
			{
				PlatformUtils.TouchInternalReset();
				InputMy.ClearState();
				// If the pause menu is already open only the cancel key pauses again; the camera
				// returns to its previous-frame position, undoing this frame's advance.
				if (!player_controller.s_gui_pause_menu.active || InputMy.GetCancelKey())
				{
					player_controller.WorldPause(true);
					this.m_cam_transform.position = camera_movement.s_prev_cam_pos;
				}
				return;
			}
		}
		// While paused or frozen the camera is held at its last position, the readout shows a
		// fixed frame rate, and only pending HUD changes are flushed.
		if (player_controller.s_paused || Time.deltaTime == 0f)
		{
			if ((bool)this.gui_fps)
			{
				int time_sec = (int)(camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);
				this.gui_fps.text = "FPS: 30       Time: " + Mathf.Ceil((float)(time_sec / 60)).ToString() + ":" + (time_sec % 60).ToString("d2");
			}
			this.m_cam_transform.position = camera_movement.s_prev_cam_pos;
			if (this.m_gui_need_update)
			{
				this.m_gui_need_update = false;
				this.gui_manager.DoMeshUpdate();
			}
			return;
		}
		// Unscaled frame time: dividing by timeScale keeps steering, panning and the death timer
		// at normal speed when time is slowed. A timeScale of 0 makes deltaTime 0, which returned
		// above.
		float dt = Time.deltaTime / Time.timeScale;
		this.UpdateFpsText();
		// After the final death only bullets move; the camera is held unless on a spline, and once
		// death_timer passes 0 the game-over screen opens.
		if (!this.alive)
		{
			BulletsManager.UpdateInternalAll();
			this.death_timer -= dt;
			if (this.death_timer < 0f)
			{
				this.OnGameOver();
			}
			if (!camera_movement.s_spline_cam)
			{
				this.m_cam_transform.position = camera_movement.s_prev_cam_pos;
			}
			if (this.m_gui_need_update)
			{
				this.m_gui_need_update = false;
				this.gui_manager.DoMeshUpdate();
			}
			return;
		}
		this.move_speed = Vector3.zero;
		Ray ray = default(Ray);
		Plane plane = default(Plane);
		float hit_distance = 0f;
		Vector3 hit_point;
		Matrix4x4 matrix = default(Matrix4x4);
		// lerp runs from 1 to 0 through SmoothStep as the timer counts down, so Lerp(end, start,
		// lerp) moves each value from start to end. With s_lerp_len 2 and 1 second left, lerp is
		// 0.5 and the height offset sits halfway.
		if (s_lerp_timer != 0f && s_lerp_len != 0f)
		{
			s_lerp_timer = Mathf.Max(0f, s_lerp_timer - Time.deltaTime);
			float lerp = Mathf.SmoothStep(0f, 1f, s_lerp_timer / s_lerp_len);
			s_player_cam_offset_y = Mathf.Lerp(s_lerp_end_player_cam_offset_y, s_lerp_start_player_cam_offset_y, lerp);
			// On a spline the camera and field of view blend with the stored start pose; when a
			// spline hands back to the default camera, the blend starts from cam_start_position at
			// the current z; otherwise the start pose takes the current z so only x and y blend.
			if (camera_movement.s_spline_cam)
			{
				this.m_cam_transform.position = Vector3.Lerp(this.m_cam_transform.position, s_lerp_start_cam_pos, lerp);
				this.m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp);
			}
			else if (camera_movement.s_spline_end_to_default)
			{
				Vector3 default_pos = cam_start_position;
				default_pos.z = this.m_cam_transform.position.z;
				this.m_cam_transform.position = Vector3.Lerp(default_pos, s_lerp_start_cam_pos, lerp);
				this.m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp);
			}
			else
			{
				s_lerp_start_cam_pos.z = this.m_cam_transform.position.z;
				this.m_cam_transform.position = Vector3.Lerp(this.m_cam_transform.position, s_lerp_start_cam_pos, lerp);
			}
			this.m_cam_transform.rotation = Quaternion.Lerp(this.m_cam_transform.rotation, s_lerp_start_cam_rot, lerp);
			Vector3 plane_angles = this.m_plane_transform.localEulerAngles;
			// The model spins two full turns, 720 down to 0 degrees, over the transition.
			plane_angles.z = Mathf.Lerp(0f, 720f, lerp);
			this.m_plane_transform.localEulerAngles = plane_angles;
			// Rolls are cleared when the transition ends so no leftover angle stays on the model.
			if (s_lerp_timer == 0f)
			{
				s_local_roll = Vector3.zero;
				s_local_roll_2 = Vector3.zero;
			}
		}
		// Unpanned camera position, taken before the pan offset is added below; the final camera x
		// is rebuilt from it, so the offset is applied once per frame and never accumulates.
		Vector3 cam_pos = this.m_cam_transform.position;
		bool bomb_btn_pressed = false;
		int sw_ix;
		// A new touch tests the special-weapon buttons first; the first activable slot whose icon
		// is hit fires and the rest are skipped.
		if (PlatformUtils.GetTouchBegan() && !PlatformUtils.IsStandalone() && !PlatformUtils.IsDTV())
		{
			Vector3 touch_world_pos = GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x, PlatformUtils.GetBeganTouchPos().y, 1f));
			for (sw_ix = 0; sw_ix < this.special_weapons_slots.Length; sw_ix++)
			{
				if ((bool)this.special_weapons_slots[sw_ix] && this.special_weapons_slots[sw_ix].IsActivable() && this.special_weapons_slots[sw_ix].gui_quad_icon.HitTest(touch_world_pos))
				{
					this.special_weapons_slots[sw_ix].ActivateWeapon();
					break;
				}
			}
			// A bomb-button hit calls LockFingerId, clears the double-tap timer and sets
			// bomb_btn_pressed for the fire check near the end of this frame.
			if (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia && this.gui_bomb_btn.HitTest(touch_world_pos))
			{
				PlatformUtils.LockFingerId();
				PlatformUtils.ClearDoubleTapTimer();
				bomb_btn_pressed = true;
			}
		}
		// Keys fire special weapons by slot index, cast to eSpecialWeaponType for the key lookup;
		// again only the first match fires.
		if (!PlatformUtils.IsIPhoneOrIPad())
		{
			for (sw_ix = 0; sw_ix < this.special_weapons_slots.Length; sw_ix++)
			{
				if ((bool)this.special_weapons_slots[sw_ix] && this.special_weapons_slots[sw_ix].IsActivable() && InputMy.GetSpecialWeaponKey((eSpecialWeaponType)sw_ix))
				{
					this.special_weapons_slots[sw_ix].ActivateWeapon();
					break;
				}
			}
		}
		// Standalone weapon wheel: it stays open while the select button or key is held and fires
		// the highlighted slot on release.
		if (PlatformUtils.IsStandalone())
		{
			Debug.Log("STANDALONE");
			if (this.m_sw_selection_visible)
			{
				// A system cursor or windowed mode reads the mouse directly; otherwise raw mouse
				// deltas move a private cursor at mouse sensitivity times height over 480 pixels
				// per unit.
				if (gui_settings.s_mouse_use_system || !Screen.fullScreen)
				{
					this.m_cursor_pos = (Vector2)Input.mousePosition;
				}
				else
				{
					this.m_cursor_pos.x = this.m_cursor_pos.x + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
					this.m_cursor_pos.y = this.m_cursor_pos.y + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
				}
				if (Input.GetButton("swSelectMouse") || InputMy.GetSelectWeaponKey())
				{
					// The mouse picks by hovering, so its choice is cleared each frame and rebuilt
					// by the hit test below; keys pick by direction and keep the previous choice
					// when no direction is held. Slots that cannot be activated are refused.
					bool mouse_select = Input.GetButton("swSelectMouse");
					if (mouse_select)
					{
						this.m_sw_selected_weapon_ix = -1;
					}
					else
					{
						// Directions match the wheel layout set when it opens: up is slot 0, left
						// 1, down 2, right 3.
						if (InputMy.GetRightKey())
						{
							this.m_sw_selected_weapon_ix = 3;
						}
						else if (InputMy.GetLeftKey())
						{
							this.m_sw_selected_weapon_ix = 1;
						}
						else if (InputMy.GetUpKey())
						{
							this.m_sw_selected_weapon_ix = 0;
						}
						else if (InputMy.GetDownKey())
						{
							this.m_sw_selected_weapon_ix = 2;
						}
						if (this.m_sw_selected_weapon_ix != -1 && !this.special_weapons_slots[this.m_sw_selected_weapon_ix].IsActivable())
						{
							this.m_sw_selected_weapon_ix = -1;
						}
					}
					for (sw_ix = 0; sw_ix < this.special_weapons_slots.Length; sw_ix++)
					{
						PlayerSpecialWeapon slot = this.special_weapons_slots[sw_ix];
						if (!(bool)slot)
						{
							continue;
						}
						// The selected activable slot is red-tinted, other activable slots grey at
						// half alpha, and unavailable ones almost transparent; the active icon
						// copies the normal icon's colour.
						Color color = slot.gui_mac_icon.color;
						if (slot.IsActivable())
						{
							color.a = 0.5f;
							slot.gui_mac_icon.color = color;
							if (mouse_select && this.m_sw_selected_weapon_ix == -1 && slot.gui_mac_icon.HitTest((Vector3)this.m_cursor_pos))
							{
								this.m_sw_selected_weapon_ix = sw_ix;
							}
							if (this.m_sw_selected_weapon_ix == sw_ix)
							{
								slot.gui_mac_icon.color = new Color(0.75f, 0.25f, 0.25f, 0.75f);
							}
							else
							{
								slot.gui_mac_icon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
							}
						}
						else
						{
							color.a = 0.1f;
							slot.gui_mac_icon.color = color;
						}
						if ((bool)slot.gui_mac_active_icon)
						{
							slot.gui_mac_active_icon.color = slot.gui_mac_icon.color;
						}
					}
				}
				// On release the chosen slot fires if one is set, every wheel icon hides and the
				// wheel closes.
				if (!Input.GetButton("swSelectMouse") && !InputMy.GetSelectWeaponKey())
				{
					if (this.m_sw_selected_weapon_ix != -1)
					{
						this.special_weapons_slots[this.m_sw_selected_weapon_ix].ActivateWeapon();
					}
					for (sw_ix = 0; sw_ix < this.special_weapons_slots.Length; sw_ix++)
					{
						PlayerSpecialWeapon slot = this.special_weapons_slots[sw_ix];
						if ((bool)slot)
						{
							slot.gui_mac_icon.gameObject.active = false;
							if ((bool)slot.gui_mac_active_icon)
							{
								slot.gui_mac_active_icon.gameObject.active = false;
							}
						}
					}
					this.m_sw_selection_visible = false;
					this.gui_cursor.gameObject.active = false;
					this.gui_sw_selection_bg.gameObject.active = false;
				}
				// pixelInset is a struct, so each change goes through a local and is written back;
				// the cursor rect's top-left corner sits on the cursor point.
				Rect cursor_rect = this.gui_cursor.pixelInset;
				cursor_rect.x = this.m_cursor_pos.x;
				this.gui_cursor.pixelInset = cursor_rect;
				cursor_rect = this.gui_cursor.pixelInset;
				cursor_rect.y = this.m_cursor_pos.y - cursor_rect.height;
				this.gui_cursor.pixelInset = cursor_rect;
			}
			else if (Input.GetButtonDown("swSelectMouse") || InputMy.GetSelectWeaponKeyDown())
			{
				// The wheel centres on the mouse when the mouse button opened it with a system or
				// windowed cursor, else on the aim point, and stays 1.5 icon widths from every
				// edge. Icons sit 0.8 widths from the centre plus half a width of their own, 1.3
				// in all, so they stay on screen.
				this.m_sw_selected_weapon_ix = -1;
				int icon_size = (int)this.special_weapons_slots[0].gui_mac_icon.pixelInset.width;
				Vector2 center;
				if (Input.GetButtonDown("swSelectMouse") && (gui_settings.s_mouse_use_system || !Screen.fullScreen))
				{
					center = (Vector2)Input.mousePosition;
				}
				else
				{
					center = (Vector2)this.m_screen_pos;
				}
				center.x = Mathf.Clamp(center.x, icon_size * 1.5f, Screen.width - icon_size * 1.5f);
				center.y = Mathf.Clamp(center.y, icon_size * 1.5f, Screen.height - icon_size * 1.5f);
				this.m_cursor_pos = center;
				for (sw_ix = 0; sw_ix < this.special_weapons_slots.Length; sw_ix++)
				{
					PlayerSpecialWeapon slot = this.special_weapons_slots[sw_ix];
					if (!(bool)slot)
					{
						continue;
					}
					// Weapons already running show their active icon instead of the normal one.
					if ((bool)slot.gui_mac_active_icon && slot.IsWeaponActive())
					{
						slot.gui_mac_active_icon.gameObject.active = true;
					}
					else
					{
						slot.gui_mac_icon.gameObject.active = true;
					}
					Rect icon_rect = slot.gui_mac_icon.pixelInset;
					// Offsets: slot 0 up, 1 left, 2 down, 3 right; any slot above 3 would land up
					// and to the right.
					icon_rect.x = center.x - icon_size * 0.5f + 0.8f * (!(sw_ix == 0 || sw_ix == 2) ? (sw_ix != 1 ? icon_size : -icon_size) : 0);
					icon_rect.y = center.y - icon_size * 0.5f + 0.8f * (sw_ix != 2 ? (!(sw_ix == 1 || sw_ix == 3) ? icon_size : 0) : -icon_size);
					slot.gui_mac_icon.pixelInset = icon_rect;
					Color color = slot.gui_mac_icon.color;
					color.a = !slot.IsActivable() ? 0.1f : 0.5f;
					color.r = 0.5f;
					slot.gui_mac_icon.color = color;
					if ((bool)slot.gui_mac_active_icon)
					{
						slot.gui_mac_active_icon.pixelInset = slot.gui_mac_icon.pixelInset;
						slot.gui_mac_active_icon.color = slot.gui_mac_icon.color;
					}
				}
				this.m_sw_selection_visible = true;
				if (Input.GetButtonDown("swSelectMouse"))
				{
					this.gui_cursor.gameObject.active = true;
				}
				this.gui_sw_selection_bg.gameObject.active = true;
				Rect bg_rect = this.gui_sw_selection_bg.pixelInset;
				bg_rect.x = center.x - bg_rect.width * 0.5f;
				bg_rect.y = center.y - bg_rect.height * 0.5f;
				this.gui_sw_selection_bg.pixelInset = bg_rect;
			}
			// Control follows the device last used: a mouse move of more than 20 pixels (400
			// squared) from the stored position selects mouse control, and an axis beyond 0.5 in
			// any other mode returns to keyboard or joystick, storing the mouse position as the
			// new reference.
			if (s_controlls_type == (int)eControllsType.CTRL_KEYBOARD_OR_JOYSTICK)
			{
				if ((Input.mousePosition - (Vector3)this.m_prev_mouse_pos).sqrMagnitude > 400f)
				{
					s_controlls_type = (int)eControllsType.CTRL_MOUSE;
				}
			}
			else if (Mathf.Abs(InputMy.GetHorizontalAxisRaw()) > 0.5f || Mathf.Abs(InputMy.GetVerticalAxisRaw()) > 0.5f)
			{
				s_controlls_type = (int)eControllsType.CTRL_KEYBOARD_OR_JOYSTICK;
				this.m_prev_mouse_pos = (Vector2)Input.mousePosition;
			}
		}
		if (!this.m_controls_enabled)
		{
			// The pan decays by a fraction dt each frame. move_speed set here aims at x 0, z 30
			// relative to the anchor, but the ray step below replaces it whenever the ray meets
			// the flight plane.
			s_cam_rel_pos_x -= s_cam_rel_pos_x * dt;
			this.move_speed.x = -this.m_rel_pos.x;
			this.move_speed.z = 30f - this.m_rel_pos.z;
			Vector3 pos = this.m_cam_transform.position;
			pos.x = this.m_cam_transform.position.x + s_cam_rel_pos_x;
			this.m_cam_transform.position = pos;
		}
		else if (globals.s_sony_xperia && PlatformUtils.IsSecondaryTouchPadVisible())
		{
			// Secondary touch pad: the left pad direction moves the aim at acceleration_joypad
			// pixels per second; the lower y bound in this branch is 20 pixels.
			this.input_dir = Vector3.zero;
			PlatformUtils.GetSecondaryTouchJoypadLeft(ref this.input_dir);
			// Each axis moves only while inside its bound or when pushed back inward, so the aim
			// never runs further out; ClampScreenPos then trims any overshoot from the last step.
			if ((this.m_screen_pos.x < s_max_touch_pos_x || this.input_dir.x < 0f) && (this.m_screen_pos.x > s_min_touch_pos_x || this.input_dir.x > 0f))
			{
				this.m_screen_pos.x = this.m_screen_pos.x + this.acceleration_joypad * dt * this.input_dir.x;
			}
			if ((this.m_screen_pos.y < s_max_touch_pos_y || this.input_dir.z < 0f) && (this.m_screen_pos.y > 20f || this.input_dir.z > 0f))
			{
				this.m_screen_pos.y = this.m_screen_pos.y + this.acceleration_joypad * dt * this.input_dir.z;
			}
			this.ClampScreenPos();
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_GYRO)
		{
			// Gyro maps device attitude straight to a position. Example: gyro_x.y / 2 of 0.15
			// gives (0.15 + 0.3) / 0.6 = 0.75, so the ratio is 0.25 and x is a quarter of
			// s_max_touch_pos_x; y uses the same scheme with a 0.2 range.
			Vector3 gyro_x = Input.gyro.attitude * new Vector3(1f, 0f, 0f) * gui_settings.s_gyro_sensitivity;
			float gyro_ratio_x = 1f - (Mathf.Clamp(gyro_x.y / 2f, -0.3f, 0.3f) + 0.3f) / 0.6f;
			Vector3 gyro_z = Input.gyro.attitude * new Vector3(0f, 0f, 1f) * gui_settings.s_gyro_sensitivity;
			float gyro_ratio_y = 1f - (Mathf.Clamp(gyro_z.y / 2f, -0.2f, 0.2f) + 0.2f) / 0.4f;
			this.m_screen_pos.x = s_max_touch_pos_x * gyro_ratio_x;
			this.m_screen_pos.y = s_max_touch_pos_y * gyro_ratio_y;
			this.m_screen_pos.y = Mathf.Clamp(this.m_screen_pos.y, 0f, s_max_touch_pos_y);
			// Gyro always uses the landscape border clamp, whatever the orientation.
			float border = PlatformUtils.GetScreenWidth() * 0.14f * this.m_screen_pos.y / PlatformUtils.GetScreenHeight();
			this.m_screen_pos.x = Mathf.Clamp(this.m_screen_pos.x, s_min_touch_pos_x + border, s_max_touch_pos_x - border);
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_TILT)
		{
			// Tilt reads the accelerometer against the zero position and moves the aim at
			// acceleration_tilt pixels per second.
			Vector3 acceleration = default(Vector3);
			this.input_dir.y = 0f;
			if (PlatformUtils.GetAccelerationInput(ref acceleration))
			{
				this.input_dir.x = acceleration.x;
				// Example: accelerometer y -0.3 with zero position -0.5 gives 0.2; beyond the
				// 0.028 dead zone that becomes (0.2 - 0.028) * 2.86, about 0.49, and x 0.1 becomes
				// about 0.21.
				this.input_dir.z = acceleration.y - s_controlls_zero_pos;
				if ((bool)this.gui_fps)
				{
					this.gui_fps.text = "X: " + acceleration.x.ToString("f3") + " Y:" + acceleration.y.ToString("f3") + " input_z: " + this.input_dir.z.ToString("f3");
				}
				if (Mathf.Abs(this.input_dir.x) < s_acc_death_zone_x)
				{
					this.input_dir.x = 0f;
				}
				else if (this.input_dir.x > 0f)
				{
					this.input_dir.x = (this.input_dir.x - s_acc_death_zone_x) * s_acc_sens_x;
				}
				else
				{
					this.input_dir.x = (this.input_dir.x + s_acc_death_zone_x) * s_acc_sens_x;
				}
				if (Mathf.Abs(this.input_dir.z) < s_acc_death_zone_y)
				{
					this.input_dir.z = 0f;
				}
				else if (this.input_dir.z > 0f)
				{
					this.input_dir.z = (this.input_dir.z - s_acc_death_zone_y) * s_acc_sens_max_y;
				}
				else
				{
					this.input_dir.z = (this.input_dir.z + s_acc_death_zone_y) * s_acc_sens_min_y;
				}
				// Combined input is capped at length 1 so diagonal tilt is no faster than a
				// straight one.
				if (this.input_dir.sqrMagnitude > 1f)
				{
					this.input_dir.Normalize();
				}
			}
			else
			{
				// No accelerometer reading means no movement this frame.
				this.input_dir.x = 0f;
				this.input_dir.z = 0f;
			}
			if ((this.m_screen_pos.x < s_max_touch_pos_x || this.input_dir.x < 0f) && (this.m_screen_pos.x > s_min_touch_pos_x || this.input_dir.x > 0f))
			{
				this.m_screen_pos.x = this.m_screen_pos.x + this.acceleration_tilt * dt * this.input_dir.x;
			}
			if ((this.m_screen_pos.y < s_max_touch_pos_y || this.input_dir.z < 0f) && (this.m_screen_pos.y > 0f || this.input_dir.z > 0f))
			{
				this.m_screen_pos.y = this.m_screen_pos.y + this.acceleration_tilt * dt * this.input_dir.z;
			}
			this.ClampScreenPos();
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_TOUCH)
		{
			// Touch is absolute: the aim is the finger position raised by m_finger_touch_offset_y.
			PlatformUtils.UpdateMovingTouch();
			this.m_screen_pos = (Vector3)PlatformUtils.GetMovingTouchPos();
			this.m_screen_pos.y = this.m_screen_pos.y + this.m_finger_touch_offset_y;
			this.ClampScreenPos();
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_RELATIVE)
		{
			// Relative touch: at touch start the anchor is set so the aim continues from where it
			// was, then finger motion times s_relative_sensitivity moves it.
			PlatformUtils.UpdateMovingTouch();
			if (PlatformUtils.GetTouchBegan() || PlatformUtils.GetTouchBeganFromWeaponButton())
			{
				this.m_rel_screen_start_pos = this.m_screen_pos - (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
			}
			// Without a tracked finger (and not IsDTV) the aim stays where it was.
			if (PlatformUtils.GetTouchFingerId() != -1 || PlatformUtils.IsDTV())
			{
				this.m_screen_pos = this.m_rel_screen_start_pos + (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
				// Overshoot moves the anchor instead of piling up: if the aim computes to 430 with
				// a 400 limit, the anchor drops by 30, so moving the finger back responds at once.
				if (this.m_screen_pos.y < 0f)
				{
					this.m_rel_screen_start_pos.y = this.m_rel_screen_start_pos.y - this.m_screen_pos.y;
				}
				else if (this.m_screen_pos.y > s_max_touch_pos_y)
				{
					this.m_rel_screen_start_pos.y = this.m_rel_screen_start_pos.y - (this.m_screen_pos.y - s_max_touch_pos_y);
				}
				if (this.m_screen_pos.x < s_min_touch_pos_x)
				{
					this.m_rel_screen_start_pos.x = this.m_rel_screen_start_pos.x - (this.m_screen_pos.x - s_min_touch_pos_x);
				}
				else if (this.m_screen_pos.x > s_max_touch_pos_x)
				{
					this.m_rel_screen_start_pos.x = this.m_rel_screen_start_pos.x - (this.m_screen_pos.x - s_max_touch_pos_x);
				}
				this.ClampScreenPos();
			}
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_JOYPAD && (bool)this.joystick_scr)
		{
			// The on-screen joystick moves the aim at acceleration_joypad times
			// s_joypad_sensitivity pixels per second, with a lower y bound of 20.
			PlatformUtils.UpdateMovingTouch();
			this.joystick_scr.UpdateInternal();
			this.input_dir.x = this.joystick_scr.position.x;
			this.input_dir.z = this.joystick_scr.position.y;
			if ((this.m_screen_pos.x < s_max_touch_pos_x || this.input_dir.x < 0f) && (this.m_screen_pos.x > s_min_touch_pos_x || this.input_dir.x > 0f))
			{
				this.m_screen_pos.x = this.m_screen_pos.x + this.acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * this.input_dir.x;
			}
			if ((this.m_screen_pos.y < s_max_touch_pos_y || this.input_dir.z < 0f) && (this.m_screen_pos.y > 20f || this.input_dir.z > 0f))
			{
				this.m_screen_pos.y = this.m_screen_pos.y + this.acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * this.input_dir.z;
			}
			this.ClampScreenPos();
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_KEYBOARD_OR_JOYSTICK)
		{
			// Keyboard or joystick axes move the aim at acceleration_tilt times
			// s_keyboard_sensitivity pixels per second; input is zeroed while the weapon wheel is
			// open.
			this.input_dir.y = 0f;
			if (this.m_sw_selection_visible)
			{
				this.input_dir.x = 0f;
				this.input_dir.z = 0f;
			}
			else
			{
				this.input_dir.x = InputMy.GetHorizontalAxisRaw();
				this.input_dir.z = InputMy.GetVerticalAxisRaw();
				if (this.input_dir.sqrMagnitude > 1f)
				{
					this.input_dir.Normalize();
				}
			}
			if ((this.m_screen_pos.x < s_max_touch_pos_x || this.input_dir.x < 0f) && (this.m_screen_pos.x > s_min_touch_pos_x || this.input_dir.x > 0f))
			{
				this.m_screen_pos.x = this.m_screen_pos.x + this.acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * this.input_dir.x;
			}
			if ((this.m_screen_pos.y < s_max_touch_pos_y || this.input_dir.z < 0f) && (this.m_screen_pos.y > 0f || this.input_dir.z > 0f))
			{
				this.m_screen_pos.y = this.m_screen_pos.y + this.acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * this.input_dir.z;
			}
			this.ClampScreenPos();
		}
		else if (s_controlls_type == (int)eControllsType.CTRL_MOUSE)
		{
			// Mouse control takes the cursor directly or accumulates raw deltas like the wheel
			// cursor, and freezes while the wheel is open.
			if (!this.m_sw_selection_visible)
			{
				if (gui_settings.s_mouse_use_system || !Screen.fullScreen)
				{
					this.m_screen_pos = Input.mousePosition;
				}
				else
				{
					this.m_screen_pos.x = this.m_screen_pos.x + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
					this.m_screen_pos.y = this.m_screen_pos.y + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
				}
			}
			this.ClampScreenPos();
		}
		// The camera pan offset is applied before the aim ray is cast, so the ray uses the panned
		// camera. The plane moves toward the point where the ray meets the horizontal plane at the
		// player's height: 10 times the distance by default, rotated into camera-yaw space so
		// steering stays screen-relative on spline turns.
		if (camera_movement.s_spline_cam)
		{
			// On a spline the pan offset is applied along the camera's yaw-rotated x axis;
			// elsewhere straight along world x.
			matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, this.m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			this.m_cam_transform.position = this.m_cam_transform.position + matrix.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0f, 0f));
		}
		else
		{
			Vector3 pos = this.m_cam_transform.position;
			pos.x = this.m_cam_transform.position.x + s_cam_rel_pos_x;
			this.m_cam_transform.position = pos;
		}
		// If the ray misses the plane, move_speed keeps its earlier value: zero, or the glide set
		// while controls are disabled.
		ray = this.m_camera.ScreenPointToRay(this.m_screen_pos);
		plane.distance = this.m_transform.position.y;
		plane.normal = -Vector3.up;
		if (plane.Raycast(ray, out hit_distance))
		{
			hit_point = ray.GetPoint(hit_distance);
			this.move_speed = this.m_move_speed_ratio * (hit_point - this.m_transform.position);
			matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, -this.m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			this.move_speed = matrix.MultiplyVector(this.move_speed);
			this.move_speed.y = 0f;
		}
		// Each axis clamps to plus or minus max_speed separately, so a diagonal can reach about
		// 1.41 times max_speed; standalone mouse control then multiplies by 1.5.
		this.move_speed.x = Mathf.Clamp(this.move_speed.x, -this.max_speed, this.max_speed);
		this.move_speed.z = Mathf.Clamp(this.move_speed.z, -this.max_speed, this.max_speed);
		if (PlatformUtils.IsStandalone() && s_controlls_type == (int)eControllsType.CTRL_MOUSE)
		{
			this.move_speed.x = this.move_speed.x * 1.5f;
			this.move_speed.z = this.move_speed.z * 1.5f;
		}
		this.moveDirection = this.move_speed * dt;
		// Panning starts once the aim passes a zone bound and slows past half of
		// camera_out_death_zone. With that at 100, a pan of 60 and a step of 2: 62 - 50 = 12,
		// factor 1 - 12/50 = 0.76, so the step becomes 1.52. The pan is capped at plus or minus
		// camera_out_death_zone.
		if (this.m_controls_enabled)
		{
			float cam_delta;
			if (this.m_screen_pos.x > s_screen_camera_zone_max)
			{
				cam_delta = dt * this.m_controlls_camera_speed * (this.m_screen_pos.x - s_screen_camera_zone_max) / this.screen_pos_camera_zone;
				if (cam_delta + s_cam_rel_pos_x > this.camera_out_death_zone * 0.5f)
				{
					cam_delta *= Mathf.Clamp(1f - (cam_delta + s_cam_rel_pos_x - this.camera_out_death_zone * 0.5f) / (this.camera_out_death_zone * 0.5f), 0f, 1f);
				}
				s_cam_rel_pos_x += cam_delta;
				if (s_cam_rel_pos_x > this.camera_out_death_zone)
				{
					s_cam_rel_pos_x = this.camera_out_death_zone;
				}
			}
			else if (this.m_screen_pos.x < s_screen_camera_zone_min)
			{
				cam_delta = dt * this.m_controlls_camera_speed * (this.m_screen_pos.x - s_screen_camera_zone_min) / this.screen_pos_camera_zone;
				if (cam_delta + s_cam_rel_pos_x < -this.camera_out_death_zone * 0.5f)
				{
					cam_delta *= Mathf.Clamp(1f - (cam_delta + s_cam_rel_pos_x + this.camera_out_death_zone * 0.5f) / (-this.camera_out_death_zone * 0.5f), 0f, 1f);
				}
				s_cam_rel_pos_x += cam_delta;
				if (s_cam_rel_pos_x < -this.camera_out_death_zone)
				{
					s_cam_rel_pos_x = -this.camera_out_death_zone;
				}
			}
		}
		// Only x and z of the offset follow input; height comes from the camera offset below.
		this.m_rel_pos.x = this.m_rel_pos.x + this.moveDirection.x;
		this.m_rel_pos.z = this.m_rel_pos.z + this.moveDirection.z;
		// Tilt from speed: with max_speed 20 and tiltAngle 30, move_speed.x 10 gives a bank of 15
		// degrees and move_speed.z 10 a pitch of 7.5.
		float tilt_around_x = this.move_speed.z * this.tiltAngle * 0.5f / this.max_speed;
		this.tiltAroundZ = this.move_speed.x * this.tiltAngle / this.max_speed;
		// On a spline the player yaw follows the camera, and with controls on the model spins
		// about z at 60 degrees per second of scaled time.
		if (camera_movement.s_spline_cam)
		{
			float cam_yaw = this.m_cam_transform.rotation.eulerAngles.y;
			if (this.m_controls_enabled)
			{
				Vector3 plane_angles = this.m_plane_transform.localEulerAngles;
				plane_angles.z = this.m_plane_transform.localEulerAngles.z - 60f * Time.deltaTime;
				this.m_plane_transform.localEulerAngles = plane_angles;
			}
			Vector3 angles = this.m_transform.eulerAngles;
			angles.y = cam_yaw;
			this.m_transform.eulerAngles = angles;
		}
		else if (s_lerp_timer != 0f)
		{
			Vector3 angles = this.m_transform.eulerAngles;
			angles.y = this.m_cam_transform.rotation.eulerAngles.y;
			this.m_transform.eulerAngles = angles;
		}
		// Backward speed beyond 200 turns roll x toward -180; the 360-degree shifts keep the angle
		// on the near side so Lerp takes the short way at 3 per second.
		if (this.move_speed.z < -200f)
		{
			if (s_local_roll.x > 45f)
			{
				s_local_roll.x = s_local_roll.x - 360f;
			}
			s_local_roll.x = Mathf.Lerp(s_local_roll.x, -180f, 3f * dt);
		}
		else
		{
			if (s_local_roll.x < -45f)
			{
				s_local_roll.x = s_local_roll.x + 360f;
			}
			s_local_roll.x = Mathf.Lerp(s_local_roll.x, 0f, 3f * dt);
		}
		// Sideways speed beyond 180 starts a full 360-degree spin, only when none is pending and
		// roll x is within 10 degrees of level.
		if (this.move_speed.x > 180f)
		{
			if (s_local_roll_dest.z == 0f && Mathf.Abs(s_local_roll.x) < 10f)
			{
				s_local_roll_dest.z = -360f;
			}
		}
		else if (this.move_speed.x < -180f)
		{
			if (s_local_roll_dest.z == 0f && Mathf.Abs(s_local_roll.x) < 10f)
			{
				s_local_roll_dest.z = 360f;
			}
		}
		else if (Mathf.Abs(s_local_roll.z - s_local_roll_dest.z) < 180f)
		{
			// Once speed drops and the roll is within 180 of its target, the target returns to 0
			// and the roll wraps into plus or minus 180.
			s_local_roll_dest.z = 0f;
			if (s_local_roll.z < -180f)
			{
				s_local_roll.z = s_local_roll.z + 360f;
			}
			else if (s_local_roll.z > 180f)
			{
				s_local_roll.z = s_local_roll.z - 360f;
			}
		}
		// Bank and pitch integrate speed and decay toward 0 at 5 per second, bank clamped to plus
		// or minus tiltAngle and pitch to a quarter of it; the model angles are written only off a
		// spline and outside a transition.
		if (!camera_movement.s_spline_cam && s_lerp_timer == 0f)
		{
			s_local_roll_2.z = s_local_roll_2.z - this.tiltAroundZ * 30f * dt;
			s_local_roll_2.z = Mathf.Clamp(s_local_roll_2.z - s_local_roll_2.z * 5f * dt, -this.tiltAngle, this.tiltAngle);
			s_local_roll_2.x = s_local_roll_2.x + tilt_around_x * 30f * dt;
			s_local_roll_2.x = Mathf.Clamp(s_local_roll_2.x - s_local_roll_2.x * 5f * dt, -0.25f * this.tiltAngle, 0.25f * this.tiltAngle);
			this.m_plane_transform.localEulerAngles = s_local_roll + s_local_roll_2;
		}
		// Camera x is rebuilt from the unpanned snapshot plus the pan, replacing the temporary
		// offsets added before the ray.
		if (!camera_movement.s_spline_cam)
		{
			Vector3 pos = this.m_cam_transform.position;
			pos.x = cam_pos.x + s_cam_rel_pos_x;
			this.m_cam_transform.position = pos;
		}
		// camera_movement finishes placing the camera, and the player is then placed relative to
		// the result.
		camera_movement.s_instance.UpdateCameraPosition();
		// Off a spline the player sits at the unpanned camera x plus the height offset and
		// m_rel_pos, so panning moves the view but not the player.
		s_player_pos = this.m_cam_transform.position;
		if (!camera_movement.s_spline_cam)
		{
			s_player_pos.x = cam_pos.x;
			s_player_pos.y = s_player_pos.y + s_player_cam_offset_y;
			s_player_pos += this.m_rel_pos;
		}
		else
		{
			// On a spline m_rel_pos is rotated by the camera yaw and its y is replaced by the
			// height offset.
			matrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, this.m_cam_transform.eulerAngles.y, 0f), new Vector3(1f, 1f, 1f));
			Vector3 rel_offset = matrix.MultiplyVector(this.m_rel_pos);
			rel_offset.y = s_player_cam_offset_y;
			s_player_pos += rel_offset;
		}
		this.m_transform.position = s_player_pos;
		// The flight plane follows the new height for next frame's ray and other readers.
		s_player_height = s_player_pos.y;
		s_player_plane.distance = s_player_height;
		bool left_active = (bool)this.side_plane_left && this.side_plane_left.gameObject.active;
		bool right_active = (bool)this.side_plane_right && this.side_plane_right.gameObject.active;
		// Side planes fly 13 units to either side along the player's horizontal right vector.
		if (left_active || right_active)
		{
			Vector3 side_offset = this.m_transform.right;
			side_offset.y = 0f;
			side_offset.Normalize();
			side_offset *= 13f;
			if ((bool)this.side_plane_left && this.side_plane_left.gameObject.active)
			{
				this.side_plane_left.UpdateInternal(s_player_pos - side_offset);
			}
			if ((bool)this.side_plane_right && this.side_plane_right.gameObject.active)
			{
				this.side_plane_right.UpdateInternal(s_player_pos + side_offset);
			}
		}
		// A bomb fires when the second weapon group is not reloading and any trigger came this
		// frame: double tap, second tap, bomb key, a fresh unlocked touch in tilt mode, or the
		// bomb button.
		if ((bool)this.active_weapons_2 && !this.active_weapons_2.IsBombReloading())
		{
			if (PlatformUtils.GetTouchDoubleTap() || PlatformUtils.GetTouchSecondTap() || InputMy.GetBombKey() || (s_controlls_type == (int)eControllsType.CTRL_TILT && PlatformUtils.GetTouchBegan() && !PlatformUtils.GetTouchLocked()) || bomb_btn_pressed)
			{
				this.active_weapons_2.StartCoroutine_Auto(this.active_weapons_2.OnBombFire(Quaternion.identity));
			}
		}
		// Bullets update after the player has moved.
		BulletsManager.UpdateInternalAll();
		if (this.m_gui_need_update)
		{
			this.m_gui_need_update = false;
			this.gui_manager.DoMeshUpdate();
		}
		// The shadow follows the player's x and z plus shadow_offset, at the fixed height
		// shadow_offset.y.
		if ((bool)this.plane_shadow && this.plane_shadow.gameObject.active)
		{
			s_shadow_pos = this.m_transform.position + this.shadow_offset;
			s_shadow_pos.y = this.shadow_offset.y;
			this.plane_shadow.position = s_shadow_pos;
		}
	}

	public virtual void ResetPlaneRotation()
	{
		this.m_plane_transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Enemies update after every Update, so they see this frame's player position; skipped while
	/// paused or frozen.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (!player_controller.s_paused && Time.deltaTime != 0f)
		{
			EnemyManager.UpdateInternalAll();
		}
	}

	/// <summary>
	/// Applies damage scaled by the difficulty ratio. Hits are ignored when dead, shielded,
	/// invulnerable after a lost life, or during the 0.1 second hit flash. At 0 health one life is
	/// lost and every weapon level drops a step.
	/// </summary>
	public virtual void OnDamage(float damage)
	{
		if (!this.alive || (PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) != 0 || this.m_invulnerable || this.m_inside_material_change)
		{
			return;
		}
		this.health -= damage * globals.s_diff_player_damage_ratio;
		if (this.health <= 0f)
		{
			// Side planes absorb levels: at 1 a lost life leaves 0 and they stay; the next lost
			// life reaches -1, damaging both side planes and telling each slotted weapon.
			if (this.weapon_upgrade_side_planes != -1)
			{
				this.weapon_upgrade_side_planes = Mathf.Max(-1, this.weapon_upgrade_side_planes - 1);
				if (this.weapon_upgrade_side_planes == -1)
				{
					if ((bool)this.side_plane_left)
					{
						this.side_plane_left.OnDamage(damage);
					}
					if ((bool)this.side_plane_right)
					{
						this.side_plane_right.OnDamage(damage);
					}
					for (int ix = 0; ix < this.special_weapons_slots.Length; ix++)
					{
						if ((bool)this.special_weapons_slots[ix])
						{
							this.special_weapons_slots[ix].SidePlanesDestroyed();
						}
					}
				}
			}
			// Floors differ: primary and second groups stop at level 0, the third group and turret
			// at -1, which removes them.
			this.weapon_upgrade = Mathf.Max(0, this.weapon_upgrade - 1);
			this.weapon_upgrade_2 = Mathf.Max(0, this.weapon_upgrade_2 - 1);
			this.weapon_upgrade_3 = Mathf.Max(-1, this.weapon_upgrade_3 - 1);
			this.weapon_upgrade_turret = Mathf.Max(-1, this.weapon_upgrade_turret - 1);
			this.OnWeaponUpgrade();
			if ((bool)this.m_explosion_killed)
			{
				this.m_explosion_killed.OnExplosion(this.m_transform.position);
			}
			this.lifes_cnt = this.lifes_cnt - 1;
			// Last life: the rigidbody falls under gravity, sound is muted and Update counts three
			// seconds to game over. Otherwise health refills and the respawn sequence runs.
			if (this.lifes_cnt <= 0)
			{
				this.rigidbody.isKinematic = false;
				this.rigidbody.useGravity = true;
				this.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				this.alive = false;
				this.death_timer = 3f;
				this.health = 0f;
				AudioListener.volume = 0f;
				if ((bool)this.particle_explosion)
				{
					this.particle_explosion.particleEmitter.emit = true;
				}
			}
			else
			{
				this.health = 100f;
				this.StartCoroutine_Auto(this.ProcessAfterDeath());
			}
			this.UpdateLivesCnt();
			// The flash flag is cleared because the flash coroutine may not get to clear it.
			this.m_inside_material_change = false;
		}
		else if ((bool)this.m_material_hit && (bool)this.m_plane_renderer && !this.m_inside_material_change)
		{
			this.StartCoroutine_Auto(this.ChangeHitMaterial());
			ExplosionSetList.s_instance.PlayHitSound();
			ExplosionSetList.s_instance.PlayHitParticle(this.m_transform);
		}
		this.UpdateHealthBar();
	}

	/// <summary>
	/// Respawn sequence over three seconds of scaled time: the player jumps to the camera's z with
	/// m_rel_pos.z at -5, steering gain ramps from 0 back to 10, shooting resumes after one second
	/// if it was on, and the model blinks about every 0.067 seconds.
	/// </summary>
	public virtual IEnumerator ProcessAfterDeath()
	{
		this.m_invulnerable = true;
		Vector3 pos = this.m_transform.position;
		pos.z = camera_movement.s_camera_pos.z;
		this.m_transform.position = pos;
		this.m_rel_pos.z = -5f;
		this.m_move_speed_ratio = 0f;
		bool should_enable_weapons = this.active_weapons.IsShootingEnabled();
		this.active_weapons.EnableShooting(false);
		float blink_delta_time = 0f;
		float invulnerable_timer = 3f;
		while (invulnerable_timer > 0f)
		{
			invulnerable_timer -= Time.deltaTime;
			blink_delta_time += Time.deltaTime;
			// Lerp(10, 0, t / 3) gives 0 at the start and reaches 10 when the timer runs out.
			this.m_move_speed_ratio = Mathf.Lerp(10f, 0f, invulnerable_timer / 3f);
			if (invulnerable_timer < 2f && should_enable_weapons)
			{
				this.active_weapons.EnableShooting(true);
				should_enable_weapons = false;
			}
			if (blink_delta_time > 0.067f)
			{
				blink_delta_time = 0f;
				this.m_plane_renderer.gameObject.SetActiveRecursively(!this.m_plane_renderer.gameObject.active);
			}
			yield return null;
		}
		// Gain, visibility and vulnerability are restored after the loop so a blink never leaves
		// the model hidden.
		this.m_move_speed_ratio = 10f;
		this.m_plane_renderer.gameObject.SetActiveRecursively(true);
		this.m_invulnerable = false;
	}

	/// <summary>
	/// Swaps in the hit material for 0.1 seconds of scaled time; the flag it holds also blocks
	/// further damage meanwhile.
	/// </summary>
	public virtual IEnumerator ChangeHitMaterial()
	{
		this.m_inside_material_change = true;
		this.m_plane_renderer.sharedMaterial = this.m_material_hit;
		yield return new WaitForSeconds(0.1f);
		this.SetDefaultMaterial();
		this.m_inside_material_change = false;
	}

	public virtual void SetDefaultMaterial()
	{
		this.m_plane_renderer.sharedMaterial = this.m_shared_material;
	}

	/// <summary>
	/// Score goes to both the session total and the mission total; which one is shown depends on
	/// s_endless_score_visible.
	/// </summary>
	public virtual void OnAddScore(int _score)
	{
		player_controller.s_player_score = player_controller.s_player_score + _score;
		globals.s_mission_score = globals.s_mission_score + _score;
		this.UpdateScoreAndCoins();
	}

	public virtual void OnAddCoins(int _coins)
	{
		player_controller.s_player_coins = player_controller.s_player_coins + _coins;
		this.UpdateScoreAndCoins();
	}

	public virtual void UpdateScoreAndCoins()
	{
		if(globals.s_endless_score_visible != false)
		{
			this.gui_score.text = player_controller.s_player_score.ToString();
		}
		else
		{
			this.gui_score.text = globals.s_mission_score.ToString();
		}
		this.gui_coins.text = player_controller.s_player_coins.ToString();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Without the shield every trigger contact is forwarded as OnPlayerTriggerEnter; with it
		// only objects on layer 2 are.
		if(((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0) || (other.gameObject.layer == 2))
		{
			other.SendMessage("OnPlayerTriggerEnter", (object)null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// With the shield up each overlapping collider takes 7 damage per second of scaled time;
	/// s_weapon_type is set around the call so stats credit the shield, then reset.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		if((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0)
		{
			return;
		}
		globals.s_weapon_type = eStatsWeaponType.SWT_SHIELD;
		other.SendMessage("OnDamage", (object)(Time.deltaTime * 7f), SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}

	public virtual void SetFullHealth()
	{
		this.health = 100f;
		this.UpdateHealthBar();
	}

	public virtual void OnBonusPickUp(eBonusType bonus_type)
	{
		switch (bonus_type)
		{
			case eBonusType.BONUS_HEALTH:
				// Health bonus adds 50, capped at 100.
				this.health = Mathf.Min(100f, this.health + 50f);
				this.UpdateHealthBar();
				break;
			case eBonusType.BONUS_COIN:
				this.OnAddScore(100);
				break;
			case eBonusType.BONUS_LIFE:
				this.lifes_cnt = this.lifes_cnt + 1;
				// Life bonus caps at s_max_lifes_cnt: 4 lives become 5, then 4 again. Counts
				// already at 50 or more after the increment are left as they are.
				if (this.lifes_cnt > s_max_lifes_cnt && this.lifes_cnt < 50)
				{
					this.lifes_cnt = s_max_lifes_cnt;
				}
				this.UpdateLivesCnt();
				break;
			case eBonusType.BONUS_WEAPON:
				// Weapon bonus stops at the last index of weapons_list.
				if (this.weapon_upgrade < this.weapons_list.Length - 1)
				{
					this.weapon_upgrade = this.weapon_upgrade + 1;
					this.OnWeaponUpgrade();
				}
				break;
			case eBonusType.BONUS_BOMB:
				break;
			case eBonusType.BONUS_RANDOM:
				this.OnAddScore(100);
				break;
			case eBonusType.BONUS_COIN_10:
				this.OnAddCoins(10);
				break;
			case eBonusType.BONUS_COIN_50:
				this.OnAddCoins(50);
				break;
			case eBonusType.BONUS_COIN_100:
				this.OnAddCoins(100);
				break;
			case eBonusType.BONUS_COIN_200:
				this.OnAddCoins(200);
				break;
			case eBonusType.BONUS_POINTS:
				this.OnAddScore(100);
				break;
			// Fixed special_weapons indices: 0 timewarp, 1 rockets, 2 lighting, 3 shield, matching
			// UpdateWeaponsFromShop.
			case eBonusType.BONUS_SW_ROCKETS:
				this.special_weapons[1].UpgradeWeapon();
				break;
			case eBonusType.BONUS_SW_TIMEWARP:
				this.special_weapons[0].UpgradeWeapon();
				break;
			case eBonusType.BONUS_SW_SHIELD:
				this.special_weapons[3].UpgradeWeapon();
				break;
			case eBonusType.BONUS_SW_LIGHTING:
				this.special_weapons[2].UpgradeWeapon();
				break;
		}
	}

	/// <summary>
	/// Writes the run state to PlayerPrefs with the game-mode suffix. Mid-level saves wait 0.25
	/// seconds of scaled time first, then also store camera z, bonuses and stats; level-end saves
	/// drop the camera key so the next level starts from its beginning.
	/// </summary>
	public virtual IEnumerator OnSaveCheckpoint(bool _level_end)
	{
		if (!_level_end)
		{
			yield return new WaitForSeconds(0.25f);
		}
		PlayerPrefs.SetFloat("player_health" + globals.GetGMSufix(), this.health);
		PlayerPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), this.lifes_cnt);
		PlayerPrefs.SetInt("player_score" + globals.GetGMSufix(), player_controller.s_player_score);
		PlayerPrefs.SetInt("player_coins" + globals.GetGMSufix(), player_controller.s_player_coins);
		PlayerPrefs.SetInt("wu" + globals.GetGMSufix(), this.weapon_upgrade);
		PlayerPrefs.SetInt("wu_2" + globals.GetGMSufix(), this.weapon_upgrade_2);
		PlayerPrefs.SetInt("wu_3" + globals.GetGMSufix(), this.weapon_upgrade_3);
		PlayerPrefs.SetInt("wu_turret" + globals.GetGMSufix(), this.weapon_upgrade_turret);
		PlayerPrefs.SetInt("wu_side_planes" + globals.GetGMSufix(), this.weapon_upgrade_side_planes);
		for (int ix = 0; ix < this.special_weapons.Length; ix++)
		{
			// Weapons with an empty game_state_name are not saved.
			if ((bool)this.special_weapons[ix] && this.special_weapons[ix].game_state_name != string.Empty)
			{
				PlayerPrefs.SetInt(this.special_weapons[ix].game_state_name + globals.GetGMSufix(), this.special_weapons[ix].upgrade);
			}
		}
		globals.SaveStatsOverall();
		if (_level_end)
		{
			PlayerPrefs.DeleteKey("camera_pos_z" + globals.GetGMSufix());
			globals.SaveHighScores();
			if (globals.IsSurvival() && (bool)GameplaySurvival.s_instance)
			{
				GameplaySurvival.OnClearCheckPoint();
			}
		}
		else
		{
			PlayerPrefs.SetFloat("camera_pos_z" + globals.GetGMSufix(), this.m_cam_transform.position.z);
			BonusManager.s_instance.OnSaveCheckPoint();
			globals.SaveStats();
			if (globals.IsSurvival() && (bool)GameplaySurvival.s_instance)
			{
				GameplaySurvival.s_instance.OnSaveCheckPoint();
			}
		}
	}

	/// <summary>
	/// Restores a checkpoint only when player_health exists; OnSaveStartCheckpoint deletes that
	/// key, so a fresh start loads nothing. Camera z, bonuses and stats are restored only for
	/// mid-level saves, and camera triggers are then sought to match the new position.
	/// </summary>
	public virtual void OnLoadCheckpoint()
	{
		if (!PlayerPrefs.HasKey("player_health" + globals.GetGMSufix()))
		{
			return;
		}
		// Loaded values have floors: health at least 100, lives at least 2, coins at least 500,
		// and the primary level never below its current value.
		this.health = Mathf.Max(100f, PlayerPrefs.GetFloat("player_health" + globals.GetGMSufix(), 100f));
		this.lifes_cnt = Mathf.Max(2, PlayerPrefs.GetInt("player_lifes_cnt" + globals.GetGMSufix(), 3));
		player_controller.s_player_score = PlayerPrefs.GetInt("player_score" + globals.GetGMSufix(), 0);
		player_controller.s_player_coins = Mathf.Max(500, PlayerPrefs.GetInt("player_coins" + globals.GetGMSufix(), 0));
		this.weapon_upgrade = Mathf.Max(this.weapon_upgrade, PlayerPrefs.GetInt("wu" + globals.GetGMSufix(), this.weapon_upgrade));
		this.weapon_upgrade_2 = PlayerPrefs.GetInt("wu_2" + globals.GetGMSufix(), this.weapon_upgrade_2);
		this.weapon_upgrade_3 = PlayerPrefs.GetInt("wu_3" + globals.GetGMSufix(), this.weapon_upgrade_3);
		this.weapon_upgrade_turret = PlayerPrefs.GetInt("wu_turret" + globals.GetGMSufix(), this.weapon_upgrade_turret);
		this.weapon_upgrade_side_planes = PlayerPrefs.GetInt("wu_side_planes" + globals.GetGMSufix(), this.weapon_upgrade_side_planes);
		for (int ix = 0; ix < this.special_weapons.Length; ix++)
		{
			if ((bool)this.special_weapons[ix] && this.special_weapons[ix].game_state_name != string.Empty)
			{
				this.special_weapons[ix].upgrade = PlayerPrefs.GetInt(this.special_weapons[ix].game_state_name + globals.GetGMSufix(), this.special_weapons[ix].upgrade);
			}
		}
		if (PlayerPrefs.HasKey("camera_pos_z" + globals.GetGMSufix()))
		{
			float cam_pos_z = PlayerPrefs.GetFloat("camera_pos_z" + globals.GetGMSufix());
			Vector3 cam_pos = this.m_cam_transform.position;
			cam_pos.z = cam_pos_z;
			this.m_cam_transform.position = cam_pos;
			BonusManager.s_instance.OnLoadCheckPoint();
			globals.LoadStats();
			camera_movement.s_instance.SeekTriggers(false);
		}
	}

	/// <summary>
	/// Records the level and difficulty at a fresh start and deletes player_health so
	/// OnLoadCheckpoint skips the old run state.
	/// </summary>
	public virtual void OnSaveStartCheckpoint()
	{
		UnityEngine.MonoBehaviour.print(message:  "SaveStartCheckPoint()");
		UnityEngine.PlayerPrefs.SetInt(key:  "level_ix" + globals.GetGMSufix(), value:  player_controller.s_level_ix);
		UnityEngine.PlayerPrefs.SetInt(key:  "difficulty" + globals.GetGMSufix(), value:  globals.s_difficulty);
		UnityEngine.PlayerPrefs.DeleteKey(key:  "player_health" + globals.GetGMSufix());
	}

	public virtual void ShowInfoText(TextID _text_id)
	{
		// With s_chinese_version set, text ids below 5 are not shown.
		if (globals.s_chinese_version && (int)_text_id < 5)
		{
			return;
		}
		this.StartCoroutine_Auto(this.ShowInfoText(TextsLibrary.s_texts[(int)_text_id], false, (Texture)null));
	}

	/// <summary>
	/// Shows a banner: fades in over 0.25 seconds, holds 2 seconds, fades out over 0.5 seconds,
	/// then hides. Text alpha runs to 1, the backing to 0.3 and the icon to 0.5. Checkpoint banners
	/// use a different tint and are the only ones shown with s_chinese_version.
	/// </summary>
	public virtual IEnumerator ShowInfoText(string _info_text, bool _check_point, Texture _icon)
	{
		if (!(bool)this.gui_info_text || !(bool)this.gui_info_texture || !(bool)this.gui_info_icon)
		{
			yield break;
		}
		if (globals.s_chinese_version && !_check_point)
		{
			yield break;
		}
		this.gui_info_text.text = _info_text;
		this.gui_info_text.gameObject.active = true;
		this.gui_info_texture.gameObject.active = true;
		float alpha_timer = 0.25f;
		float alpha;
		if ((bool)_icon)
		{
			this.gui_info_icon.texture = _icon;
			this.gui_info_icon.gameObject.active = true;
		}
		this.gui_info_texture.color = !_check_point ? new Color(0.26f, 0f, 0f, 1f) : new Color(0f, 0.46875f, 0.4453125f, 1f);
		Color color;
		while (alpha_timer > 0f)
		{
			// Fade in: alpha = 1 - timer * 4, so 0 at 0.25 seconds left and 0.5 halfway.
			alpha = 1f - alpha_timer * 4f;
			color = this.gui_info_text.material.color;
			color.a = alpha;
			this.gui_info_text.material.color = color;
			color = this.gui_info_texture.color;
			color.a = 0.3f * alpha;
			this.gui_info_texture.color = color;
			color = this.gui_info_icon.color;
			color.a = 0.5f * alpha;
			this.gui_info_icon.color = color;
			alpha_timer -= Time.deltaTime;
			yield return null;
		}
		// Full alpha is set after the loop because the last step can stop short of 1.
		color = this.gui_info_text.material.color;
		color.a = 1f;
		this.gui_info_text.material.color = color;
		color = this.gui_info_texture.color;
		color.a = 0.3f;
		this.gui_info_texture.color = color;
		color = this.gui_info_icon.color;
		color.a = 0.5f;
		this.gui_info_icon.color = color;
		yield return new WaitForSeconds(2f);
		alpha_timer = 0.5f;
		while (alpha_timer > 0f)
		{
			// Fade out: alpha = timer * 2, from 1 at 0.5 seconds down to 0.
			alpha = alpha_timer * 2f;
			color = this.gui_info_text.material.color;
			color.a = alpha;
			this.gui_info_text.material.color = color;
			color = this.gui_info_texture.color;
			color.a = 0.3f * alpha;
			this.gui_info_texture.color = color;
			color = this.gui_info_icon.color;
			color.a = 0.5f * alpha;
			this.gui_info_icon.color = color;
			alpha_timer -= Time.deltaTime;
			yield return null;
		}
		this.gui_info_texture.gameObject.active = false;
		this.gui_info_text.gameObject.active = false;
		this.gui_info_icon.gameObject.active = false;
	}

	public virtual void OnEnableControls()
	{
		this.m_controls_enabled = true;
	}

	public virtual void OnDisableControls()
	{
		this.m_controls_enabled = false;
	}

	/// <summary>
	/// Applies a shop purchase by slot: 1 to 5 set weapon levels, 6 sets lives to level + 1 capped
	/// at s_max_lifes_cnt, 7 to 10 set special weapon upgrades. It does not call OnWeaponUpgrade,
	/// so the active weapon objects stay as they are.
	/// </summary>
	public virtual void UpdateWeaponsFromShop(int _weapon_slot, int _weapon_upgrade)
	{
		switch (_weapon_slot)
		{
			case 1:
				this.weapon_upgrade = _weapon_upgrade;
				break;
			case 2:
				this.weapon_upgrade_2 = _weapon_upgrade;
				break;
			case 3:
				this.weapon_upgrade_3 = _weapon_upgrade;
				break;
			case 4:
				this.weapon_upgrade_turret = _weapon_upgrade;
				break;
			case 5:
				this.weapon_upgrade_side_planes = _weapon_upgrade;
				break;
			case 6:
				this.lifes_cnt = Mathf.Min(_weapon_upgrade + 1, s_max_lifes_cnt);
				this.UpdateLivesCnt();
				break;
			case 7:
				this.special_weapons[0].upgrade = _weapon_upgrade;
				break;
			case 8:
				this.special_weapons[3].upgrade = _weapon_upgrade;
				break;
			case 9:
				this.special_weapons[2].upgrade = _weapon_upgrade;
				break;
			case 10:
				this.special_weapons[1].upgrade = _weapon_upgrade;
				break;
		}
		this.UpdateSpecialWeaponTextures();
		this.UpdateScoreAndCoins();
	}

	/// <summary>
	/// Hides every special weapon's GUI first, then shows only the slotted ones, so weapons without
	/// a slot stay hidden.
	/// </summary>
	public virtual void UpdateSpecialWeaponTextures()
	{
		int ix;
		for (ix = 0; ix < this.special_weapons.Length; ix++)
		{
			if ((bool)this.special_weapons[ix])
			{
				this.special_weapons[ix].HideGui();
			}
		}
		for (ix = 0; ix < this.special_weapons_slots.Length; ix++)
		{
			if ((bool)this.special_weapons_slots[ix])
			{
				this.special_weapons_slots[ix].UpdateGui();
			}
		}
		this.m_gui_need_update = true;
	}

	/// <summary>
	/// Assigns each slot a column (0 to 5) and row in the layout chosen in settings; BL_LEFT and
	/// BL_LANDSCAPE use the same grid.
	/// </summary>
	public virtual void RecalcAllSpecialWeaponTextures(eButtonLayout _button_layout)
	{
		if (_button_layout == eButtonLayout.BL_MID)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT_DOWN)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 2, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 1, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 5, 2);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 5, 3);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT_DOWN)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 4, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 3, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_LANDSCAPE)
		{
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			this.RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		this.m_gui_need_update = true;
	}

	/// <summary>
	/// Positions the icon, counter, active icon and extra icon of the weapon in slot _weapon_type;
	/// the bomb button is placed relative to a slot in row 1 of an edge column.
	/// </summary>
	public virtual void RecalcSpecialWeaponTexturePos(eButtonLayout _button_layout, eSpecialWeaponType _weapon_type, int x_pos, int y_pos)
	{
		if (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia)
		{
			// With the bomb button shown, edge columns move down a row to free row 0: column 0
			// always, column 5 except in BL_MID. The && binds tighter than ||.
			if (x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID)
			{
				y_pos++;
			}
		}
		this.gui_bomb_btn.Visible = gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia;
		for (int ix = 0; ix < this.special_weapons.Length; ix++)
		{
			PlayerSpecialWeapon weapon = this.special_weapons[ix];
			if (!(bool)weapon || weapon.weapon_slot != _weapon_type)
			{
				continue;
			}
			// Landscape or standalone: slots 2 and 3 swap, and off standalone the order reverses,
			// so icons stack in a column on the right.
			if (PlatformUtils.IsLandscape() && (_button_layout == eButtonLayout.BL_LANDSCAPE || PlatformUtils.IsStandalone()))
			{
				int slot = (int)_weapon_type;
				if (slot == 2)
				{
					slot = 3;
				}
				else if (slot == 3)
				{
					slot = 2;
				}
				if (!PlatformUtils.IsStandalone())
				{
					slot = 3 - slot;
				}
				// Example at wide scale 1 on standalone, slot 0: x = 768 - 55 - shift, y = 55 +
				// 300 = 355; each slot steps 100 units down and 10 times its square further left.
				weapon.gui_quad_icon.Location = new Vector2(GUIMy.s_wide_scale * (-55f - 10f * slot * slot) + 768f - this.m_gui_shift_x, GUIMy.s_wide_scale * (55f + 100f * (3 - slot)));
				weapon.gui_quad_counter.Location = weapon.gui_quad_icon.Location + new Vector2(GUIMy.s_wide_scale * -39f, GUIMy.s_wide_scale * 39f);
				weapon.gui_quad_icon.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
				weapon.gui_quad_counter.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
				// IsDTV uses fixed positions by special_weapons index; the counter placement skips
				// index 4.
				if (PlatformUtils.IsDTV())
				{
					if (ix == 0)
					{
						weapon.gui_quad_icon.Location = new Vector2(1155f, 265f);
					}
					else if (ix == 1)
					{
						weapon.gui_quad_icon.Location = new Vector2(1220f, 165f);
					}
					else if (ix == 2 || ix == 4 || ix == 5 || ix == 6)
					{
						weapon.gui_quad_icon.Location = new Vector2(1090f, 165f);
					}
					else if (ix == 3)
					{
						weapon.gui_quad_icon.Location = new Vector2(1155f, 65f);
					}
					else
					{
						weapon.gui_quad_icon.Location = new Vector2(x_pos <= 2 ? 110f + 110f * x_pos + this.m_gui_shift_x : 658f - 110f * (5 - x_pos) - this.m_gui_shift_x, 914f - 110f * y_pos);
					}
					if (ix != 4)
					{
						weapon.gui_quad_counter.Location = weapon.gui_quad_icon.Location + new Vector2(x_pos <= 2 ? -39f : 39f, -16f);
					}
				}
				if ((x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID) && y_pos == 1)
				{
					this.gui_bomb_btn.Location = new Vector2(x_pos <= 2 ? 55f + 110f * x_pos + this.m_gui_shift_x : 713f - 110f * (5 - x_pos) - this.m_gui_shift_x, 969f - 110f * y_pos) + new Vector2(0f, 110f);
				}
			}
			else
			{
				if (ix != 4)
				{
					weapon.gui_quad_counter.Location = weapon.gui_quad_icon.Location + new Vector2(x_pos <= 2 ? -39f : 39f, -16f);
				}
				// Portrait grid: columns 0 to 2 count from the left at 55 + 110 * x, columns 3 to
				// 5 from the right; row y sits at 969 - 110 * y.
				weapon.gui_quad_icon.Location = new Vector2(x_pos <= 2 ? 55f + 110f * x_pos + this.m_gui_shift_x : 713f - 110f * (5 - x_pos) - this.m_gui_shift_x, 969f - 110f * y_pos);
				weapon.gui_quad_counter.Location = weapon.gui_quad_icon.Location + new Vector2(x_pos <= 2 ? -43f : 37f, 39f);
				// The bomb button takes the spot 110 above: a shield moved from (0, 0) to (0, 1)
				// sits at 859, so the button lands at 969, the freed row 0.
				if ((x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID) && y_pos == 1)
				{
					this.gui_bomb_btn.Location = weapon.gui_quad_icon.Location + new Vector2(0f, 110f);
				}
			}
			if ((bool)weapon.gui_quad_active_icon)
			{
				weapon.gui_quad_active_icon.Location = weapon.gui_quad_icon.Location;
				weapon.gui_quad_active_icon.Scale = weapon.gui_quad_icon.Scale;
			}
			if ((bool)weapon.gui_quad_xperia_icon)
			{
				weapon.gui_quad_xperia_icon.Location = weapon.gui_quad_icon.Location + new Vector2(-35f, -10f);
			}
		}
	}

	/// <summary>
	/// Makes the upgrade levels take effect: picks the active weapon set per group, enables or
	/// disables their shooting, and shows turret and side planes by their levels.
	/// </summary>
	public virtual void OnWeaponUpgrade()
	{
		int ix;
		// While the cannon is disabled every primary set stops shooting, but active_weapons still
		// tracks the level so it is ready when shooting resumes.
		if (!PlayerSpecialWeapon.IsCannonEnabled())
		{
			for (ix = 0; ix < this.weapons_list.Length; ix++)
			{
				this.weapons_list[ix].EnableShooting(false);
			}
			if (this.weapon_upgrade != -1 && this.weapon_upgrade < this.weapons_list.Length)
			{
				this.active_weapons = this.weapons_list[this.weapon_upgrade];
			}
		}
		else if (this.weapon_upgrade != -1 && this.weapon_upgrade < this.weapons_list.Length)
		{
			if ((bool)this.active_weapons)
			{
				this.active_weapons.EnableShooting(false);
			}
			this.active_weapons = this.weapons_list[this.weapon_upgrade];
			this.active_weapons.EnableShooting(true);
		}
		// The second group is only selected; it fires through OnBombFire, not continuous shooting.
		if (this.weapon_upgrade_2 != -1 && this.weapon_upgrade_2 < this.weapons_2_list.Length)
		{
			this.active_weapons_2 = this.weapons_2_list[this.weapon_upgrade_2];
		}
		// A third-group level of -1 stops and forgets the current set; a level past the list keeps
		// the old one.
		if (this.weapon_upgrade_3 != -1)
		{
			if (this.weapon_upgrade_3 < this.weapons_3_list.Length)
			{
				if ((bool)this.active_weapons_3)
				{
					this.active_weapons_3.EnableShooting(false);
				}
				this.active_weapons_3 = this.weapons_3_list[this.weapon_upgrade_3];
				this.active_weapons_3.EnableShooting(true);
			}
		}
		else
		{
			if ((bool)this.active_weapons_3)
			{
				this.active_weapons_3.EnableShooting(false);
			}
			this.active_weapons_3 = null;
		}
		if ((bool)this.turret_player)
		{
			this.turret_player.SetActiveRecursively(this.weapon_upgrade_turret != -1);
		}
		if ((bool)this.side_plane_left)
		{
			this.side_plane_left.gameObject.SetActiveRecursively(this.weapon_upgrade_side_planes != -1);
			if (this.weapon_upgrade_side_planes != -1)
			{
				this.side_plane_left.OnActivate();
			}
		}
		if ((bool)this.side_plane_right)
		{
			this.side_plane_right.gameObject.SetActiveRecursively(this.weapon_upgrade_side_planes != -1);
			if (this.weapon_upgrade_side_planes != -1)
			{
				this.side_plane_right.OnActivate();
			}
		}
		// Running special weapons are told when side planes become active.
		if (this.weapon_upgrade_side_planes != -1)
		{
			for (ix = 0; ix < this.special_weapons_slots.Length; ix++)
			{
				if ((bool)this.special_weapons_slots[ix] && this.special_weapons_slots[ix].IsWeaponActive())
				{
					this.special_weapons_slots[ix].SidePlanesActivated();
				}
			}
		}
	}

	/// <summary>
	/// Freezes the game and opens the game-over screen after saving overall stats.
	/// </summary>
	public virtual void OnGameOver()
	{
		gui_main_menu.s_game_over = true;
		UnityEngine.Time.timeScale = 0f;
		player_controller.s_paused = true;
		globals.SaveStatsOverall();
		gui_game_over.s_instance.gameObject.active = true;
	}

	/// <summary>
	/// Mutes sound, waits three seconds of scaled time, and gives up if the player died meanwhile;
	/// otherwise freezes the game, saves a level-end checkpoint and opens the victory screen.
	/// </summary>
	public virtual IEnumerator OnLevelWin()
	{
		AudioListener.volume = 0f;
		yield return new WaitForSeconds(3f);
		if (!this.alive)
		{
			yield break;
		}
		Time.timeScale = 0f;
		player_controller.s_paused = true;
		player_controller.SaveCheckpointStatic(true);
		gui_victory_level.s_stast_type_name = globals.s_gizmo_dir;
		gui_victory_level.s_show_full_version_info = player_controller.s_level_ix == globals.s_first_mission_level_ix;
		gui_victory.s_instance.gameObject.active = true;
	}

	public virtual Vector3 GetRelPos()
	{
		return this.m_rel_pos;
	}

	/// <summary>
	/// The bar shows missing health: width grows with 1 - health / 100 and the x moves left by half
	/// of it. At wide scale 1 and health 60, width is 150 * 0.4 = 60 and x = 195 - 30 plus the
	/// shift.
	/// </summary>
	public virtual void UpdateHealthBar()
	{
		if (PlatformUtils.IsLandscape())
		{
			if (PlatformUtils.IsDTV())
			{
				this.gui_health_bar.Location = new Vector2(GUIMy.s_wide_scale * (195f - 75f * (1f - this.health * 0.01f) * 1.3f) + this.m_gui_shift_x + 58, GUIMy.s_wide_scale * 117f + 35);
				this.gui_health_bar.Width = (int)(GUIMy.s_wide_scale * 75f * 2f * (1f - this.health * 0.01f) * 1.3f);
			}
			else
			{
				this.gui_health_bar.Location = new Vector2(GUIMy.s_wide_scale * (195f - 75f * (1f - this.health * 0.01f)) + this.m_gui_shift_x, GUIMy.s_wide_scale * 117f);
				this.gui_health_bar.Width = (int)(GUIMy.s_wide_scale * 75f * 2f * (1f - this.health * 0.01f));
			}
		}
		else
		{
			// Portrait: the half-width is 129.5 - 0.75 * shift; with shift 0 and health 60 the
			// width is (int)103.6 = 103 and x is 445 - 51.8.
			this.gui_health_bar.Location = new Vector2(445f - (129.5f - this.m_gui_shift_x * 0.75f) * (1f - this.health * 0.01f) - this.m_gui_shift_x * 0.5f, 76f);
			this.gui_health_bar.Width = (int)((129.5f - this.m_gui_shift_x * 0.75f) * 2f * (1f - this.health * 0.01f));
		}
		this.m_gui_need_update = true;
	}

	/// <summary>
	/// Shows or hides the reload bars and dims the bomb button to 0.3 alpha while shown. On hide
	/// the dark bar flashes red for 0.15 seconds after a 0.15-second delay; a new call meanwhile
	/// cancels the pending flash and resets the tint.
	/// </summary>
	public virtual IEnumerator ShowBombReloadBar(bool _show)
	{
		if (this.m_inside_bomb_reload_cr)
		{
			this.m_inside_bomb_reload_cr = false;
			this.gui_bomb_reload_bar_dark.Tint = new Color(0.588f, 0.588f, 0.588f, 1f);
		}
		this.gui_bomb_reload_bar.Visible = _show;
		this.gui_bomb_reload_bar_dark.Visible = _show;
		this.m_gui_need_update = true;
		this.gui_bomb_btn.Alpha = !_show ? 1f : 0.3f;
		if (!_show)
		{
			this.m_inside_bomb_reload_cr = true;
			yield return new WaitForSeconds(0.15f);
			if (this.m_inside_bomb_reload_cr)
			{
				this.gui_bomb_reload_bar_dark.Tint = new Color(1f, 0f, 0f, 1f);
				this.gui_bomb_reload_bar_dark.Visible = true;
				this.m_gui_need_update = true;
				yield return new WaitForSeconds(0.15f);
				if (this.m_inside_bomb_reload_cr)
				{
					this.gui_bomb_reload_bar_dark.Tint = new Color(0.588f, 0.588f, 0.588f, 1f);
					this.gui_bomb_reload_bar_dark.Visible = false;
					this.m_gui_need_update = true;
				}
			}
		}
	}

	/// <summary>
	/// Sizes the reload bar from GetBombReloadTimer() times cannon_firerate. 36.575 is half of 0.55
	/// * 133, so the x moves left by half the width: at 0.5 and wide scale 1 the width is
	/// (int)36.575 = 36.
	/// </summary>
	public virtual void UpdateBombReloadBar()
	{
		float reload = this.active_weapons_2.GetBombReloadTimer() * this.active_weapons_2.cannon_firerate;
		if (PlatformUtils.IsLandscape())
		{
			if (PlatformUtils.IsDTV())
			{
				this.gui_bomb_reload_bar.Location = new Vector2(GUIMy.s_wide_scale * (120f - 36.575f * reload) * 1.3f + this.m_gui_shift_x, GUIMy.s_wide_scale * 253f + 77);
				this.gui_bomb_reload_bar.Scale = new Vector2(1f, GUIMy.s_wide_scale * 1.1f * 1.3f);
				this.gui_bomb_reload_bar.Width = (int)(GUIMy.s_wide_scale * 0.55f * 133f * reload * 1.3f);
			}
			else
			{
				this.gui_bomb_reload_bar.Location = new Vector2(GUIMy.s_wide_scale * (120f - 36.575f * reload) + this.m_gui_shift_x, GUIMy.s_wide_scale * 253f);
				this.gui_bomb_reload_bar.Scale = new Vector2(1f, GUIMy.s_wide_scale * 1.1f);
				this.gui_bomb_reload_bar.Width = (int)(GUIMy.s_wide_scale * 0.55f * 133f * reload);
			}
		}
		else
		{
			this.gui_bomb_reload_bar.Location = new Vector2(621.5f - (66.5f - this.m_gui_shift_x * 0.25f) * reload - this.m_gui_shift_x, 75f);
			this.gui_bomb_reload_bar.Width = (int)((66.5f - this.m_gui_shift_x * 0.25f) * 2f * reload);
		}
		this.m_gui_need_update = true;
	}

	public virtual void UpdateLivesCnt()
	{
		// Lives are picked from a sprite strip 40 pixels per count, starting at 128: three lives
		// read from x 248.
		this.gui_lifes.UV = new Vector2(128 + this.lifes_cnt * 40f, 288f);
		this.m_gui_need_update = true;
	}

	/// <summary>
	/// Highest level the primary group supports, the last index of weapons_list.
	/// </summary>
	public virtual int GetMaxWeaponUpgrade()
	{
		return this.weapons_list.Length - 1;
	}

	public virtual void ResyncMusicWithFade(bool _first_resync)
	{
	}

	/// <summary>
	/// Pauses music and mutes everything, enables the gyro, and sets the DTV pointer to act as a
	/// mouse with the pointing_finger texture.
	/// </summary>
	public static void PauseMusicAndSounds()
	{
		if ((bool)gui_settings.GetMusic())
		{
			gui_settings.GetMusic().Pause();
		}
		UnityEngine.AudioListener.volume = 0f;
		UnityEngine.Input.gyro.enabled = true;
		UnityEngine.DTV.SetPointerAsMouse(0);
		UnityEngine.DTV.SetPointerTexture("pointing_finger", Vector2.zero);
	}

	/// <summary>
	/// Resumes music when present and reapplies the sound volume, then sets the DTV pointer texture
	/// to Pointer_Invisible_128.
	/// </summary>
	public static void PlayMusicAndSounds(bool _resync)
	{
		if ((bool)gui_settings.GetMusic())
		{
				gui_settings.GetMusic().Play();
				gui_settings.ApplySoundVolume();
		}
		else
		{
				gui_settings.ApplySoundVolume();
		}
		UnityEngine.DTV.SetPointerTexture("Pointer_Invisible_128", Vector2.zero);
	}

	/// <summary>
	/// Clears the model rotation before the selected plane model runs its own position coroutine.
	/// </summary>
	public virtual void StartPositionLerp()
	{
		this.ResetPlaneRotation();
		this.plane_models_list[player_controller.s_plane_model_ix].StartCoroutine_Auto(routine:  this.plane_models_list[player_controller.s_plane_model_ix].StartPositionLerp());
	}

	/// <summary>
	/// Hides and resets the on-screen joystick, and shows the player and side-plane shadows only at
	/// graphic quality above 0.
	/// </summary>
	public virtual void UpdateJoystickGui()
	{
		if ((bool)this.joystick_scr)
		{
			this.joystick_scr.gameObject.SetActiveRecursively(false);
			this.joystick_scr.ResetInternal();
			this.m_gui_need_update = true;
		}
		if ((bool)this.plane_shadow)
		{
			this.plane_shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
		if ((bool)this.side_plane_left && this.side_plane_left.gameObject.active && (bool)this.side_plane_left.shadow)
		{
			this.side_plane_left.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
		if ((bool)this.side_plane_right && this.side_plane_right.gameObject.active && (bool)this.side_plane_right.shadow)
		{
			this.side_plane_right.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
	}

	public virtual Transform GetPlaneModelTransform()
	{
		return this.m_plane_transform;
	}

	public virtual weapons GetActiveWeapons()
	{
		return this.active_weapons;
	}

	/// <summary>
	/// Switches hit tests to the smaller radius; OnSetNormalCollider restores 6, which Start sets.
	/// </summary>
	public virtual void OnSetSmallCollider()
	{
		player_controller.s_player_hit_radius_sq = player_controller.s_player_hit_radius_small * player_controller.s_player_hit_radius_small;
	}

	public virtual void OnSetNormalCollider()
	{
		player_controller.s_player_hit_radius_sq = player_controller.s_player_hit_radius * player_controller.s_player_hit_radius;
	}

	/// <summary>
	/// Saves a checkpoint. At level end it also refills health, gives at least three lives,
	/// advances the level and records unlocked missions; mid-level it skips a dead player and shows
	/// the checkpoint banner.
	/// </summary>
	public static void SaveCheckpointStatic(bool _level_end)
	{
		if (_level_end)
		{
			player_controller.s_instance.health = 100f;
			player_controller.s_instance.lifes_cnt = Mathf.Max(3, player_controller.s_instance.lifes_cnt);
			player_controller.s_player_coins = Mathf.Max(0, player_controller.s_player_coins);
			player_controller.s_level_ix++;
			// Unlocked missions count every two levels past the first mission: level first + 5
			// gives (5) / 2 = 2, and the stored value never drops.
			gui_main_menu.s_mission_unlocked_ix = Mathf.Max((player_controller.s_level_ix - globals.s_first_mission_level_ix) / 2, gui_main_menu.s_mission_unlocked_ix);
			PlayerPrefs.SetInt("MissionUnlockedIx", gui_main_menu.s_mission_unlocked_ix);
			// Past the last mission level the index wraps to the first mission and the stored
			// difficulty rises by 3.
			if (player_controller.s_level_ix > globals.s_last_mission_level_ix)
			{
				player_controller.s_level_ix = globals.s_first_mission_level_ix;
				PlayerPrefs.SetInt("difficulty" + globals.GetGMSufix(), globals.s_difficulty + 3);
			}
			UnityEngine.DTV.SetPointerAsMouse(0);
			UnityEngine.DTV.SetPointerTexture("pointing_finger", Vector2.zero);
			UnityEngine.Input.gyro.enabled = true;
		}
		else
		{
			if (!player_controller.s_instance.alive)
			{
				return;
			}
			player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowInfoText(TextsLibrary.s_texts[1], true, (Texture)null));
		}
		PlayerPrefs.SetInt("level_ix" + globals.GetGMSufix(), player_controller.s_level_ix);
		player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.OnSaveCheckpoint(_level_end));
	}

	public static void SetControllsType(int _controlls_type)
	{
		player_controller.s_controlls_type = _controlls_type;
	}

	/// <summary>
	/// The sensitivity gains are not recomputed here, so call this before SetControllsSensitivity.
	/// </summary>
	public static void SetControllsZeroPos(float _controlls_zero_pos)
	{
		player_controller.s_controlls_zero_pos = _controlls_zero_pos;
	}

	public static void SetControllsSensitivity(float _controlls_sensitivity)
	{
		// The setting is clamped to 0.1 to 0.6 and inverted: 0.25 stores 0.45, and with zero
		// position -0.5 all three gains become 1 / 0.45, about 2.22.
		player_controller.s_controlls_sensitivity = 0.7f - Mathf.Clamp(_controlls_sensitivity, 0.1f, 0.6f);
		player_controller.s_acc_sens_min_y = 1f / Mathf.Min(player_controller.s_controlls_sensitivity, 1f + player_controller.s_controlls_zero_pos);
		player_controller.s_acc_sens_max_y = 1f / Mathf.Min(player_controller.s_controlls_sensitivity, 0.3f - player_controller.s_controlls_zero_pos);
		player_controller.s_acc_sens_x = 1f / player_controller.s_controlls_sensitivity;
	}

	/// <summary>
	/// Pausing freezes time, opens the pause menu and saves overall stats, allows the screen saver
	/// and switches the DTV pointer to a visible pointer; resuming restores time and the hidden
	/// pointer, rebuilds the joystick GUI and shadows, and allows the screen saver except under
	/// tilt control.
	/// </summary>
	public static void WorldPause(bool _pause)
	{
		if (_pause)
		{
			Time.timeScale = 0f;
			if ((bool)player_controller.s_gui_pause_menu)
			{
				player_controller.s_gui_pause_menu.active = true;
				player_controller.s_gui_pause_menu.SendMessage("OnShowPauseMenu");
				globals.SaveStatsOverall();
			}
			player_controller.s_paused = true;
			PlatformUtils.EnableScreenSaver(true);
			Input.gyro.enabled = true;
			UnityEngine.DTV.SetPointerAsMouse(0);
			UnityEngine.DTV.SetPointerTexture("pointing_finger", Vector2.zero);
		}
		else
		{
			Time.timeScale = 1f;
			player_controller.s_paused = false;
			UnityEngine.DTV.SetPointerTexture("Pointer_Invisible_128", Vector2.zero);
			if ((bool)player_controller.s_player)
			{
				player_controller.s_instance.UpdateJoystickGui();
			}
			PlatformUtils.EnableScreenSaver(player_controller.s_controlls_type != (int)eControllsType.CTRL_TILT);
			// The mouse reference is refreshed so cursor moves in the pause menu do not switch
			// control to mouse on resume.
			player_controller.s_instance.m_prev_mouse_pos = (Vector2)Input.mousePosition;
		}
	}
}
