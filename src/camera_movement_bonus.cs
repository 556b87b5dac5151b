/*
 * Drives a forward-scrolling camera and fires level triggers as the camera reaches them. Awake
 * must run first: it fills the static fields that other classes and the update methods read,
 * applies the layout for the screen orientation, and moves checkpoint triggers slightly back. Each
 * UpdateInternal call either moves the camera along z at s_speed or lets the attached
 * SplineControllerEx move it. It then walks trigger_list forward from m_trigger_ix, sending
 * OnTriggerEnterMy to each trigger the camera has passed. OnSplineStart and OnSplineFinished
 * switch between these two modes and fill player_controller's lerp fields for the handover.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public partial class camera_movement : MonoBehaviour {
	public CameraInfo camera_normal;
	public CameraInfo camera_widescreen;
	public CameraInfo camera_mac;
	public float speed = 1f;
	public Transform rain_particel;
	public Transform[] trigger_list;
	public Transform water_light_trans;
	public float water_light_dist_z = 200f;
	Quaternion m_start_rot;
	bool m_triggers_enabled = true;
	SplineControllerEx m_spline_contr_ex;
	/// <summary>
	/// Index of the next trigger to fire. It only moves forward during play, so firing follows list
	/// order, and an entry further ahead holds back all entries after it.
	/// </summary>
	int m_trigger_ix;
	/// <summary>
	/// Field of view after the layout is applied; it is the lerp target when a spline starts or
	/// ends.
	/// </summary>
	float m_camera_fov = 60f;
	/// <summary>
	/// In free mode the camera's x, y and rotation come from these two fields each frame, and only
	/// z advances.
	/// </summary>
	public static Vector3 s_forced_cam_pos = Vector3.zero;
	public static Quaternion s_forced_cam_rot = Quaternion.identity;
	public static float s_shake_amplitude;
	public static Vector3 s_shake_euler = new Vector3(0,0,0);
	public static Vector3 s_shake_act = new Vector3(0,0,0);
	public static Quaternion s_shake_rot;
	public static float s_shake_len;
	public static float s_shake_time;
	public static float s_speed = 8f;
	public static float s_default_speed;
	public static Transform s_camera_transform;
	public static bool s_spline_cam;
	public static bool s_spline_end_to_default;
	public static Vector3 s_camera_pos = Vector3.zero;
	public static Vector3 s_prev_cam_pos = Vector3.zero;
	public static camera_movement s_instance;
	/// <summary>
	/// How far the portrait camera's z is ahead of the landscape camera's z; in landscape it
	/// replaces the 1-unit trigger lead.
	/// </summary>
	public static float s_landscape_z_offset;

	public virtual void Awake() {
		s_instance = this;
		s_camera_transform = transform;
		
		// Landscape always gets the CST_WideMac layout here, and portrait gets CST_Portrait.
		if(PlatformUtils.IsLandscape())
			UpdateCameraFromAspectRatio(eCameraScreenType.CST_WideMac);
		else 
			UpdateCameraFromAspectRatio(eCameraScreenType.CST_Portrait);
		
		// Read after the layout is applied, so the start pose and forced pose match the camera as
		// configured.
		m_start_rot = s_camera_transform.rotation;
		s_speed = speed;
		s_default_speed = speed;
		s_camera_pos = s_camera_transform.position;
		s_spline_cam = false;
		s_spline_end_to_default = false;
		s_forced_cam_pos = s_camera_pos;
		s_forced_cam_rot = m_start_rot;
		
		m_trigger_ix = 0;
		m_spline_contr_ex = (SplineControllerEx) GetComponent(typeof(SplineControllerEx));
		if(Application.platform == RuntimePlatform.WindowsEditor && globals.s_debug_resolve_triggers_on_start)
			OnResolveTriggers(false);
		
		CalcEnemiesCount();
		// Each checkpoint is moved back by 0.25 * speed so it fires about a quarter second earlier
		// at the start speed; for example, at speed 8 it moves 2 units toward the camera.
		for(int i=0; i<trigger_list.Length; ++i) {
			var cp = ((checkpoint) trigger_list[i].GetComponent(typeof(checkpoint)));
			if( cp ) {
				var new_z = trigger_list[i].position.z - 0.25f * speed;
				var new_pos = trigger_list[i].position;
				new_pos.z = new_z;
				trigger_list[i].position = new_pos;
			}
		}
	}
	
	public virtual void UpdateInternal() {
		// Returns before s_prev_cam_pos is written, so the value from before the pause is kept.
		if( player_controller.s_paused ) {
			return;
		}
		s_prev_cam_pos = s_camera_transform.position;
		
		if(s_spline_cam) {
			// Skips the spline step on frames with zero elapsed time.
			if(Time.deltaTime != 0)
				m_spline_contr_ex.UpdateInternal();
		}
		else {
			Vector3 new_cam_pos = s_camera_transform.position;
			// Advances z by elapsed time times speed; for example, 0.02 s at speed 8 moves the
			// camera 0.16 units.
			new_cam_pos.z = new_cam_pos.z + Time.deltaTime * s_speed;
			new_cam_pos.y = s_forced_cam_pos.y;
			new_cam_pos.x = s_forced_cam_pos.x;
			s_camera_transform.position = new_cam_pos;
			s_camera_transform.rotation = s_forced_cam_rot;
		}
		
		// Only z is copied; x and y of s_camera_pos keep whatever UpdateCameraPosition or Awake
		// last stored.
		s_camera_pos.z = s_camera_transform.position.z;
		
		float triger_offset = (PlatformUtils.IsLandscape() ? s_landscape_z_offset : 1f);
		// Several triggers can fire in one frame. While triggers are disabled the index stays put,
		// so re-enabling them fires every trigger passed in the meantime.
		while(m_triggers_enabled && m_trigger_ix < trigger_list.Length && 
		      trigger_list[m_trigger_ix].position.z < s_camera_pos.z + triger_offset) {
				trigger_list[m_trigger_ix].gameObject.SendMessage("OnTriggerEnterMy");	
			m_trigger_ix++;			
		}
	}
	/// <summary>
	/// Stores the full camera position, keeps the rain 200 units ahead of the camera, and keeps the
	/// water light at the camera's x and a fixed distance ahead in z.
	/// </summary>
	public virtual void UpdateCameraPosition() {
		s_camera_pos = s_camera_transform.position;
		if(rain_particel) {
			Vector3 rain_pos = rain_particel.position;
			rain_pos.z = s_camera_pos.z + 200f;
			rain_particel.position = rain_pos;
		}
		if(water_light_trans) 	{
			water_light_trans.position = new Vector3(s_camera_pos.x, water_light_trans.position.y,
			                                         s_camera_pos.z + water_light_dist_z + s_landscape_z_offset);
		}
	}
	
	/// <summary>
	/// Sets s_prev_cam_pos to the new position so the jump does not show up as movement between
	/// frames; the player keeps its offset relative to the camera.
	/// </summary>
	public virtual void SetDebugPos(float debug_pos) {
		s_camera_transform.position = new Vector3(s_camera_transform.position.x, s_camera_transform.position.y,
		                                          debug_pos + player_controller.cam_start_position.z);
		player_controller.s_player_transform.position = new Vector3(player_controller.s_player_transform.position.x, player_controller.s_player_transform.position.y,
		                                                            s_camera_transform.position.z + player_controller.s_instance.GetRelPos().z);
		s_prev_cam_pos = s_camera_transform.position;

	}
	
	/// <summary>
	/// Hands movement to the spline and sets up a 4-second lerp from the current poses. The camera
	/// offset stays the same, and the field of view goes to 47 in landscape or to the stored field
	/// of view otherwise.
	/// </summary>
	public virtual void OnSplineStart() {
		s_spline_cam = true;
		player_controller.s_lerp_timer = 4f;
		player_controller.s_lerp_len = 4f;
		player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
		player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
		player_controller.s_lerp_start_cam_pos    = s_camera_transform.position;
		player_controller.s_lerp_start_cam_rot    = s_camera_transform.rotation;
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		player_controller.s_lerp_start_fov = camera.fieldOfView;
		player_controller.s_lerp_end_fov = PlatformUtils.IsLandscape() ? 47f : m_camera_fov;
	}
	
	/// <summary>
	/// Sets up a 2-second lerp back to free mode. The forced pose and field of view reset to the
	/// start values only when s_spline_end_to_default is set; otherwise free mode resumes with the
	/// forced pose it had before.
	/// </summary>
	public virtual void OnSplineFinished() {
		s_spline_cam = false;
		player_controller.s_lerp_timer = 2f;
		player_controller.s_lerp_len = 2f;
		player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
		player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
		player_controller.s_lerp_start_cam_pos    = s_camera_transform.position;
		player_controller.s_lerp_start_cam_rot    = s_camera_transform.rotation;
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		if(s_spline_end_to_default) {
			player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_start_player_cam_offset_y;
			s_camera_transform.rotation = player_controller.cam_start_rotation;
			s_forced_cam_pos = player_controller.cam_start_position;
			s_forced_cam_rot = player_controller.cam_start_rotation;
			player_controller.s_lerp_start_fov = camera.fieldOfView;
			player_controller.s_lerp_end_fov   = m_camera_fov;
		}		
	}
	
	public virtual void OnSetWaterLight(GameObject _water_light) {
		water_light_trans = (!_water_light) ? null : _water_light.transform;
	}

	public virtual void OnEnableTriggers() {
		m_triggers_enabled = true;
	}

	public virtual void OnDisableTriggers() {
		m_triggers_enabled = false;
	}

	public virtual void OnToggleTriggers() {
		m_triggers_enabled = !m_triggers_enabled;
	}
	
	/// <summary>
	/// Shake lasts 1 unit of time, with x and y scaled by a random 0.8 to 1 and no z; for example,
	/// amplitude 2 gives between 1.6 and 2 on each axis.
	/// </summary>
	public static void StartShake( float shake_amplitude ) {
		s_shake_time = 0;
		s_shake_len = 1;
		s_shake_amplitude = shake_amplitude;
		s_shake_euler = s_shake_amplitude * new Vector3( UnityEngine.Random.Range(0.8f,1f), UnityEngine.Random.Range(0.8f,1f), 0 );
		s_shake_act   = s_shake_euler;		
	}
	
	/// <summary>
	/// Coroutine that changes s_speed by 1 per second until it is within 0.1 of the target, so it
	/// can stop slightly short of it; going from 8 to 12 takes about 4 seconds.
	/// </summary>
	public static IEnumerator SetCameraSpeed(float new_speed) {
		print(s_speed.ToString());
	    while(Mathf.Abs(s_speed - new_speed) > 0.1f) {
			print(s_speed.ToString());
		    if(s_speed < new_speed) 
			    s_speed += Time.deltaTime;
		    else
			    s_speed -= Time.deltaTime;
			yield return null;
		}
	}	
	
	/// <summary>
	/// Counts qualifying arcade attackers, skipping attackers on layer 10. Child attacks add to the
	/// count only when their parent qualifies, and their own arcade flag is not checked.
	/// </summary>
	public virtual void CalcEnemiesCount() {
		attack_spline tmp_att = null;
		globals.s_spawned_enemies_count = 0;
		if( globals.IsArcade() ) {
			for(int i = 0; i < trigger_list.Length; i++) {
				tmp_att = (attack_spline) (trigger_list[i].GetComponent(typeof(attack_spline)));
				if(tmp_att && tmp_att.attacker && tmp_att.attacker_count > 0 && 
				   tmp_att.arcade && tmp_att.attacker.gameObject.layer != 10) {
				   	globals.s_spawned_enemies_count += tmp_att.attacker_count;
					if(tmp_att.childs_attacks != null && tmp_att.childs_attacks.Length > 0) {
						for(int j = 0; j < tmp_att.childs_attacks.Length; j++)
							if(tmp_att.childs_attacks[j] && tmp_att.childs_attacks[j].attacker && 
							   tmp_att.childs_attacks[j].attacker_count > 0 && 
							   tmp_att.childs_attacks[j].attacker.gameObject.layer != 10)
							   	globals.s_spawned_enemies_count += tmp_att.childs_attacks[j].attacker_count;
					}
				}
			}
		}
	}
	
	public virtual void UpdateCameraFromAspectRatio(eCameraScreenType _camera_screen_type) {
		if(_camera_screen_type == eCameraScreenType.CST_Portrait) {
			camera_normal.ApplyToCamera(camera);
			s_landscape_z_offset = 0;
		} else if(_camera_screen_type == eCameraScreenType.CST_WideMobile) {
			camera_widescreen.ApplyToCamera(camera);
			// Stores the z difference between the portrait and wide camera positions, which
			// becomes the landscape trigger lead.
			s_landscape_z_offset = camera_normal.pos.z - camera_widescreen.pos.z;
		} else {
			if(camera_mac.use_default) {
				var tmp_camera_info = new CameraInfo();
				// Default landscape layout sits 53 units behind the portrait camera, which gives
				// s_landscape_z_offset = 53.
				tmp_camera_info.pos = new Vector3(0, 163f, camera_normal.pos.z - 53f);
				tmp_camera_info.rotation_x = 48f;
				tmp_camera_info.fov = 35f;
				tmp_camera_info.clip_near = 20f;
				tmp_camera_info.clip_far = camera_widescreen.clip_far + 50f;
				tmp_camera_info.ApplyToCamera(camera);
				s_landscape_z_offset = camera_normal.pos.z - tmp_camera_info.pos.z;
			} else {
				camera_mac.ApplyToCamera(camera);
				s_landscape_z_offset = camera_normal.pos.z - camera_mac.pos.z;
			}
		}
		m_camera_fov = camera.fieldOfView;
	}
	
	/// <summary>
	/// Detects a jump by comparing the transform's z with the last recorded s_camera_pos. A jump of
	/// more than 5 forward or 0.5 back rescans the list.
	/// </summary>
	public virtual void SeekTriggers( bool _in_pause_menu ) {
		if (!m_triggers_enabled) return;

		bool update = false;
		if (s_camera_transform.position.z - s_camera_pos.z > 5f) {
			update = true;
		} else if (s_camera_pos.z - s_camera_transform.position.z > 0.5f) {
			update = true;
			m_trigger_ix = 0;
		}

		if (update) {
			if (!_in_pause_menu) {
				m_trigger_ix = 0;
				
				// Outside the pause menu, looks for the first checkpoint from 5 behind to 105
				// ahead of the camera, places the camera just before it by the trigger lead, and
				// leaves the index past that checkpoint.
				const float dist_segm = 100;
				while(m_trigger_ix < trigger_list.Length && 
					  trigger_list[m_trigger_ix].position.z < s_camera_transform.position.z + dist_segm + 5f) {
					
					if (trigger_list[m_trigger_ix].position.z <= s_camera_transform.position.z - 5f) {
						m_trigger_ix++;			
						continue;
					}	

					var _checkpoint = (checkpoint)trigger_list[m_trigger_ix].gameObject.GetComponent(typeof(checkpoint));
					if(_checkpoint) {				
						var camera_new_pos_z = trigger_list[m_trigger_ix].position.z - (PlatformUtils.IsLandscape() ? s_landscape_z_offset : 1f);
						Vector3 camera_new_pos = s_camera_transform.position;
						camera_new_pos.z = camera_new_pos_z;
						s_camera_transform.position = camera_new_pos;
						m_trigger_ix += 1;
						return;
					}
					m_trigger_ix++;			
				}
				
				m_trigger_ix = 0;
			}
			// Moves the index past triggers already inside the lead without firing them, so a jump
			// does not replay them.
			while(m_trigger_ix < trigger_list.Length && 
				  trigger_list[m_trigger_ix].position.z < s_camera_transform.position.z + (PlatformUtils.IsLandscape() ? s_landscape_z_offset : 1f)) {
				m_trigger_ix++;	
			}		
		}
    }	
}
