using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
/// <summary>
/// Holds a flag and a screen rectangle for a camera preview, active in edit mode too.
/// </summary>
[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class SelectedCameraView : MonoBehaviour
{
    public bool showView = true;
    public Rect ViewRect = new Rect((float)0, (float)0, (float)100, (float)100);

    public new virtual void Main()
    {
    }
}
