using UnityEngine;

[System.Serializable]
public class gui_plane_selection : MonoBehaviour {
	/// <summary>
	/// Empty class that only carries a Main stub.
	/// </summary>
	public virtual void Main () {} // Required for Mono to see file as defining a class
}
