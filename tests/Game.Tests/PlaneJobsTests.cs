using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The plane title's flying and fighting, in mission 1 as the start host builds it.</summary>
[FreshProgram]
public class PlaneJobsTests
{
	/// <summary>A new game: the last test's objects go (as at a scene change), the statics that only
	/// a new process resets are as at start, PlayerPrefs hold the settings given, then mission 1
	/// loads and runs its first frame.</summary>
	static Player Mission(params object[] prefs)
	{
		foreach (GameObject go in Engine.Objects())
			if (go && go.transform.parent == null) Object.DestroyImmediate(go);
		player_controller.s_controlls_type = 0;
		player_controller.s_plane_model_ix = 0;
		PlayerSpecialWeapon.s_special_weapons_flags = 0;
		AudioListener.volume = 1f;
		gui_settings.s_keyboard_sensitivity = gui_settings.s_joypad_sensitivity = 1f;
		globals.s_game_mode = 0;
		globals.s_load_check_point = false;
		Player p = new Player(null);
		for (int i = 0; i < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
		}
		p.Host.Start("plane_mission_1");
		return p;
	}

	static player_controller Pc { get { return player_controller.s_instance; } }

	static float X { get { return player_controller.s_player_pos.x; } }

	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	static List<GameObject> Active(string name)
	{
		return Engine.Objects().Where(o => o.active && o.name == name).ToList();
	}

	static int Killed(eEnemyType type) { return globals.s_stats_killed[(int)type]; }

	[Fact]
	public void FlyThePlane()
	{
		// Keys and axes (control type 3): to the right, held long, the plane stays on the screen.
		Player p = Mission("controlls_type", 3);
		float x0 = X;
		p.Run("axis Horizontal 1", "frames 20");
		float keys = X - x0;
		Assert.True(keys > 10f, "keys " + keys);
		p.Run("frames 200");
		Vector3 on_screen = Camera.main.WorldToScreenPoint(player_controller.s_player_pos);
		Assert.InRange(on_screen.x, UnityEngine.Screen.width * 0.75f, UnityEngine.Screen.width);
		// The d-pad axis that InputMy also reads steers back.
		x0 = X;
		p.Run("axis Horizontal 0", "axis HorizontalDPad -1", "frames 20");
		Assert.True(X < x0 - 10f);

		// The keyboard sensitivity of the settings scales the steering.
		p = Mission("controlls_type", 3, "keyboard_sensitivity", 0.05f);
		x0 = X;
		p.Run("axis Horizontal 1", "frames 20");
		Assert.InRange(X - x0, 1f, keys * 0.6f);

		// The touch joystick (control type 2): a drag to the right.
		p = Mission("controlls_type", 2);
		x0 = X;
		p.Run("drag 200 400 300 400 20");
		Assert.True(X > x0 + 10f);

		// The gyro (type 0, the default): the device's tilt sets the aim point.
		p = Mission();
		p.Run("frames 150");
		Vector3 level = Pc.GetRelPos();
		p.Run("tilt 0 0 30", "frames 150");
		Assert.True(Pc.GetRelPos().x < level.x - 10f);
		p.Run("tilt 0 0 -30", "frames 150");
		Assert.True(Pc.GetRelPos().x > level.x + 10f);
		p.Run("tilt 20 0 0", "frames 150");
		Assert.True(Pc.GetRelPos().z > level.z + 10f);

		// Touch (type 6) steers to the finger; the gyro (type 0) does not follow it.
		foreach (int type in new[] { 6, 0 })
		{
			p = Mission("controlls_type", type);
			p.Run("frames 30");
			x0 = X;
			p.Run("click 850 400", "frames 60");
			Assert.Equal(type == 6, X > x0 + 10f);
		}
	}

	[Fact]
	public void CannonAndBombs()
	{
		// The main gun fires 6 shots a second (a bullet flies 1.5 s, so none is reused yet) and its
		// bullets shoot down the plane of the first attack that comes in front of it.
		Player p = Mission();
		p.Run("frames 30");
		Assert.InRange(Engine.Objects().Count(o => o.name == "player_bullet(Clone)"), 5, 7);
		Assert.Equal(0, Killed(eEnemyType.ET_FORMATION));
		p.Run("frames 150");
		Assert.True(Killed(eEnemyType.ET_FORMATION) >= 1);

		// A bomb falls; the reload bar fills meanwhile and no second bomb goes; then it reloads.
		weapons bombs = Find<weapons>("bomb_1");
		GUIQuadObj bar = Find<GUIQuadObj>("gui_bomb_reload_bar");
		p.Run("key Bomb1");
		List<GameObject> dropped = Active("bomb(Clone)");
		Assert.Single(dropped);
		Assert.True(bombs.IsBombReloading());
		int width = bar.Width;
		p.Run("frames 20", "key Bomb1");
		Assert.True(dropped[0].transform.position.y < 40f);
		Assert.True(bar.Visible && bar.Width > width, width + " -> " + bar.Width);
		Assert.Single(Engine.Objects(), o => o.name == "bomb(Clone)");
		p.Run("frames 40");
		Assert.False(bombs.IsBombReloading());
		Assert.False(bar.Visible);
		p.Run("key Bomb1");
		Assert.True(bombs.IsBombReloading());
	}

	[Fact]
	public void Enemies()
	{
		// The camera reaches the attacks: 3 planes, then 2 turrets come from their pools.
		Player p = Mission();
		EnemyManager planes = Find<EnemyManager>("enemy_planes"), turrets = Find<EnemyManager>("enemy_turrets");
		p.Run("frames 190");
		Assert.Equal(3, planes.GetSpawnedCount());
		Assert.Equal(2, turrets.GetSpawnedCount());
		Assert.Equal(2, globals.s_stats_spawned[(int)eEnemyType.ET_TURRET]);

		// The turrets turn their barrels to the player and fire; the player is hit.
		GameObject turret = Active("enemy_turret")[0];
		Transform barrel = turret.transform.Find("enemy_turret_mesh/enemy_turret_barrel");
		p.Run("frames 30");
		Vector3 to_player = (player_controller.s_player_pos - barrel.position).normalized;
		Assert.True(Vector3.Dot(barrel.forward, to_player) > 0.9f);
		Assert.True(turret.GetComponent<weapons>().IsShootingEnabled());
		Assert.True(Pc.health < 100f);

		// A turret takes 30 damage before it explodes (on the ground) and counts as a kill.
		ParticleEmitter blast = Find<ParticleEmitter>("explosion_set_tank_ground");
		turret.SendMessage("OnDamage", 20f);
		Assert.True(turret.active);
		int score = player_controller.s_player_score;
		turret.SendMessage("OnDamage", 10f);
		Assert.False(turret.active);
		Assert.True(blast.particleCount > 0);
		Assert.Equal(1, Killed(eEnemyType.ET_TURRET));
		Assert.Equal(1, Killed(eEnemyType.ET_GROUND_ENEMY));
		Assert.Equal(1, turrets.GetKilledCount());
		Assert.Equal(score + 150, player_controller.s_player_score);
		// The planes that passed the player left the screen without counting as kills.
		p.Run("frames 300");
		Assert.Empty(Active("enemy_plane(Clone)").Concat(Active("enemy_plane")));
		Assert.Equal(planes.GetKilledCount(), Killed(eEnemyType.ET_FORMATION));
		Assert.Equal(Killed(eEnemyType.ET_FORMATION) + 1, globals.s_destroyed_enemies_count);
	}

	[Fact]
	public void PlayerDamageLivesAndGameOver()
	{
		Player p = Mission();
		GameObject player = GameObject.Find("player");
		p.Run("frames 10", "send player OnDamage 30");
		Assert.Equal(70f, Pc.health);
		GUIQuadObj bar = Find<GUIQuadObj>("gui_health_bar");
		int width = bar.Width;
		// The shield: no damage while it is up, damage again when it is down.
		p.Run("frames 5", "send player UpdateWeaponsFromShop 8 1", "key UpArrow", "send player OnDamage 30");
		Assert.Equal(70f, Pc.health);
		p.Run("frames 250", "send player OnDamage 30");
		Assert.Equal(40f, Pc.health);
		Assert.InRange(bar.Width, 2 * width - 1, 2 * width + 1);

		// A lost life (after the hit flash, in which no hit counts): full health again, a blinking
		// respawn that no hit harms.
		p.Run("frames 5", "send player OnDamage 50");
		Assert.Equal(2, Pc.lifes_cnt);
		Assert.Equal(100f, Pc.health);
		Assert.Equal("uv 208,288", p.Screen().Split('\n').First(l => l.StartsWith("Quad gui_lifes")).Split('>')[1].Trim());
		GameObject mesh = GameObject.Find("plane_0_mesh");
		Assert.Equal(2, Enumerable.Range(0, 6).Select(i => { p.Run("frames 1"); return mesh.active; }).Distinct().Count());
		p.Run("send player OnDamage 50");
		Assert.Equal(100f, Pc.health);
		p.Run("frames 100");
		Assert.True(mesh.active);

		// The last life: the plane falls, and 3 s later the game over scene comes.
		p.Run("send player OnDamage 100", "frames 100", "send player OnDamage 100");
		Assert.Equal(0, Pc.lifes_cnt);
		Assert.False(player.rigidbody.isKinematic);
		p.Run("frames 80");
		Assert.DoesNotContain("[level] plane_game_over", p.Log);
		p.Run("frames 30");
		Assert.Contains("[level] plane_game_over", p.Log);
		Assert.Contains("Button [364,436 232x53] \"Retry\"", p.Screen());
	}

	[Fact]
	public void BonusesAndScore()
	{
		// Each kill scores 100; every second one drops 50 coins, which the plane flies over.
		Player p = Mission();
		p.Run("frames 160");
		Assert.Equal(3, Killed(eEnemyType.ET_FORMATION));
		Assert.Equal(300, player_controller.s_player_score);
		Assert.Equal(300, globals.s_mission_score);
		Assert.Single(Active("bonus_coin_50(Clone)"));
		Assert.Equal(0, player_controller.s_player_coins);
		p.Run("frames 150");
		Assert.Empty(Active("bonus_coin_50(Clone)"));
		Assert.Equal(50, player_controller.s_player_coins);
		Assert.Contains("GUIText gui_coins [99,141 16x16] \"50\"", p.Screen());

		// What the other pick-ups give.
		p.Run("send player OnDamage 50", "send player OnBonusPickUp BONUS_HEALTH");
		Assert.InRange(Pc.health, 90f, 100f);
		p.Run("send player OnBonusPickUp BONUS_HEALTH");
		Assert.Equal(100f, Pc.health);
		p.Run("send player OnBonusPickUp BONUS_LIFE", "send player OnBonusPickUp BONUS_LIFE");
		Assert.Equal(player_controller.s_max_lifes_cnt, Pc.lifes_cnt);
		Assert.False(Find<weapons>("gun_2").IsShootingEnabled());
		p.Run("send player OnBonusPickUp BONUS_WEAPON");
		Assert.True(Find<weapons>("gun_2").IsShootingEnabled());
		Assert.False(Find<weapons>("gun_1").IsShootingEnabled());
		p.Run("send player OnBonusPickUp BONUS_SW_ROCKETS", "send player OnBonusPickUp BONUS_COIN_200");
		Assert.Equal(1, Find<PlayerSpecialWeapon>("sw_rockets").upgrade);
		Assert.Equal(250, player_controller.s_player_coins);
	}

	[Fact]
	public void SpecialWeapons()
	{
		Player p = Mission();
		PlayerSpecialWeapon timewarp = Find<PlayerSpecialWeapon>("sw_timewarp"), rockets = Find<PlayerSpecialWeapon>("sw_rockets");
		// Lightning, a charge bought in the shop: its flame replaces the gun while on, and burns the
		// planes that come in front.
		weapons gun = Find<weapons>("gun_1");
		p.Run("frames 10", "key LeftArrow");
		Assert.True(gun.IsShootingEnabled());
		p.Run("send player UpdateWeaponsFromShop 9 1", "key LeftArrow");
		Assert.False(gun.IsShootingEnabled());
		p.Run("frames 200");
		Assert.True(globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_FLAME] >= 2);
		p.Run("key LeftArrow");
		Assert.True(gun.IsShootingEnabled());

		// Timewarp: the world slows for 8 s of the player's time; its kills count for it.
		p.Run("send player UpdateWeaponsFromShop 7 1", "key DownArrow");
		Assert.Equal(0.4f, Time.timeScale);
		Assert.Equal(0, timewarp.upgrade);
		Active("enemy_turret")[0].SendMessage("OnDamage", 100f);
		Assert.Equal(1, globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP]);
		p.Run("frames 230");
		Assert.Equal(0.4f, Time.timeScale);
		p.Run("frames 15");
		Assert.Equal(1f, Time.timeScale);

		// Rockets: a salvo of four homing rockets a charge.
		p.Run("send player UpdateWeaponsFromShop 10 2", "key RightArrow", "frames 15");
		Assert.Equal(4, Engine.Objects().Count(o => o.name == "rocket(Clone)"));
		Assert.Equal(1, rockets.upgrade);

		// The charges bought are kept at a checkpoint and come back with it.
		p.Run("frames 150");
		Assert.Equal(1, PlayerPrefs.GetInt("sw_rockets"));
		p = Mission();
		PlayerPrefs.SetInt("sw_rockets", 1);
		PlayerPrefs.SetFloat("player_health", 100f);
		globals.s_load_check_point = true;
		p.Host.Start("plane_mission_1");
		Assert.Equal(1, Find<PlayerSpecialWeapon>("sw_rockets").upgrade);
	}

	[Fact]
	public void SidePlanes()
	{
		// Bought in the shop, the escort joins on both sides and fires with the player.
		Player p = Mission();
		GameObject left = Engine.Objects().First(o => o.name == "side_plane_left");
		GameObject right = Engine.Objects().First(o => o.name == "side_plane_right");
		Assert.False(left.active || right.active);
		p.Run("send player UpdateWeaponsFromShop 5 0", "send player OnWeaponUpgrade", "frames 20");
		Assert.True(left.active && right.active);
		Assert.Equal(X - 13f, left.transform.position.x, 2);
		Assert.Equal(X + 13f, right.transform.position.x, 2);
		Assert.True(left.GetComponent<weapons>().IsShootingEnabled());
		Assert.Contains(Active("player_bullet(Clone)"), b => Mathf.Abs(b.transform.position.x - right.transform.position.x) < 0.5f);
		// A hit destroys one; the player's lost life takes the other.
		ParticleEmitter blast = Find<ParticleEmitter>("explosion_set_plane_air");
		right.SendMessage("OnDamage", 5f);
		Assert.False(right.active);
		Assert.True(blast.particleCount > 0);
		Assert.True(left.active);
		p.Run("send player OnDamage 100", "frames 1");
		Assert.False(left.active);
		Assert.Equal(-1, Pc.weapon_upgrade_side_planes);
	}

	[Fact]
	public void PlaneOwnSpecialWeapon()
	{
		// Plane 2 carries a sphere in the lightning slot: no purchase needed, it replaces the gun
		// and what it touches counts for the sphere.
		Player p = Mission();
		player_controller.s_plane_model_ix = 2;
		p.Run("send player UpdatePlaneModel", "key LeftArrow");
		Assert.Equal(eSpecialWeaponType.SW_SPHERE, Pc.special_weapons_slots[2].weapon_type);
		Assert.True(GameObject.Find("sphere").active);
		Assert.False(Find<weapons>("gun_1").IsShootingEnabled());
		Assert.Null(GameObject.Find("flame"));
		p.Run("frames 300");
		Assert.True(globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPHERE] >= 1);
		Assert.Equal(0, globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_FLAME]);
	}

	[Fact]
	public void EnemyTableAcrossLevels()
	{
		// Taking a unit out of an empty table is reported, not a crash.
		Player p = Mission();
		EnemyManager.DeactivateEnemy(0);
		Assert.Contains("FATAL ERROR : static function DeactivateEnemy(enemy_ix : int)", p.Log);
		// The next mission's pools start anew: its attacks spawn and their kills count.
		p.Run("frames 120");
		Application.LoadLevel("plane_mission_2");
		p.Run("frames 200");
		Assert.Equal("plane_mission_2", Application.loadedLevelName);
		Assert.Equal(9, Application.loadedLevel);
		Assert.Equal(3, Find<EnemyManager>("enemy_planes").GetSpawnedCount());
		Assert.Equal(3, Find<EnemyManager>("enemy_planes").GetKilledCount());
		Assert.Equal(3, Killed(eEnemyType.ET_FORMATION));
	}
}
