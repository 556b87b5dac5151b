/*
 * Holds a time interval and two stored device orientations, both starting as Portrait. The class
 * defines no behaviour beyond an empty Main.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class ScreenOrientationHandler : MonoBehaviour
{
    public float time_interval = 0.5f;
    private DeviceOrientation prev_orientation = DeviceOrientation.Portrait;
    private DeviceOrientation prev2_orientation = DeviceOrientation.Portrait;

    public new virtual void Main()
    {
    }
}
