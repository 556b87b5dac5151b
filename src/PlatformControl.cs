/*
 * Destroys its game object on wake-up when the chosen platform is not Auto and differs from the
 * detected one, logging that removal.
 */
using UnityEngine;

public class PlatformControl : MonoBehaviour {

	public enum Platforms {Android, IOS, Auto};
	public Platforms platform = Platforms.Auto;
	
	bool wrongPlatform;
	
	public void  Awake () {
		Platforms currentPlatform = default(Platforms);
		currentPlatform = DeterminePlatform(currentPlatform);
		// A component left on Auto stays on every platform.
		if (platform != Platforms.Auto && currentPlatform != platform) {
			// Lets OnDestroy log only mismatch removals.
			wrongPlatform = true;
			Destroy(gameObject);
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Ignores its argument; anything not flagged Android by GameManager counts as IOS.
	/// </summary>
	public Platforms DeterminePlatform (Platforms currentPlatform) {
		if (GameManager.isDroid) {
			return Platforms.Android;
		}
		else {
			return Platforms.IOS;
		}
	}
	
	public void  OnDestroy () {
		if(wrongPlatform){
			Debug.Log(("" + GetType().Name + " destroyed, "+gameObject.name+", platform not "  + platform));}
	}
}
