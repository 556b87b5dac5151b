// Stand-in for the Unity engine (UnityEngine.LayerMask): plain math as the game's scripts call it.
using System;

namespace UnityEngine
{
    // One bit a layer.
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public int value { get { return m_Mask; } }

        public static implicit operator LayerMask(int mask) { LayerMask m = default(LayerMask); m.m_Mask = mask; return m; }
    }
}
