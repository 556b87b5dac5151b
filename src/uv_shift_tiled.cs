/*
 * Plays a flipbook from a u_tiles by v_tiles sheet by moving the main texture offset one cell per
 * step and looping after the last cell.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_tiled : MonoBehaviour {

	public float	anim_time 	= 1.0f;
	public int		u_tiles		= 1;
	public int		v_tiles		= 1;
	public float	u_offset	= 0.0f;
	public float	v_offset	= 0.0f;
	
	private float m_u_pos;
	private float m_v_pos;
	
	private float m_u_tile_shift;
	private float m_v_tile_shift;
	
	private float m_frame_time;
	private int m_frame;
	private float m_one_frame_time;
	
	public virtual void Start () {
		m_u_tile_shift		= 1.0f / u_tiles;
		m_v_tile_shift		= 1.0f / v_tiles;
		
		// For example, anim_time 1 on a 4 by 2 sheet gives 8 frames of 0.125 s each.
		m_one_frame_time	= anim_time / (u_tiles*v_tiles);
		m_frame_time		= m_one_frame_time;
		m_frame				= 0;
	}
	
	public virtual void Update () {
		
		// The animation holds while the game is paused.
		if(Time.timeScale == 0)
			return;
	
		m_frame_time 	-= Time.deltaTime;
		
		if(m_frame_time <= 0)
		{
			// Adding the frame time keeps leftover time, so the rate holds at uneven frame rates,
			// though at most one frame advances per update.
			m_frame_time 	+= m_one_frame_time;
			
			m_frame++;
			if(m_frame >= u_tiles*v_tiles )
				m_frame = 0;
		
			m_u_pos 		= u_offset + ((m_frame % u_tiles) * m_u_tile_shift);
			// Rows run down from the top: frame 2 on a 2 by 2 sheet gives u 0, v 1 - 1 = 0.
			m_v_pos 		= v_offset + 1.0f - (((m_frame /u_tiles) + 1) * m_v_tile_shift);
		}
				
		renderer.sharedMaterial.mainTextureOffset = new Vector2(m_u_pos, m_v_pos);
	}

}
