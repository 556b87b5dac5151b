// Scenes of the racing title: the boot scene (the GameManager object with its loading screen), the
// bridge back to the menu, and the prefabs that the menu loads (the garage cars).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The garage car models, one a car (Resources.Load(carResourceName[n])).</summary>
	static readonly string[] s_carResourceNames = {
		"Car1", "Car2", "Car3", "Car4", "Car5", "Car6", "Car7", "Car8", "Car9", "Car10",
		"Car11", "Car12", "Car13", "Car14", "Car15", "Car16", "Car17", "Car18", "Car19", "Car20" };

	static void RegisterRacingScenes()
	{
		Engine.RegisterScene("Init", () =>
		{
			MainCamera("Main Camera");
			GameObject gameManager = Make("GameManager", null, typeof(GameManager), typeof(LoadingScript_Init), typeof(PackedContentUnpacker));
			Engine.FillBlanks(gameManager.GetComponent<PackedContentUnpacker>());
			GameObject loadingScreen = Make("LoadingScreen", gameManager.transform, typeof(GUITexture), typeof(LoadingScreen));
			loadingScreen.transform.position = new Vector3(0.5f, 0.5f, 0f);
			gameManager.GetComponent<LoadingScript_Init>().loadingScreen = loadingScreen;
		});
		Engine.RegisterScene("Track_Empty", () =>
		{
			MainCamera("Main Camera");
			GameObject version = Make("DEBUG_VersionDisplay", null, typeof(GUIText));
			version.transform.position = new Vector3(0.02f, 0.05f, 0f);
			Make("JumpToMenu", null, typeof(JumpToMenu));
		});
		foreach (string car in s_carResourceNames)
		{
			string name = car;
			Engine.RegisterPrefab(name, () =>
			{
				GameObject model = Make(name, null, typeof(MeshFilter), typeof(MeshRenderer));
				Make("CarBody", model.transform, typeof(MeshFilter), typeof(MeshRenderer));
				return model.transform;
			});
		}
	}
}
