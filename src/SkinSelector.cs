/*
 * Picks a car's skin by shifting the UV coordinates of its body mesh by fixed fractions of the
 * texture. In a race, Start applies a base shift by car type, then either takes random
 * incrementSkin steps or restores the saved careerSkin. In the menu, Start saves the mesh's
 * starting UVs, and incrementSkinMenu rebuilds the UVs from that saved copy each time and stores
 * careerSkin. skinCar adds an offset to the current UVs and then destroys this component unless
 * livesForever is set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class SkinSelector : MonoBehaviour
{
	private float xOffset;
	
	private float yOffset;
	
	public bool livesForever;
	
	public int car;
	
	private int presentSkin;
	
	private bool randomSkinSteps;
	
	public bool chooseSkinOnBoot = false;
	
	public bool isMenu = false;
	
	public Vector2[] uvsReset;
	
	private Mesh Mesh__CarBody;

	public SkinSelector()
	{
	}
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		// True only when the saved careerCar matches this car and chooseSkinOnBoot is set.
		bool restoresCareerSkin = P31Prefs.GetInt("careerCar") == car && chooseSkinOnBoot;
		if (!isMenu)
		{
			// Outside the menu, car 1 and car 2 first shift by -0.25 and -0.75, then take 0 to 3
			// random skin steps unless the saved career skin is restored below.
			Mesh__CarBody = ((MeshFilter) ((Component)this).transform.Find("CarBody").gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
			if (car == 1)
			{
				skinCar(-0.25f);
			}
			if (car == 2)
			{
				skinCar(-0.75f);
			}
			int num = restoresCareerSkin ? 0 : UnityEngine.Random.Range(0, 4);
			// Keeps incrementSkin from overwriting the saved careerSkin while random steps are
			// taken.
			randomSkinSteps = true;
			for (int i = 0; i < num; i++)
			{
				incrementSkin();
			}
			randomSkinSteps = false;
		}
		else
		{
			Mesh__CarBody = ((MeshFilter) ((Component)this).GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
			uvsReset = new Vector2[Mesh__CarBody.vertices.Length];
			// Mesh.uv returns a copy, so uvsReset keeps the starting UVs after later changes;
			// resetUVs and incrementSkinMenu rely on it.
			uvsReset = Mesh__CarBody.uv;
		}
		if (restoresCareerSkin)
		{
			presentSkin = P31Prefs.GetInt("careerSkin");
			print(RuntimeServices.op_Addition("present skin is ", presentSkin));
			// Adds 0.25 per skin number on top of any base shift; for example, careerSkin 2 moves
			// x by 0.5.
			skinCar(0.25f * presentSkin);
		}
	}
	
	public virtual void setCarType(int carType)
	{
		car = carType;
	}
	
	public virtual void resetUVs()
	{
		Mesh__CarBody.uv = uvsReset;
	}
	
	/// <summary>
	/// Offsets build up, because they are added to the current UVs rather than to uvsReset. yOffset
	/// is 0 unless incrementSkinMenu changed it earlier. Destroy only takes effect after the
	/// current frame's update, so Start's loop keeps running after the first call.
	/// </summary>
	public virtual void skinCar(float skinOffset)
	{
		xOffset = skinOffset;
		if (Mesh__CarBody == null)
		{
			Mesh__CarBody = ((MeshFilter) ((Component)this).gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		}
		Vector2[] array = new Vector2[Mesh__CarBody.vertices.Length];
		array = Mesh__CarBody.uv;
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new Vector2(array[i].x + xOffset, array[i].y + yOffset);
		}
		Mesh__CarBody.uv = array;
		if (!livesForever)
		{
			Object.Destroy(this);
		}
	}
	
	/// <summary>
	/// Always builds from uvsReset, so the offsets are absolute and need Start's menu branch to
	/// have run first. Car 3 cycles skins 0, 1, 2 through offsets (0,0), (0.5,0), (0.5,0.5); other
	/// cars cycle 0 to 3 through a 2x2 grid. y is subtracted.
	/// </summary>
	public virtual void incrementSkinMenu()
	{
		Vector2[] array = new Vector2[Mesh__CarBody.vertices.Length];
		presentSkin++;
		xOffset = 0;
		yOffset = 0;
		if (car == 3)
		{
			if (presentSkin == 1)
			{
				xOffset = 0.5f;
				yOffset = 0;
            }
            if (presentSkin == 2)
			{
				xOffset = 0.5f;
				yOffset = 0.5f;
            }
            if (presentSkin > 2)
			{
				presentSkin = 0;
            }
        }
        else
		{
			if (presentSkin == 1)
			{
				xOffset = 0.5f;
				yOffset = 0;
            }
            if (presentSkin == 2)
			{
				xOffset = 0;
				yOffset = 0.5f;
            }
            if (presentSkin == 3)
			{
				xOffset = 0.5f;
				yOffset = 0.5f;
            }
            if (presentSkin > 3)
			{
				presentSkin = 0;
            }
        }
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new Vector2(uvsReset[i].x + xOffset, uvsReset[i].y - yOffset);
		}
		Mesh__CarBody.uv = array;
		P31Prefs.SetInt("careerSkin", presentSkin);
	}
	
	/// <summary>
	/// Cars other than 3 step x by 0.25 three times and then by -0.75 back to skin 0; car 3 steps
	/// by 0.25 twice and then by -0.5, so each cycle returns to the starting UVs.
	/// </summary>
	public virtual void incrementSkin()
	{
		if (car != 3)
		{
			if (presentSkin > 2)
			{
				presentSkin = 0;
				skinCar(-0.75f);
			}
			else
			{
				presentSkin++;
				skinCar(0.25f);
			}
		}
		else if (presentSkin > 1)
		{
			presentSkin = 0;
			skinCar(-0.5f);
		}
		else
		{
			presentSkin++;
			skinCar(0.25f);
		}
		if (!randomSkinSteps)
		{
			P31Prefs.SetInt("careerSkin", presentSkin);
		}
		print(RuntimeServices.op_Addition("Skin set as ", presentSkin));
	}
	
	public virtual void Main()
	{
	}
}
