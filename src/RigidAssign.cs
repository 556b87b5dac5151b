/*
 * Declares a component whose only method, Main, does nothing.
 */
using UnityEngine;

public class RigidAssign : MonoBehaviour {

	public void  Main () {
	
	}
}
