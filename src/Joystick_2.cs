/*
 * Runs an on-screen touch joystick made of two GUITextures, a knob and its outline. InitJoystick
 * scales both to the screen and then calls CalcBoundaries, which caches the knob's resting
 * rectangle, half-size, travel radius and center. UpdateInternal runs once per frame. With no
 * finger down it hides and resets the stick. When a new touch arrives it moves the whole stick to
 * the touch point through SetPositionFromTouch, then keeps the knob within the radius and writes a
 * dead-zoned axis value into position.
 */
using UnityEngine;

[RequireComponent( (typeof(GUITexture)))  ]
[System.Serializable]
public class Joystick_2 : MonoBehaviour
{
	public Vector2 position;
	public Vector2 deadZone = Vector2.zero;
	public bool normalize = true;
	public int tapCount;
	
	public GUITexture gui_texture;
	public GUITexture gui_texture_outline;
	/// <summary>
	/// This is the finger that steers the knob, and -1 means none. While it is -1, the next touch
	/// in UpdateInternal moves the whole stick to that touch.
	/// </summary>
	private int lastFingerId = -1;	
	
	[System.NonSerialized]
	static float   tapTimeDelta 		= 0.3f;
	private float  tapTimeWindow;
	private Rect   defaultRect;
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	private float joy_radius = 10;
	
	
	public virtual void  InitJoystick (){
	// The scale is taken relative to a 1024-pixel-high screen. For example, a 768-high iPhone
	// screen gives 0.75 * 1.5 = 1.125.
	float pixels_coef = PlatformUtils.GetScreenHeight()/1024.0f;
	if(PlatformUtils.IsIPhone())
		pixels_coef *=1.5f;
	else
		pixels_coef *=1.25f;

	
	float pixels = gui_texture.pixelInset.width * pixels_coef;
	// Rect is a struct, so the inset is copied, edited and assigned back for the change to reach
	// the texture.
	Rect inset = gui_texture.pixelInset;
	inset.width = pixels;
	gui_texture.pixelInset = inset;
		pixels = gui_texture.pixelInset.height * pixels_coef;
	inset = gui_texture.pixelInset;
	inset.height = pixels;
	gui_texture.pixelInset = inset;
	
	pixels = gui_texture_outline.pixelInset.width * pixels_coef;
	Rect outline_inset = gui_texture_outline.pixelInset;
	outline_inset.width = pixels;
	gui_texture_outline.pixelInset = outline_inset;
		pixels = gui_texture_outline.pixelInset.height * pixels_coef;
	outline_inset = gui_texture_outline.pixelInset;
	outline_inset.height = pixels;
	gui_texture_outline.pixelInset = outline_inset;
	
	CalcBoundaries();
	}
	
	public virtual void  CalcBoundaries()
	{
		// The knob's current inset becomes its resting rectangle, so calling this after moving the
		// knob also moves the rest position. For example, a 40-pixel-wide knob gives an offset of
		// 20 and a radius of 30.
		defaultRect = gui_texture.pixelInset;
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		joy_radius = guiTouchOffset.x * 1.5f;
		
		// Cache resting position
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;	
		
		Rect outline_inset = gui_texture_outline.pixelInset;
		outline_inset.x = guiCenter.x - gui_texture_outline.pixelInset.width * 0.5f;
		gui_texture_outline.pixelInset = outline_inset;
		outline_inset = gui_texture_outline.pixelInset;
		outline_inset.y = guiCenter.y - gui_texture_outline.pixelInset.height * 0.5f;
		gui_texture_outline.pixelInset = outline_inset;
	}
	
	
	
	public virtual void  SetPositionFromTouch( Vector2 _touch_pos )
	{
		gui_texture.enabled = true;
		gui_texture_outline.enabled = true;		
		
		// Set the GUITexture to the point where that the player touched
		
		Vector2 touch_pos = _touch_pos; 		// Touching or dragging
		
		Rect inset = gui_texture.pixelInset;
		inset.x = touch_pos.x - guiTouchOffset.x;
		gui_texture.pixelInset = inset;
		inset = gui_texture.pixelInset;
		inset.y = touch_pos.y - guiTouchOffset.y;
		gui_texture.pixelInset = inset;
		// Recalculating first makes the touch point the new center. ResetInternal then snaps the
		// knob onto it and clears the tracked finger.
		CalcBoundaries();
		ResetInternal();
	}
		
	
	public virtual void ResetInternal()
	{
		gui_texture.pixelInset = defaultRect;
		lastFingerId = -1;
	}

    public virtual void UpdateInternal()
    {		
		int current_finger = PlatformUtils.GetTouchFingerId();
			
		if(current_finger == -1)
		{
			gui_texture.enabled = false;
			gui_texture_outline.enabled = false;			
			ResetInternal();
		}
		else
		{
			Vector2 moving_pos =  PlatformUtils.GetMovingTouchPos();
			
			Vector2 touch_pos = moving_pos - guiTouchOffset;

			// No finger is tracked yet, so the stick jumps under the touch and the knob starts at
			// its center.
			if(lastFingerId == -1)
				SetPositionFromTouch( moving_pos );
			
			
			// A finger is adopted only when it lands on the knob. A finger anywhere else leaves
			// lastFingerId unchanged, so the knob is reset below.
			if ( gui_texture.HitTest(  moving_pos  ) )
			{
				if ( lastFingerId == -1 || lastFingerId != current_finger)
					{
						lastFingerId = current_finger;						
					}
			}
			
			// Detect the finger liftup as well as the touch overlap and reset the touch			
			if( lastFingerId == current_finger )
			{				

				Vector2 pos_rel = touch_pos - guiCenter + guiTouchOffset;
		
				// This clamps the knob to the circle. With a radius of 30, a touch 60 pixels to
				// the right gives pos_rel (60,0), which normalizes to (1,0). The knob stops 30
				// pixels right of rest, so position.x becomes 30 / 30 = 1.
				if(pos_rel.sqrMagnitude > (joy_radius*joy_radius))
				{
					pos_rel.Normalize();
					touch_pos = guiCenter - (guiTouchOffset) + pos_rel*joy_radius;
				}
			
				Rect inset = gui_texture.pixelInset;
				inset.x = touch_pos.x;
				gui_texture.pixelInset = inset;
				inset = gui_texture.pixelInset;
				inset.y = touch_pos.y;
				gui_texture.pixelInset = inset;
				
			}
			else
			{
				ResetInternal();		
			}
		}
			
		// Compute the offset between the center of the joystick gui and the touch
		position.x = (gui_texture.pixelInset.x + guiTouchOffset.x - guiCenter.x) / joy_radius;
		position.y = (gui_texture.pixelInset.y + guiTouchOffset.y - guiCenter.y) / joy_radius;
		
		// Handle the dead zones 
		float absoluteX = Mathf.Abs (position.x);
		float absoluteY = Mathf.Abs (position.y);

		// Values inside the dead zone become 0. With normalize set, the rest is rescaled so output
		// starts from 0 at the zone edge. For example, a deadZone of 0.2 turns 0.6 into (0.6 -
		// 0.2) / 0.8 = 0.5.
		if (absoluteX < deadZone.x)
			position.x = 0;
		else if (normalize)
			position.x = Mathf.Sign (position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);

		if (absoluteY < deadZone.y)
			position.y = 0;
		else if (normalize)
			position.y = Mathf.Sign (position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);	
		
    }
}
