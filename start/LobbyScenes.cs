// The racing menu's network lobby: the objects of the multiplayer host panel (race settings, the
// local player's car, paint and ready buttons, four player rows), the error panel's text, and the
// multiplayer menu object with the NetworkView its lobby messages go through and the NetService
// object under it (kept with it into the race).
using UnityEngine;

public static partial class Scenes
{
	static void BuildLobby(MenuLogic menu)
	{
		GameObject lobby = menu.multiplayerMenuObject;
		lobby.AddComponent<NetworkView>().stateSynchronization = NetworkStateSynchronization.Off;
		menu.mmrGameCenterFacilitator.transform.parent.parent = lobby.transform;

		Transform host = menu.hostPanel.transform;
		menu.mpTrackNameLabel = Text("Text_Track", host);
		menu.mpHostLeftButton = Control<UIButton>("Button_TrackLeft", host);
		menu.mpHostRightButton = Control<UIButton>("Button_TrackRight", host);
		menu.mpHostLapsButton = Control<UIStateToggleBtn>("Button_Laps", host);
		menu.mpHostLapsLabel = Control<UIStateToggleBtn>("Label_Laps", host);
		menu.mpHostUpgradesButton = Control<UIStateToggleBtn>("Button_Upgrades", host);
		menu.mpUpgradesButton = menu.mpHostUpgradesButton;
		menu.mpHostUpgradesLabel = Control<UIStateToggleBtn>("Label_Upgrades", host);
		menu.mpHostCarButton = Control<UIButton>("Button_Car", host);
		menu.mpHostPaintButton = Control<UIButton>("Button_Paint", host);
		menu.mpHostPaintLabel = Control<UIButton>("Label_Paint", host);
		menu.mpHostReadyButton = Control<UIButton>("Button_Ready", host);
		menu.mpHostEditButton = Control<UIButton>("Button_Edit", host);
		menu.mpHostStartButton = Control<UIButton>("Button_Start", host);
		menu.mpHostWaitingButton = Control<UIButton>("Button_Waiting", host);
		menu.mpHostPlayerNotch = new UIButton[4];
		menu.mpHostPlayerLabel = new SpriteText[4];
		menu.mpHostCarLabel = new SpriteText[4];
		menu.mpHostPaintjobLabel = new SpriteText[4];
		menu.mpHostStatusLabel = new SpriteText[4];
		for (int i = 0; i < 4; i++)
		{
			Transform row = Make("Player_" + (i + 1), host).transform;
			menu.mpHostPlayerNotch[i] = Control<UIButton>("Notch", row);
			menu.mpHostPlayerLabel[i] = Text("Text_Name", row);
			menu.mpHostCarLabel[i] = Text("Text_Car", row);
			menu.mpHostPaintjobLabel[i] = Text("Text_Paint", row);
			menu.mpHostStatusLabel[i] = Text("Text_Status", row);
			row.position = new Vector3(0f, 3f - 2f * i, 0f);
		}

		menu.mpErrorText = Text("Text_Error", menu.mpErrorPanel.transform);
		menu.mpErrorOkButton = Control<UIButton>("Button_OK", menu.mpErrorPanel.transform);
	}

	/// <summary>An EZ GUI control of the panel.</summary>
	static T Control<T>(string name, Transform parent) where T : Component
	{
		return (T)Make(name, parent, typeof(T)).GetComponent(typeof(T));
	}
}
