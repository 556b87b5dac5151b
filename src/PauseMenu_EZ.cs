/*
 * Runs the in-game pause menu. Start finds its panels, sliders and toggles by name in the scene,
 * loads the saved volumes, hides the option subpanels and pauses the game. The public methods
 * handle the menu actions. They write control, shake and audio settings to GameManager statics and
 * persist them through P31Prefs, while shake and audio state are read back from PlayerPrefs.
 * Resume, restart and exit set isBusy, which this class never clears; it then blocks those actions
 * and openOptions and changeMusicVolume. Update adds scroll-wheel or arrow-key volume changes and
 * Escape navigation while paused.
 */
using System;


[Serializable]
public class PauseMenu_EZ : UnityEngine.MonoBehaviour
{
	private GameUIHandler Script__GameUIHandler;
	
	private Base_GameLogic_NEW GameLogic;
	
	private UnityEngine.GameObject panel_pauseMenu;
	
	private UnityEngine.GameObject panel_options;
	
	private UnityEngine.GameObject panel_controls;
	
	private UnityEngine.GameObject panel_audio;
	
	/// <summary>
	/// The left previews are indexed by control scheme 0–3, with index 3 the tank panel. The right
	/// (flipped) previews have only schemes 0–2, and showControlPanel() never indexes them with
	/// scheme 3.
	/// </summary>
	private UnityEngine.GameObject[] controlPanelsLeft;
	
	private UnityEngine.GameObject[] controlPanelsRight;
	
	private UIStateToggleBtn button_controlFlip;
	
	private UIStateToggleBtn button_autoAccel;
	
	private UISlider slider_music;
	
	private UISlider slider_sound;
	
	/// <summary>
	/// Both flags stay false until Start has loaded the saved volumes into the sliders. Until then
	/// changeSoundVolume and changeMusicVolume write nothing.
	/// </summary>
	private bool allLinked;
	
	private bool volumeSet;
	
	public UIStateToggleBtn optionsShakeToggle = null;
	
	public UIStateToggleBtn optionsAudioToggle = null;
	
	public UnityEngine.GameObject guiCam = null;
	
	/// <summary>
	/// Set by touchResume, restartLevel and touchExit. It is never reset here, so after one of them
	/// has started, later button presses are ignored.
	/// </summary>
	private bool isBusy;
	
	public PauseMenu_EZ()
	{
	}
	
	public virtual void  Start()
	{
		// The home button is enabled while this menu exists, and touchResume disables it again.
		UnityEngine.DTV.Leon.homeButtonDisabled = false;
		// These Find calls assume the named objects exist in the scene when the menu is created.
		this.Script__GameUIHandler = (GameUIHandler)UnityEngine.GameObject.Find("/UI_InGame(Clone)").GetComponent(typeof(GameUIHandler));
		this.GameLogic = UnityEngine.GameObject.Find("/GameLogic").GetComponent(typeof(Base_GameLogic_NEW)) as Base_GameLogic_NEW;
		this.panel_pauseMenu = UnityEngine.GameObject.Find("PauseMenu");
		this.panel_options = UnityEngine.GameObject.Find("Panel-Options");
		this.panel_controls = UnityEngine.GameObject.Find("SubPanel-Controls");
		this.panel_audio = UnityEngine.GameObject.Find("SubPanel-ControlAudio");
		this.controlPanelsLeft = new UnityEngine.GameObject[4];
		this.controlPanelsRight = new UnityEngine.GameObject[3];
		this.controlPanelsLeft[0] = UnityEngine.GameObject.Find("SubPanel-Controls-Slider-Left");
		this.controlPanelsRight[0] = UnityEngine.GameObject.Find("SubPanel-Controls-Slider-Right");
		this.controlPanelsLeft[1] = UnityEngine.GameObject.Find("SubPanel-Controls-Wheel-Left");
		this.controlPanelsRight[1] = UnityEngine.GameObject.Find("SubPanel-Controls-Wheel-Right");
		this.controlPanelsLeft[2] = UnityEngine.GameObject.Find("SubPanel-Controls-Toggle-Left");
		this.controlPanelsRight[2] = UnityEngine.GameObject.Find("SubPanel-Controls-Toggle-Right");
		this.controlPanelsLeft[3] = UnityEngine.GameObject.Find("SubPanel-Controls-Tank");
		this.button_controlFlip = (UIStateToggleBtn)UnityEngine.GameObject.Find("SubPanel-Controls/Button_FlipControls").GetComponent(typeof(UIStateToggleBtn));
		this.button_autoAccel = (UIStateToggleBtn)UnityEngine.GameObject.Find("SubPanel-Controls/Button_AutoAccel").GetComponent(typeof(UIStateToggleBtn));
		this.slider_music = (UISlider)UnityEngine.GameObject.Find("SubPanel-ControlAudio/MusicSlider").GetComponent(typeof(UISlider));
		this.slider_sound = (UISlider)UnityEngine.GameObject.Find("SubPanel-ControlAudio/SoundSlider").GetComponent(typeof(UISlider));
		// With no saved value, music starts at 0.5 and sound at 1. Both defaultValue and the
		// current Value are set from the stored prefs.
		this.slider_music.defaultValue = P31Prefs.GetFloat("musicVolume", 0.5f);
		this.slider_sound.defaultValue = P31Prefs.GetFloat("soundVolume", 1f);
		this.slider_music.Value = P31Prefs.GetFloat("musicVolume", 0.5f);
		this.slider_sound.Value = P31Prefs.GetFloat("soundVolume", 1f);
		this.volumeSet = true;
		this.allLinked = true;
		// The menu opens on the main pause panel, with options, controls, audio and every control
		// preview hidden.
		this.panel_options.SetActiveRecursively(false);
		this.panel_controls.SetActiveRecursively(false);
		this.panel_audio.SetActiveRecursively(false);
		GlobalEventController.PauseGame(true);
		this.showControlPanel(false);
		((AutoSpriteBase)this.optionsShakeToggle).SetState(UnityEngine.PlayerPrefs.GetInt("user_settings_ShakeOn"));
	}
	
	public virtual void  touchResume()
	{
		if (this.isBusy)
		{
			return;
		}
		// While blockOptions is set, resume does nothing.
		if (!GlobalEventController.blockOptions)
		{
			this.isBusy = true;
			GameUIHandler gameUIHandler = UnityEngine.GameObject.Find("UI_InGame(Clone)").GetComponent(typeof(GameUIHandler)) as GameUIHandler;
			gameUIHandler.setControlScheme(GameManager.user_settings_ControlScheme, GameManager.user_settings_ControlFlip, GameManager.user_settings_ControlAutoAccelerate, GameManager.MPplayer[0].upgradeLevel_Nitro);
			GlobalEventController.PauseGame(false);
			UnityEngine.Object.Destroy(this.transform.parent.gameObject);
			UnityEngine.DTV.SetPointerAsMouse(-1);
			UnityEngine.DTV.Leon.homeButtonDisabled = true;
		}
	}
	
	/// <summary>
	/// Returns from any options subpanel to the main pause panel and hides every control preview.
	/// </summary>
	public virtual void  returnToPause()
	{
		this.panel_pauseMenu.SetActiveRecursively(true);
		this.panel_options.SetActiveRecursively(false);
		this.panel_controls.SetActiveRecursively(false);
		this.panel_audio.SetActiveRecursively(false);
		if (GameManager.game_Mode == gameMode.multiplayer)
		{
			GlobalEventController.disable_Resume();
		}
		this.showControlPanel(false);
	}
	
	public virtual void  openOptions()
	{
		UnityEngine.MonoBehaviour.print("Options");
		if (this.isBusy)
		{
			return;
		}
		// Options opens on the audio subpanel, with the shake and audio toggles synced to the
		// stored values.
		this.panel_pauseMenu.SetActiveRecursively(false);
		this.panel_options.SetActiveRecursively(true);
		this.panel_audio.SetActiveRecursively(true);
		if (GameManager.game_Mode == gameMode.multiplayer)
		{
			GlobalEventController.disable_Resume();
		}
		((AutoSpriteBase)this.optionsShakeToggle).SetState(UnityEngine.PlayerPrefs.GetInt("user_settings_ShakeOn"));
		this.UpdateButtonState();
	}
	
	/// <summary>
	/// Toggle state 0 turns auto-accelerate off and anything else turns it on. The value is saved
	/// as 0/1 under "controlAutoAccel", then the preview is rebuilt.
	/// </summary>
	public virtual void  controlToggleAccel()
	{
		if (this.button_autoAccel.StateNum == 0)
		{
			GameManager.user_settings_ControlAutoAccelerate = false;
			P31Prefs.SetInt("controlAutoAccel", 0);
		}
		else
		{
			GameManager.user_settings_ControlAutoAccelerate = true;
			P31Prefs.SetInt("controlAutoAccel", 1);
		}
		this.showControlPanel();
	}
	
	/// <summary>
	/// Passes the shake toggle's state to GameManager: state 1 gives SetShake(1), any other state
	/// gives SetShake(0).
	/// </summary>
	public virtual void  controlToggleShake()
	{
		if (this.optionsShakeToggle.StateNum == 1)
		{
			GameManager.SetShake(1);
		}
		else
		{
			GameManager.SetShake(0);
		}
	}
	
	/// <summary>
	/// Flip is saved under "controlRight" as 0 or 1. The preview is then rebuilt so the left or
	/// right panel set is shown.
	/// </summary>
	public virtual void  controlToggleFlip()
	{
		if (this.button_controlFlip.StateNum == 0)
		{
			GameManager.user_settings_ControlFlip = false;
		}
		else
		{
			GameManager.user_settings_ControlFlip = true;
		}
		if (!GameManager.user_settings_ControlFlip)
		{
			P31Prefs.SetInt("controlRight", 0);
		}
		else
		{
			P31Prefs.SetInt("controlRight", 1);
		}
		this.showControlPanel();
	}
	
	/// <summary>
	/// Cycles the scheme downwards within 0–3: from 0 it wraps to 3, the tank scheme.
	/// </summary>
	public virtual void  controlsLeftArrow()
	{
		GameManager.user_settings_ControlScheme--;
		if (GameManager.user_settings_ControlScheme < 0)
		{
			GameManager.user_settings_ControlScheme = 3;
		}
		this.showControlPanel();
	}
	
	/// <summary>
	/// Cycles upwards: 3 wraps to 0. This keeps the scheme a valid index for showControlPanel().
	/// </summary>
	public virtual void  controlsRightArrow()
	{
		GameManager.user_settings_ControlScheme++;
		if (GameManager.user_settings_ControlScheme > 3)
		{
			GameManager.user_settings_ControlScheme = 0;
		}
		this.showControlPanel();
	}
	
	public virtual void  gotoAudioOptions()
	{
		this.showControlPanel(false);
		this.panel_controls.SetActiveRecursively(false);
		this.panel_audio.SetActiveRecursively(true);
		// The sliders are reloaded from the saved volumes only when the stored audio setting is 0.
		if (
			UnityEngine.PlayerPrefs.GetInt("user_settings_AudioOn") == 0
		)
		{
			this.slider_music.Value = P31Prefs.GetFloat("musicVolume", 0.5f);
			this.slider_sound.Value = P31Prefs.GetFloat("soundVolume", 1f);
		}
		this.UpdateButtonState();
	}
	
	public virtual void  UpdateButtonState()
	{
		// Logs the stored audio setting and the toggle state before and after it is applied to the
		// audio toggle.
		UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("Music setting: ", UnityEngine.PlayerPrefs.GetInt("user_settings_AudioOn")));
		UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("Button setting before: ", this.optionsAudioToggle.StateNum));
		this.optionsAudioToggle.SetToggleState(UnityEngine.PlayerPrefs.GetInt("user_settings_AudioOn"));
		UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("Button setting after: ", this.optionsAudioToggle.StateNum));
	}
	
	/// <summary>
	/// Saves the sound volume, stores it in GameManager and asks every object under Audio_Ambience
	/// to re-read it. DontRequireReceiver avoids errors from objects that have no changeVolume
	/// handler.
	/// </summary>
	public virtual void  changeSoundVolume()
	{
		if (this.allLinked && this.volumeSet)
		{
			P31Prefs.SetFloat("soundVolume", this.slider_sound.Value);
			GameManager.user_settings_SoundVolume = this.slider_sound.Value;
			UnityEngine.GameObject.Find("Audio_Ambience").BroadcastMessage("changeVolume", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void  gotoControlOptions()
	{
		// The bool overload acts only on false, so this call leaves the previews alone. The
		// parameterless call at the end shows the preview for the current settings.
		this.showControlPanel(true);
		this.panel_controls.SetActiveRecursively(true);
		this.panel_audio.SetActiveRecursively(false);
		this.showControlPanel();
	}
	
	public virtual void  changeMusicVolume()
	{
		UnityEngine.MonoBehaviour.print("Changing volume");
		if (this.isBusy)
		{
			return;
		}
		// Music is saved only while the stored audio setting is 0. Dragging music to 0 sets audio
		// state 1 and the toggle to 1, which matches pressing the audio toggle into state 1. Any
		// non-zero value sets both back to 0.
		if (this.allLinked && this.volumeSet && UnityEngine.PlayerPrefs.GetInt("user_settings_AudioOn") == 0)
		{
			P31Prefs.SetFloat("musicVolume", this.slider_music.Value);
			UnityEngine.Camera.main.gameObject.SendMessage("changeMusicVolume", this.slider_music.Value);
			if (this.slider_music.Value == 0)
			{
				GameManager.SetAudio(1);
				this.optionsAudioToggle.SetToggleState(1);
			}
			else
			{
				GameManager.SetAudio(0);
				this.optionsAudioToggle.SetToggleState(0);
			}
		}
	}
	
	/// <summary>
	/// With false, hides all seven control previews. With true, it does nothing.
	/// </summary>
	public virtual void  showControlPanel(bool toggleState)
	{
		if (!toggleState)
		{
			int index = 0;
			for (; index < this.controlPanelsLeft.Length; index++)
			{
				UnityEngine.GameObject leftPanel = this.controlPanelsLeft[index];
				leftPanel.SetActiveRecursively(false);
			}
			index = 0;
			for (; index < this.controlPanelsRight.Length; index++)
			{
				UnityEngine.GameObject rightPanel = this.controlPanelsRight[index];
				rightPanel.SetActiveRecursively(false);
			}
		}
	}
	
	public virtual void  restartLevel()
	{
		if (this.isBusy)
		{
			return;
		}
		this.isBusy = true;
		// Multiplayer asks GlobalEventController to restart the race. Single-player reloads the
		// current level. Both unpause and start the audio fade.
		if (GameManager.game_Mode == gameMode.multiplayer)
		{
			GlobalEventController.RestartMPRace();
			GlobalEventController.PauseGame(false);
			this.StartCoroutine_Auto(this.fadeAudio());
		}
		else
		{
			GlobalEventController.PauseGame(false);
			this.StartCoroutine_Auto(this.fadeAudio());
			UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
		}
	}
	
	public virtual void  showControlPanel()
	{
		// Syncs the flip and auto-accelerate toggles with GameManager. Scheme 3 greys out both
		// buttons.
		if (GameManager.user_settings_ControlFlip)
		{
			((AutoSpriteBase)this.button_controlFlip).SetState(1);
		}
		else
		{
			((AutoSpriteBase)this.button_controlFlip).SetState(0);
		}
		if (GameManager.user_settings_ControlScheme == 3)
		{
			((SpriteRoot)this.button_controlFlip).SetColor(UnityEngine.Color.grey);
			((SpriteRoot)this.button_autoAccel).SetColor(UnityEngine.Color.grey);
		}
		else
		{
			((SpriteRoot)this.button_controlFlip).SetColor(UnityEngine.Color.white);
			((SpriteRoot)this.button_autoAccel).SetColor(UnityEngine.Color.white);
		}
		if (GameManager.user_settings_ControlAutoAccelerate)
		{
			((AutoSpriteBase)this.button_autoAccel).SetState(1);
		}
		else
		{
			((AutoSpriteBase)this.button_autoAccel).SetState(0);
		}
		// All previews are hidden first, so exactly one is active afterwards.
		int index = 0;
		for (; index < this.controlPanelsLeft.Length; index++)
		{
			UnityEngine.GameObject leftPanel = this.controlPanelsLeft[index];
			leftPanel.SetActiveRecursively(false);
		}
		index = 0;
		for (; index < this.controlPanelsRight.Length; index++)
		{
			UnityEngine.GameObject rightPanel = this.controlPanelsRight[index];
			rightPanel.SetActiveRecursively(false);
		}
		UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("Show control panel - Control state : ", GameManager.user_settings_ControlScheme));
		// Scheme 3 always shows the tank preview, whatever the flip setting. Otherwise flip picks
		// the right or left set by scheme, for example scheme 1 with flip on shows
		// SubPanel-Controls-Wheel-Right.
		if (GameManager.user_settings_ControlScheme == 3)
		{
			this.controlPanelsLeft[3].SetActiveRecursively(true);
		}
		else if (GameManager.user_settings_ControlFlip)
		{
			this.controlPanelsRight[GameManager.user_settings_ControlScheme].SetActiveRecursively(true);
			bool hasAcceleratorLabel;
			if (GameManager.user_settings_ControlAutoAccelerate)
			{
				// The GameObject is converted to bool, which is true only when Find returned a
				// live object. With auto-accelerate on, the preview's accelerator label is hidden
				// if it has one.
				hasAcceleratorLabel = UnityEngine.GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.controlPanelsRight[GameManager.user_settings_ControlScheme].name, "/Label_Accellerator"));
			}
			else
			{
				hasAcceleratorLabel = false;
			}
			if (hasAcceleratorLabel)
			{
				UnityEngine.GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.controlPanelsRight[GameManager.user_settings_ControlScheme].name, "/Label_Accellerator")).active = false;
			}
		}
		else
		{
			this.controlPanelsLeft[GameManager.user_settings_ControlScheme].SetActiveRecursively(true);
			bool hasAcceleratorLabel;
			if (GameManager.user_settings_ControlAutoAccelerate)
			{
				hasAcceleratorLabel = UnityEngine.GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.controlPanelsLeft[GameManager.user_settings_ControlScheme].name, "/Label_Accellerator"));
			}
			else
			{
				hasAcceleratorLabel = false;
			}
			if (hasAcceleratorLabel)
			{
				UnityEngine.GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.controlPanelsLeft[GameManager.user_settings_ControlScheme].name, "/Label_Accellerator")).active = false;
			}
		}
		// The scheme is saved on every rebuild, including those from the flip and accelerate
		// toggles.
		P31Prefs.SetInt("controlScheme", GameManager.user_settings_ControlScheme);
	}
	
	public virtual void  touchExit()
	{
		if (this.isBusy)
		{
			return;
		}
		this.isBusy = true;
		// On exit, stereo 3D is turned off, pauseReady is cleared and any open network session is
		// closed. Career and quick race set a flag for where the main menu should open.
		UnityEngine.Stereo3d.enabled = false;
		Base_GameLogic_NEW.pauseReady = false;
		UnityEngine.MonoBehaviour.print("User touched EZ Gui Button - Triggered Exit");
		if (NetService.isConnected)
		{
			NetService.CloseSession();
		}
		if (GameManager.game_Mode == gameMode.career)
		{
			GameManager.mainMenu_LaunchAtCareerCupSelect = true;
		}
		else
		{
			if (GameManager.game_Mode == gameMode.quickRace)
			{
				GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = true;
			}
		}
		this.StartCoroutine_Auto(this.fadeAudio());
		// QuitToMain is started on GameLogic, so it runs on that object rather than on this menu.
		this.GameLogic.StartCoroutine_Auto(this.GameLogic.QuitToMain());
	}
	
	/// <summary>
	/// Lowers the global volume by 0.15 every 0.1 s until it reaches 0. From 1.0 this takes seven
	/// steps, about 0.7 s.
	/// </summary>
	public virtual System.Collections.IEnumerator fadeAudio()
	{
		while (UnityEngine.AudioListener.volume > 0)
		{
			UnityEngine.AudioListener.volume -= 0.15f;
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}
	}
	
	public virtual void  controlToggleAudio()
	{
		// State 1 sets audio state 1. Otherwise audio state 0 is set and the current music slider
		// value is re-sent to the main camera.
		if (this.optionsAudioToggle.StateNum == 1)
		{
			GameManager.SetAudio(1);
		}
		else
		{
			GameManager.SetAudio(0);
			UnityEngine.Camera.main.gameObject.SendMessage("changeMusicVolume", this.slider_music.Value);
		}
	}
	
	public virtual void  Update()
	{
		if (GameManager.game_IsPaused && this.panel_audio.active)
		{
			// The mouse wheel takes priority. Without wheel input, Left arrow gives 1 and Right
			// arrow gives -1.
			float scroll = UnityEngine.Input.GetAxis("Mouse ScrollWheel");
			if (scroll == 0)
			{
				if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow))
				{
					scroll = 1f;
				}
				else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow))
				{
					scroll = -1f;
				}
			}
			if (scroll != 0)
			{
				UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
				UnityEngine.Ray ray = this.guiCam.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
				// Casts a ray from the GUI camera through the mouse pointer, limited to 1000 units
				// and the given layer mask. The name of the collider hit picks the slider to
				// change.
				if (UnityEngine.Physics.Raycast(ray, out raycastHit, 1000f, 1048576))
				{
					if (raycastHit.transform.name == "Sound-Volume-Collider")
					{
						// A negative value raises the slider by 0.1 and a positive one lowers it,
						// so Right arrow raises the volume and Left arrow lowers it.
						if (!(scroll >= 0))
						{
							this.slider_sound.Value = this.slider_sound.Value + 0.1f;
						}
						if (!(scroll <= 0))
						{
							this.slider_sound.Value = this.slider_sound.Value - 0.1f;
						}
					}
					if (raycastHit.transform.name == "Music-Volume-Collider")
					{
						if (!(scroll >= 0))
						{
							this.slider_music.Value = this.slider_music.Value + 0.1f;
						}
						if (!(scroll <= 0))
						{
							this.slider_music.Value = this.slider_music.Value - 0.1f;
						}
					}
				}
			}
		}
		if (GameManager.game_IsPaused)
		{
			// Escape inside the options goes back to the main pause panel. Anywhere else it
			// resumes the game.
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || UnityEngine.Input.GetKeyDown("escape 2"))
			{
				if (this.panel_options.active)
				{
					this.returnToPause();
				}
				else
				{
					this.touchResume();
				}
			}
		}
	}
	
	public virtual void  Main()
	{
	}
}
