using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One of the planes the player can fly (chosen in the pause menu's plane selection): its model,
/// shadow and hit-flash material, its own special weapon if it has one, and the fly-in of the
/// model to its place under the player object.
/// </summary>
[Serializable]
public class PlayerPlaneModel : MonoBehaviour
{
	public Transform shadow;

	public Renderer plane_renderer;

	public Material material_hit;

	public PlayerSpecialWeapon player_special_weapon;

	public Texture selection_texture;

	/// <summary>
	/// Where the model starts its fly-in, relative to its place.
	/// </summary>
	public Vector3 lerp_start_offset = new Vector3(0f, 0f, -40f);

	public float lerp_time = 1.5f;

	private Vector3 m_rest_position;

	private bool m_rest_position_set;

	public virtual void Awake()
	{
		m_rest_position = transform.localPosition;
		m_rest_position_set = true;
	}

	/// <summary>
	/// The model at its place, level, with its shadow shown as the graphic quality allows.
	/// </summary>
	public virtual void InitPlaneModel()
	{
		if (m_rest_position_set)
		{
			transform.localPosition = m_rest_position;
		}
		transform.localRotation = Quaternion.identity;
		if ((bool)shadow)
		{
			shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		}
	}

	/// <summary>
	/// Flies the model in from lerp_start_offset to its place over lerp_time seconds.
	/// </summary>
	public virtual IEnumerator StartPositionLerp()
	{
		float timer = 0f;
		while (timer < lerp_time)
		{
			transform.localPosition = Vector3.Lerp(m_rest_position + lerp_start_offset, m_rest_position, Mathf.SmoothStep(0f, 1f, timer / lerp_time));
			timer += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = m_rest_position;
	}
}
