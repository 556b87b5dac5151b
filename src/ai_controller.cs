/*
 * Moves the object forward in z at a constant speed while steering sideways toward enemy_plane's x
 * position. The bank angle follows the sideways speed. Sideways speed accelerates toward the
 * target, is clamped and damped every frame, and an optional shadow copies the root's yaw and
 * roll. OnSpawn and OnDestroyMy set alive, which gates Update.
 */
using UnityEngine;

[System.Serializable]
public class ai_controller : MonoBehaviour
{
	public float speed = 6.0f;
	public float smooth = 2.0f;
	public float tiltAngle = 30.0f;
	public float max_move_speed = 20.0f;
	public float acceleration = 20.0f;
	
	public GameObject particle_explosion;
	public GameObject enemy_plane;
	
	public Transform shadow;
	public Vector3 shadow_offset = Vector3.zero;

	private Vector3 moveDirection = Vector3.zero;
	private Vector3 move_speed = Vector3.zero;
	private float roll;
	private Vector3 start_position = Vector3.zero;
	
	private bool alive;
	
	private weapons active_weapons;
		
	public virtual void Awake()
	{
		start_position = transform.position;
	
		active_weapons = (weapons)gameObject.GetComponent( typeof(weapons) );
		
		alive = true;
	}

	public virtual void OnSpawn() 
	{ 
		alive = true;
		
		moveDirection.x = 0;
		move_speed.x = 0;
	}
	
	public virtual void OnCollisionEnter( Collision collisionInfo )
	{
		if (!alive) return;
	}

	public virtual void Update ()
	{
		if (!alive || Time.deltaTime == 0) return;
		if (!enemy_plane) {print( "FATAL: NO ENEMY" ); return;}

		Vector3 direction = enemy_plane.transform.position - transform.position;
		 

		// Within 0.5 units of the target's x no acceleration is added, so the object settles
		// instead of oscillating.
		if (!(Mathf.Abs(direction.x) <= 0.5f))
		{
			// The offset is clamped to ±40 first. With direction.x 10, acceleration 20 and
			// deltaTime 0.02, speed grows by 4 per frame, capped at ±max_move_speed.
			move_speed.x = Mathf.Clamp( move_speed.x + Mathf.Clamp( direction.x, -40.0f, 40.0f ) * acceleration * Time.deltaTime, -max_move_speed, max_move_speed );
		}
		
		// Damping of 5 per second: at deltaTime 0.02 about 90% of the speed is kept each frame.
		move_speed.x = move_speed.x -  move_speed.x * 5.0f * Time.deltaTime;
	
		moveDirection.x = move_speed.x * Time.deltaTime;
		
		// Sideways movement is applied only when the target is at least 15 units behind in z
		// (direction.z ≤ -15). move_speed still evolves and drives the roll.
		if (Mathf.Abs(direction.z) < 15.0f || !(direction.z <= 1.0f))
			moveDirection.x = 0;

		// Full sideways speed banks by tiltAngle; at half speed with tiltAngle 30 the roll is 15
		// degrees.
		roll = tiltAngle * move_speed.x / max_move_speed;
		float z = 0 * tiltAngle;
		Quaternion rotation = Quaternion.Euler( z, transform.eulerAngles.y, roll);
		                        
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * smooth);
		transform.position = transform.position + new Vector3(moveDirection.x, 0, speed * Time.deltaTime);
		
		if (shadow)
		{
			// The shadow is turned 180 degrees in yaw and its roll is mirrored relative to the
			// root.
			Vector3 new_rot = new Vector3( 0, transform.root.eulerAngles.y + 180, -transform.root.eulerAngles.z); 
			Quaternion shadow_rot = shadow.rotation;
			shadow_rot.eulerAngles = new_rot;
			shadow.rotation = shadow_rot;
			shadow.position = transform.root.position + shadow_offset;
		}
		
	}
	
	public virtual void OnDestroyMy()
	{
		alive = false;
	}
}
