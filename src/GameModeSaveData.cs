/*
 * Serializable pair of high values: score and kill percentage.
 */
using UnityEngine;
using System;

[Serializable]
public class GameModeSaveData
{
    public int score_high;
    public int kill_percentage_high;
}
