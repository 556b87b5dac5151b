// Objects of the racing main menu for the championship choice, the options, the store, the social
// links, the exit confirm, Game Center and the options' credits; and the credits scene
// (Track_Credits) that the menu loads after the last cup.
using UnityEngine;

public static partial class Scenes
{
	static void MenuParts(MenuLogic menu, Transform ui)
	{
		// Championship choice: a button a championship (ChooseCareer0..2), the art of the careers.
		Transform careers = menu.chooseCareerPanel.transform;
		for (int i = 0; i < 3; i++) Make("Button_Career" + i, careers, typeof(UIButton));
		Make("CareerArt", careers, typeof(MeshRenderer), typeof(CareerTexturecheck));

		// Options: the audio tab's sliders and toggle, the controls tab's toggles.
		Transform audio = menu.optionsAudioPanel.transform;
		menu.optionsMusicSlider = (UISlider)Make("Slider_Music", audio, typeof(UISlider)).GetComponent(typeof(UISlider));
		menu.optionsSoundSlider = (UISlider)Make("Slider_Sound", audio, typeof(UISlider)).GetComponent(typeof(UISlider));
		menu.optionsAudioToggle = Toggle("Toggle_Audio", audio);
		Transform controls = menu.optionsControlsPanel.transform;
		menu.optionsButtonFlipControls = Toggle("Toggle_Flip", controls);
		menu.optionsButtonAutoAccel = Toggle("Toggle_AutoAccel", controls);
		menu.optionsShakeToggle = Toggle("Toggle_Shake", controls);
		menu.optionsSelectionObject = Make("OptionsSelection", menu.panelOptions.transform).transform;
		// The options' credits tab (gotoCreditOptions): its own camera over the roll, which
		// CreditsHandler scrolls.
		menu.creditContainer = Hidden("Credits", null);
		CreditsRoll(menu.creditContainer, Make("CreditsCamera", menu.creditContainer.transform, typeof(Camera)).transform);

		// The store: its screen on the sponsor panel, and the buttons that open it, shown only
		// where the build has a store.
		Make("Store", menu.sponsorPanel.transform, typeof(InAppStore));
		Make("Button_Store", menu.animated3DButtons.transform, typeof(UIButton), typeof(StoreToggle));
		Make("Button_Sponsor", menu.purchaseConfirmPoor.transform, typeof(UIButton), typeof(StoreToggle));
		Make("Button_SponsorCareer", menu.carSelectPanel.transform, typeof(UIButton), typeof(StoreToggle));
		Transform mid = menu.winningsText.transform.parent;
		Make("PurchaseSponsor", mid, typeof(UIButton));
		Text("Text_WinningLabel", mid).Text = "Career Cash";
		Make("MoneyFocus", mid);

		// The social links' confirm, and the exit confirm.
		menu.genericConfirmText = Text("Text_Confirm", menu.genericConfirmPanel.transform);
		Transform exit = ui.Find("Panel-Confirm-Exit");
		Make("Button_Exit", exit, typeof(UIButton));
		Make("Button_CancelExit", exit, typeof(UIButton));

		// Game Center's buttons, on the platform that has it.
		GameObject gameCenter = Make("GameCenter", null, typeof(GameCenterHandlers), typeof(PlatformControl));
		gameCenter.GetComponent<PlatformControl>().platform = PlatformControl.Platforms.IOS;
		Make("Button_Leaderboards", gameCenter.transform, typeof(UIButton));
		Make("Button_Achievements", gameCenter.transform, typeof(UIButton));
	}

	static UIStateToggleBtn Toggle(string name, Transform parent)
	{
		return (UIStateToggleBtn)Make(name, parent, typeof(UIStateToggleBtn)).GetComponent(typeof(UIStateToggleBtn));
	}

	/// <summary>The credits roll: the main camera plays it (CreditHandler), then fades out on the
	/// loading screen that the boot scene keeps (GameManager/LoadingScreen) and loads the menu.</summary>
	static void BuildCredits()
	{
		GameObject camera = MainCamera("Main Camera");
		camera.AddComponent(typeof(AudioSource));
		Animation roll = (Animation)camera.AddComponent(typeof(Animation));
		roll.AddClip(new AnimationClip { name = "Credits", length = 90f }, "Credits");
		roll.clip = roll.GetClip("Credits");
		camera.AddComponent(typeof(CreditHandler));
		CreditsRoll(Make("Credits", null), camera.transform);
	}

	/// <summary>The credits' scroller (CreditsHandler) on the object given, scrolling scrollCam: a
	/// drag is read on a touch box before a fixed camera of its own, away from the scene's other
	/// colliders; Escape goes to the close button CreditButton (TutorialHandler), which ends the
	/// roll.</summary>
	static void CreditsRoll(GameObject credits, Transform scrollCam)
	{
		CreditsHandler roll = (CreditsHandler)credits.AddComponent(typeof(CreditsHandler));
		roll.scrollCam = scrollCam;
		roll.rayCam = (Camera)Make("TouchCamera", credits.transform, typeof(Camera)).GetComponent(typeof(Camera));
		roll.rayCam.transform.position = new Vector3(0f, 0f, -100f);
		roll.hitBox = Make("TouchBox", roll.rayCam.transform, typeof(BoxCollider)).transform;
		roll.hitBox.localPosition = new Vector3(0f, 0f, 5f);
		roll.hitBox.localScale = new Vector3(10f, 6f, 1f);
		GameObject close = Make("CreditButton", credits.transform, typeof(GUITexture), typeof(TutorialHandler));
		close.transform.position = new Vector3(0.9f, 0.1f, 0f);
		close.transform.localScale = new Vector3(0.12f, 0.1f, 1f);
		close.guiTexture.texture = new Texture2D(128, 64) { name = "credits_button_close" };
	}
}
