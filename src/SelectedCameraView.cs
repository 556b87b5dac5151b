/*
 * Holds a show flag and a view rectangle for the Camera this component requires on the same
 * object, and also runs in edit mode.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class SelectedCameraView : MonoBehaviour
{
    public bool showView = true;
    public Rect ViewRect = new Rect(0f, 0f, 100f, 100f);

    public new virtual void Main()
    {
    }
}
