/*
 * Shows and hides scenery along z as the camera advances. Check-in objects appear once their
 * m_min_z is below camera z + clip_far, and check-out objects are hidden once their m_max_z drops
 * behind camera z + clip_near. Each list is walked with a cursor that only stops at the first
 * entry failing the test, so the lists must be sorted ascending by that value. OnPlayerInitialized
 * applies the state for the current camera position, and Update then advances each cursor by at
 * most one entry per frame. SetObjectVisible acts on the static obj_renderer, so callers set it
 * first.
 */
using UnityEngine;

[System.Serializable]
public class MyRendererInfo
{
	public GameObject m_object;
	public float m_min_z;
	public float m_max_z;
}


[System.Serializable]
public class WorldClipper : MonoBehaviour
{
	public float clip_far = 350.0f;
	public float clip_near = 0;
	public MyRendererInfo[] renderer_list_check_in;
	public MyRendererInfo[] renderer_list_check_out;

	private int m_check_in_ix = 0;
	private int m_check_out_ix = 0;
	private float m_prev_cam_pos_z = 0;
	
	[System.NonSerialized] public static MyRendererInfo obj_renderer;
	[System.NonSerialized] public static float cam_pos_z = 0;
	[System.NonSerialized] public static WorldClipper s_instance;

	public virtual void Awake() 
	{
		s_instance = this;
		// The serialized clip_far is overwritten: it becomes 0 in portrait and 80 in landscape.
		clip_far = 0;
		if (PlatformUtils.IsLandscape())
			clip_far += 80;
	}
    

	public virtual void OnPlayerInitialized()
	{	
		m_check_in_ix = 0;
		m_check_out_ix = 0;
		// Every check-in object is hidden first, so the pass below starts from a known state.
		for (; m_check_in_ix < renderer_list_check_in.Length; m_check_in_ix++)
		{
			obj_renderer = renderer_list_check_in[m_check_in_ix];
			SetObjectVisible( false );
		}

		m_check_in_ix = 0;
		m_check_out_ix = 0;
		cam_pos_z = camera_movement.s_camera_transform.position.z;
		m_prev_cam_pos_z = cam_pos_z;
		// With camera z 100 and clip_far 80, entries whose m_min_z is below 180 are shown, and the
		// cursor rests on the first entry at or above 180.
		for (; m_check_in_ix < renderer_list_check_in.Length && renderer_list_check_in[m_check_in_ix].m_min_z < (cam_pos_z + clip_far); m_check_in_ix++)
		{
			obj_renderer = renderer_list_check_in[ m_check_in_ix ];
			SetObjectVisible( true );
		}

		for (; m_check_out_ix < renderer_list_check_out.Length && renderer_list_check_out[m_check_out_ix].m_max_z < (cam_pos_z + clip_near); m_check_out_ix++)
		{
			obj_renderer = renderer_list_check_out[ m_check_out_ix ];
			SetObjectVisible( false );
		}
	}

	public virtual void SetObjectVisible( bool _visible )
	{
		// Layers 18 and 22 toggle the parent rather than the object itself; layer 22 shows only the
		// parent and this object again, not the parent's other children. Layer 22 needs a parent,
		// otherwise this throws.
		if (obj_renderer.m_object.layer == 18)
		{
			Transform go_to_set = obj_renderer.m_object.transform;
			if (go_to_set.parent)
				go_to_set = go_to_set.parent;
				
			// On layer 18 an object without a parent is toggled itself.
			go_to_set.gameObject.SetActiveRecursively( _visible );
		}
		else if (obj_renderer.m_object.layer == 22)
		{
			if (_visible)
			{
				obj_renderer.m_object.transform.parent.gameObject.active = _visible;
				obj_renderer.m_object.SetActiveRecursively( _visible );
			}
			else
				obj_renderer.m_object.transform.parent.gameObject.SetActiveRecursively( false );
		}
		else
			obj_renderer.m_object.active = _visible;
	}
	
    public virtual void Update() 
    {
		cam_pos_z = camera_movement.s_camera_pos.z;
    		
		// While paused in debug mode the camera can move backwards. A jump back of more than 2
		// units walks both cursors backwards, hiding check-in objects now beyond the far distance
		// and showing check-out objects ahead of the near distance again.
		if (globals.s_debug && player_controller.s_paused)
		{
			cam_pos_z = camera_movement.s_camera_transform.position.z;
			if (m_prev_cam_pos_z > (cam_pos_z + 2))
			{
				while (m_check_in_ix < renderer_list_check_in.Length && m_check_in_ix >= 0 && renderer_list_check_in[m_check_in_ix].m_min_z > (cam_pos_z + clip_far))
				{
					obj_renderer = renderer_list_check_in[ m_check_in_ix ];
					SetObjectVisible( false );
					if (m_check_in_ix == 0)
						break;
					m_check_in_ix--;
				}

				while (m_check_out_ix < renderer_list_check_out.Length && m_check_out_ix >= 0 && renderer_list_check_out[m_check_out_ix].m_max_z > (cam_pos_z + clip_near))
				{
					obj_renderer = renderer_list_check_out[ m_check_out_ix ];
					SetObjectVisible( true );
					if (m_check_out_ix == 0)
						break;
					m_check_out_ix--;
				}

				m_prev_cam_pos_z = cam_pos_z;
				return;
			}
		}
		// Stored so the next frame can detect a backward jump.
		m_prev_cam_pos_z = cam_pos_z;

		
		// Only one object changes per frame, so a jump past several entries takes that many frames
		// to catch up.
		if (m_check_in_ix < renderer_list_check_in.Length && !(renderer_list_check_in[ m_check_in_ix ].m_min_z >= (cam_pos_z + clip_far)))
		{
			obj_renderer = renderer_list_check_in[ m_check_in_ix ];
			SetObjectVisible( true );
			m_check_in_ix++;
		}
		
		// The extra 2 units of margin delay hiding: with clip_near 0 and camera z 50, m_max_z 47.9
		// is hidden while 48.5 is not yet.
		if (m_check_out_ix < renderer_list_check_out.Length && !(renderer_list_check_out[ m_check_out_ix ].m_max_z >= (cam_pos_z + clip_near - 2)))
		{
			obj_renderer = renderer_list_check_out[ m_check_out_ix ];
			SetObjectVisible( false );
			m_check_out_ix++;
		}
    }
}
