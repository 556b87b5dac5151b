// The start host's scene table: which components sit on which objects of each scene, their
// inspector values, and the prefabs that Resources.Load asks for. No game logic lives here.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The scene the player starts in when none is named.</summary>
	public static string Default = "Init";

	public static void RegisterAll()
	{
		RegisterToolScenes();
		RegisterRacingScenes();
		RegisterNetScenes();
		RegisterPlaneScenes();
		RegisterTrackScenes();
	}

	/// <summary>A scene object with its components, as the scene file would hold it.</summary>
	static GameObject Make(string name, Transform parent, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>The camera most scenes hold: tagged MainCamera, with its GUI layer and listener.</summary>
	static GameObject MainCamera(string name)
	{
		GameObject cam = Make(name, null, typeof(Camera), typeof(GUILayer), typeof(AudioListener));
		cam.tag = "MainCamera";
		return cam;
	}
}
