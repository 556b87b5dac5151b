using UnityEngine;

/// <summary>
/// The enum, bundleGroupNames and bundleGroupMaterialPaths are indexed by the same position and
/// must stay in the same order and length.
/// </summary>
public static class PackedManager {
	#region Setup
	/* 
		** Set for every content patch **
		1. Export all bundles to unity3d
		2. Copy all unity3d folder to Device/Resources_Packaged
		3. Increment obb version below
		4. Copy the source to a .bak folder
	
		Methods to Load Textures / Materials / Audio in Content Unpacker
	*/

	//increment when a new obb file is required and loads are to be refreshed
	//this will increment the cache version and clean up the last one loaded
	public const int obbVersion = 15;
	public const string rawPackagedResources = "Resources_Packaged/"; //<--- linked to bundle. Do not change
	
	//1.  Set new bundle groups - move this to bottom of list to not break links with previous bundles
	public enum bundleGroups{//asset bundle associations
		TextureTrack1,
		TextureTrack2,
		TextureTrack3,
		TextureTrack4,
		TextureTrack5,
		TextureQuickRace,
		TextureCups,
		TextureCars,
		TextureLoading,
		AudioAmbience,
		AudioMusic,
		Atlases
	}

	//Link bundle group name to the store name - do not change
	public static string[] bundleGroupNames = new string[]{//bundle names - linked to folders in store Project
		"Tracks1",
		"Tracks2",
		"Tracks3",
		"Tracks4",
		"Tracks5",
		
		"QuickRace",
		"Cups",
		
		"Cars",
		"Loading",
		
		"Ambience",
		"Music",
		"Atlases"
	};

	//Bundle paths for materials within bundle groups - may not be required for audio
	public static string[] bundleGroupMaterialPaths = new string[]{
		"MaterialsTracks1",
		"MaterialsTracks2",
		"MaterialsTracks3",
		"MaterialsTracks4",
		"MaterialsTracks5",
		
		null, // Tracks: quickrace
		"MaterialsCar",
		
		null,
		null, //loading: Assigned on runtime
		
		null, //Audio: Assigned on runtime
		null, //Audio: Assigned on runtime
		
		"MaterialsAtlases"
	};

	/// <summary>
	/// Has one slot per bundle name, and each slot is filled in by the unpacker.
	/// </summary>
	public static AssetBundle[] bundles = new AssetBundle[bundleGroupNames.Length];
	
	public static bool unpacked = false;
	public static bool loadFromBundle = false;
	
	//Set bundle location, example: WP
	public static string BundleLocation(int type){ //<--- not editable
		// Uses a literal string equal to rawPackagedResources, so the two must stay in step.
		return "file://" + Application.dataPath + "/" + "Resources_Packaged/" + bundleGroupNames[type] + ".unity3d";
	}
	#endregion Setup
	
	//Only used for menu loading
	public static Texture2D LoadTextureFromProject(int type, string textureName){
		return LoadTexture(type, textureName, true);
	}
	
	//For general textures (not included in obb bundle)
	//This calls general texture load and passes the enum as an int
	public static Texture2D LoadTexture(bundleGroups type, string textureName){
		return (LoadTexture((int)type, textureName, false));
	}

	//This is the general texture load method - the Materials are assigned here also
	public static Texture2D LoadTexture(int type, string textureName, bool loadFromProject = false){
		// 2. Set new load method here:  //We need a new load method for any new bundle group
		//Add new method if trying to load from new bundle (see below for gms case example)
		
		 //Menu assets - Loading, Atlases
		if(type == (int)bundleGroups.TextureLoading){//loading bundle assets
			// Loading-group textures are only loaded from plain Resources when the name matches
			// MenuScreen_ or equals Black. Any other name falls through to the packaged path
			// unchanged.
			if(textureName.Contains("MenuScreen_") || textureName == "Black"){ //notification pop black
				//Full scene texture has been included in the screen texture
				//it will be about 100x faster to have it included here
				return Resources.Load(textureName, typeof(Texture2D)) as Texture2D;
			}
		}
		else if(type >= (int)bundleGroups.TextureTrack1 && type <= (int)bundleGroups.TextureTrack5){//tracks - one texture map for untrans, bl and transparency
			if(textureName.Contains("_transparent")){
				// Track texture names are trimmed to their base and given _Map, e.g.
				// Road_transparent becomes Road_Map, so all variants share one map.
				textureName = textureName.Substring(0, textureName.IndexOf("_transparent"));
			}
			
			if(textureName.Contains("_reflection")){//clip at _reflection
				textureName = textureName.Substring(0, textureName.IndexOf("_reflection"));
			}

			textureName += "_Map";
			
			Debug.Log("assigning texture " + textureName + " from bundle " + bundles[type] +bundleGroupNames[type]);
 		}
		else if(type == (int)bundleGroups.TextureCars){
			if(textureName.Contains("Wheel")){
				textureName = "MenuCar_Tyres";
			}
		}
		else if(type == (int)bundleGroups.TextureQuickRace || type == (int)bundleGroups.TextureCups || type == (int)bundleGroups.Atlases){//read from only one bundle type
			//leave alone	
		}
		else{//return empty2d
			Debug.LogWarning("This texture type not yet implimented. Blank texture returned");
			// Unknown groups, including the audio groups, get a 0x0 texture instead of null.
			return new Texture2D(0, 0);
		}

		//resource location
		string textureLocation = rawPackagedResources + bundleGroupNames[type] + "/";
		
		//Return Texture
		Texture2D tex = Resources.Load(textureLocation + textureName) as Texture2D;
			
		//Error window
		if(tex == null){
			BundleError(textureName, textureLocation);
			return null;
		}
		
		return tex;
	}
	
	//For audio there is no dynamic floating mixer loading on UnityPlay
	public static AudioClip LoadAudio(PackedManager.bundleGroups type, string audioName){
		switch(type){
		case bundleGroups.AudioMusic://audio Music
			AudioClip game = Resources.Load(rawPackagedResources + bundleGroupNames[(int)type] + "/Music_" + audioName) as AudioClip;
			// Fallback when there is no music for the name. On the credits level it uses Track8;
			// otherwise it strips the _Night suffix when the name has one.
			if(game == null){//some tracks inc night like trk9_night, this changes it to trk9 for the music
				if(Application.loadedLevelName == "Track_Credits"){
					audioName = "Track8";
				} else if(audioName.Contains("_Night")) {
					audioName = audioName.Substring(0, audioName.IndexOf("_Night"));
				}
				game = Resources.Load(rawPackagedResources + bundleGroupNames[(int)type] + "/Music_" + audioName) as AudioClip;
			}
			return game; //Music
		case bundleGroups.AudioAmbience://Ambience
			return Resources.Load(rawPackagedResources + bundleGroupNames[(int)type] + "/Ambience_" + audioName) as AudioClip; //Ambience Sounds
		default://return empty clip
			Debug.LogWarning("This audio type not yet implimented. Blank audio clip returned");
			// Unknown audio groups get an empty AudioClip rather than null.
			return new AudioClip();
		}
	}
	
	static void BundleError(string missingAsset, string bundleLocation){
		Debug.LogWarning(missingAsset + " not found in bundle " + bundleLocation + ", Showing Error");
	}
}
