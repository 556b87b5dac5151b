/*
 * Deactivates this object and all its children every time it is enabled while the named P31Prefs
 * integer equals value.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ConditionalDisable : MonoBehaviour
{

    public string preference = string.Empty;
    public int value = -1;

    public void OnEnable()
    {
        if (P31Prefs.GetInt(preference) == value) gameObject.SetActiveRecursively(false);
    }

}
