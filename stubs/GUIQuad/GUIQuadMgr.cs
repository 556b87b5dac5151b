// Stand-in for the HUD quad kit's mesh owner (absent third-party kit): the quads below it draw what
// was last flushed by DoMeshUpdate, as the kit rebuilds its one mesh only when asked.
using UnityEngine;

public class GUIQuadMgr : MonoBehaviour
{
	public void DoMeshUpdate()
	{
		foreach (Component c in GetComponentsInChildren(typeof(GUIQuadObj)))
			((GUIQuadObj)c).Flush();
	}
}
