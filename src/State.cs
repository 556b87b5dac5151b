using UnityEngine;

/// <summary>
/// A remote car's pose as NetCarSync receives it. A struct, so a copy can be filled and queued.
/// </summary>
public struct State
{
    public Vector3 pos;
    public Quaternion rot;

    public static readonly State zero = new State { pos = Vector3.zero, rot = Quaternion.identity };
}
