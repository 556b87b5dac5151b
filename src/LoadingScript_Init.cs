/*
 * Boot-scene startup. It sets the stereo mode and picks the loading-screen image from the platform
 * flags. It writes defaults for missing audio and control settings and sets up the first four car
 * slots. It then waits until PackedManager reports unpacking done and loads level 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LoadingScript_Init : MonoBehaviour
{
    public GameObject loadingScreen ;
 
    public void Awake() {
    }
      
    public IEnumerator Start() {
          Stereo3d.mode = Stereo3d.Stereo3dMode.RGmode;

          GameObject loadingScreenGui = GameObject.Find("GameManager/LoadingScreen");
         
          string loadingImage = null; 
      
          if(GameManager.isHD) loadingImage = "MenuScreen_OutofFocus_WithLogo_iPad";
          else                 loadingImage = "MenuScreen_OutofFocus_WithLogo";
      
          // The PC image overrides either HD choice.
          if (GameManager.isPC)        loadingImage = "MenuScreen_OutofFocus_PC";
         
          loadingScreenGui.SendMessage("setTexture", loadingImage);
         

       
        // Only missing keys are written, so saved player settings survive each launch.
        if (!P31Prefs.HasKey("musicOn")) P31Prefs.SetInt("musicOn", 1);
        if (!P31Prefs.HasKey("musicVolume")) P31Prefs.SetFloat("musicVolume", 0.5f);
        if (!P31Prefs.HasKey("musicSlider")) P31Prefs.SetInt("musicSlider", 8);
        if (!P31Prefs.HasKey("soundOn")) P31Prefs.SetInt("soundOn", 1);
        if (!P31Prefs.HasKey("soundSlider")) P31Prefs.SetInt("soundSlider", 8);
        if (!P31Prefs.HasKey("soundVolume")) P31Prefs.SetFloat("soundVolume", 1.0f);
        if (!P31Prefs.HasKey("dynamicZoom")) P31Prefs.SetInt("dynamicZoom", 1);
        if (!P31Prefs.HasKey("controlScheme")) P31Prefs.SetInt("controlScheme", 0);
        if (!P31Prefs.HasKey("controlRight")) P31Prefs.SetInt("controlRight", 0);
        if (!P31Prefs.HasKey("controlAutoAccel")) P31Prefs.SetInt("controlAutoAccel", 0);

        for (int i = 0; i < 4; i++)
        {

            // The carSlot key marks a slot as set up. On first run with i = 2 it zeroes car2
            // nitro, turbo, tires and engine, sets carSlot2 and unlocks carDisplayName[2]. Later
            // runs skip the slot.
            if (!CryptoManager.HasKey("carSlot" + i))
            {

                CryptoManager.SetInt("car" + i + "nitro", 0);
                CryptoManager.SetInt("car" + i + "turbo", 0);
                CryptoManager.SetInt("car" + i + "tires", 0);
                CryptoManager.SetInt("car" + i + "engine", 0);

                CryptoManager.SetInt("carSlot" + i, 1);

                CryptoManager.SetInt(GameManager.carDisplayName[i] + "_unlocked", 1);


            }

        }

        // After one frame the coroutine polls every frame until unpacking completes, and only then
        // loads the level.
        yield return null;

        while (!PackedManager.unpacked) yield return null;

        Application.LoadLevel(GameManager.levelFileName[0]);


       
       
    }
}
