using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The plane title's level flow: triggers, attacks along paths and camera moves to the
/// level's end, checkpoints, survival waves, achievements, world streaming and level scripts. The
/// camera scrolls 20 units a second from z -53 and fires a trigger 53 units ahead of it: a trigger
/// at z fires after about 1.5 z frames.</summary>
[FreshProgram]
public class PlaneFlowTests
{
	/// <summary>A new start of mission 1 in the game mode: the last test's objects go (as at the end
	/// of the program), the statics that a new process starts with are set.</summary>
	static Player Level(int game_mode)
	{
		EndProgram();
		globals.s_game_mode = game_mode;
		globals.s_load_check_point = false;
		gui_main_menu.s_initialized = false;
		gui_main_menu.s_mission_unlocked_ix = 0;
		PlayerSpecialWeapon.s_special_weapons_flags = 0;
		return new Player("plane_mission_1");
	}

	static void EndProgram()
	{
		foreach (GameObject go in Engine.Objects())
			if (go && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
		Achievements.s_achievements = null;
		Achievements.s_instance = null;
	}

	static int Spawned(string pool) { return GameObject.Find(pool).GetComponent<EnemyManager>().GetSpawnedCount(); }

	static GameObject[] Enemies(string prefix)
	{
		return Engine.Objects().Where(g => g.active && g.name.StartsWith(prefix) && g.GetComponent<EnemyInfo>() != null).ToArray();
	}

	static void KillEnemies()
	{
		foreach (GameObject enemy in Enemies("enemy_")) enemy.SendMessage("OnDamage", 1000f);
	}

	static GameObject Object(string name) { return Engine.Objects().First(g => g.name == name); }

	static Vector3 Camera() { return camera_movement.s_camera_transform.position; }

	static float Angle(Quaternion a, Quaternion b) { return (float)System.Math.Acos(System.Math.Min(1.0, System.Math.Abs(Quaternion.Dot(a, b)))) * 114.59f; }

	[Fact]
	public void LevelFlow()
	{
		Player p = Level(0);
		p.Run("frames 100");
		Assert.True(Spawned("enemy_planes") > 0);
		Assert.Equal(0, Spawned("enemy_turrets"));
		p.Run("frames 100");
		Assert.True(Spawned("enemy_turrets") > 0);

		// The camera move: out to the right on its path, then on along the level again.
		p.Run("frames 450");
		Assert.True(camera_movement.s_spline_cam);
		Assert.True(Camera().x > 30f);
		p.Run("frames 200");
		Assert.False(camera_movement.s_spline_cam);
		Assert.Equal(0f, Camera().x, 1);
		Assert.True(Camera().z > 500f);
		Assert.Equal(0, Spawned("enemy_path_planes"));

		// The path attack: its planes fly in from the right, past the player, to the left.
		p.Run("frames 60");
		GameObject path_plane = Enemies("enemy_path_plane")[0];
		Vector3 before = path_plane.transform.position;
		p.Run("frames 10");
		Assert.True(path_plane.transform.position.x < before.x - 3f && path_plane.transform.position.z < before.z);

		// The level's end: the win, the level end saved, the victory screen.
		p.Run("frames 700");
		Assert.Equal("plane_victory", Application.loadedLevelName);
		Assert.Equal(8, PlayerPrefs.GetInt("level_ix"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionUnlockedIx"));
		Assert.DoesNotContain(p.Log, l => l.Contains("Exception"));
	}

	[Fact]
	public void Checkpoints()
	{
		Player p = Level(0);
		p.Run("send player UpdateWeaponsFromShop 10 2", "frames 460");
		Assert.Equal(7, PlayerPrefs.GetInt("level_ix"));
		Assert.InRange(PlayerPrefs.GetFloat("camera_pos_z"), 240f, 250f);
		Assert.Equal(3, PlayerPrefs.GetInt("player_lifes_cnt"));
		Assert.Equal(2, PlayerPrefs.GetInt("sw_rockets"));
		int score = PlayerPrefs.GetInt("player_score");
		Assert.True(score > 0);
		Assert.Contains("\"Checkpoint\"", p.Screen());

		// Shot down three times: game over, and Retry goes back to the checkpoint through the
		// mission's loading screen, which loads the mission.
		for (int i = 0; i < 3; i++) p.Run("send player OnDamage 1000", "frames 120");
		Assert.Equal("plane_game_over", Application.loadedLevelName);
		p.Click("Retry");
		p.Run("frames 2");
		Assert.True(globals.s_load_check_point);
		Assert.Contains("Loading Level 6", p.Log);
		Engine.LoadScene("plane_mission_1");
		p.Run("frames 2");
		Assert.InRange(Camera().z, 240f, 245f);
		Assert.Equal(score, player_controller.s_player_score);
		Assert.Equal(2, GameObject.Find("sw_rockets").GetComponent<PlayerSpecialWeapon>().upgrade);

		// The attacks before the checkpoint don't come again; those after it do.
		p.Run("frames 420");
		Assert.Equal(0, Spawned("enemy_path_planes"));
		Assert.True(Spawned("enemy_planes") > 0);
	}

	[Fact]
	public void SurvivalWaves()
	{
		Player p = Level(1);
		attack_spline[] templates = GameObject.Find("GameplaySurvival").GetComponentsInChildren(typeof(attack_spline)).Cast<attack_spline>().ToArray();
		Assert.DoesNotContain(templates, t => t.weapon_type != EnemyWeaponType.EWT_0);
		// A wave shot down starts the next one at once.
		p.Run("frames 200", "send GameplaySurvival OnSpawningDisable", "frames 150");
		KillEnemies();
		p.Run("frames 60");
		int spawned = globals.s_spawned_enemies_count;
		p.Run("send GameplaySurvival OnSpawningEnable");
		Assert.True(globals.s_spawned_enemies_count > spawned);

		// The checkpoint keeps the waves' state; templates played again come with stronger weapons.
		p.Run("frames 150");
		Assert.True(PlayerPrefs.GetInt("swavescnt") > 102);
		Assert.Equal(templates.Length, Enumerable.Range(0, templates.Length).Count(i => PlayerPrefs.HasKey("sattucnt" + i)));
		Assert.Contains(templates, t => t.weapon_type > EnemyWeaponType.EWT_0);

		// Near the level's end: the survival win saves the score and completes the mission's
		// survival achievement.
		camera_movement.s_instance.SetDebugPos(990f);
		camera_movement.s_instance.SeekTriggers(true);
		p.Run("frames 470");
		Assert.Equal(globals.s_victory_level_ix, gui_empty_scene.s_load_level_ix);
		Assert.True(globals.s_mission_score > 0);
		Assert.Equal(globals.s_mission_score, PlayerPrefs.GetInt("mission_score_high_surv0"));
		Assert.Equal(8, PlayerPrefs.GetInt("level_ix_surv"));
		Assert.Equal(1, PlayerPrefs.GetInt("achsurvival_completed_1"));
		Assert.False(PlayerPrefs.HasKey("swavescnt"));
	}

	[Fact]
	public void SurvivalWeaponStepsAreCapped()
	{
		Level(1);
		attack_spline wave = GameObject.Find("survival_turrets").GetComponent<attack_spline>();
		for (int i = 0; i < 10; i++) wave.SetNextSurvivalWeapon();
		Assert.Equal(EnemyWeaponType.EWT_7, wave.weapon_type);
	}

	[Fact]
	public void AchievementsUnlock()
	{
		Player p = Level(0);
		for (int i = 1; i <= 50; i++) p.Host.Send("house_" + i, "OnDamage", new[] { "100" });
		p.Run("frames 15");
		Assert.Equal(1, PlayerPrefs.GetInt("achbombarder_1"));
		Assert.Contains("\"Bombarder - Castle\"", p.Screen());
		// Its banner shows once.
		p.Run("frames 120");
		for (int i = 51; i <= 55; i++) p.Host.Send("house_" + i, "OnDamage", new[] { "100" });
		p.Run("frames 15");
		Assert.DoesNotContain("Bombarder", p.Screen());

		// The program starts again: the achievement is still done and no longer open.
		EndProgram();
		new Host(s => { }).Start("plane_mission_1");
		Assert.True(Achievements.s_achievements.First(a => a.identifier == "bombarder_1").done);
		Assert.Equal(2, Achievements.s_level_achs_count);
		Assert.DoesNotContain(Achievements.s_level_achs.Take(Achievements.s_level_achs_count), a => a.identifier == "bombarder_1");
	}

	[Fact]
	public void PercentageAchievementsOfWeaponKills()
	{
		Player p = Level(0);
		particle_damage_SwFlamethrower flame = Object("flame").GetComponent<particle_damage_SwFlamethrower>();
		// The flamethrower burns every attacker that comes (the particle collisions that the
		// engine delivers), until the circling planes near the level's end.
		for (int frame = 0; frame < 1400; frame += 10)
		{
			p.Run("frames 10");
			foreach (GameObject enemy in Enemies("enemy_"))
				for (int i = 0; i < 10; i++) flame.OnParticleCollision(enemy);
			if (frame == 600) Assert.Equal(0, PlayerPrefs.GetInt("achcleaner_1"));
		}
		Assert.Equal(100, globals.GetKillPercentage());
		Assert.Equal(1, PlayerPrefs.GetInt("achcleaner_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("achsw_flame_1"));
	}

	[Fact]
	public void WorldStreaming()
	{
		Player p = Level(0);
		GameObject rock = Object("rock_1"), tree = Object("tree_a"), deck = Object("bridge_1_deck");
		Assert.False(rock.active || tree.active || deck.active);
		p.Run("frames 150");
		Assert.True(rock.active);
		Assert.True(tree.active && tree.transform.parent.gameObject.active);
		Assert.False(deck.active);
		p.Run("frames 150");
		Assert.False(rock.active || tree.active);
		Assert.True(deck.active && Object("bridge_1_pillar").active);
	}

	[Fact]
	public void LevelScripts()
	{
		Player p = Level(0);
		GameObject radar = GameObject.Find("radar"), sea = GameObject.Find("sea"), span = GameObject.Find("drawbridge_span");
		GameObject red = GameObject.Find("light_red"), green = GameObject.Find("light_green");
		Quaternion radar_rot = radar.transform.rotation;
		p.Run("frames 75");
		Assert.NotEqual(red.active, green.active);
		Assert.Equal("road_traffic", GameObject.Find("truck(Clone)").transform.parent.name);
		Assert.True(Angle(span.transform.rotation, Quaternion.Euler(-60f, 0f, 0f)) < 1f);
		Assert.Null(GameObject.Find("drawbridge_open"));
		Assert.True(GameObject.Find("lift_cabin").transform.position.y > 10f);
		Assert.NotEqual(0f, sea.GetComponent<MeshFilter>().sharedMesh.vertices[1].y);
		Assert.NotEqual(Vector2.zero, GameObject.Find("river").renderer.sharedMaterial.mainTextureOffset);
		Assert.NotEqual(Vector2.zero, sea.renderer.sharedMaterial.GetTextureOffset("_LightMap"));
		Assert.True(Angle(radar_rot, radar.transform.rotation) > 5f);

		// The radar's dish shot: it stops turning, its shadow goes, it smokes.
		p.Run("send radar_dish OnDamage 100", "frames 2");
		radar_rot = radar.transform.rotation;
		p.Run("frames 30");
		Assert.Equal(radar_rot, radar.transform.rotation);
		Assert.Null(GameObject.Find("radar_shadow"));
		Assert.True(GameObject.Find("radar_smoke").particleEmitter.emit);

		// The factory falls with its second chimney, and the blast shakes the camera a moment.
		p.Run("send factory_chimney_1 OnDamage 100", "frames 40");
		Assert.NotNull(GameObject.Find("factory"));
		int score = player_controller.s_player_score;
		p.Run("send factory_chimney_2 OnDamage 100");
		Assert.Null(GameObject.Find("factory"));
		Assert.Equal(score + 600, player_controller.s_player_score);
		Assert.True(Angle(camera_movement.s_forced_cam_rot, camera_movement.s_camera_transform.rotation) > 1f);
		p.Run("frames 40");
		Assert.True(Angle(camera_movement.s_forced_cam_rot, camera_movement.s_camera_transform.rotation) < 0.01f);
		Assert.DoesNotContain(p.Log, l => l.Contains("Error") || l.Contains("Exception"));
	}

	[Fact]
	public void ClosedPathIsFlownAgainAndAgain()
	{
		Player p = Level(0);
		camera_movement.s_instance.SetDebugPos(780f);
		camera_movement.s_instance.SeekTriggers(true);
		p.Run("frames 125");
		GameObject plane = Enemies("enemy_path_plane")[0];
		Vector3 start = plane.transform.position;
		// A lap takes 4 s: a lap and a half on, it is across the circle, and a half lap later back.
		p.Run("frames 180");
		Assert.InRange(plane.transform.position.x, 40f, 50f);
		p.Run("frames 60");
		Assert.True(Vector3.Distance(start, plane.transform.position) < 3f);
	}
}
