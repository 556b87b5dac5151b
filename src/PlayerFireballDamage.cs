/*
 * Damages objects on layers in layer_mask when they enter this trigger, hitting each root object
 * at most once per 0.2 seconds. Recently hit roots and their countdowns are kept in two parallel
 * arrays, which Update ages and prunes.
 */
using UnityEngine;

[System.Serializable]
public class PlayerFireballDamage : MonoBehaviour
{
	public GameObject particle_explosion;
	public explosion explosion_hit;
	
	public float damage;
	public LayerMask layer_mask = -1; // By default this will use every layer	
	
	private Transform[] m_damaged_objects_list;
	private float[] m_damaged_objects_delays;
	private int m_damaged_objects_cnt;

	public PlayerFireballDamage() {
		m_damaged_objects_list = new Transform[20];
		m_damaged_objects_delays = new float[20];
	}
	
	public virtual void Update () {
		if (m_damaged_objects_cnt == 0)
			return;
		for (int i = 0; i < m_damaged_objects_cnt; i++) {
			m_damaged_objects_delays[i] -= Time.deltaTime;
			if (m_damaged_objects_delays[i] < 0) {
				m_damaged_objects_cnt--;
				if (m_damaged_objects_cnt == 0)
					return;
				// Removes the expired entry by moving the last entry into its slot. The i-- makes
				// the loop check the moved entry.
				m_damaged_objects_list[i] = m_damaged_objects_list[m_damaged_objects_cnt];
				m_damaged_objects_delays[i] = m_damaged_objects_delays[m_damaged_objects_cnt];
				i--;
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if (((1 << other.gameObject.layer) & layer_mask.value) == 0)
			return;
		
		Transform root = other.transform.root;
		for (int i=0;i<m_damaged_objects_cnt; i++) {
			if (root == m_damaged_objects_list[i])
				return;
		}
			
		// The list holds at most 19 entries. When it is full, the root is still damaged but not
		// recorded, so it can be hit again.
		if (m_damaged_objects_cnt < 19) {
			m_damaged_objects_list[m_damaged_objects_cnt] = root;
			m_damaged_objects_delays[m_damaged_objects_cnt] = 0.2f;
			m_damaged_objects_cnt++;
		}
		
		// The weapon type is set only around the OnDamage call and cleared right after it.
		globals.s_weapon_type = eStatsWeaponType.SWT_SPHERE;		
        other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}
}
