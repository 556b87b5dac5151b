/*
 * Holds a single component that persists across scenes, builds a fixed table of fifty
 * achievements, restores their done flags from PlayerPrefs and judges each one against the kill
 * statistics kept in globals. Awake builds the static table once and then calls LoadAchievements.
 * PrepareAchievementsForLevel copies the open entries for the current mission and game mode into
 * the ten-slot s_level_achs buffer, with s_level_achs_count as its length. CheckAchievement tests
 * one entry and updates its percentage and done flag, and CompleteAchievement then stores the flag
 * under the key "ach" plus identifier and can show a notice through player_controller. All of this
 * state is static, so once Awake has run the methods work without the instance; two debug-only
 * helpers reset or complete every entry together.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Single persistent component that owns the static achievement table, picks the open achievements
/// for the current level, checks them against kill statistics and saves completion in PlayerPrefs.
/// </summary>
[Serializable]
public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Inspector-assigned icons are read only by the instance whose Awake builds the table. Each
	/// entry keeps the Texture reference it received at build time in its icon field, and
	/// CompleteAchievement passes that field to the info text.
	/// </summary>
	public Texture icon_bomb_tents;

	/// <summary>
	/// Used by the three Bombarder entries, for missions 0, 3 and 8.
	/// </summary>
	public Texture icon_bomb_buildings;

	/// <summary>
	/// Shared by every Pyromaniac entry in both game modes.
	/// </summary>
	public Texture icon_sw_flamethrower;

	/// <summary>
	/// Shared by every Fireball entry, all of which set weapon_type to SWT_SPHERE.
	/// </summary>
	public Texture icon_sw_sphere;

	/// <summary>
	/// Used by the two Time Warp entries, for missions 5 and 7.
	/// </summary>
	public Texture icon_sw_timewarp;

	/// <summary>
	/// Shared by every Ace entry, both the 95 percent normal ones and the 80 percent survival ones.
	/// </summary>
	public Texture icon_95_percent_enemies;

	/// <summary>
	/// Used by the two Containers entries, for missions 6 and 9.
	/// </summary>
	public Texture icon_bomb_containers;

	/// <summary>
	/// Used only by the Cranes entry for mission 6.
	/// </summary>
	public Texture icon_bomb_cranes;

	/// <summary>
	/// Used only by the Chimneys entry for mission 1.
	/// </summary>
	public Texture icon_bomb_chimneys;

	/// <summary>
	/// Used only by the Watchtowers entry for mission 9.
	/// </summary>
	public Texture icon_bomb_watchtowers;

	/// <summary>
	/// Used only by the AT_LEVEL_COMPLETED survival entries, one for each of missions 0, 2, 4, 6
	/// and 8.
	/// </summary>
	public Texture icon_survival;

	/// <summary>
	/// Master table of every achievement, filled once by Awake and shared by all scenes. It is null
	/// until then, and it stays null when globals.s_use_achievements is false. Its order is the
	/// order in which Awake adds entries, and that order carries through to s_level_achs.
	/// </summary>
	[NonSerialized]
	public static AchievementMy[] s_achievements;

	/// <summary>
	/// Fixed capacity of 10. PrepareAchievementsForLevel stops filling once the count reaches this
	/// size.
	/// </summary>
	[NonSerialized]
	public static AchievementMy[] s_level_achs = new AchievementMy[10];

	/// <summary>
	/// Awake tests this with Unity's Object truth check, which reads false both for null and for an
	/// object that has been destroyed. In either case the next Awake becomes the instance.
	/// </summary>
	[NonSerialized]
	public static Achievements s_instance;

	/// <summary>
	/// Number of valid leading slots in s_level_achs, from 0 to 10. PrepareAchievementsForLevel
	/// resets and refills it.
	/// </summary>
	[NonSerialized]
	public static int s_level_achs_count;

	[NonSerialized]
	public static bool s_authentication_called;

	/// <summary>
	/// Runs when Unity creates the component. The first instance becomes the persistent one, and on
	/// the first run it builds the table entry by entry and then loads the saved flags. Each entry
	/// starts as a new AchievementMy, so every field left unassigned keeps the type's default.
	/// Those defaults decide enemy_type, weapon_type, achievement_type, points and game_mode for
	/// the entries that skip them.
	/// </summary>
	public virtual void Awake()
	{
		// Only the first instance is kept; any later copy, for example one created when a scene
		// reloads, destroys its own GameObject.
		if (s_instance)
		{
			// This destroys the duplicate's whole GameObject, not just this component, so anything
			// else attached to it goes as well. Unity carries out the destroy after the current
			// update, so the return that follows is what stops this copy from replacing s_instance
			// or rebuilding the table.
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// Kept across scene loads so s_instance stays valid and its icon textures remain
		// referenced.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// Set before the build check, so the instance is recorded whether or not achievements are
		// enabled.
		s_instance = this;
		// Builds the table only once per process, because the static array outlives scene loads
		// and instances. When achievements are disabled, the table is never built and
		// s_achievements stays null.
		if (!RuntimeServices.EqualityOperator(s_achievements, null) || !globals.s_use_achievements)
		{
			return;
		}
		// One builder variable is reused for every entry below.
		AchievementMy achievementMy = null;
		// A UnityScript growable list collects entries in the order they are added, and that order
		// is kept when it becomes s_achievements.
		UnityScript.Lang.Array achievementList = new UnityScript.Lang.Array();
		// Each block begins with a fresh object, so a field that one entry omits takes the type's
		// default rather than the previous entry's value.
		achievementMy = new AchievementMy();
		// short_name is the text that CompleteAchievement passes to ShowInfoText when the
		// achievement is earned.
		achievementMy.short_name = "Ace - Castle";
		// identifier is joined to "ach" to form the PlayerPrefs key that stores completion. It
		// must stay unique and unchanged, or saved progress is lost or shared between
		// achievements.
		achievementMy.identifier = "cleaner_1";
		achievementMy.identifier_OpenFeint = 1438982;
		// The text_1 strings read as the goal and the text_2 strings as the achieved form. The
		// _long variants add the mission name.
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Green Fox - Castle'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Green Fox - Castle'";
		// For AT_PERCENTAGE, condition_count is a percent from 0 to 100. For AT_NORMAL, it is an
		// absolute kill count. AT_LEVEL_COMPLETED ignores it.
		achievementMy.condition_count = 95;
		// mission_ix is matched against globals.s_mission_ix both when the level list is picked
		// and in CheckAchievement. Mission 0 is the first of the ten missions, 0 to 9, that this
		// table covers.
		achievementMy.mission_ix = 0;
		// This entry sets no weapon_type, so CheckAchievement tests it in the weaponless
		// AT_PERCENTAGE case, comparing globals.GetKillPercentage() with 95 and storing no partial
		// progress.
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		// Icons are taken from the inspector fields of the instance that builds the table, so that
		// instance needs them assigned.
		achievementMy.icon = icon_95_percent_enemies;
		// In this class, entries are found only by scanning, never by position. Inserting an entry
		// mid-list therefore leaves the other entries' keys alone and only changes the order of
		// the level list.
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Pyromaniac - Castle";
		achievementMy.identifier = "sw_flame_1";
		achievementMy.identifier_OpenFeint = 1439192;
		achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Green Fox - Castle' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Green Fox - Castle' with Flamethrower";
		// Entries that set weapon_type are checked against kills by that weapon. Entries that
		// leave it unset rely on its default to match SWT_NONE and be checked against enemy kills.
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		// Checked in the weapon AT_PERCENTAGE branch: flame kills times 100, divided by
		// globals.s_spawned_enemies_count, must reach 80. For example, 33 flame kills out of 40
		// spawned enemies gives 3300 / 40 = 82, which completes it. 31 kills gives 3100 / 40 = 77,
		// which does not.
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 0;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Bombarder - Castle";
		achievementMy.identifier = "bombarder_1";
		achievementMy.identifier_OpenFeint = 1439202;
		// points is set on only some entries; the others keep the field's default.
		achievementMy.points = 20;
		achievementMy.text_1 = "Bomb 50 buildings";
		achievementMy.text_2 = "Bombed 50 buildings";
		achievementMy.text_1_long = "Bomb 50 buildings in 'Green Fox - Castle'";
		achievementMy.text_2_long = "Bombed 50 buildings in 'Green Fox - Castle'";
		// Entries without achievement_type stay at its default and are checked through the
		// AT_NORMAL path, comparing per-mission kills of enemy_type against condition_count.
		achievementMy.enemy_type = eEnemyType.ET_BUILDING;
		// This is an absolute target. It completes once this mission's ET_BUILDING count in
		// globals.s_stats_killed reaches 50. With partial progress requested, 20 kills store 100 *
		// 20 / 50 = 40.
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 0;
		achievementMy.icon = icon_bomb_buildings;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Power Plant";
		achievementMy.identifier = "cleaner_2";
		achievementMy.identifier_OpenFeint = 1439212;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Green Fox - Power Plant'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Green Fox - Power Plant'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 1;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Fireball - Power Plant";
		achievementMy.identifier = "sw_fireball_2";
		achievementMy.identifier_OpenFeint = 1439222;
		achievementMy.text_1 = "Destroy 80 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 80 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Green Fox - Power Plant' with Fireball";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Green Fox - Power Plant' with Fireball";
		// Fireball entries use SWT_SPHERE as their weapon_type. The enum value picks the slot read
		// from globals.s_stats_killing_weapon.
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 1;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Chimneys - Power Plant";
		achievementMy.identifier = "bomb_chimneys_2";
		achievementMy.identifier_OpenFeint = 1439792;
		achievementMy.points = 20;
		achievementMy.text_1 = "Bomb all chimneys";
		achievementMy.text_2 = "Bombed all chimneys";
		achievementMy.text_1_long = "Bomb all chimneys in 'Green Fox - Power Plant'";
		achievementMy.text_2_long = "Bombed all chimneys in 'Green Fox - Power Plant'";
		achievementMy.enemy_type = eEnemyType.ET_TENT;
		achievementMy.condition_count = 11;
		achievementMy.mission_ix = 1;
		achievementMy.icon = icon_bomb_chimneys;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Oil Field";
		achievementMy.identifier = "cleaner_3";
		achievementMy.identifier_OpenFeint = 1439782;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'White Storm - Oil Field'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'White Storm - Oil Field'";
		achievementMy.condition_count = 95;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.mission_ix = 2;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Pyromaniac - Oil Field";
		achievementMy.identifier = "sw_flame_3";
		achievementMy.identifier_OpenFeint = 1439772;
		achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'White Storm - Oil Field' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'White Storm - Oil Field' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 2;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "No camping - Oil Field";
		achievementMy.identifier = "bomb_tents_3";
		achievementMy.identifier_OpenFeint = 1439762;
		achievementMy.points = 20;
		achievementMy.text_1 = "No camping - Bomb All tents";
		achievementMy.text_2 = "No camping - Bombed All tents";
		achievementMy.text_1_long = "Bomb All tents in 'White Storm - Oil Field'";
		achievementMy.text_2_long = "Bombed All tents in 'White Storm - Oil Field'";
		achievementMy.enemy_type = eEnemyType.ET_TENT;
		// The target is 25 ET_TENT kills, read from the per-mission counter in
		// globals.s_stats_killed rather than from the overall one.
		achievementMy.condition_count = 25;
		achievementMy.mission_ix = 2;
		achievementMy.icon = icon_bomb_tents;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Dam";
		achievementMy.identifier = "cleaner_4";
		achievementMy.identifier_OpenFeint = 1439752;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'White Storm - Dam'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'White Storm - Dam'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 3;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Fireball - Dam";
		achievementMy.identifier = "sw_fireball_4";
		achievementMy.identifier_OpenFeint = 1439742;
		achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 60 % of enemies in 'White Storm - Dam' with Fireball";
		achievementMy.text_2_long = "Destroyed 60 % of enemies in 'White Storm - Dam' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		// A 60 percent threshold with 30 spawned enemies needs at least 18 fireball kills, since
		// 100 * 18 / 30 = 60. 17 kills gives 56 and falls short.
		achievementMy.condition_count = 60;
		achievementMy.mission_ix = 3;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Bombarder - Dam";
		achievementMy.identifier = "bombarder_4";
		achievementMy.identifier_OpenFeint = 1439732;
		achievementMy.text_1 = "Bomb 90 % of buildings";
		achievementMy.text_2 = "Bombed 90 % of buildings";
		achievementMy.text_1_long = "Bomb 90 % of buildings in 'White Storm - Dam'";
		achievementMy.text_2_long = "Bombed 90 % of buildings in 'White Storm - Dam'";
		achievementMy.enemy_type = eEnemyType.ET_BUILDING;
		achievementMy.condition_count = 18;
		achievementMy.mission_ix = 3;
		achievementMy.icon = icon_bomb_buildings;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - UberSoldier";
		achievementMy.identifier = "cleaner_5";
		achievementMy.identifier_OpenFeint = 1439722;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Dark Sand - UberSoldier'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Dark Sand - UberSoldier'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 4;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Fireball - UberSoldier";
		achievementMy.identifier = "sw_fireball_5";
		achievementMy.identifier_OpenFeint = 1439712;
		achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 60 % of enemies in 'Dark Sand - UberSoldier' with Fireball";
		achievementMy.text_2_long = "Destroyed 60 % of enemies in 'Dark Sand - UberSoldier' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 60;
		achievementMy.mission_ix = 4;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "No camping - UberSoldier";
		achievementMy.identifier = "bomb_tents_5";
		achievementMy.identifier_OpenFeint = 1439702;
		achievementMy.text_1 = "No camping - Bomb All tents";
		achievementMy.text_2 = "No camping - Bombed All tents";
		achievementMy.text_1_long = "Bomb All tents in 'Dark Sand - UberSoldier'";
		achievementMy.text_2_long = "Bombed All tents in 'Dark Sand - UberSoldier'";
		achievementMy.enemy_type = eEnemyType.ET_TENT;
		achievementMy.condition_count = 11;
		achievementMy.mission_ix = 4;
		achievementMy.icon = icon_bomb_tents;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Pyramid";
		achievementMy.identifier = "cleaner_6";
		achievementMy.identifier_OpenFeint = 1439692;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Dark Sand - Pyramid'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Dark Sand - Pyramid'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 5;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Pyromaniac - Pyramid";
		achievementMy.identifier = "sw_flame_6";
		achievementMy.identifier_OpenFeint = 1439682;
		achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Dark Sand - Pyramid' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Dark Sand - Pyramid' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 5;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Time Warp - Pyramid";
		achievementMy.identifier = "sw_timewarp_6";
		achievementMy.identifier_OpenFeint = 1439672;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 25 enemies with Time Warp";
		achievementMy.text_2 = "Destroyed 25 enemies with Time Warp";
		achievementMy.text_1_long = "Destroy 25 enemies in 'Dark Sand - Pyramid' with Time Warp";
		achievementMy.text_2_long = "Destroyed 25 enemies in 'Dark Sand - Pyramid' with Time Warp";
		achievementMy.weapon_type = eStatsWeaponType.SWT_TIMEWARP;
		// Because weapon_type is set, CheckAchievement reaches only its weapon tests. Of those,
		// the absolute count of 25 SWT_TIMEWARP kills in this mission applies when
		// achievement_type is AT_NORMAL.
		achievementMy.condition_count = 25;
		achievementMy.mission_ix = 5;
		achievementMy.icon = icon_sw_timewarp;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Harbour";
		achievementMy.identifier = "cleaner_7";
		achievementMy.identifier_OpenFeint = 1439662;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Harbour'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Harbour'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 6;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Containers - Harbour";
		achievementMy.identifier = "bomb_containers_7";
		achievementMy.identifier_OpenFeint = 1439652;
		achievementMy.text_1 = "Bomb 90% of containers";
		achievementMy.text_2 = "Bombed 90% of containers";
		achievementMy.text_1_long = "Bomb 90% of containers in 'Red Sea - Harbour'";
		achievementMy.text_2_long = "Bombed 90% of containers in 'Red Sea - Harbour'";
		achievementMy.enemy_type = eEnemyType.ET_CONTAINER;
		achievementMy.condition_count = 30;
		achievementMy.mission_ix = 6;
		achievementMy.icon = icon_bomb_containers;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Cranes - Harbour";
		achievementMy.identifier = "bomb_cranes_7";
		achievementMy.identifier_OpenFeint = 1439642;
		achievementMy.text_1 = "Bomb all cranes";
		achievementMy.text_2 = "Bombed all cranes";
		achievementMy.text_1_long = "Bomb all cranes in 'Red Sea - Harbour'";
		achievementMy.text_2_long = "Bombed all cranes in 'Red Sea - Harbour'";
		achievementMy.enemy_type = eEnemyType.ET_TENT;
		achievementMy.condition_count = 6;
		achievementMy.mission_ix = 6;
		achievementMy.icon = icon_bomb_cranes;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Volcano";
		achievementMy.identifier = "cleaner_8";
		achievementMy.identifier_OpenFeint = 1439632;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Volcano'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Volcano'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 7;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Fireball - Volcano";
		achievementMy.identifier = "sw_fireball_8";
		achievementMy.identifier_OpenFeint = 1439622;
		achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 60 % of enemies in 'Red Sea - Volcano' with Fireball";
		achievementMy.text_2_long = "Destroyed 60 % of enemies in 'Red Sea - Volcano' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 60;
		achievementMy.mission_ix = 7;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Time Warp - Volcano";
		achievementMy.identifier = "sw_timewarp_8";
		achievementMy.identifier_OpenFeint = 1439612;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 25 enemies with Time Warp";
		achievementMy.text_2 = "Destroyed 25 enemies with Time Warp";
		achievementMy.text_1_long = "Destroy 25 enemies in 'Red Sea - Volcano' with Time Warp";
		achievementMy.text_2_long = "Destroyed 25 enemies in 'Red Sea - Volcano' with Time Warp";
		achievementMy.weapon_type = eStatsWeaponType.SWT_TIMEWARP;
		achievementMy.condition_count = 25;
		achievementMy.mission_ix = 7;
		achievementMy.icon = icon_sw_timewarp;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Islands";
		achievementMy.identifier = "cleaner_9";
		achievementMy.identifier_OpenFeint = 1439602;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Islands'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Islands'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 8;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Pyromaniac - Islands";
		achievementMy.identifier = "sw_flame_9";
		achievementMy.identifier_OpenFeint = 1439592;
		achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Red Sea - Islands' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Red Sea - Islands' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 8;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Bombarder - Islands";
		achievementMy.identifier = "bombarder_9";
		achievementMy.identifier_OpenFeint = 1439582;
		achievementMy.text_1 = "Bomb all buildings";
		achievementMy.text_2 = "Bombed all buildings";
		achievementMy.text_1_long = "Bomb all buildings in 'Red Sea - Islands'";
		achievementMy.text_2_long = "Bombed all buildings in 'Red Sea - Islands'";
		achievementMy.enemy_type = eEnemyType.ET_BUILDING;
		achievementMy.condition_count = 17;
		achievementMy.mission_ix = 8;
		achievementMy.icon = icon_bomb_buildings;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Ace - Camp";
		achievementMy.identifier = "cleaner_10";
		achievementMy.identifier_OpenFeint = 1439572;
		achievementMy.text_1 = "Destroy 95 % of enemies";
		achievementMy.text_2 = "Destroyed 95 % of enemies";
		achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Camp'";
		achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Camp'";
		achievementMy.condition_count = 95;
		achievementMy.mission_ix = 9;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Watchtowers - Camp";
		achievementMy.identifier = "bomb_watchtowers_10";
		achievementMy.identifier_OpenFeint = 1439562;
		achievementMy.points = 20;
		achievementMy.text_1 = "Bomb all watchtowers";
		achievementMy.text_2 = "Bombed all watchtowers";
		achievementMy.text_1_long = "Bomb all watchtowers in 'Red Sea - Camp'";
		achievementMy.text_2_long = "Bombed all watchtowers in 'Red Sea - Camp'";
		achievementMy.enemy_type = eEnemyType.ET_TENT;
		achievementMy.condition_count = 16;
		achievementMy.mission_ix = 9;
		achievementMy.icon = icon_bomb_watchtowers;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Containers - Camp";
		achievementMy.identifier = "bomb_containers_10";
		achievementMy.identifier_OpenFeint = 1439552;
		achievementMy.text_1 = "Bomb 90 % of containers";
		achievementMy.text_2 = "Bombed 90 % of containers";
		achievementMy.text_1_long = "Bomb 90 % of containers in 'Red Sea - Camp'";
		achievementMy.text_2_long = "Bombed 90 % of containers in 'Red Sea - Camp'";
		achievementMy.enemy_type = eEnemyType.ET_CONTAINER;
		achievementMy.condition_count = 40;
		achievementMy.mission_ix = 9;
		achievementMy.icon = icon_bomb_containers;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival - Castle";
		// Survival identifiers carry the survival_ prefix, which keeps their PlayerPrefs keys
		// apart from those of the normal-mode entries for the same mission.
		achievementMy.identifier = "survival_completed_1";
		achievementMy.identifier_OpenFeint = 1439542;
		achievementMy.text_1 = "Complete Mission in Survival mode";
		achievementMy.text_2 = "Completed Mission in Survival mode";
		achievementMy.text_1_long = "Complete Mission 'Green Fox - Castle' in Survival mode";
		achievementMy.text_2_long = "Completed Mission 'Green Fox - Castle' in Survival mode";
		achievementMy.condition_count = 0;
		achievementMy.mission_ix = 0;
		// The completion count of 0 is not used for this type; completion comes only from the
		// level-completed check.
		achievementMy.achievement_type = eAchievementsType.AT_LEVEL_COMPLETED;
		achievementMy.icon = icon_survival;
		// Survival entries must set GM_SURVIVE. Entries without it keep the default mode and are
		// skipped while a survival game is running, since the mode must equal globals.s_game_mode.
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		// Both modes use mission indices 0 to 9. game_mode is the only thing that keeps this
		// survival entry out of a normal game's level list.
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Pyromaniac - Castle";
		achievementMy.identifier = "survival_sw_flame_1";
		achievementMy.identifier_OpenFeint = 1439532;
		// Survival thresholds are lower. Here 50 percent of spawned enemies must fall to the
		// flamethrower, compared with 80 in the normal Castle entry.
		achievementMy.points = 20;
		achievementMy.text_1 = "Destroy 50 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Green Fox - Castle' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Green Fox - Castle' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 0;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		// The "Survival" prefix in short_name is what tells the notice apart from the normal-mode
		// Ace notice for the same mission.
		achievementMy.short_name = "Survival Ace - Power Plant";
		achievementMy.identifier = "survival_cleaner_2";
		achievementMy.identifier_OpenFeint = 1439522;
		achievementMy.text_1 = "Destroy 80 % of enemies";
		achievementMy.text_2 = "Destroyed 80 % of enemies";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Green Fox - Power Plant'";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Green Fox - Power Plant'";
		// Survival Ace entries reuse the weaponless AT_PERCENTAGE test with 80 instead of 95, so
		// they too complete only through globals.GetKillPercentage().
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 1;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Fireball - Power Plant";
		achievementMy.identifier = "survival_sw_fireball_2";
		achievementMy.identifier_OpenFeint = 1439512;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 50 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Green Fox - Power Plant' with Fireball";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Green Fox - Power Plant' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 1;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival - Oil Field";
		achievementMy.identifier = "survival_completed_3";
		achievementMy.identifier_OpenFeint = 1439502;
		achievementMy.text_1 = "Complete Mission in Survival mode";
		achievementMy.text_2 = "Completed Mission in Survival mode";
		achievementMy.text_1_long = "Complete Mission 'White Storm - Oil Field' in Survival mode";
		achievementMy.text_2_long = "Completed Mission 'White Storm - Oil Field' in Survival mode";
		achievementMy.condition_count = 0;
		achievementMy.mission_ix = 2;
		// Like the Castle survival entry, this one completes on any check made while mission 2 is
		// current in survival mode.
		achievementMy.achievement_type = eAchievementsType.AT_LEVEL_COMPLETED;
		achievementMy.icon = icon_survival;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Pyromaniac - Oil Field";
		achievementMy.identifier = "survival_sw_flame_3";
		achievementMy.identifier_OpenFeint = 1439492;
		achievementMy.points = 20;
		achievementMy.text_1 = "Destroy 50 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'White Storm - Oil Field' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'White Storm - Oil Field' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 2;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Ace - Dam";
		achievementMy.identifier = "survival_cleaner_4";
		achievementMy.identifier_OpenFeint = 1439482;
		achievementMy.text_1 = "Destroy 80 % of enemies";
		achievementMy.text_2 = "Destroyed 80 % of enemies";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'White Storm - Dam'";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'White Storm - Dam'";
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 3;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Fireball - Dam";
		achievementMy.identifier = "survival_sw_fireball_4";
		achievementMy.identifier_OpenFeint = 1439472;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 50 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'White Storm - Dam' with Fireball";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'White Storm - Dam' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 3;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival - UberSoldier";
		achievementMy.identifier = "survival_completed_5";
		achievementMy.identifier_OpenFeint = 1439462;
		achievementMy.text_1 = "Complete Mission in Survival mode";
		achievementMy.text_2 = "Completed Mission in Survival mode";
		achievementMy.text_1_long = "Complete Mission 'Dark Sand - UberSoldier' in Survival mode";
		achievementMy.text_2_long = "Completed Mission 'Dark Sand - UberSoldier' in Survival mode";
		achievementMy.condition_count = 0;
		achievementMy.mission_ix = 4;
		achievementMy.achievement_type = eAchievementsType.AT_LEVEL_COMPLETED;
		achievementMy.icon = icon_survival;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Pyromaniac - UberSoldier";
		achievementMy.identifier = "survival_sw_flame_5";
		achievementMy.identifier_OpenFeint = 1439452;
		achievementMy.points = 20;
		achievementMy.text_1 = "Destroy 50 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Dark Sand - UberSoldier' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Dark Sand - UberSoldier' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 4;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Ace - Pyramid";
		achievementMy.identifier = "survival_cleaner_6";
		achievementMy.identifier_OpenFeint = 1439442;
		achievementMy.text_1 = "Destroy 80 % of enemies";
		achievementMy.text_2 = "Destroyed 80 % of enemies";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Dark Sand - Pyramid'";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Dark Sand - Pyramid'";
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 5;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Fireball - Pyramid";
		achievementMy.identifier = "survival_sw_fireball_6";
		achievementMy.identifier_OpenFeint = 1439432;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 50 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Dark Sand - Pyramid' with Fireball";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Dark Sand - Pyramid' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 5;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival - Harbour";
		achievementMy.identifier = "survival_completed_7";
		achievementMy.identifier_OpenFeint = 1439422;
		achievementMy.text_1 = "Complete Mission in Survival mode";
		achievementMy.text_2 = "Completed Mission in Survival mode";
		achievementMy.text_1_long = "Complete Mission 'Red Sea - Harbour' in Survival mode";
		achievementMy.text_2_long = "Completed Mission 'Red Sea - Harbour' in Survival mode";
		achievementMy.condition_count = 0;
		achievementMy.mission_ix = 6;
		achievementMy.achievement_type = eAchievementsType.AT_LEVEL_COMPLETED;
		achievementMy.icon = icon_survival;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Pyromaniac - Harbour";
		achievementMy.identifier = "survival_sw_flame_7";
		achievementMy.identifier_OpenFeint = 1439412;
		achievementMy.points = 20;
		achievementMy.text_1 = "Destroy 50 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Red Sea - Harbour' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Red Sea - Harbour' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 6;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Ace - Volcano";
		achievementMy.identifier = "survival_cleaner_8";
		achievementMy.identifier_OpenFeint = 1439402;
		achievementMy.text_1 = "Destroy 80 % of enemies";
		achievementMy.text_2 = "Destroyed 80 % of enemies";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Red Sea - Volcano'";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Red Sea - Volcano'";
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 7;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Fireball - Volcano";
		achievementMy.identifier = "survival_sw_fireball_8";
		achievementMy.identifier_OpenFeint = 1439282;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 50 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Red Sea - Volcano' with Fireball";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Red Sea - Volcano' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 7;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival - Islands";
		achievementMy.identifier = "survival_completed_9";
		achievementMy.identifier_OpenFeint = 1439272;
		achievementMy.text_1 = "Complete Mission in Survival mode";
		achievementMy.text_2 = "Completed Mission in Survival mode";
		achievementMy.text_1_long = "Complete Mission 'Red Sea - Islands' in Survival mode";
		achievementMy.text_2_long = "Completed Mission 'Red Sea - Islands' in Survival mode";
		achievementMy.condition_count = 0;
		achievementMy.mission_ix = 8;
		achievementMy.achievement_type = eAchievementsType.AT_LEVEL_COMPLETED;
		achievementMy.icon = icon_survival;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Pyromaniac - Islands";
		achievementMy.identifier = "survival_sw_flame_9";
		achievementMy.identifier_OpenFeint = 1439262;
		achievementMy.points = 20;
		achievementMy.text_1 = "Destroy 50 % of enemies with Flamethrower";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Flamethrower";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Red Sea - Islands' with Flamethrower";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Red Sea - Islands' with Flamethrower";
		achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 8;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_flamethrower;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Ace - Camp";
		achievementMy.identifier = "survival_cleaner_10";
		achievementMy.identifier_OpenFeint = 1439252;
		achievementMy.text_1 = "Destroy 80 % of enemies";
		achievementMy.text_2 = "Destroyed 80 % of enemies";
		achievementMy.text_1_long = "Destroy 80 % of enemies in 'Red Sea - Camp'";
		achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Red Sea - Camp'";
		achievementMy.condition_count = 80;
		achievementMy.mission_ix = 9;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_95_percent_enemies;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		achievementMy = new AchievementMy();
		achievementMy.short_name = "Survival Fireball - Camp";
		achievementMy.identifier = "survival_sw_fireball_10";
		achievementMy.identifier_OpenFeint = 1439242;
		achievementMy.points = 40;
		achievementMy.text_1 = "Destroy 50 % of enemies with Fireball";
		achievementMy.text_2 = "Destroyed 50 % of enemies with Fireball";
		achievementMy.text_1_long = "Destroy 50 % of enemies in 'Red Sea - Camp' with Fireball";
		achievementMy.text_2_long = "Destroyed 50 % of enemies in 'Red Sea - Camp' with Fireball";
		achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
		achievementMy.condition_count = 50;
		achievementMy.mission_ix = 9;
		achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
		achievementMy.icon = icon_sw_sphere;
		achievementMy.game_mode = eGameMode.GM_SURVIVE;
		achievementList.Add(achievementMy);
		// Converted to a typed array before loading. LoadAchievements reads s_achievements and
		// does nothing while it is still null, so the assignment must come first.
		s_achievements = (AchievementMy[])achievementList.ToBuiltin(typeof(AchievementMy));
		// From here on only the typed array is kept, and the temporary list is no longer
		// referenced.
		achievementList = null;
		// Restores the done flags from PlayerPrefs so completed achievements are not offered
		// again.
		LoadAchievements();
	}

	/// <summary>
	/// Rebuilds s_level_achs for the mission in globals.s_mission_ix and the mode in
	/// globals.s_game_mode. It must therefore run after both are set for the new level, and after
	/// Awake has built s_achievements. Done flags are read as they stand, so entries completed
	/// earlier in this session or loaded from PlayerPrefs are left out. With the current table,
	/// each mission and mode has two or three candidates, well below the ten-slot cap.
	/// </summary>
	public static void PrepareAchievementsForLevel()
	{
		// Resetting the count is what empties the list. Slots past s_level_achs_count may still
		// hold entries from an earlier level and must not be read.
		s_level_achs_count = 0;
		AchievementMy achievementMy = null;
		// Walks the table in build order, and the level list keeps that order. For example,
		// mission 0 in normal mode yields Ace, Pyromaniac and then Bombarder for Castle.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(s_achievements); i++)
		{
			achievementMy = s_achievements[i];
			// Selects only achievements that are not done, belong to the current mission and match
			// the current game mode. At most 10 are taken to fit s_level_achs; any further matches
			// are left out for this level.
			if (!achievementMy.done && achievementMy.mission_ix == globals.s_mission_ix && (int)achievementMy.game_mode == globals.s_game_mode && s_level_achs_count < 10)
			{
				// Stores a reference, not a copy, because AchievementMy is a reference type. Later
				// changes that CheckAchievement makes to done or percentage therefore show in both
				// arrays.
				s_level_achs[s_level_achs_count] = achievementMy;
				s_level_achs_count++;
			}
		}
	}

	/// <summary>
	/// Returns true only when this call completes the achievement. One already done, or one for
	/// another game mode, returns false, so callers can treat true as "newly earned" and complete
	/// it once.
	/// </summary>
	public static bool CheckAchievement(AchievementMy ach, bool _calc_percentage)
	{
		// The mode filter runs before the mission test, so an achievement never counts in a mode
		// other than its own.
		if (ach.done || (int)ach.game_mode != globals.s_game_mode)
		{
			// A done entry returns before any statistic is read, so its stored percentage is not
			// changed again.
			return false;
		}
		// A mission_ix of -1 checks totals across all missions. No entry built in Awake uses -1,
		// so every current achievement goes through the per-mission branch below.
		if (ach.mission_ix == -1)
		{
			// Without a weapon, overall enemy kills of enemy_type are compared against
			// condition_count. With a weapon, overall kills by that weapon are compared instead.
			if (ach.weapon_type == eStatsWeaponType.SWT_NONE)
			{
				// The overall counters are indexed by the integer value of enemy_type, so that
				// value must be a valid index into globals.s_stats_overall_killed.
				if (globals.s_stats_overall_killed[(int)ach.enemy_type] >= ach.condition_count)
				{
					// Completion pins progress at 100 regardless of the actual count.
					ach.percentage = 100;
					ach.done = true;
				}
				else if (_calc_percentage && ach.condition_count != 0)
				{
					// Progress uses integer division and rounds down. For example, 7 of 25 kills
					// gives 100 * 7 / 25 = 28. The condition_count != 0 guard avoids a division by
					// zero.
					ach.percentage = 100 * globals.s_stats_overall_killed[(int)ach.enemy_type] / ach.condition_count;
				}
			}
			else if (globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] >= ach.condition_count)
			{
				ach.percentage = 100;
				ach.done = true;
			}
			else if (_calc_percentage && ach.condition_count != 0)
			{
				// This uses the same rounding as the enemy case: 10 overall weapon kills out of a
				// target of 25 stores 100 * 10 / 25 = 40.
				ach.percentage = 100 * globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] / ach.condition_count;
			}
		}
		else if (ach.mission_ix == globals.s_mission_ix)
		{
			// Reached only for the current mission. An entry whose mission_ix is neither -1 nor
			// the current mission falls past both branches, keeps its done flag and percentage,
			// and returns false.
			if (ach.weapon_type == eStatsWeaponType.SWT_NONE)
			{
				// An achievement_type other than the three cases listed leaves the entry
				// unchanged.
				switch (ach.achievement_type)
				{
				case eAchievementsType.AT_NORMAL:
					// Compares the current mission's kill count for enemy_type with the target.
					if (globals.s_stats_killed[(int)ach.enemy_type] >= ach.condition_count)
					{
						ach.percentage = 100;
						ach.done = true;
					}
					else if (_calc_percentage && ach.condition_count != 0)
					{
						// With partial progress requested, 30 buildings out of a target of 50
						// stores 100 * 30 / 50 = 60.
						ach.percentage = 100 * globals.s_stats_killed[(int)ach.enemy_type] / ach.condition_count;
					}
					break;
				case eAchievementsType.AT_PERCENTAGE:
					// Weaponless percentage achievements complete only when enemy_type is
					// ET_ENEMY. The Ace entries leave enemy_type unset and rely on its default.
					// These achievements never get partial progress; percentage changes only on
					// completion.
					if (ach.enemy_type == eEnemyType.ET_ENEMY && globals.GetKillPercentage() >= ach.condition_count)
					{
						ach.percentage = 100;
						ach.done = true;
					}
					break;
				// Completes as soon as it is checked while its mission is current. It must only be
				// checked once the level is actually won, or it is granted early.
				case eAchievementsType.AT_LEVEL_COMPLETED:
					ach.percentage = 100;
					ach.done = true;
					break;
				}
			}
			else if (ach.achievement_type == eAchievementsType.AT_NORMAL)
			{
				// Compares the per-mission weapon counter, globals.s_stats_killing_weapon at the
				// weapon's integer index, with condition_count. The Time Warp entries, for
				// example, need 25.
				if (globals.s_stats_killing_weapon[(int)ach.weapon_type] >= ach.condition_count)
				{
					ach.percentage = 100;
					ach.done = true;
				}
				else if (_calc_percentage && ach.condition_count != 0)
				{
					// For example, 10 Time Warp kills out of a target of 25 stores 40, rounded
					// down by integer division.
					ach.percentage = 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] / ach.condition_count;
				}
			}
			else if (ach.achievement_type == eAchievementsType.AT_PERCENTAGE && globals.s_spawned_enemies_count != 0 && 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] / globals.s_spawned_enemies_count >= ach.condition_count)
			{
				// Reached only when the guard above holds. For example, 20 fireball kills with 40
				// spawned enemies gives 100 * 20 / 40 = 50, which meets a 50 target. When no
				// enemies have spawned, the zero test ends the condition before the division runs.
				// As in the weaponless percentage case, partial progress is not stored.
				ach.percentage = 100;
				ach.done = true;
			}
		}
		// Returns the flag rather than a separate result, so the completing paths need no return
		// of their own. The percentage may have changed even when this returns false.
		return ach.done;
	}

	/// <summary>
	/// Only writes the saved flag and optionally shows a notice; it does not set ach.done. Callers
	/// either have CheckAchievement set it first or set it themselves.
	/// </summary>
	public static void CompleteAchievement(AchievementMy ach, bool show_info_text)
	{
		// A stored value of 1 under "ach" plus identifier marks completion. LoadAchievements
		// treats any non-zero value as done.
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("ach", ach.identifier), 1);
		// Pass false for batch work, as CompleteAllAchievements does when it saves every entry
		// without a notice.
		if (show_info_text)
		{
			// Showing the notice needs player_controller.s_instance to exist, so pass false when
			// no player controller is loaded.
			player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowInfoText(ach.short_name, false, ach.icon));
		}
	}

	/// <summary>
	/// Online leaderboard hooks are inactive: this always returns false.
	/// </summary>
	public static bool IsOpenFeintActive()
	{
		return false;
	}

	/// <summary>
	/// Inactive leaderboard hook; it does nothing.
	/// </summary>
	public static void ShowOpenFeintLeaderboards()
	{
	}

	/// <summary>
	/// Inactive hook; it opens no achievement list.
	/// </summary>
	public static void ShowOpenFeintAchievements()
	{
	}

	/// <summary>
	/// Inactive sign-in hook; it always returns false.
	/// </summary>
	public static bool AuthenticateLocalPlayer()
	{
		return false;
	}

	/// <summary>
	/// Inactive online service check; it always returns false.
	/// </summary>
	public static bool IsGameCenterActive()
	{
		return false;
	}
	
	/// <summary>
	/// Inactive score hook; the score is discarded.
	/// </summary>
	public static void ReportScore(int score)
	{
	}

	/// <summary>
	/// Inactive test hook; it reports no scores.
	/// </summary>
	public static void ReportTestScores()
	{
	}

	/// <summary>
	/// Inactive hook; it sends no cached scores.
	/// </summary>
	public static void ReportScoresCached()
	{
	}

	/// <summary>
	/// Inactive hook; it sends no cached achievements.
	/// </summary>
	public static void ReportAchievementsCached()
	{
	}
	
	/// <summary>
	/// Removes the pending-report marker kept under "score_need_report_" plus the category.
	/// </summary>
	public virtual void reportScoreFinished(string _category)
	{
		// The category is appended to the prefix unchanged, so it must be the same string that
		// formed the key. Deleting a key that does not exist leaves PlayerPrefs as it was.
		PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("score_need_report_", _category));
	}

	/// <summary>
	/// Removes the pending-report marker kept under "ach_need_report_" plus the identifier.
	/// </summary>
	public virtual void reportAchievementFinished(string _identifier)
	{
		// The key uses the same identifier as the completion key, but under its own prefix.
		// Removing this marker therefore leaves the "ach" plus identifier completion flag in
		// place.
		PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("ach_need_report_", _identifier));
	}

	/// <summary>
	/// Overwrites every in-memory done flag with the saved value. A missing key reads as 0, which
	/// means not done.
	/// </summary>
	public static void LoadAchievements()
	{
		// The table is null when achievements are disabled, because Awake then returns before
		// building it.
		if (s_achievements == null)
		{
			return;
		}
		// Every entry is overwritten, including ones already marked done in memory. A flag that
		// CheckAchievement set but CompleteAchievement never saved is therefore cleared by a later
		// call.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(s_achievements); i++)
		{
			// Keys are built the same way as in CompleteAchievement. A change to the "ach" prefix
			// or to any identifier must be made in both places, or saved flags are no longer
			// found.
			s_achievements[i].done = (PlayerPrefs.GetInt(RuntimeServices.op_Addition("ach", s_achievements[i].identifier), 0) != 0);
		}
	}

	/// <summary>
	/// Works only in debug builds with achievements enabled. It resets both the in-memory flags and
	/// the saved keys.
	/// </summary>
	public static void ClearAllAchievements()
	{
		// Both flags are required. Outside debug builds this does nothing, and the enabled check
		// keeps it away from the table that Awake leaves null when achievements are off.
		if (!globals.s_debug || !globals.s_use_achievements)
		{
			return;
		}
		// The loop reads s_achievements directly, so Awake must already have run with achievements
		// enabled.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(s_achievements); i++)
		{
			// The in-memory flag and the saved key are cleared together. A later LoadAchievements
			// or PrepareAchievementsForLevel therefore sees the entry as open.
			s_achievements[i].done = false;
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("ach", s_achievements[i].identifier));
		}
	}

	/// <summary>
	/// Works only in debug builds with achievements enabled. It sets done before saving, because
	/// CompleteAchievement does not, and shows no notices.
	/// </summary>
	public static void CompleteAllAchievements()
	{
		// This uses the same debug and enabled gate as ClearAllAchievements, so outside debug
		// builds no entry is completed.
		if (!globals.s_debug || !globals.s_use_achievements)
		{
			return;
		}
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(s_achievements); i++)
		{
			s_achievements[i].done = true;
			// Each call writes 1 under the entry's key. percentage is not touched, so stored
			// progress values stay as they were.
			CompleteAchievement(s_achievements[i], show_info_text: false);
		}
	}
}
