/*
 * Scrolls the shared material's main texture offset by u_shift and v_shift per second, wraps both
 * into 0 to 1, and exposes the current offset through GetUVPos.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift : MonoBehaviour {

	public float	u_shift = 0.5f;
	public float	v_shift = 0.5f;
	
	Vector2			m_uv;
	
	Renderer		m_renderer;
	
	public virtual void Start () {
		m_renderer 		= renderer;
		m_uv			= m_renderer.sharedMaterial.mainTextureOffset;
	}
	
	public virtual void Update () {
		m_uv.x 	= Mathf.Repeat(m_uv.x + Time.deltaTime * u_shift, 1);
		m_uv.y 	= Mathf.Repeat(m_uv.y + Time.deltaTime * v_shift, 1);
		
				
		m_renderer.sharedMaterial.mainTextureOffset = m_uv;
	}
	
	public virtual Vector2 GetUVPos () {
		return m_uv;
	}

}
