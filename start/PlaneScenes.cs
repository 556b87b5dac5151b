// Scenes of the plane title: its build settings (the screens load one another by build index),
// the mission levels, and the empty and game-over scenes that a lost game passes through.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The plane title's build settings: 0..2 start-up, 3 main menu, 4 game over,
	/// 5 victory, then a loading scene and a level for each of the 10 missions, the empty scene and
	/// the finished-game scene (globals.s_*_level_ix, LoadLevelMy).</summary>
	static readonly string[] s_plane_build =
	{
		"plane_boot", "plane_splash", "plane_menu_loading", "plane_main_menu", "plane_game_over", "plane_victory",
		"plane_loading_1", "plane_mission_1", "plane_loading_2", "plane_mission_2", "plane_loading_3", "plane_mission_3",
		"plane_loading_4", "plane_mission_4", "plane_loading_5", "plane_mission_5", "plane_loading_6", "plane_mission_6",
		"plane_loading_7", "plane_mission_7", "plane_loading_8", "plane_mission_8", "plane_loading_9", "plane_mission_9",
		"plane_loading_10", "plane_mission_10", "plane_empty", "plane_finished",
	};

	/// <summary>The look of each mission's world (globals.gizmo_dir).</summary>
	static readonly string[] s_plane_worlds = { "green", "green", "siberia", "siberia", "egypt", "egypt", "sea", "sea", "sea", "sea" };

	/// <summary>
	/// These numbers serve both as object layers and, shifted, as bit masks for weapons and damage:
	/// 1 &lt;&lt; PlaneLayerEnemy is 512, so player weapons only test layer 9, and 1 &lt;&lt;
	/// PlaneLayerPlayer is 256, so enemy cannons only test layer 8.
	/// </summary>
	const int PlaneLayerPlayer = 8, PlaneLayerEnemy = 9;

	/// <summary>
	/// Registers the build list, then the screens from PlaneMenuScenes.cs, then one mission scene
	/// for each entry of s_plane_worlds, then the empty and game-over scenes.
	/// </summary>
	static void RegisterPlaneScenes()
	{
		Engine.RegisterBuild(s_plane_build);
		RegisterPlaneMenuScenes();
		for (int i = 0; i < s_plane_worlds.Length; i++)
		{
			// A C# for loop has one loop variable for all its passes, so each lambda needs its own
			// copy. Without it every mission scene would see i as 10 after the loop, and
			// s_plane_worlds[10] lies past the ten-entry array.
			int mission = i;
			// Scene names run plane_mission_1 to plane_mission_10 to match the build list, while
			// the index passed to PlaneLevel runs 0 to 9.
			Engine.RegisterScene("plane_mission_" + (i + 1), () => PlaneLevel(mission));
		}
		// The empty scene and the game-over scene each hold only a camera and their one GUI
		// component.
		Engine.RegisterScene("plane_empty", () =>
		{
			MainCamera("Main Camera");
			Engine.FillBlanks(Make("gui_empty_scene", null, typeof(gui_empty_scene)).GetComponent<gui_empty_scene>());
		});
		Engine.RegisterScene("plane_game_over", () =>
		{
			MainCamera("Main Camera");
			Engine.FillBlanks(Make("gui_game_over_level", null, typeof(gui_game_over_level)).GetComponent<gui_game_over_level>());
		});
	}

	/// <summary>A mission level: camera, player with its weapons, planes and special weapons,
	/// HUD, the weapon and explosion sets on "1_weapons", the enemy pools and attacks, the
	/// bonuses, and the pause, game-over and victory screens.</summary>
	static void PlaneLevel(int mission)
	{
		// The mission index picks the world look: index 4 gives "egypt", index 9 gives "sea".
		globals g = Make("globals", null, typeof(globals)).GetComponent<globals>();
		g.gizmo_dir = s_plane_worlds[mission];
		g.house_bonus_freq = 2;
		Engine.FillBlanks(Make("Achievements", null, typeof(Achievements)).GetComponent<Achievements>());

		// Camera: the landscape profile is the built-in one, 53 behind the portrait one.
		GameObject cam = MainCamera("Main Camera");
		// camera_movement goes on the main camera; PlaneLevelFlow later gives it the trigger list
		// and a SplineControllerEx.
		camera_movement cm = (camera_movement)cam.AddComponent(typeof(camera_movement));
		cm.camera_normal = new CameraInfo { pos = new Vector3(0f, 150f, 0f), rotation_x = 48f, fov = 40f, clip_near = 20f, clip_far = 800f };
		// The widescreen profile matches the normal one except for a position 20 further back on
		// z.
		cm.camera_widescreen = new CameraInfo { pos = new Vector3(0f, 150f, -20f), rotation_x = 48f, fov = 40f, clip_near = 20f, clip_far = 800f };
		cm.camera_mac = new CameraInfo { use_default = true };
		cm.speed = 20f;

		// "1_weapons": bullets, the enemies' weapon sets, explosions and hit feedback.
		GameObject arsenal = Make("1_weapons", null, typeof(ExplosionSetList), typeof(WeaponSetList));
		// Bullets are inactive templates under "1_weapons", set by speed, damage, life time, hit
		// radius and homing; only the rocket has homing set.
		bullet player_bullet = PlaneBullet("player_bullet", arsenal.transform, 200f, 10f, 1.5f, 3f, false);
		bullet enemy_bullet = PlaneBullet("enemy_bullet", arsenal.transform, 80f, 5f, 3f, 2f, false);
		bullet bomb = PlaneBullet("bomb", arsenal.transform, 60f, 50f, 2.5f, 10f, false);
		bullet rocket = PlaneBullet("rocket", arsenal.transform, 120f, 40f, 3f, 3f, true);
		ExplosionSetList explosions = arsenal.GetComponent<ExplosionSetList>();
		// Each set gets its own air, ground and water explosion; PlaneLevelFlow later changes the
		// ground shake of the factory and tank sets.
		explosions.explosion_set_plane = PlaneExplosionSet("explosion_set_plane", arsenal.transform);
		explosions.explosion_set_tank = PlaneExplosionSet("explosion_set_tank", arsenal.transform);
		explosions.explosion_set_factory = PlaneExplosionSet("explosion_set_factory", arsenal.transform);
		explosions.hit_sounds = new AudioSource[] { PlaneChild("hit_sound", arsenal.transform, typeof(AudioSource)).audio };
		explosions.hit_particle = PlaneChild("hit_particle", arsenal.transform, typeof(ParticleEmitter)).particleEmitter;
		// The hit emitter is switched off so it does not emit as soon as the scene loads.
		explosions.hit_particle.emit = false;
		Engine.FillBlanks(explosions);
		WeaponSetList weapon_sets = arsenal.GetComponent<WeaponSetList>();
		// Both enemy weapon sets fire enemy_bullet; the big-plane set is given rate 1 and the
		// default set 0.5.
		weapon_sets.weapon_set_default = PlaneWeaponSet("weapon_set_default", arsenal.transform, enemy_bullet, 0.5f);
		weapon_sets.weapon_set_big_plane = PlaneWeaponSet("weapon_set_big_plane", arsenal.transform, enemy_bullet, 1f);

		// The player: weapon levels, planes, special weapons, turret and escort planes.
		GameObject player = Make("player", null, typeof(player_controller), typeof(Rigidbody), typeof(BoxCollider));
		player.layer = PlaneLayerPlayer;
		player.transform.position = new Vector3(0f, 40f, 0f);
		// A kinematic rigidbody without gravity lets the trigger collider report contacts while
		// scripts, not physics, move the player.
		player.rigidbody.isKinematic = true;
		player.rigidbody.useGravity = false;
		BoxCollider body = (BoxCollider)player.collider;
		body.size = new Vector3(10f, 6f, 10f);
		body.isTrigger = true;
		player_controller pc = player.GetComponent<player_controller>();
		pc.explosion_type = eExplosionSetType.EXPLOSION_SET_PLANE;
		pc.particle_explosion = PlaneChild("player_explosion", player.transform, typeof(ParticleEmitter));
		pc.particle_explosion.particleEmitter.emit = false;
		pc.shadow_offset = new Vector3(0f, 0.5f, 0f);
		pc.player_weapons1 = PlaneChild("player_weapons1", player.transform);
		// Gun levels widen the volley: gun_1 has one cannon at x 0, gun_2 two at -3 and 3, gun_3
		// three at -4, 0 and 4, all at rate 6.
		PlaneWeapons("gun_1", pc.player_weapons1.transform, player_bullet, 6f, 1 << PlaneLayerEnemy, 0f, 0f);
		PlaneWeapons("gun_2", pc.player_weapons1.transform, player_bullet, 6f, 1 << PlaneLayerEnemy, 0f, -3f, 3f);
		PlaneWeapons("gun_3", pc.player_weapons1.transform, player_bullet, 6f, 1 << PlaneLayerEnemy, 0f, -4f, 0f, 4f);
		pc.player_weapons2 = PlaneChild("player_weapons2", player.transform);
		// Bombs are pitched down 50 degrees and fire at rate 0.5; bomb_2 drops from two cannons at
		// -4 and 4.
		PlaneWeapons("bomb_1", pc.player_weapons2.transform, bomb, 0.5f, 1 << PlaneLayerEnemy, 50f, 0f);
		PlaneWeapons("bomb_2", pc.player_weapons2.transform, bomb, 0.5f, 1 << PlaneLayerEnemy, 50f, -4f, 4f);
		pc.player_weapons3 = PlaneChild("player_weapons3", player.transform);
		// The third weapon level adds wing guns at x -8 and 8, at half the gun rate.
		PlaneWeapons("wing_guns_1", pc.player_weapons3.transform, player_bullet, 3f, 1 << PlaneLayerEnemy, 0f, -8f, 8f);

		GameObject gui = Make("GUI", null, typeof(GUIManager));
		GameObject gui_camera = PlaneChild("GUI Camera", gui.transform, typeof(Camera));
		// The HUD has its own orthographic camera, which GUIManager is given.
		gui_camera.camera.orthographic = true;
		gui.GetComponent<GUIManager>().gui_camera = gui_camera.camera;
		GameObject hud = PlaneChild("gui_manager", gui.transform, typeof(GUIQuadMgr));
		pc.gui_manager = hud.GetComponent<GUIQuadMgr>();
		// Five background quads lie side by side across the top: x 0, 154, 308, 462 and 616, and
		// the last one's width of 152 ends the row at 768.
		pc.gui_background_1 = PlaneQuad("gui_background_1", hud, 0f, 0f, 154, 100);
		pc.gui_background_2 = PlaneQuad("gui_background_2", hud, 154f, 0f, 154, 100);
		pc.gui_background_3 = PlaneQuad("gui_background_3", hud, 308f, 0f, 154, 100);
		pc.gui_background_4 = PlaneQuad("gui_background_4", hud, 462f, 0f, 154, 100);
		pc.gui_background_5 = PlaneQuad("gui_background_5", hud, 616f, 0f, 152, 100);
		// The health bar and bomb reload bar start at width 0; the dark reload bar starts at 133.
		pc.gui_health_bar = PlaneQuad("gui_health_bar", hud, 120f, 110f, 0, 20);
		pc.gui_bomb_reload_bar = PlaneQuad("gui_bomb_reload_bar", hud, 100f, 250f, 0, 20);
		pc.gui_bomb_reload_bar_dark = PlaneQuad("gui_bomb_reload_bar_dark", hud, 100f, 250f, 133, 20);
		// Both reload bars start hidden.
		pc.gui_bomb_reload_bar.visible = pc.gui_bomb_reload_bar_dark.visible = false;
		pc.gui_bomb_btn = PlaneQuad("gui_bomb_btn", hud, 55f, 860f, 100, 100);
		pc.gui_lifes = PlaneQuad("gui_lifes", hud, 48f, 325f, 120, 40);

		// Each special weapon is given its kind, its slot, a save name and three HUD quads;
		// timewarp and shield use the base class, and lightning uses the flamethrower class.
		PlayerSpecialWeapon timewarp = PlaneSpecialWeapon("sw_timewarp", player, typeof(PlayerSpecialWeapon), eSpecialWeaponType.SW_TIMEWARP, eSpecialWeaponType.SW_TIMEWARP, hud);
		PlayerSpecialWeaponRockets rockets = (PlayerSpecialWeaponRockets)PlaneSpecialWeapon("sw_rockets", player, typeof(PlayerSpecialWeaponRockets), eSpecialWeaponType.SW_ROCKETS, eSpecialWeaponType.SW_ROCKETS, hud);
		// Rockets fire from four cannons at x -6, -2, 2 and 6 with a 15 degree spread; their
		// weapons object starts inactive.
		rockets.special_weapon_rockets = PlaneWeapons("rockets", player.transform, rocket, 8f, 1 << PlaneLayerEnemy, 0f, -6f, -2f, 2f, 6f);
		rockets.special_weapon_rockets.spread_angle = 15f;
		rockets.special_weapon_rockets.gameObject.active = false;
		PlayerSpecialWeaponFlamethrower lightning = (PlayerSpecialWeaponFlamethrower)PlaneSpecialWeapon("sw_lightning", player, typeof(PlayerSpecialWeaponFlamethrower), eSpecialWeaponType.SW_LIGHTING, eSpecialWeaponType.SW_LIGHTING, hud);
		PlayerSpecialWeapon shield = PlaneSpecialWeapon("sw_shield", player, typeof(PlayerSpecialWeapon), eSpecialWeaponType.SW_SHIELD, eSpecialWeaponType.SW_SHIELD, hud);
		// The shield is given a bubble object on the player as its active object.
		shield.active_object = PlaneChild("shield_bubble", player.transform);
		pc.special_weapons_list = new PlayerSpecialWeapon[] { timewarp, rockets, lightning, shield };

		// Four plane models, each with its mesh as a child and a shadow made at the scene root
		// rather than under the model.
		pc.plane_models_list = new PlayerPlaneModel[4];
		for (int i = 0; i < 4; i++)
		{
			PlayerPlaneModel model = PlaneChild("plane_" + i, player.transform, typeof(PlayerPlaneModel)).GetComponent<PlayerPlaneModel>();
			model.plane_renderer = PlaneChild("plane_" + i + "_mesh", model.transform, typeof(MeshRenderer)).renderer;
			model.shadow = Make("plane_" + i + "_shadow", null).transform;
			Engine.FillBlanks(model);
			pc.plane_models_list[i] = model;
		}
		// The sphere's kind is SW_SPHERE but its slot is SW_LIGHTING, and the trail below does the
		// same, so both sit in the lightning slot.
		PlayerSpecialWeaponSphere sphere = (PlayerSpecialWeaponSphere)PlaneSpecialWeapon("sw_sphere", player, typeof(PlayerSpecialWeaponSphere), eSpecialWeaponType.SW_SPHERE, eSpecialWeaponType.SW_LIGHTING, hud);
		// The sphere's damage trigger sits 12 ahead of the player with a radius of 8, and plane
		// model 2 is given it.
		sphere.special_weapon_gos = new GameObject[] { PlaneFireball("sphere", player.transform, typeof(SphereCollider), new Vector3(0f, 0f, 12f)) };
		((SphereCollider)sphere.special_weapon_gos[0].collider).radius = 8f;
		pc.plane_models_list[2].player_special_weapon = sphere;
		// A plane's own weapon comes with the plane: not bought, not saved.
		sphere.upgrade = 1;
		sphere.game_state_name = string.Empty;
		// The trail's damage box, 6 by 10 by 30, sits 20 behind the player and goes to plane model
		// 3; its upgrade and save name are set as for the sphere.
		PlayerSpecialWeaponTrail trail = (PlayerSpecialWeaponTrail)PlaneSpecialWeapon("sw_trail", player, typeof(PlayerSpecialWeaponTrail), eSpecialWeaponType.SW_TRAIL, eSpecialWeaponType.SW_LIGHTING, hud);
		trail.special_weapon_gos = new GameObject[] { PlaneFireball("trail", player.transform, typeof(BoxCollider), new Vector3(0f, 0f, -20f)) };
		((BoxCollider)trail.special_weapon_gos[0].collider).size = new Vector3(6f, 10f, 30f);
		pc.plane_models_list[3].player_special_weapon = trail;
		trail.upgrade = 1;
		trail.game_state_name = string.Empty;

		pc.turret_player = PlaneChild("turret_player", player.transform, typeof(turret_controller), typeof(weapons));
		turret_controller player_turret = pc.turret_player.GetComponent<turret_controller>();
		// The turret's cannon hangs under turret_mesh, not under the weapons object, so it follows
		// the mesh as it turns.
		player_turret.turret_mesh = PlaneChild("turret_player_mesh", pc.turret_player.transform).transform;
		// The player turret may target every kind of enemy and may pitch, and fires one player
		// bullet at rate 2.
		player_turret.target_enemy_type = eActiveEnemyType.AET_ENEMY_ALL;
		player_turret.locked_rot_x = false;
		PlaneCannons(pc.turret_player.GetComponent<weapons>(), player_turret.turret_mesh, player_bullet, 2f, 1 << PlaneLayerEnemy, 0f, 0f);

		// Side planes are made at the scene root on the player layer, each firing player bullets
		// and exploding with the plane set's air explosion.
		pc.side_plane_left = PlaneSidePlane("side_plane_left", player_bullet, explosions.explosion_set_plane.explosion_air);
		pc.side_plane_right = PlaneSidePlane("side_plane_right", player_bullet, explosions.explosion_set_plane.explosion_air);
		// Lightning gets three flame emitters: one on the player and one on each side plane.
		lightning.flame_particle_emitters = new ParticleEmitter[] { PlaneFlame("flame", player.transform), PlaneFlame("flame_left", pc.side_plane_left.transform), PlaneFlame("flame_right", pc.side_plane_right.transform) };

		GameObject stick = Make("joystick", null, typeof(Joystick_2));
		Joystick_2 joystick = stick.GetComponent<Joystick_2>();
		joystick.gui_texture = stick.guiTexture;
		joystick.gui_texture_outline = PlaneChild("joystick_outline", stick.transform, typeof(GUITexture)).guiTexture;
		foreach (GUITexture t in new[] { joystick.gui_texture, joystick.gui_texture_outline })
		{
			// With a GUITexture scaled to zero its size and place come from pixelInset alone, here
			// a 64 by 64 square at pixel 100, 100.
			t.transform.localScale = Vector3.zero;
			t.pixelInset = new Rect(100f, 100f, 64f, 64f);
		}
		pc.joystick_scr = joystick;

		GameObject pause = Make("gui_pause_menu", null, typeof(gui_settings), typeof(gui_pause_menu));
		// The pause menu's settings screen is marked in_game, unlike the main menu's.
		PlaneSettings(pause.GetComponent<gui_settings>(), true);
		Engine.FillBlanks(pause.GetComponent<gui_pause_menu>());
		pc.gui_pause_menu = pause;
		// The lines after this read GUITexture fields of pc that this method never sets, so they
		// come after this call.
		Engine.FillBlanks(pc);
		foreach (GUITexture t in new[] { pc.gui_background_wide_left, pc.gui_background_wide_right, pc.gui_cursor, pc.gui_sw_selection_bg, pc.gui_info_icon, pc.gui_pause_texture })
			t.transform.localScale = Vector3.zero;
		// GUI objects are placed in viewport units, so 0.5, 0.9 puts the info text, texture and
		// icon at the top centre.
		pc.gui_info_text.transform.position = pc.gui_info_texture.transform.position = pc.gui_info_icon.transform.position = new Vector3(0.5f, 0.9f, 0f);
		pc.gui_info_texture.transform.localScale = new Vector3(0.6f, 0.08f, 1f);
		Engine.FillBlanks(Make("gui_game_over", null, typeof(gui_game_over)).GetComponent<gui_game_over>());
		Engine.FillBlanks(Make("gui_victory", null, typeof(gui_victory)).GetComponent<gui_victory>());
		gui_shop shop = Make("gui_shop", null, typeof(gui_shop)).GetComponent<gui_shop>();
		// The shop is given eleven blank icons.
		shop.shop_icons = PlaneTextures("shop_icon", 11);
		Engine.FillBlanks(shop);

		// Bonuses: one template a kind (no coins of their own: the kind gives them).
		BonusManager bonuses = Make("BonusManager", null, typeof(BonusManager)).GetComponent<BonusManager>();
		// The array is sized so any value up to BONUS_BOSS_10 can index it; the loop fills only
		// BONUS_HEALTH up to the value before BONUS_BOSS_5, so the rest stay null.
		bonuses.bonus_prefabs = new bonus[(int)eBonusType.BONUS_BOSS_10 + 1];
		for (eBonusType t = eBonusType.BONUS_HEALTH; t < eBonusType.BONUS_BOSS_5; t++)
		{
			// The name drops the six-character "BONUS_" prefix: BONUS_HEALTH becomes
			// "bonus_health".
			GameObject item = PlaneChild("bonus_" + t.ToString().Substring(6).ToLowerInvariant(), bonuses.transform, typeof(bonus), typeof(AudioSource));
			item.GetComponent<bonus>().sound_pick = item.audio;
			// Bonus templates are inactive; each plays pickups through its own AudioSource.
			item.active = false;
			bonuses.bonus_prefabs[(int)t] = item.GetComponent<bonus>();
		}

		// Enemies: the pools that the attacks draw on; then the level's flow (PlaneFlowScenes.cs).
		EnemyManager planes = PlaneEnemyPool("enemy_planes", PlaneEnemyPlane(player), eEnemyType.ET_FORMATION, 12);
		// Twelve enemy planes and six turrets; the turrets fire enemy_bullet.
		EnemyManager turrets = PlaneEnemyPool("enemy_turrets", PlaneTurret(enemy_bullet), eEnemyType.ET_TURRET, 6);
		// This goes last, as the flow uses the camera, player, pools and explosion sets made
		// above.
		PlaneLevelFlow(cm, player, planes, turrets, explosions);
	}

	/// <summary>A child object at its parent's place, as the scene file holds children.</summary>
	static GameObject PlaneChild(string name, Transform parent, params System.Type[] components)
	{
		GameObject go = Make(name, parent, components);
		// Resetting local position and rotation puts the child exactly at its parent's place and
		// facing.
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static bullet PlaneBullet(string name, Transform parent, float speed, float damage, float life_time, float hit_radius, bool homing)
	{
		GameObject go = PlaneChild(name, parent, typeof(bullet));
		bullet b = go.GetComponent<bullet>();
		b.speed = speed;
		b.damage = damage;
		b.life_time = life_time;
		b.hit_radius = hit_radius;
		b.homing = homing;
		// Templates are inactive so they never act as bullets themselves.
		go.active = false;
		return b;
	}

	/// <summary>A weapons object whose cannons sit side by side (x offsets), pitched down by
	/// pitch degrees.</summary>
	static weapons PlaneWeapons(string name, Transform parent, bullet b, float firerate, int layers, float pitch, params float[] cannons_x)
	{
		GameObject go = PlaneChild(name, parent, typeof(weapons));
		weapons w = go.GetComponent<weapons>();
		// The weapons object is also the cannons' holder.
		PlaneCannons(w, go.transform, b, firerate, layers, pitch, cannons_x);
		return w;
	}

	static void PlaneCannons(weapons w, Transform holder, bullet b, float firerate, int layers, float pitch, params float[] cannons_x)
	{
		// Each offset becomes one cannon named after the weapons object: "gun_2" with -3 and 3
		// gives gun_2_cannon_0 at x -3 and gun_2_cannon_1 at x 3, both pitched by pitch degrees
		// about x.
		w.cannon_list = new Transform[cannons_x.Length];
		for (int i = 0; i < cannons_x.Length; i++)
		{
			Transform cannon = PlaneChild(w.name + "_cannon_" + i, holder).transform;
			cannon.localPosition = new Vector3(cannons_x[i], 0f, 0f);
			cannon.localRotation = Quaternion.Euler(pitch, 0f, 0f);
			w.cannon_list[i] = cannon;
		}
		w.bullet_prefab = b;
		w.cannon_firerate = firerate;
		// layers is a bit mask of the layers the bullets test, not a layer index.
		w.layer_mask = layers;
	}

	static ExplosionSet PlaneExplosionSet(string name, Transform parent)
	{
		ExplosionSet set = PlaneChild(name, parent, typeof(ExplosionSet)).GetComponent<ExplosionSet>();
		// Every set holds one explosion each for air, ground and water.
		set.explosion_air = PlaneExplosion(name + "_air", set.transform);
		set.explosion_ground = PlaneExplosion(name + "_ground", set.transform);
		set.explosion_water = PlaneExplosion(name + "_water", set.transform);
		return set;
	}

	static explosion PlaneExplosion(string name, Transform parent)
	{
		GameObject go = PlaneChild(name, parent, typeof(explosion), typeof(ParticleEmitter), typeof(AudioSource));
		// The emitter is switched off so the template does not emit at load.
		go.particleEmitter.emit = false;
		return go.GetComponent<explosion>();
	}

	/// <summary>A set of the enemies' weapons: one cannon template whose placeholder "mid" each
	/// plane's WeaponsDef replaces with its own mount.</summary>
	static WeaponSet PlaneWeaponSet(string name, Transform parent, bullet b, float firerate)
	{
		WeaponSet set = PlaneChild(name, parent, typeof(WeaponSet)).GetComponent<WeaponSet>();
		weapons cannon = PlaneChild(name + "_cannon", set.transform, typeof(weapons)).GetComponent<weapons>();
		// The only cannon is the "mid" placeholder child.
		cannon.cannon_list = new Transform[] { PlaneChild("mid", cannon.transform).transform };
		cannon.bullet_prefab = b;
		cannon.cannon_firerate = firerate;
		// Enemy cannons test only the player layer, and the template starts inactive.
		cannon.layer_mask = 1 << PlaneLayerPlayer;
		cannon.gameObject.active = false;
		set.weapons_list = new weapons[] { cannon };
		return set;
	}

	static GUIQuadObj PlaneQuad(string name, GameObject manager, float x, float y, int width, int height)
	{
		GUIQuadObj quad = PlaneChild(name, manager.transform, typeof(GUIQuadObj)).GetComponent<GUIQuadObj>();
		quad.location = new Vector2(x, y);
		quad.width = width;
		quad.height = height;
		// FillBlanks is called only after location and size are set.
		Engine.FillBlanks(quad);
		return quad;
	}

	static PlayerSpecialWeapon PlaneSpecialWeapon(string name, GameObject player, System.Type type, eSpecialWeaponType weapon_type, eSpecialWeaponType slot, GameObject hud)
	{
		PlayerSpecialWeapon sw = (PlayerSpecialWeapon)PlaneChild(name, player.transform, type).GetComponent(type);
		sw.weapon_type = weapon_type;
		sw.weapon_slot = slot;
		// The save name defaults to the object's name; the sphere and trail overwrite it with an
		// empty string.
		sw.game_state_name = name;
		// All three quads start at 0, 0: the icon and active icon at 100 by 100, the counter at 32
		// by 32.
		sw.gui_quad_icon = PlaneQuad(name + "_icon", hud, 0f, 0f, 100, 100);
		sw.gui_quad_active_icon = PlaneQuad(name + "_active_icon", hud, 0f, 0f, 100, 100);
		sw.gui_quad_counter = PlaneQuad(name + "_counter", hud, 0f, 0f, 32, 32);
		Engine.FillBlanks(sw);
		// gui_mac_icon is set only after FillBlanks, as this method never assigns it.
		sw.gui_mac_icon.pixelInset = new Rect(0f, 0f, 64f, 64f);
		return sw;
	}

	/// <summary>A damaging trigger shape of a special weapon (sphere, trail), on the player.</summary>
	static GameObject PlaneFireball(string name, Transform player, System.Type shape, Vector3 offset)
	{
		GameObject go = PlaneChild(name, player, typeof(PlayerFireballDamage), shape);
		go.transform.localPosition = offset;
		// The shape is a trigger, dealing 20 damage to objects on the enemy layer.
		go.collider.isTrigger = true;
		PlayerFireballDamage damage = go.GetComponent<PlayerFireballDamage>();
		damage.damage = 20f;
		damage.layer_mask = 1 << PlaneLayerEnemy;
		return go;
	}

	/// <summary>A flame thrower nozzle: particles forward that burn what they touch.</summary>
	static ParticleEmitter PlaneFlame(string name, Transform parent)
	{
		GameObject go = PlaneChild(name, parent, typeof(ParticleEmitter), typeof(WorldParticleCollider), typeof(particle_damage_SwFlamethrower));
		go.transform.localPosition = new Vector3(0f, 0f, 6f);
		ParticleEmitter emitter = go.particleEmitter;
		emitter.emit = false;
		// Particles start 6 ahead of the nozzle at speed 120 and live 0.6 s, so they reach about
		// 72 further; 30 are emitted a second.
		emitter.localVelocity = new Vector3(0f, 0f, 120f);
		emitter.minEnergy = emitter.maxEnergy = 0.6f;
		emitter.minSize = emitter.maxSize = 6f;
		emitter.minEmission = emitter.maxEmission = 30f;
		WorldParticleCollider hits = go.GetComponent<WorldParticleCollider>();
		// Collisions with the enemy layer are sent as messages, which the flamethrower damage
		// component on the same object gets.
		hits.sendCollisionMessage = true;
		hits.collidesWith = 1 << PlaneLayerEnemy;
		go.GetComponent<particle_damage_SwFlamethrower>().damage = 5f;
		// The nozzle starts inactive and off.
		go.active = false;
		return emitter;
	}

	static SidePlane PlaneSidePlane(string name, bullet b, explosion blast)
	{
		GameObject go = Make(name, null, typeof(SidePlane), typeof(BoxCollider));
		go.layer = PlaneLayerPlayer;
		((BoxCollider)go.collider).size = new Vector3(8f, 4f, 8f);
		SidePlane side = go.GetComponent<SidePlane>();
		side.plane_model = PlaneChild(name + "_model", go.transform).transform;
		side.shadow = Make(name + "_shadow", null).transform;
		side.m_explosion = blast;
		// The weapons component is added here, with its one cannon under the model so it follows
		// the model.
		PlaneCannons((weapons)go.AddComponent(typeof(weapons)), side.plane_model, b, 4f, 1 << PlaneLayerEnemy, 0f, 0f);
		return side;
	}

	/// <summary>The enemy plane template: flies on slower than the camera, drifts toward the player
	/// and fires back at it from the "mid" mount of its weapon set.</summary>
	static GameObject PlaneEnemyPlane(GameObject player)
	{
		GameObject go = Make("enemy_plane", null, typeof(ai_controller), typeof(EnemyInfo), typeof(destroyable), typeof(WeaponsDef), typeof(BoxCollider));
		go.layer = PlaneLayerEnemy;
		((BoxCollider)go.collider).size = new Vector3(10f, 4f, 10f);
		ai_controller ai = go.GetComponent<ai_controller>();
		// Enemy planes fly at speed 5 against the camera's 20, and ai_controller is given the
		// player object.
		ai.speed = 5f;
		ai.enemy_plane = player;
		destroyable d = go.GetComponent<destroyable>();
		d.health = 20f;
		d.drop_bonus = true;
		d.bonus_type = eBonusType.BONUS_COIN_50;
		WeaponsDef mounts = go.GetComponent<WeaponsDef>();
		mounts.cannon_mid = PlaneChild("enemy_plane_mount", go.transform).transform;
		// The mount is turned 180 degrees about y, so the cannon points back along -z toward the
		// player behind.
		mounts.cannon_mid.localRotation = Quaternion.Euler(0f, 180f, 0f);
		return go;
	}

	/// <summary>The enemy turret template: on the ground, its barrel follows the player and fires
	/// at it.</summary>
	static GameObject PlaneTurret(bullet b)
	{
		GameObject go = Make("enemy_turret", null, typeof(turret_controller), typeof(weapons), typeof(EnemyInfo), typeof(destroyable), typeof(BoxCollider));
		go.layer = PlaneLayerEnemy;
		((BoxCollider)go.collider).size = new Vector3(12f, 8f, 12f);
		turret_controller turret = go.GetComponent<turret_controller>();
		turret.turret_mesh = PlaneChild("enemy_turret_mesh", go.transform).transform;
		// The barrel is a child of the turret mesh, so it turns with it; use_pitch is off.
		turret.cannon_trans = PlaneChild("enemy_turret_barrel", turret.turret_mesh).transform;
		turret.use_pitch = false;
		turret.smooth = 5f;
		PlaneCannons(go.GetComponent<weapons>(), turret.cannon_trans, b, 1f, 1 << PlaneLayerPlayer, 0f, 0f);
		// The turret counts as a ground enemy, explodes with the tank set, and drops a health
		// bonus.
		go.GetComponent<EnemyInfo>().active_enemy_type = eActiveEnemyType.AET_ENEMY_GROUND;
		destroyable d = go.GetComponent<destroyable>();
		d.health = 30f;
		d.score = 150;
		d.ground_object = true;
		d.explosion_type = eExplosionSetType.EXPLOSION_SET_TANK;
		d.drop_bonus = true;
		d.bonus_type = eBonusType.BONUS_HEALTH;
		return go;
	}

	static EnemyManager PlaneEnemyPool(string name, GameObject template, eEnemyType type, int count)
	{
		EnemyManager pool = Make(name, null, typeof(EnemyManager)).GetComponent<EnemyManager>();
		// The pool takes the template's layer and uses the template's EnemyInfo as its prefab.
		pool.gameObject.layer = template.layer;
		pool.enemy_prefab = template.GetComponent<EnemyInfo>();
		pool.enemy_type = type;
		pool.enemy_cnt = count;
		return pool;
	}

	static attack_spline PlaneAttack(string name, float z, EnemyManager attacker, int count, Vector3 first, Vector3 step)
	{
		attack_spline attack = Make(name, null, typeof(attack_spline)).GetComponent<attack_spline>();
		// An attack trigger sits at height 40, the player's height, at the given z.
		attack.transform.position = new Vector3(0f, 40f, z);
		attack.attacker = attacker;
		attack.attacker_count = count;
		// Defaults: a 0.6 spawn interval, a 1 s shot delay and no child attacks; PlaneLevelFlow
		// changes some of them.
		attack.spawn_interval = 0.6f;
		attack.spawn_position = first;
		attack.spawn_offset = step;
		attack.shoot_delay = 1f;
		// An empty array, not null, is the default for child attacks; only attack_path_2 gets a
		// child.
		attack.childs_attacks = new attack_spline[0];
		return attack;
	}

	static checkpoint PlaneCheckpoint(string name, float z)
	{
		checkpoint cp = Make(name, null, typeof(checkpoint)).GetComponent<checkpoint>();
		// Checkpoints use the same height of 40 as the attack triggers.
		cp.transform.position = new Vector3(0f, 40f, z);
		return cp;
	}
}
