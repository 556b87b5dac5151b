/*
 * Sets the shared material's _LightMap offset from Time.time times each speed, wrapped to 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_lightmap : MonoBehaviour {

	public float	u_shift = 0.5f;
	public float	v_shift = 0.5f;
	
	public virtual void Update () {
		renderer.sharedMaterial.SetTextureOffset("_LightMap", new Vector2(Mathf.Repeat(Time.time * u_shift, 1), Mathf.Repeat(Time.time * v_shift, 1)));
	}
}
