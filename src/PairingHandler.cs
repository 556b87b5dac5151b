/*
 * Shows which device the second player has picked on the pairing screen, using the GameManager
 * flags secondPlayerAndroid and secondPlayerMMRC. Start sizes both device images once, from the
 * screen size. Update then rewrites every image alpha, text and label colour each frame, so a
 * change in either flag shows on the next frame. The picked side stays at full alpha and its title
 * is cleared, while the other side is dimmed. When neither flag is set, both sides are fully
 * visible and Player B is asked to choose.
 */
using System;


[Serializable]
public class PairingHandler : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Each of the two image objects must carry a GUITexture, because Update fetches it every frame
	/// to change its alpha.
	/// </summary>
	public UnityEngine.GameObject mobileImage = null;
	
	public UnityEngine.GameObject remoteImage = null;
	
	public UnityEngine.GUIText mobileDescription = null;
	
	public UnityEngine.GUIText remoteDescription = null;
	
	public UnityEngine.GUIText instructions = null;
	
	public UnityEngine.GUIText mobileTitle = null;
	
	public UnityEngine.GUIText remoteTitle = null;
	
	public PairingHandler()
	{
	}
	
	public virtual void  Start()
	{
		// Each scale is a constant divided by the screen size, so it shrinks as the resolution
		// grows: on a 1280×720 screen x = 245.52/1280 ≈ 0.19 and y = 394.68/720 ≈ 0.55.
		UnityEngine.Vector2 screenSize = new UnityEngine.Vector2((float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height);
		UnityEngine.Vector3 scale = this.mobileImage.transform.localScale;
		scale.x = 245.52f / screenSize.x;
		this.mobileImage.transform.localScale = scale;
		// localScale returns a Vector3 struct copy, so each axis is edited on a fresh copy and
		// written back before the next axis is changed.
		scale = this.mobileImage.transform.localScale;
		scale.y = 394.68f / screenSize.y;
		this.mobileImage.transform.localScale = scale;
		scale = this.remoteImage.transform.localScale;
		scale.x = 245.52f / screenSize.x;
		this.remoteImage.transform.localScale = scale;
		scale = this.remoteImage.transform.localScale;
		scale.y = 394.68f / screenSize.y;
		this.remoteImage.transform.localScale = scale;
	}
	
	public virtual void  Update()
	{
		UnityEngine.GUITexture mobileTexture = (UnityEngine.GUITexture)this.mobileImage.GetComponent(typeof(UnityEngine.GUITexture));
		UnityEngine.GUITexture remoteTexture = (UnityEngine.GUITexture)this.remoteImage.GetComponent(typeof(UnityEngine.GUITexture));
		UnityEngine.Color color;
		// The Android flag is tested first, so if both flags are true the mobile branch wins.
		if (GameManager.secondPlayerAndroid == true)
		{
			// The picked image goes to alpha 1 and the other to 0.3. Further down, the other
			// side's description and title are drawn at alpha 0.8.
			color = mobileTexture.color;
			color.a = 1f;
			mobileTexture.color = color;
			color = remoteTexture.color;
			color.a = 0.3f;
			remoteTexture.color = color;
			this.mobileDescription.text = "Mobile selected.";
			color = this.mobileDescription.material.color;
			color.a = 1f;
			this.mobileDescription.material.color = color;
			this.remoteDescription.text = "Hold the home and\nback buttons on\nthe remote to pair.\nPress the center\nbutton to confirm.";
			color = this.remoteDescription.material.color;
			color.a = 0.8f;
			this.remoteDescription.material.color = color;
			// The picked side's title is emptied and its description is replaced by a confirmation
			// line, leaving only the unpicked side's full instructions.
			this.mobileTitle.text = string.Empty;
			color = this.mobileTitle.material.color;
			color.a = 1f;
			this.mobileTitle.material.color = color;
			this.remoteTitle.text = "REMOTE";
			color = this.remoteTitle.material.color;
			color.a = 0.8f;
			this.remoteTitle.material.color = color;
			this.instructions.text = "Press the red circle to continue";
		}
		else if (GameManager.secondPlayerMMRC == true)
		{
			color = mobileTexture.color;
			color.a = 0.3f;
			mobileTexture.color = color;
			color = remoteTexture.color;
			color.a = 1f;
			remoteTexture.color = color;
			// Mirror of the branch above: here the remote side is the picked one and the mobile
			// side is dimmed.
			this.remoteDescription.text = "Remote selected";
			color = this.mobileDescription.material.color;
			color.a = 0.8f;
			this.mobileDescription.material.color = color;
			this.mobileDescription.text = "Follow the pairing\ninstructions on\nyour device then\npress the red\ncircle to continue.";
			color = this.remoteDescription.material.color;
			color.a = 1f;
			this.remoteDescription.material.color = color;
			this.mobileTitle.text = "MOBILE";
			color = this.mobileTitle.material.color;
			color.a = 0.8f;
			this.mobileTitle.material.color = color;
			this.remoteTitle.text = string.Empty;
			color = this.remoteTitle.material.color;
			color.a = 1f;
			this.remoteTitle.material.color = color;
			this.instructions.text = "Press the center button to continue";
		}
		else
		{
			// No device picked: every image and label goes back to alpha 1 and both sets of
			// instructions are shown.
			color = mobileTexture.color;
			color.a = 1f;
			mobileTexture.color = color;
			color = remoteTexture.color;
			color.a = 1f;
			remoteTexture.color = color;
			this.mobileDescription.text = "Follow the pairing\ninstructions on\nyour device then\npress the red\ncircle to continue.";
			color = this.mobileDescription.material.color;
			color.a = 1f;
			this.mobileDescription.material.color = color;
			this.remoteDescription.text = "Hold the home and\nback buttons on\nthe remote to pair.\nPress the center\nbutton to confirm.";
			color = this.remoteDescription.material.color;
			color.a = 1f;
			this.remoteDescription.material.color = color;
			this.mobileTitle.text = "MOBILE";
			color = this.mobileTitle.material.color;
			color.a = 1f;
			this.mobileTitle.material.color = color;
			this.remoteTitle.text = "REMOTE";
			color = this.remoteTitle.material.color;
			color.a = 1f;
			this.remoteTitle.material.color = color;
			this.instructions.text = "Player B, please select your device";
		}
	}
	
	public virtual void  Main()
	{
	}
}
