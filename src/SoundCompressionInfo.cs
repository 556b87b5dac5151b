/*
 * Serializable holder for one audio clip, used as an entry in SoundCompressionList.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class SoundCompressionInfo {
  public AudioClip m_sound = null;
}
