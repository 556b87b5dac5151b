/*
 * Recolors the attached GUI texture each frame: white while the left button is held over it, light
 * grey on hover, plain grey otherwise.
 */
using UnityEngine;

public class ColorHoverstate : MonoBehaviour
{
	private Color hoverColor = new Color(0.7f,0.7f,0.7f,1);
	private Color clickColor = new Color(1f,1f,1f,1f);
	public void  Start ()
	{
		
	}
	
	public void  Update (){
		bool hover = guiTexture.HitTest(Input.mousePosition);
		if(hover && Input.GetMouseButton (0))
		{
			guiTexture.color = clickColor;
		}
		else if(hover)
		{
			guiTexture.color = hoverColor;
		}
		else
		{
			guiTexture.color = Color.grey;
		}
	}
	
	public void  Main (){}
}
