/*
 * Turns a turret mesh toward a target transform in each LateUpdate. It does this only after an
 * activation countdown has ended, and only while the turret lies no farther ahead in z than
 * distance_shoot past the camera. The target comes from forced_target in Awake or from the player
 * in InternalInit; for other target types it is picked at random whenever it is missing or
 * inactive. locked_rot_x and use_pitch choose one of three aiming modes, and optional limits then
 * clamp the local angles. An attached rocket fires once when it comes in range, and the weapons
 * component is switched on or off. OnSpawn disables the component until TurretEnable runs.
 */
using UnityEngine;

[System.Serializable]
public class turret_controller : MonoBehaviour {
			
	public	float 	smooth 						= 2;
	public	float 	distance 					= 80;
	public 	float 	distance_shoot 				= 300;
	public	float	activation_delay			= 0;
	public	GameObject	particle_explosion		= null;
	public	Transform	turret_mesh;
	public	bool		locked_rot_x			= true;
	public	float	limit_angle_x				= 0;
	public	float	limit_angle_y				= 0;
	public	bool		turn_to_enemy			= true;
	public	bool		use_pitch				= true;
	public	Transform	cannon_trans;
	public	bullet		rocket_bullet;
	public	eActiveEnemyType	target_enemy_type		= eActiveEnemyType.AET_PLAYER;
	public	Transform			forced_target;
			/// <summary>
			/// May be null when no weapons component is attached, so each use checks it first.
			/// </summary>
			weapons		active_weapons;
			bool		m_is_active					= true;
	
			Transform	m_enemy_plane_trans;
			/// <summary>
			/// Set once the rocket has been emitted, so the launch branch runs only while this is
			/// still false.
			/// </summary>
			bool		m_rocket_bullet_fired 		= false;
			/// <summary>
			/// A countdown in seconds; while it is nonzero, UpdateInternal does nothing else. It is
			/// reloaded from activation_delay in Awake and OnSpawn, or set by SetActiovationDelay.
			/// </summary>
			float		m_activation_delay;
	
	public virtual void Awake()
	{
		active_weapons = (weapons)gameObject.GetComponent( typeof(weapons) );
		
		m_activation_delay = activation_delay;
		
		if(forced_target)
			m_enemy_plane_trans = forced_target;
	}
	public virtual void Start () {
		InternalInit();
	}		
	public virtual void InternalInit () {
		// When the player is the target type, this replaces any forced_target that Awake assigned.
		if(turn_to_enemy)
		if(target_enemy_type == eActiveEnemyType.AET_PLAYER)
			m_enemy_plane_trans = player_controller.s_player_transform;
		
	}
	
	public virtual void OnSpawn () {
		m_is_active					= true;
		m_activation_delay			= activation_delay;
		// A disabled component gets no LateUpdate, so the turret stays idle until TurretEnable
		// sets enabled again.
		enabled 					= false; // waiting for activation here...		
	}
	

	public virtual void ResetEnemyPlane () {
		// A non-player type picks a new target on the next update; a player type stays untargeted
		// until InternalInit runs again.
		m_enemy_plane_trans = null;
	}
	
	public virtual void LateUpdate () {
		UpdateInternal();
	}
	

	public virtual void UpdateInternal() {
		// Max clamps the value to exactly 0 so the != 0 test ends. For example, 0.5 s at a
		// deltaTime of 0.02 takes 25 frames, and aiming starts on the frame after that.
		if( m_activation_delay != 0)
			m_activation_delay = Mathf.Max( 0, m_activation_delay - Time.deltaTime );
		else
		{	
			if(m_is_active == false)
			{
				return;
			}
			
			if(!turret_mesh)
				return;
			
			// Example: with camera z 100, offset 0 and distance_shoot 300, a turret at z 450 idles
			// while one at z 350 goes on.
			if( camera_movement.s_camera_pos.z + distance_shoot + camera_movement.s_landscape_z_offset < turret_mesh.position.z)
				return; // check distance
			
			
			// The chosen target gets SetFollowingTurret, and that message needs no receiver.
			if( target_enemy_type != eActiveEnemyType.AET_PLAYER) 
			if(turn_to_enemy)
			if( !m_enemy_plane_trans || !m_enemy_plane_trans.gameObject.active) 
			{	
				var new_enemy_trans	= globals.s_instance.GetRandomEnemyTransform( target_enemy_type, turret_mesh );
							
				if(new_enemy_trans)
				{
					m_enemy_plane_trans = new_enemy_trans;
					m_enemy_plane_trans.SendMessage("SetFollowingTurret", gameObject, SendMessageOptions.DontRequireReceiver);
				
				}
			}
			
			if(m_enemy_plane_trans)
			{
				// Aims from where the camera ray through the turret meets the player plane, not
				// from the turret itself. Flattening y keeps the turn to yaw only. If the ray
				// misses, the rotation is left unchanged for this frame.
				if(locked_rot_x && use_pitch)
				{
					var ray = new Ray();
					ray.origin = camera_movement.s_camera_pos;
					var aim = turret_mesh.position - ray.origin;
					aim.Normalize();
					ray.direction = aim;
					
					float intersection_dist;
					
					if(player_controller.s_player_plane.Raycast(ray, out intersection_dist))
					{
						var point = ray.GetPoint(intersection_dist);
					
				
						var direction = m_enemy_plane_trans.position - point;
						direction.y = 0;
						
						//if enemy is still - shot ahead of camera a little bit... 
						direction.z += camera_movement.s_speed*2.0f;
						
						var rotation = new Quaternion();
						rotation.SetLookRotation(direction);		
						// With smooth 2 and a deltaTime of 0.02, each frame covers 4% of the
						// remaining angle.
						turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rotation, Time.deltaTime*smooth);
					}
				}
				else
				if(locked_rot_x)
				{
					// The mesh gets yaw only; cannon_trans is given its own pitch below.
					var direction = m_enemy_plane_trans.position - turret_mesh.position	;
					direction.y = 0;
					
					var rotation = new Quaternion();
					rotation.SetLookRotation(direction.normalized);		
					turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rotation, Time.deltaTime*smooth);
					
					if(cannon_trans)
					{
						var cannon_direction = m_enemy_plane_trans.position - cannon_trans.position;
						// Asin of the unit vector's y gives the elevation in degrees, for example
						// 90 for a target straight above. The sign is flipped because a positive
						// local x rotation tips a Unity forward axis downward.
						var target_angle = -57.295779513082320876798154814105f * Mathf.Asin(cannon_direction.normalized.y);
						if(limit_angle_x != 0)
							if(target_angle > 180)
								target_angle -= 360;
							
						// lock angle to min and max
						if( limit_angle_x != 0)
						if(Mathf.Abs(target_angle) > limit_angle_x)
						{
								// For example, with a limit of 30 a target angle of -50 becomes
								// -30.
								target_angle = Mathf.Clamp( target_angle, -limit_angle_x, limit_angle_x );
						}
						
						// LerpAngle takes the shortest path, so a current value of 350 blends
						// toward -10 without a full turn.
						var lerp_angle = Mathf.LerpAngle(cannon_trans.localEulerAngles.x, target_angle, Time.deltaTime*smooth);
						
						var cannon_angles = cannon_trans.localEulerAngles;
						cannon_angles.x = lerp_angle;
						cannon_trans.localEulerAngles = cannon_angles;
				
					}
				}
				else
				{
					// rotate around
					var direction = m_enemy_plane_trans.position - turret_mesh.position	;
					
					var rotation = new Quaternion();
					rotation.SetLookRotation(direction.normalized);		
					turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rotation, Time.deltaTime*smooth);
				}
			
				// lock angle to min and max
				if(limit_angle_y != 0)
				{
					// Euler angles read back as 0 to 360, so values above 180 are shifted first.
					// For example, 300 becomes -60, and with limit_angle_y 45 it is clamped to
					// -45.
					var target_angle_y = turret_mesh.localEulerAngles.y;
					if(target_angle_y > 180)
						target_angle_y -= 360;
					
					if(Mathf.Abs(target_angle_y) > limit_angle_y)
					{
						var corrected_y = Mathf.Clamp( target_angle_y, -limit_angle_y, limit_angle_y );
						var angles_y = turret_mesh.localEulerAngles;
						angles_y.y = corrected_y;
						turret_mesh.localEulerAngles = angles_y;
					}
					 
				}
				
				if(limit_angle_x != 0)
				{
					var target_angle_x = turret_mesh.localEulerAngles.x;
					if(target_angle_x > 180)
						target_angle_x -= 360;
					
					if(Mathf.Abs(target_angle_x) > limit_angle_x)
					{
						var corrected_x = Mathf.Clamp( target_angle_x, -limit_angle_x, limit_angle_x );
						var angles_x = turret_mesh.localEulerAngles;
						angles_x.x = corrected_x;
						turret_mesh.localEulerAngles = angles_x;
					}
					 
				}
				
				
				if(limit_angle_x != 0 || limit_angle_y != 0)
				{
					var angles_z = turret_mesh.localEulerAngles;
					angles_z.z = 0;
					turret_mesh.localEulerAngles = angles_z;
				}
			}		
			
			// rocket launcher supported
			if(rocket_bullet)
			{
				// Unparenting lets the rocket move apart from the turret. It is emitted once the
				// turret z falls below camera z plus distance plus the offset, and from then on
				// this component drives its update while it is active.
				if(!m_rocket_bullet_fired) // let handle this rarely => only if it's time to shoot
				if(camera_movement.s_camera_pos.z + distance + camera_movement.s_landscape_z_offset > turret_mesh.position.z)
				{
					rocket_bullet.transform.parent	= null;
					rocket_bullet.EmitBullet(turret_mesh, rocket_bullet.transform.position, rocket_bullet.transform.rotation, -1);
					m_rocket_bullet_fired			= true;
				}
				
				if(m_rocket_bullet_fired)
				if(rocket_bullet.gameObject.active)
					rocket_bullet.UpdateInternal();
				
			}
			
			if(active_weapons)
			{
				// In this debug mode, without the spline camera, a turret behind the camera in z
				// stops shooting. In every other case shooting is enabled again each frame.
				if(globals.s_debug_resolve_triggers_on_start)
				if(camera_movement.s_spline_cam == false)
				if(turret_mesh.position.z < camera_movement.s_camera_pos.z)
				{
					active_weapons.EnableShooting(false);
					return;
				}
				active_weapons.EnableShooting(true);	
			}
	
		}
	}
	
	public virtual void OnPathDestroy () {
		// Updates stop after the countdown, but the component stays enabled.
		m_is_active = false;
		
		if(active_weapons)
			active_weapons.EnableShooting( false );
	
	}
	
	public virtual void TurretEnable () {
		enabled = true;
	}
	
	
	public virtual void SetShootDelay(float _shoot_delay) {
		if(active_weapons)
			active_weapons.SetShootDelay(_shoot_delay);
	}
	
	public virtual void SetActiovationDelay(float _activation_delay) {
		m_activation_delay = _activation_delay;
	}
	
	public virtual void OnDestroyMy () {
		m_is_active = false;
		if(active_weapons)
			active_weapons.EnableShooting( false );
	
		if(particle_explosion)
		if(turret_mesh)
		{
		// The explosion spawns 10 units above the turret mesh; disabling the component at the end
		// stops LateUpdate.
		var tmp_explosion = 
			(GameObject)Object.Instantiate( particle_explosion, turret_mesh.transform.position		+ new Vector3(0, 10, 0), Quaternion.identity );
			tmp_explosion.particleEmitter.emit = true;
		}
		
		enabled = false;
	}

}
