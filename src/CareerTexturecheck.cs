/*
 * Sets this object's material texture on wake: when the newCareerPurshased preference is 1 it uses
 * unlockedCareers, otherwise it uses unlockedLockedCareers.
 */
using UnityEngine;

[System.Serializable]
public class CareerTexturecheck : MonoBehaviour
{

    public void Awake()
    {

        if (PlayerPrefs.GetInt("newCareerPurshased") == 1)
        {

            renderer.material.mainTexture = (Texture2D) Resources.Load("unlockedCareers",typeof(Texture2D));
        }
        else
        {
            renderer.material.mainTexture = (Texture2D)Resources.Load("unlockedLockedCareers", typeof(Texture2D));
        }
    }
}
