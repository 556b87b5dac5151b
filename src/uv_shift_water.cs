/*
 * Scrolls the shared _LightMap offset forward with time and the main texture the opposite way,
 * both wrapped to 0 to 1, with a small fixed v shift.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_water : MonoBehaviour {

	public float	u_shift = 0.5f;
	public float	v_shift = 0.5f;
	

	public virtual void Update () {
		renderer.sharedMaterial.SetTextureOffset("_LightMap", new Vector2(Mathf.Repeat(Time.time * u_shift, 1), Mathf.Repeat(Time.time * v_shift, 1)));
		renderer.sharedMaterial.mainTextureOffset		= new Vector2(Mathf.Repeat(Time.time * -u_shift, 1), Mathf.Repeat(Time.time * -v_shift - 0.006f, 1));
	}
}
