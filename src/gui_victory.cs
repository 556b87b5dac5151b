/*
 * Awake stores the instance and deactivates its object; once active, each OnGUI pass resets time
 * scale and loads the victory level.
 */
using System;
using UnityEngine;
[Serializable]
public class gui_victory : MonoBehaviour{
public GUISkin mySkin;
[NonSerialized]
public static gui_victory s_instance;
static gui_victory(){s_instance= null;}
public virtual void  Awake (){s_instance= this;gameObject.active= false;}
public virtual void  OnGUI (){GUI.skin= mySkin;Time.timeScale= 1f;globals.LoadLevelMy(globals.s_victory_level_ix,false);}
}
