using UnityEngine;
using System.Collections;

public class PackedContentUnpacker : MonoBehaviour {
	//loading bar
	public GUIStyle loadingStyle;
	public GUISkin loadingSkin;
	public Texture2D loadingBackground;
	public Texture2D loadingSegment;
	public Font loadingTextHeading;
	public Font loadingTextPercentage;
	/// <summary>
	/// Starts at 1 because it is used as a 1-based count and indexed with -1 for the current group
	/// name.
	/// </summary>
	int loadingProgress = 1;
	
	//Unpacks or makes ready the art assets - happens separate to P31Splash so that first start doesn't seem to 'hang'
	//Unpacking may take up to 1 minute, so a nice loading bar is good 
	void Awake () {
		StartCoroutine(UnpackAssets());	
	}
	
	IEnumerator UnpackAssets(){
		if(!PackedManager.loadFromBundle){
			PackedManager.unpacked = true;
			yield break;
		}
		
		// The cache is cleared once for each obbVersion, and a flag saved per version marks that
		// it has been done.
		if(!P31Prefs.getBool("Cached" + PackedManager.obbVersion)){
			Caching.CleanCache(); //cleanup any previous versions of scene gms & texture unity3d files
			P31Prefs.setBool("Cached" + PackedManager.obbVersion, true);
		}	

		for(int i = 0; i < PackedManager.bundleGroupNames.Length; i++){
			// Bundles load one after another, so the progress count matches the number of finished
			// groups.
			yield return StartCoroutine(LoadBundlesFromOBB(i));
			// After the last group this reaches Length + 1; unpacked is set with no yield in
			// between, so OnGUI never indexes past the end.
			loadingProgress ++;			
		}

		PlayerPrefs.SetInt("Unpacked", 1);//set to true after first loading is complete
		PackedManager.unpacked = true;
		yield return null;
	}
	
	//Loading / Downloading Assets bar
	void OnGUI(){
		if(PackedManager.loadFromBundle){
			GUI.depth = 0; //set to front
			
			//Horizontal Bar Values
			float gap = 7;
			// Divides the width into Length + 1 slots, leaving spare room for the margin. Example:
			// 12 groups on 1300 px give 100 - 7 = 93 px per bar.
			float singleBarWidth = (Screen.width/(PackedManager.bundleGroupNames.Length+1))-gap;
			float startPos = 0.25f*singleBarWidth;
	
			//Make loading bar
		  	if(!PackedManager.unpacked){
				//Draw background
				for(int i = 0; i < Screen.width; i++){
					GUI.Box(new Rect(i, 0, loadingBackground.width, 0.89f*loadingBackground.height), loadingBackground, loadingStyle);
				}

				//Header text & font
				loadingStyle.font = loadingTextHeading; 
				
				//Make sure it grammatically correct!
				string loadingType = PackedManager.bundleGroupNames[loadingProgress-1];
				if(loadingType == "Loading"){
					loadingType = "Screens";
				}
				
				string loadingText = "Installing";
				if(PlayerPrefs.GetInt("Unpacked") == 1){
					loadingText = "Loading";
				}
				GUI.Label(new Rect(0, 17, Screen.width, 25), loadingText +  ": " + loadingType, loadingStyle);
				
				//Number font Text
				loadingStyle.font = loadingTextPercentage; 
				
				int barCount = PackedManager.bundleGroupNames.Length ;
				GUI.Label(new Rect(0.92f*Screen.width, 48, 70, 40), loadingProgress  + "/" + barCount, loadingStyle);
	
				//Loading bar
				loadingStyle.normal.background = loadingSegment;
				// Draws loadingProgress segments, starting at a quarter of a bar width from the
				// left.
				for(int i = 1; i < loadingProgress+1; i++){
					GUI.Box(new Rect(startPos, 58, singleBarWidth, 0.4f*45), string.Empty, loadingStyle);
					startPos += (singleBarWidth + gap);
				}
				
				// Clears the shared style's background so later uses of loadingStyle don't draw
				// the segment texture.
				loadingStyle.normal.background = null;
				startPos = 0;
		   }
		}
	}

	//#-#-#-#-#-#-#-#-# TEXTURE LOADERS #-#-#-#-#-#-#-#-#
	//#-#-#-#-#-#-#-#-#  MATERIALS  #-#-#-#-#-#-#-#-#
	ArrayList LoadMaterials(PackedManager.bundleGroups type){
		return LoadMaterials((int)type);
	}
	
	ArrayList LoadMaterials(int type){
		ArrayList materials = new ArrayList();
		Object[] mats = Resources.LoadAll(PackedManager.bundleGroupMaterialPaths[type], typeof(Material));	
		foreach(Material mat in mats){
			materials.Add(mat); //add to material array
		}
		return materials;
	}
	
	//For any tex groups we need to assign the textures at runtime (after load from obb)
	IEnumerator AssignTextures(PackedManager.bundleGroups type){//we need to assign textures on after loading
		yield return StartCoroutine(AssignTextures((int)type));
	}
	
	IEnumerator AssignTextures(int type){
		if(PackedManager.bundleGroupMaterialPaths[type] != null){ //if this is for assigning textures to some materials
			foreach(Material mat in LoadMaterials(type)){
				mat.mainTexture = PackedManager.LoadTexture(type, mat.name, false);
			}
		}			
		yield return null;
	}
	
	Texture2D AssignTexture(PackedManager.bundleGroups type, string texName){
		return AssignTexture((int)type, texName);
	}
	
	Texture2D AssignTexture(int type, string texName){
		Object[] mats = Resources.LoadAll(PackedManager.bundleGroupMaterialPaths[type], typeof(Material));
		
		foreach(Material mat in mats){ //Assign the 1 texture we want
			if(mat.name == texName){//same name!
				mat.mainTexture = PackedManager.LoadTexture(type, texName, false);
				return mat.mainTexture as Texture2D;
			}
		}
		return null;
	}

	#region Asset Bundles
	//Load all asset bundles from obb - we do it this way in Unity 4.3 as PC downloader doesn't have obb control ability
	IEnumerator LoadBundlesFromOBB(PackedManager.bundleGroups type){
		// Yields the enumerator itself rather than StartCoroutine, so it only waits as a nested
		// coroutine if the caller supports it.
		yield return LoadBundlesFromOBB((int)type);
	}
	
	IEnumerator LoadBundlesFromOBB(int type){		
		// The cache version is fixed at 1, so a bundle cached at a given URL is reused until the
		// cache is cleared.
		WWW localBundleRequest = WWW.LoadFromCacheOrDownload (PackedManager.BundleLocation(type), 1);
		yield return localBundleRequest;

		if (localBundleRequest.error != null){
			Debug.LogWarning(localBundleRequest.error);
			yield return null;
		} else {
			// On error the slot for this group stays null.
			PackedManager.bundles[type] = localBundleRequest.assetBundle;
			Debug.Log( PackedManager.bundleGroupNames[(int)type] + " bundle loaded");
			yield return null;
		}		
	}
	#endregion Asset Bundles
}
