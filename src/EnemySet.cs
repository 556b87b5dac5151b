/*
 * Maps between positions in an inspector-assigned list of spline controllers and the controllers
 * themselves. GetEnemyPtr and FindEnemyIx are inverses, and both use -1 or null for no match.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemySet : MonoBehaviour
{
	public SplineControllerEx[] attacker_list;

	public virtual void Awake()
	{
	}

	public virtual SplineControllerEx GetEnemyPtr(int _enemy_ix)
	{
		if (_enemy_ix != -1 && _enemy_ix < attacker_list.Length)
		{
			return attacker_list[_enemy_ix];
		}
		return null;
	}

	public virtual int FindEnemyIx(SplineControllerEx _enemy_ptr)
	{
		for (int i = 0; i < attacker_list.Length; i++)
		{
			if (attacker_list[i] == _enemy_ptr)
			{
				return i;
			}
		}
		return -1;
	}

	public virtual void Main()
	{
	}
}
