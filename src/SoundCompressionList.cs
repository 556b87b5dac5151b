/*
 * A component that exposes an inspector-editable array of SoundCompressionInfo entries, each
 * wrapping an audio clip.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class SoundCompressionList : MonoBehaviour
{
    public SoundCompressionInfo[] sound_compression;

    public new virtual void Main()
    {
    }
}
