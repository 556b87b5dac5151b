// Scenes of the shared tools: the pop-up message box, the platform helpers and the GameKit
// raw-send test screen.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterToolScenes()
	{
		Engine.RegisterScene("MessageBox", () =>
		{
			MainCamera("Main Camera");
			Make("Popup", null, typeof(MessageBox));
		});
		Engine.RegisterScene("PlatformUtils", () =>
		{
			MainCamera("Main Camera");
			Make("PlatformUtils", null, typeof(PlatformUtils));
		});
		Engine.RegisterScene("GameKitTestScene", () =>
		{
			MainCamera("Main Camera");
			Make("GameKitTestObject", null, typeof(GameKitTestObject));
			Make("GameKitGUIManager", null, typeof(GameKitRawSendGUIManager));
		});
	}
}
