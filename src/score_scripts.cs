/*
 * Serializable holders for player scores and per-mission data, plus a comparer that sorts
 * PlayerScoreData by descending score for IComparer-based sorts such as ArrayList.Sort.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerScoreData {
	public string player_name;
	public int score;
}

[Serializable]
public class ScoreComparer : IComparer {
	public virtual int Compare(object trA, object trB)
	{
		// Comparing scores 10 and 7 gives diff 3 and returns -1, so 10 sorts first. Equal scores
		// return 0.
		int diff = (trA as PlayerScoreData).score - (trB as PlayerScoreData).score;
		return (diff < 0) ? 1 : ((diff > 0) ? (-1) : 0);
	}
}

[Serializable]
public class MissionData {
	public int[,] score				= new int[2,3];		// for both difficulties and modes
	public int[,] kill_percentage	= new int[2,3];
	public string mission_name;
	public Texture mission_texture;
	public string object_name;
	public int level_ix;
	// secret
	public AchievementMy[,] achievements	= new AchievementMy[2,5];
	public int[] achievements_cnt	= new int[2];
	// no sabotage
	// loot all
	// no damage
	// killed all
}
