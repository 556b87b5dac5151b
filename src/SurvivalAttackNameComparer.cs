/*
 * Orders SurvivalAttackInfo objects through the non-generic IComparer by comparing the GameObject
 * names of their attack templates with string.CompareTo.
 */
using UnityEngine;
using System.Collections;
using System;
[System.Serializable]
public class SurvivalAttackNameComparer : IComparer
{
    public virtual int Compare(System.Object trA, System.Object trB)
    {
        var _atr_a = trA as SurvivalAttackInfo;
        var _atr_b = trB as SurvivalAttackInfo;
        return _atr_a.attack_template.gameObject.name.CompareTo(
            _atr_b.attack_template.gameObject.name);
    }
}
