using UnityEngine;




/// <summary>
/// Holds only the isTruck flag; Start and Main do nothing.
/// </summary>
public class QuickSkin : MonoBehaviour {
	public bool isTruck = false;
	// Use this for initialization
	public void  Start () {
		
	}
	
	public void  Main () {
		
	}
}
