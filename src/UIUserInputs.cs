/*
 * Drives the on-screen driving controls and the nitro HUD: it places, scales and animates button
 * and gauge objects found by name in the scene, and shows how many nitros are left. Awake measures
 * the screen and the UI camera. initialise must then run once to look up every object, cache mesh
 * UVs and apply the saved control scheme; the other methods use those references, so they need it
 * first. updateControls only moves sprites to mirror presses. Nitro counts change through
 * fireNitro, addNitro, setAvailableNitros and setMaxNitros, which call updateNitroDisplay to
 * redraw the counter and gauge by shifting UVs, while FixedUpdate plays the pulse that addNitro
 * starts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UIUserInputs : MonoBehaviour
{
	/// <summary>
	/// Set to 4 in the constructor, the same as the four schemes 0 to 3 that updateControls
	/// handles.
	/// </summary>
	public int numControlSchemes;

	private bool input_controlFlip;

	private bool input_controlAutoAccelerate;

	private bool input_controlAutoAccelerateActive;

	private GameObject UI_button_Accelerator;

	private GameObject UI_button_AnalogueSlider;

	private GameObject UI_button_DirectionalWheel;

	private GameObject UI_button_Nitro;

	private GameObject UI_button_Nitro2;

	private GameObject UI_button_Pause;

	private GameObject UI_button_TurnLeft;

	private GameObject UI_button_TurnRight;

	private GameObject UI_hud_SliderBar;

	private GameObject UI_hud_NitrosGone;

	private GameObject UI_hud_NitrosGone2;

	private GameObject UI_hud_NitroBoltsLeft;

	private GameObject UI_hud_NitroBoltsRight;

	private GameObject UI_hud_NitroGauge;

	private GameObject UI_hud_NitroGaugeSlots;

	private GameObject UI_hud_NitroNumber;

	/// <summary>
	/// The added emitter fires a one-off burst in addNitro; the used emitter emits continuously
	/// from fireNitro until endNitro turns it off.
	/// </summary>
	private ParticleEmitter UI_hud_Particles_NitroAdded;

	private ParticleEmitter UI_hud_Particles_NitroUsed;

	/// <summary>
	/// Meshes taken from the HUD objects' MeshFilters in initialise; their UVs are rewritten to
	/// pick frames from the HUD texture.
	/// </summary>
	private Mesh Mesh__UI_hud_NitroNumber;

	private Mesh Mesh__UI_hud_NitroGauge;

	private Mesh Mesh__UI_hud_NitroGaugeSlots;

	private float controls_output_Steering;

	private float controls_output_Accelerator;

	private bool controls_output_Nitro;

	private bool controls_output_Pause;

	private int nitrosMax;

	private int nitrosRemaining;

	private bool nitroActive;

	private bool nitroFinished;

	/// <summary>
	/// addNitro sets this to 1 and FixedUpdate counts it down by 0.075 per fixed step; 0 means no
	/// pulse is running.
	/// </summary>
	private float nitroZoomDelta;

	/// <summary>
	/// Four-entry scratch buffer reused for every UV write, with corners in the same order as the
	/// mesh's own uv array.
	/// </summary>
	private Vector2[] uvs;

	/// <summary>
	/// Base UVs captured in initialise, with the gauge and slots ones replaced in setMaxNitros;
	/// updateNitroDisplay always offsets from these, not from the current mesh UVs, so offsets
	/// never pile up.
	/// </summary>
	private Vector2[] uvs_default_NitroNumber;

	private Vector2[] uvs_default_NitroGauge;

	private Vector2[] uvs_default_NitroGaugeSlots;

	private int inputSteeringTouchIndex;

	private float inputSteeringTouchStartX;

	private float inputMaxLeftSteerBuffer;

	private float controlWheelAngle;

	private int resolution_X;

	private int resolution_Y;

	private int UIResolutionMultiplier;

	/// <summary>
	/// Set only by disable; makes updateControls and updateNitroDisplay return at once.
	/// </summary>
	private bool isDisabled;

	/// <summary>
	/// 1 normally, 0.5 on HD or tablet screens; FixedUpdate returns the nitro button to this scale
	/// when a pulse ends.
	/// </summary>
	private float scaleModifier;

	/// <summary>
	/// Resting heights of the buttons; a pressed button is drawn 0.5 below its resting height.
	/// setControlScheme resets these, raising them on HD or tablet.
	/// </summary>
	private float defaultY_Accel;

	private float defaultY_Nitro;

	private float defaultY_DPad;

	private float screenAspect;

	/// <summary>
	/// orthographicSize is half the view height in world units, so viewWidth is half the view width
	/// and x = ±viewWidth lies on a screen edge.
	/// </summary>
	private float viewHeight;

	private float viewWidth;

	private bool isAndroidTablet;

	/// <summary>
	/// Defaults until Awake replaces the aspect and view sizes; the resolution fields hold the
	/// Screen size at construction time.
	/// </summary>
	public UIUserInputs()
	{
		this.numControlSchemes = 4;
		this.nitrosMax = 3;
		this.inputSteeringTouchIndex = -1;
		this.inputSteeringTouchStartX = -1f;
		this.inputMaxLeftSteerBuffer = 30f;
		this.resolution_X = Screen.width;
		this.resolution_Y = Screen.height;
		this.UIResolutionMultiplier = 1;
		this.scaleModifier = 1f;
		this.defaultY_Accel = 7f;
		this.defaultY_Nitro = 2.875f;
		this.defaultY_DPad = 2.875f;
		this.screenAspect = 1.5f;
		this.viewHeight = 16f;
		this.viewWidth = 24f;
	}

	/// <summary>
	/// Picks the UI scale and measures the view. A screen larger than 6 physical units that is
	/// neither HD nor PC counts as a tablet and gets the HD scale of 0.5.
	/// </summary>
	public virtual void Awake()
	{
		this.scaleModifier = 1f;
		if (GameManager.isHD)
		{
			this.scaleModifier = 0.5f;
		}
		if ((double)GameManager.screenPhysicalSize > 6.0 && !GameManager.isHD && !GameManager.isPC)
		{
			this.isAndroidTablet = true;
			this.scaleModifier = 0.5f;
		}
		// The 1f factor forces float division: 1920 by 1080 gives about 1.778, and with an
		// orthographic size of 16 viewWidth comes to about 28.44.
		this.screenAspect = 1f * (float)Screen.width / (float)Screen.height;
		// Needs the instantiated UI_InGame prefab to exist already; otherwise Find returns null
		// and the camera access fails.
		this.viewHeight = GameObject.Find("UI_InGame(Clone)").camera.orthographicSize;
		this.viewWidth = this.screenAspect * this.viewHeight;
		print(RuntimeServices.op_Addition("UI screen aspect: ", this.screenAspect));
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Must run once before any other method here, since all of them dereference the objects looked
	/// up below.
	/// </summary>
	public virtual void initialise()
	{
		this.UI_button_Accelerator = GameObject.Find("UI_button_Accelerator");
		this.UI_button_AnalogueSlider = GameObject.Find("UI_button_AnalogueSlider");
		this.UI_button_DirectionalWheel = GameObject.Find("UI_button_DirectionalWheel");
		this.UI_button_Nitro = GameObject.Find("UI_button_Nitro");
		this.UI_button_Nitro2 = GameObject.Find("UI_button_Nitro2");
		this.UI_button_Pause = GameObject.Find("UI_button_Pause");
		this.UI_button_TurnLeft = GameObject.Find("UI_button_TurnLeft");
		this.UI_button_TurnRight = GameObject.Find("UI_button_TurnRight");
		this.UI_hud_SliderBar = GameObject.Find("UI_hud_SliderBar");
		this.UI_hud_NitrosGone = GameObject.Find("UI_hud_NitrosGone");
		this.UI_hud_NitrosGone2 = GameObject.Find("UI_hud_NitrosGone2");
		this.UI_hud_NitroBoltsLeft = GameObject.Find("UI_hud_NitroBoltsLeft");
		this.UI_hud_NitroBoltsRight = GameObject.Find("UI_hud_NitroBoltsRight");
		this.UI_hud_NitroGauge = GameObject.Find("UI_hud_NitroGauge");
		this.UI_hud_NitroGaugeSlots = GameObject.Find("UI_hud_NitroGaugeSlots");
		this.UI_hud_NitroNumber = GameObject.Find("UI_hud_NitroNumber");
		this.UI_hud_Particles_NitroAdded = GameObject.Find("ParticleEmitter_NitroAdded").particleEmitter;
		this.UI_hud_Particles_NitroUsed = GameObject.Find("ParticleEmitter_NitroUsed").particleEmitter;
		// Relative nudges, so each call to initialise moves these objects again.
		Vector3 acceleratorPosition = this.UI_button_Accelerator.transform.localPosition;
		acceleratorPosition.x -= 1f;
		this.UI_button_Accelerator.transform.localPosition = acceleratorPosition;
		Vector3 gaugePosition = this.UI_hud_NitroGauge.transform.localPosition;
		gaugePosition.y -= 0.05f;
		this.UI_hud_NitroGauge.transform.localPosition = gaugePosition;
		// The second nitro button and its empty marker start hidden; updateNitroDisplay shows them
		// only for scheme 3 on HD or tablet.
		this.UI_button_Nitro2.active = false;
		this.UI_hud_NitrosGone2.active = false;
		this.Mesh__UI_hud_NitroNumber = (this.UI_hud_NitroNumber.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		this.Mesh__UI_hud_NitroGauge = (this.UI_hud_NitroGauge.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		this.Mesh__UI_hud_NitroGaugeSlots = (this.UI_hud_NitroGaugeSlots.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		this.uvs = new Vector2[4];
		this.uvs_default_NitroNumber = new Vector2[4];
		// Stored so later frame offsets are measured from the artwork's original layout.
		this.uvs_default_NitroNumber = this.Mesh__UI_hud_NitroNumber.uv;
		this.uvs_default_NitroGauge = new Vector2[4];
		this.uvs_default_NitroGauge = this.Mesh__UI_hud_NitroGauge.uv;
		this.uvs_default_NitroGaugeSlots = new Vector2[4];
		this.uvs_default_NitroGaugeSlots = this.Mesh__UI_hud_NitroGaugeSlots.uv;
		print(RuntimeServices.op_Addition("Initialising with control scheme ", GameManager.user_settings_ControlScheme));
		// Copied before setControlScheme, which reads both flags to choose sides and the nitro
		// spot.
		this.input_controlFlip = GameManager.user_settings_ControlFlip;
		this.input_controlAutoAccelerate = GameManager.user_settings_ControlAutoAccelerate;
		this.setControlScheme();
		// Starts with 3 full nitros; setMaxNitros can change the maximum later.
		this.nitrosMax = 3;
		this.nitrosRemaining = this.nitrosMax;
		this.nitroActive = false;
		this.nitroFinished = false;
		this.updateNitroDisplay();
	}

	/// <summary>
	/// Plays the nitro pulse. The scale step (delta − 0.5) × 0.15 starts at +0.075 when delta is 1,
	/// reaches zero at 0.5, then turns negative, so the button swells and then shrinks over about
	/// 14 fixed steps.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (this.nitroZoomDelta > 0f)
		{
			Vector3 scale = this.UI_button_Nitro.transform.localScale;
			scale.x += (this.nitroZoomDelta - 0.5f) * 0.15f;
			scale.y += (this.nitroZoomDelta - 0.5f) * 0.15f;
			this.UI_button_Nitro.transform.localScale = scale;
			this.nitroZoomDelta -= 0.075f;
			// Snaps to the exact base scale so the rounding drift from the increments is
			// discarded.
			if (this.nitroZoomDelta <= 0f)
			{
				scale = this.UI_button_Nitro.transform.localScale;
				scale.x = this.scaleModifier;
				scale.y = this.scaleModifier;
				this.UI_button_Nitro.transform.localScale = scale;
				this.nitroZoomDelta = 0f;
			}
		}
		// Runs every fixed step after the pulse, so on PC both nitro buttons stay at x −20 and
		// scale 0.75 and the pulse scale is overwritten.
		if (GameManager.isPC)
		{
			Vector3 nitroPosition = this.UI_button_Nitro.transform.localPosition;
			nitroPosition.x = -20f;
			this.UI_button_Nitro.transform.localPosition = nitroPosition;
			Vector3 nitro2Position = this.UI_button_Nitro2.transform.localPosition;
			nitro2Position.x = -20f;
			this.UI_button_Nitro2.transform.localPosition = nitro2Position;
			this.UI_button_Nitro.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			this.UI_button_Nitro2.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
	}

	/// <summary>
	/// Hides this object and all its children; later count changes still update fields, but the
	/// display paths return early.
	/// </summary>
	public virtual void disable()
	{
		base.gameObject.SetActiveRecursively(false);
		this.isDisabled = true;
	}

	/// <summary>
	/// Only stores the flag; the layout changes when setControlScheme is called again.
	/// </summary>
	public virtual void flipControls(bool flip)
	{
		this.input_controlFlip = flip;
	}

	/// <summary>
	/// Only stores the flag; nitro placement follows it on the next setControlScheme.
	/// </summary>
	public virtual void autoAccelerate(bool auto)
	{
		this.input_controlAutoAccelerate = auto;
	}

	/// <summary>
	/// Resets resting heights, hides every control except the nitro button and gauge parts, then
	/// places the slider, accelerator and nitro button. Flip mirrors them across x = 0.
	/// </summary>
	public virtual void setControlScheme()
	{
		print("set control scheme:");
		this.defaultY_Accel = 7f;
		this.defaultY_Nitro = 2.875f;
		this.defaultY_DPad = 2.875f;
		if (GameManager.isHD || this.isAndroidTablet)
		{
			this.defaultY_Accel = 7.75f;
			this.defaultY_Nitro = 7.5f;
			this.defaultY_DPad = 7.5f;
		}
		this.UI_hud_NitrosGone2.active = false;
		this.UI_button_Accelerator.active = false;
		this.UI_button_AnalogueSlider.active = false;
		this.UI_button_DirectionalWheel.active = false;
		this.UI_button_Nitro.active = true;
		this.UI_button_Nitro2.active = false;
		this.UI_button_Pause.active = false;
		this.UI_button_TurnLeft.active = false;
		this.UI_button_TurnRight.active = false;
		this.UI_hud_SliderBar.active = false;
		this.UI_hud_NitrosGone.active = false;
		this.UI_hud_NitroBoltsLeft.active = true;
		this.UI_hud_NitroBoltsRight.active = true;
		this.UI_hud_NitroGauge.active = true;
		this.UI_hud_NitroGaugeSlots.active = true;
		this.UI_hud_NitroNumber.active = true;
		Vector3 position;
		// HD and tablet use fixed coordinates, so placement here does not depend on screen aspect.
		if (GameManager.isHD || this.isAndroidTablet)
		{
			this.UI_button_AnalogueSlider.transform.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
			this.UI_hud_SliderBar.transform.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
			this.UI_button_Nitro.transform.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
			this.UI_button_Accelerator.transform.localScale = new Vector3(this.scaleModifier, this.scaleModifier, this.scaleModifier);
			position = this.UI_hud_SliderBar.transform.localPosition;
			position.y = 7.75f;
			this.UI_hud_SliderBar.transform.localPosition = position;
			position = this.UI_button_AnalogueSlider.transform.localPosition;
			position.y = 7.75f;
			this.UI_button_AnalogueSlider.transform.localPosition = position;
			position = this.UI_button_Accelerator.transform.localPosition;
			position.y = this.defaultY_Accel;
			this.UI_button_Accelerator.transform.localPosition = position;
			position = this.UI_button_Nitro.transform.localPosition;
			position.y = this.defaultY_Nitro;
			this.UI_button_Nitro.transform.localPosition = position;
			if (this.input_controlFlip)
			{
				position = this.UI_button_Accelerator.transform.localPosition;
				position.x = 21f;
				this.UI_button_Accelerator.transform.localPosition = position;
				position = this.UI_hud_SliderBar.transform.localPosition;
				position.x = -18.5f;
				this.UI_hud_SliderBar.transform.localPosition = position;
				position = this.UI_button_AnalogueSlider.transform.localPosition;
				position.x = -18.5f;
				this.UI_button_AnalogueSlider.transform.localPosition = position;
				// With auto-accelerate the nitro sits at 20.5, beside the accelerator at 21;
				// otherwise it moves inward to 14.
				if (this.input_controlAutoAccelerate)
				{
					position = this.UI_button_Nitro.transform.localPosition;
					position.x = 20.5f;
					this.UI_button_Nitro.transform.localPosition = position;
				}
				else
				{
					position = this.UI_button_Nitro.transform.localPosition;
					position.x = 14f;
					this.UI_button_Nitro.transform.localPosition = position;
				}
			}
			else
			{
				position = this.UI_button_Accelerator.transform.localPosition;
				position.x = -21f;
				this.UI_button_Accelerator.transform.localPosition = position;
				position = this.UI_hud_SliderBar.transform.localPosition;
				position.x = 18.5f;
				this.UI_hud_SliderBar.transform.localPosition = position;
				position = this.UI_button_AnalogueSlider.transform.localPosition;
				position.x = 18.5f;
				this.UI_button_AnalogueSlider.transform.localPosition = position;
				if (this.input_controlAutoAccelerate)
				{
					position = this.UI_button_Nitro.transform.localPosition;
					position.x = -20.5f;
					this.UI_button_Nitro.transform.localPosition = position;
				}
				else
				{
					position = this.UI_button_Nitro.transform.localPosition;
					position.x = -14f;
					this.UI_button_Nitro.transform.localPosition = position;
				}
			}
		}
		else if (this.input_controlFlip)
		{
			position = this.UI_button_Accelerator.transform.localPosition;
			position.x = this.viewWidth - 6f;
			this.UI_button_Accelerator.transform.localPosition = position;
			position = this.UI_button_AnalogueSlider.transform.localPosition;
			position.x = -this.viewWidth + 12f;
			this.UI_button_AnalogueSlider.transform.localPosition = position;
			if (this.input_controlAutoAccelerate)
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.x = this.viewWidth - 6.625f;
				this.UI_button_Nitro.transform.localPosition = position;
			}
			else
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.x = this.viewWidth - 17f;
				this.UI_button_Nitro.transform.localPosition = position;
			}
			position = this.UI_hud_SliderBar.transform.localPosition;
			position.x = -this.viewWidth + 12f;
			this.UI_hud_SliderBar.transform.localPosition = position;
		}
		else
		{
			position = this.UI_button_Accelerator.transform.localPosition;
			position.x = -this.viewWidth + 6f;
			this.UI_button_Accelerator.transform.localPosition = position;
			position = this.UI_button_AnalogueSlider.transform.localPosition;
			position.x = this.viewWidth - 12f;
			this.UI_button_AnalogueSlider.transform.localPosition = position;
			if (this.input_controlAutoAccelerate)
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.x = -this.viewWidth + 6.625f;
				this.UI_button_Nitro.transform.localPosition = position;
			}
			else
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.x = -this.viewWidth + 17f;
				this.UI_button_Nitro.transform.localPosition = position;
			}
			position = this.UI_hud_SliderBar.transform.localPosition;
			position.x = this.viewWidth - 12f;
			this.UI_hud_SliderBar.transform.localPosition = position;
		}
		// Run last because the nitro button was forced active above and must be hidden again if no
		// nitros remain.
		this.updateNitroDisplay();
	}

	/// <summary>
	/// Mirrors input on screen only and returns no values. Negative steeringPosition means left;
	/// nothing happens in two-player mode or after disable.
	/// </summary>
	public virtual void updateControls(float steeringPosition, bool accelDown, bool nitroDown)
	{
		if (this.isDisabled)
		{
			return;
		}
		if (!GameManager.twoPlayerMode)
		{
			int controlScheme = GameManager.user_settings_ControlScheme;
			Vector3 position;
			// Slider scheme: the knob moves opposite to the steering sign from its resting x.
			if (controlScheme == 0)
			{
				if (GameManager.isHD || this.isAndroidTablet)
				{
					if (this.input_controlFlip)
					{
						position = this.UI_button_AnalogueSlider.transform.localPosition;
						// Resting x is −18.5; steering 0.5 gives −18.5 − 2 = −20.5.
						position.x = -18.5f - steeringPosition * 4f;
						this.UI_button_AnalogueSlider.transform.localPosition = position;
					}
					else
					{
						position = this.UI_button_AnalogueSlider.transform.localPosition;
						position.x = 18.5f - steeringPosition * 4f;
						this.UI_button_AnalogueSlider.transform.localPosition = position;
					}
				}
				else if (this.input_controlFlip)
				{
					position = this.UI_button_AnalogueSlider.transform.localPosition;
					// Resting at −viewWidth + 12; with viewWidth 24 and steering −1, x = −12 + 8 =
					// −4.
					position.x = -this.viewWidth + 12f - steeringPosition * 8f;
					this.UI_button_AnalogueSlider.transform.localPosition = position;
				}
				else
				{
					position = this.UI_button_AnalogueSlider.transform.localPosition;
					position.x = this.viewWidth - 12f - steeringPosition * 8f;
					this.UI_button_AnalogueSlider.transform.localPosition = position;
				}
			}
			else if (controlScheme == 1)
			{
				Vector3 wheelAngles = this.UI_button_DirectionalWheel.transform.localEulerAngles;
				// Steering 0.5 turns the wheel 90 degrees about z.
				wheelAngles.z = steeringPosition * 180f;
				this.UI_button_DirectionalWheel.transform.localEulerAngles = wheelAngles;
			}
			else if (controlScheme == 2)
			{
				// D-pad scheme: the button on the steering side drops 0.5 and the other is raised
				// back; 0 restores both.
				if (steeringPosition < 0f)
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad - 0.5f;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
				else if (steeringPosition > 0f)
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad - 0.5f;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
				else
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
			}
			else if (controlScheme == 3)
			{
				if (steeringPosition < 0f)
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad - 0.5f;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
				else if (steeringPosition > 0f)
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad - 0.5f;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
				else
				{
					position = this.UI_button_TurnLeft.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnLeft.transform.localPosition = position;
					position = this.UI_button_TurnRight.transform.localPosition;
					position.y = this.defaultY_DPad;
					this.UI_button_TurnRight.transform.localPosition = position;
				}
			}
			// Only y changes here; x stays where setControlScheme put it.
			if (accelDown)
			{
				position = this.UI_button_Accelerator.transform.localPosition;
				position.y = this.defaultY_Accel - 0.5f;
				this.UI_button_Accelerator.transform.localPosition = position;
			}
			else
			{
				position = this.UI_button_Accelerator.transform.localPosition;
				position.y = this.defaultY_Accel;
				this.UI_button_Accelerator.transform.localPosition = position;
			}
			if (nitroDown)
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.y = this.defaultY_Nitro - 0.5f;
				this.UI_button_Nitro.transform.localPosition = position;
				// The second nitro button follows the first, but only in the layout where
				// updateNitroDisplay shows it.
				if (GameManager.user_settings_ControlScheme == 3 && (GameManager.isHD || this.isAndroidTablet))
				{
					position = this.UI_button_Nitro2.transform.localPosition;
					position.y = this.defaultY_Nitro - 0.5f;
					this.UI_button_Nitro2.transform.localPosition = position;
				}
			}
			else
			{
				position = this.UI_button_Nitro.transform.localPosition;
				position.y = this.defaultY_Nitro;
				this.UI_button_Nitro.transform.localPosition = position;
				if (GameManager.user_settings_ControlScheme == 3 && (GameManager.isHD || this.isAndroidTablet))
				{
					position = this.UI_button_Nitro2.transform.localPosition;
					position.y = this.defaultY_Nitro;
					this.UI_button_Nitro2.transform.localPosition = position;
				}
			}
		}
	}

	/// <summary>
	/// Marks the pip being spent before decrementing. halfSpan grows by 0.2 per nitro above 3; with
	/// a maximum of 3 it is 2.6, so pips sit at x −2.6, 0 and 2.6 for 3, 2 and 1 remaining.
	/// </summary>
	public virtual void fireNitro()
	{
		if (this.UI_hud_Particles_NitroUsed)
		{
			float halfSpan = 2.6f + (float)(this.nitrosMax - 3) * 0.2f;
			// With a maximum of 5, halfSpan is 3.0 and the step is 1.5, so the 5th pip is at −3
			// and the 1st at 3.
			float particleX = halfSpan - (float)(this.nitrosRemaining - 1) * (halfSpan * 2f) / (float)(this.nitrosMax - 1);
			Vector3 particlePosition = this.UI_hud_Particles_NitroUsed.transform.localPosition;
			particlePosition.x = particleX;
			this.UI_hud_Particles_NitroUsed.transform.localPosition = particlePosition;
			this.UI_hud_Particles_NitroUsed.emit = true;
			this.nitrosRemaining--;
			this.updateNitroDisplay();
		}
	}

	/// <summary>
	/// Stops the continuous emission started by fireNitro and clears both nitro flags.
	/// </summary>
	public virtual void endNitro()
	{
		if (this.UI_hud_Particles_NitroUsed)
		{
			this.UI_hud_Particles_NitroUsed.emit = false;
			this.nitroActive = false;
			this.nitroFinished = false;
			this.updateNitroDisplay();
		}
	}

	/// <summary>
	/// Adds one nitro, starts the pulse and bursts particles at the pip being filled.
	/// </summary>
	public virtual void addNitro()
	{
		if (this.UI_hud_Particles_NitroAdded)
		{
			this.nitrosRemaining++;
			// Set before the clamp, so the pulse plays even when the count was already full.
			this.nitroZoomDelta = 1f;
			// Already full: the count is held at the maximum and no burst is emitted.
			if (this.nitrosRemaining > this.nitrosMax)
			{
				this.nitrosRemaining = this.nitrosMax;
			}
			else
			{
				float halfSpan = 2.6f + (float)(this.nitrosMax - 3) * 0.2f;
				// Uses the count after the increment, so with a maximum of 3, going from 1 to 2
				// places the burst at x 0.
				float particleX = halfSpan - (float)(this.nitrosRemaining - 1) * (halfSpan * 2f) / (float)(this.nitrosMax - 1);
				Vector3 particlePosition = this.UI_hud_Particles_NitroAdded.transform.localPosition;
				particlePosition.x = particleX;
				this.UI_hud_Particles_NitroAdded.transform.localPosition = particlePosition;
				this.UI_hud_Particles_NitroAdded.Emit(24);
			}
			this.updateNitroDisplay();
		}
	}

	/// <summary>
	/// Values above the maximum are clamped to it; anything else is kept as given, and zero or less
	/// shows the empty state.
	/// </summary>
	public virtual void setAvailableNitros(int newNitros)
	{
		this.nitrosRemaining = newNitros;
		if (this.nitrosRemaining > this.nitrosMax)
		{
			this.nitrosRemaining = this.nitrosMax;
		}
		this.updateNitroDisplay();
	}

	/// <summary>
	/// Changes the maximum, refills to it, and redraws the gauge artwork for that count. Must
	/// follow initialise, which caches the meshes.
	/// </summary>
	public virtual void setMaxNitros(int newMax)
	{
		print(RuntimeServices.op_Addition("UI - Max nitros set to: ", newMax));
		this.nitrosMax = newMax;
		this.nitrosRemaining = this.nitrosMax;
		// For a maximum of 5 this loads NitroPips/max5nitros from Resources.
		string pipsName = RuntimeServices.op_Addition(RuntimeServices.op_Addition("max", this.nitrosMax), "nitros");
		Texture2D pipsTexture = (Texture2D)Resources.Load(RuntimeServices.op_Addition("NitroPips/", pipsName), typeof(Texture2D));
		Texture2D gaugeTexture = (Texture2D)this.UI_hud_NitroGauge.renderer.material.mainTexture;
		Color[] pixels = pipsTexture.GetPixels(0);
		// Copies the pips image into the gauge texture starting at its bottom-left corner.
		gaugeTexture.SetPixels(0, 0, pipsTexture.width, pipsTexture.height, pixels, 0);
		gaugeTexture.Apply(false);
		// Same UV rect for gauge and slots; its height equals the row stride that
		// updateNitroDisplay adds per nitro used.
		this.uvs[0] = new Vector2(0f, 0f);
		this.uvs[1] = new Vector2(0.16601562f, 0f);
		this.uvs[2] = new Vector2(0f, 0.029296875f);
		this.uvs[3] = new Vector2(0.16601562f, 0.029296875f);
		this.Mesh__UI_hud_NitroGauge.uv = this.uvs;
		// New base UVs, so later gauge offsets are measured from this rect.
		this.uvs_default_NitroGauge = this.Mesh__UI_hud_NitroGauge.uv;
		this.uvs[0] = new Vector2(0f, 0f);
		this.uvs[1] = new Vector2(0.16601562f, 0f);
		this.uvs[2] = new Vector2(0f, 0.029296875f);
		this.uvs[3] = new Vector2(0.16601562f, 0.029296875f);
		this.Mesh__UI_hud_NitroGaugeSlots.uv = this.uvs;
		this.uvs_default_NitroGaugeSlots = this.Mesh__UI_hud_NitroGaugeSlots.uv;
		Vector3 slotsPosition = this.UI_hud_NitroGaugeSlots.transform.localPosition;
		slotsPosition.z = -0.1f;
		this.UI_hud_NitroGaugeSlots.transform.localPosition = slotsPosition;
		this.updateNitroDisplay();
	}

	/// <summary>
	/// Redraws the counter and gauge from nitrosRemaining, clamping it to the maximum, and switches
	/// between the nitro button and the empty markers.
	/// </summary>
	public virtual void updateNitroDisplay()
	{
		if (this.isDisabled)
		{
			return;
		}
		if (this.nitrosRemaining > 0)
		{
			if (this.nitrosRemaining > this.nitrosMax)
			{
				this.nitrosRemaining = this.nitrosMax;
			}
			this.UI_button_Nitro.SetActiveRecursively(true);
			// Moves right by one frame width per nitro: with 3 remaining the counter UVs move 2
			// widths.
			float offset = (float)(this.nitrosRemaining - 1) * (this.uvs_default_NitroNumber[3].x - this.uvs_default_NitroNumber[0].x);
			this.uvs[0] = new Vector2(this.uvs_default_NitroNumber[0].x + offset, this.uvs_default_NitroNumber[0].y);
			this.uvs[1] = new Vector2(this.uvs_default_NitroNumber[1].x + offset, this.uvs_default_NitroNumber[1].y);
			this.uvs[2] = new Vector2(this.uvs_default_NitroNumber[2].x + offset, this.uvs_default_NitroNumber[2].y);
			this.uvs[3] = new Vector2(this.uvs_default_NitroNumber[3].x + offset, this.uvs_default_NitroNumber[3].y);
			this.Mesh__UI_hud_NitroNumber.uv = this.uvs;
			int gaugeRowOffset = 1;
			// Rows counted from the base: full shows row 1; with a maximum of 3 and 1 remaining it
			// shows row 3.
			offset = (float)(gaugeRowOffset + (this.nitrosMax - this.nitrosRemaining)) * 0.029296875f;
			this.uvs[0] = new Vector2(this.uvs_default_NitroGauge[0].x, this.uvs_default_NitroGauge[0].y + offset);
			this.uvs[1] = new Vector2(this.uvs_default_NitroGauge[1].x, this.uvs_default_NitroGauge[1].y + offset);
			this.uvs[2] = new Vector2(this.uvs_default_NitroGauge[2].x, this.uvs_default_NitroGauge[2].y + offset);
			this.uvs[3] = new Vector2(this.uvs_default_NitroGauge[3].x, this.uvs_default_NitroGauge[3].y + offset);
			this.Mesh__UI_hud_NitroGauge.uv = this.uvs;
			this.UI_hud_NitrosGone.active = false;
			this.UI_hud_NitrosGone2.active = false;
			// The second button appears only for scheme 3 on HD or tablet, matching the press
			// handling in updateControls.
			if (GameManager.user_settings_ControlScheme == 3 && (GameManager.isHD || this.isAndroidTablet))
			{
				this.UI_button_Nitro2.active = true;
			}
		}
		else
		{
			// Empty state: both nitro buttons hidden and the empty marker shown, plus the second
			// marker in the scheme 3 HD or tablet layout.
			this.UI_button_Nitro.SetActiveRecursively(false);
			this.UI_hud_NitrosGone.active = true;
			this.UI_button_Nitro2.active = false;
			if (GameManager.user_settings_ControlScheme == 3 && (GameManager.isHD || this.isAndroidTablet))
			{
				this.UI_hud_NitrosGone2.active = true;
			}
		}
	}
}
