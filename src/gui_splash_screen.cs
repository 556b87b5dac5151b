/*
 * Shows each splash_textures entry in turn over its own camera background color, then loads the
 * next scene in build order. A coroutine started in Awake advances the index that OnGUI reads to
 * pick the texture.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class SplashTextureInfo{public Texture splash_texture;public float show_time= 5f;public Color background_color= new Color(0,0,0,1);}
[Serializable]
public class gui_splash_screen : MonoBehaviour{
public GUISkin mySkin;
public SplashTextureInfo[] splash_textures;
private  int m_texture_ix;
public virtual void  Awake (){StartCoroutine_Auto(ChangeTextureIxCR());}
public virtual IEnumerator  ChangeTextureIxCR (){
		while(true){
			Camera.main.backgroundColor= splash_textures[m_texture_ix].background_color;
			// Example: show_times of 2 and 3 give image 0 for 2 s, then image 1 for 3 s, then the
			// load; the index stays on the last entry meanwhile.
			yield return new WaitForSeconds(splash_textures[m_texture_ix].show_time);
			if(m_texture_ix<splash_textures.Length-1)m_texture_ix++;
			else Application.LoadLevel(Application.loadedLevel+1);
		}
	}
public virtual void  OnGUI (){GUI.skin= mySkin;GUI.Label(PlatformUtils.GuiRect(160,240,20,20)," ");if(PlatformUtils.IsLandscape())GUI.DrawTexture(PlatformUtils.GuiRect(-96,0,512,480),splash_textures[m_texture_ix].splash_texture,ScaleMode.ScaleToFit,false);else GUI.DrawTexture(PlatformUtils.GuiRect(0,0,320,480),splash_textures[m_texture_ix].splash_texture,ScaleMode.ScaleToFit,false);}
}
