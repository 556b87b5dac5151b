using UnityEngine;

/// <summary>
/// The quick-race car turntable: turns its object about the vertical axis while the menu has it
/// switched on (car select) and stops when switched off.
/// </summary>
public class Rotation : MonoBehaviour
{
    static bool s_on;

    /// <summary>Degrees a second.</summary>
    public float speed = 30f;

    public static void toggleStateOn()
    {
        s_on = true;
    }

    public static void toggleStateOff()
    {
        s_on = false;
    }

    void Update()
    {
        if (s_on) transform.Rotate(0f, speed * Time.deltaTime, 0f);
    }
}
