/*
 * Turns keyboard, gamepad axis and gyro-shake input into per-frame steering, accelerator and nitro
 * outputs for one car, as either the first or the second player. Awake picks the player slot and
 * its UI handler, looks up a per-level offset, works out a wheel angle between the camera and the
 * spawn point, and caches screen values before calling the base Awake. Each Update re-reads user
 * settings from GameManager, builds up or eases off steeringTorque, resolves accelerate and boost,
 * pushes that state to the UI handler and writes output_Steering, output_Accelerator and
 * output_FireNitro. A boost sets boostOn, and controlBoostXbox or controlBoost then raises
 * fireNitro and schedules allowShake to clear boostOn, so a held button fires once per delay.
 */
using UnityEngine;

[System.Serializable]
public class CarController_UserInput : CarControllerLogic {

	// -------------------------------------------------------------------------------	
	
	// Init
	
	public int playerControlScheme = 0;	
	
	/// <summary>
	/// While this is -1, Update lets steeringTorque drift back toward zero each frame.
	/// </summary>
	private int inputSteeringTouchIndex = -1;		// Used for multiple inputs, touch. Default = -1 to allow us to do initial isInputTouching check
	private float inputSteeringTouchStartX = -1;	// Used for virtual steering wheel
	
	private int input_controlScheme = 0;
	private float input_controlSensitivity = 1;
	private bool input_controlFlip = false;
	private bool input_controlAutoAccelerate = false;
	private bool input_controlAutoAccelerateActive = false;
	
	// -------------------------------------------------------------------------------	
		
	private GameUIHandler Script__GameUIHandler;
	
	/// <summary>
	/// Set in Awake from the loaded level name and the race direction; any level not listed keeps
	/// 0.
	/// </summary>
	private float directionalOffset = 0;					// how much to offset the towards waypoint calculation.
	/// <summary>
	/// Camera yaw minus (spawn yaw + 90) minus the yaw of the spawn's grandparent, folded once
	/// toward -180..180; Update divides it by -180 for the UI under scheme 1.
	/// </summary>
	private float controlWheelAngle;
	/// <summary>
	/// Held left or right input moves this by 0.18 times pcKeySteeringMultiplier per frame. The
	/// limit is checked before the step, so with a multiplier of 1 a value of -0.9 becomes -1.08,
	/// and only then do further left steps stop.
	/// </summary>
	private float steeringTorque = 0;
	
	private bool UI_controls_Accel_down;		
	private bool UI_controls_Nitro_down;		
			
	/// <summary>
	/// Cleared at the top of each Update and raised only by controlBoost or controlBoostXbox within
	/// that frame, so output_FireNitro is true for one frame per boost.
	/// </summary>
	private bool fireNitro = false;
	
	private float screenAspect = 1.5f;
    private float inverseAspect = 0.666667f;
    private float viewHeight = 16f;
    private float viewWidth  = 24f;
    
    /// <summary>
    /// Latch set when a boost is triggered and cleared by allowShake after a delay; while it is
    /// true, further boost presses do nothing.
    /// </summary>
    private bool boostOn;
    
    private bool ismac; 
    private bool iswindows; 
    /// <summary>
    /// Running low-pass averages of the gyro acceleration, kept between calls by didShake. The one
    /// set is shared by whichever gyro this instance reads.
    /// </summary>
    private float myAccelerometer1;
	private float myAccelerometer2;
	private float myAccelerometer3;

	/// <summary>
	/// Also selects which UI object, escape key and input axes this car uses.
	/// </summary>
	private int playerNum = 0; //0 = player 1 1 = player2
    
    private bool allowUnpause = true;

	public float rightstickDeadZone = 0.125f;
	
	/// <summary>
	/// Writes to playerControlScheme here only last until the first Update, which reloads it from
	/// GameManager every frame.
	/// </summary>
	public override void Awake () {
	
	  if(Application.platform == RuntimePlatform.WindowsPlayer) {
	  	iswindows = true;
        playerControlScheme = 1;
    }
    
    if( Application.platform == RuntimePlatform.OSXPlayer) {
    	ismac = true;
        playerControlScheme = 1;
  	}
  	

        // Only the car with carNum 1 in two-player mode becomes player 2; every other car uses the
        // player 1 UI and inputs.
        if(GameManager.twoPlayerMode && ((CarBaseLogic) this.gameObject.GetComponent(typeof(CarBaseLogic))).carNum == 1){
	   		Script__GameUIHandler = (GameUIHandler) GameObject.Find("UI_InGame_P2").GetComponent(typeof(GameUIHandler));
	   		playerNum = 1;
		}
		else{
	   		Script__GameUIHandler = (GameUIHandler) GameObject.Find("UI_InGame(Clone)").GetComponent(typeof(GameUIHandler));
	   		playerNum = 0;
		}

    
		directionalOffset = 0;
		
		if(!(GameManager.race_Reverse)){
			if( Application.loadedLevelName=="Track3_Night" ) 				directionalOffset = (90);
			else if( Application.loadedLevelName=="Track4_Night" ) 			directionalOffset = (-45);
			else if( Application.loadedLevelName=="Track5_Night" 
				|| Application.loadedLevelName=="Track5_Night_PC" ) 				directionalOffset = (-75);
			else if( Application.loadedLevelName=="Track7" ) 				directionalOffset = (30);
			else if( Application.loadedLevelName=="Track7_Night" ) 			directionalOffset = (-10);
			else if( Application.loadedLevelName=="Track13_Night" ) 			directionalOffset = (0);
			else if( Application.loadedLevelName=="Track14_Night" 
				|| Application.loadedLevelName=="Track14_Night_PC" )			directionalOffset = (52);
			else if( Application.loadedLevelName=="Track14" )				directionalOffset = (0);
			else if( Application.loadedLevelName=="Track15_Night" )			directionalOffset = (180);
			else if( Application.loadedLevelName=="Track16_Night" )			directionalOffset = (35);
			else if( Application.loadedLevelName=="Track20" )				directionalOffset = (-135);
			else if( Application.loadedLevelName=="Track21_Night" )			directionalOffset = (20);
		}
		//Reversed Directional Offsets
        else{
			if( Application.loadedLevelName=="Track3_Day" ) 				directionalOffset = (-90);
			else if( Application.loadedLevelName=="Track4" ) 				directionalOffset = (180);
			else if( Application.loadedLevelName=="Track4_Night" ) 			directionalOffset = (150);
			else if( Application.loadedLevelName=="Track5_Night" 
				|| Application.loadedLevelName=="Track5_Night_PC" ) 				directionalOffset = (-145);
			else if( Application.loadedLevelName=="Track7" ) 				directionalOffset = (110);
			else if( Application.loadedLevelName=="Track7_Night" ) 			directionalOffset = (5);
			else if( Application.loadedLevelName=="Track8" ) 				directionalOffset = (80);
			else if( Application.loadedLevelName=="Track9" ) 				directionalOffset = (75);
			else if( Application.loadedLevelName=="Track10" ) 				directionalOffset = (90);
			else if( Application.loadedLevelName=="Track12" ) 				directionalOffset = (-90);
			else if( Application.loadedLevelName=="Track14_Night" 
				|| Application.loadedLevelName=="Track14_Night_PC" ) 				directionalOffset = (80);
			else if( Application.loadedLevelName=="Track15_Night" ) 		directionalOffset = (-90);
			else if( Application.loadedLevelName=="Track19" ) 				directionalOffset = (-40);
			else if( Application.loadedLevelName=="Track19_Night" ) 		directionalOffset = (5);
			else if( Application.loadedLevelName=="Track20" ) 				directionalOffset = (-5);
			else if( Application.loadedLevelName=="Track21" ) 				directionalOffset = (55);
			else if( Application.loadedLevelName=="Track21_Night" ) 		directionalOffset = (120);
			else if( Application.loadedLevelName=="Track22" ) 				directionalOffset = (55);
			else if( Application.loadedLevelName=="Track22_Night" ) 		directionalOffset = (5);
		}

		// Example: camera yaw 350, spawn yaw 0, grandparent yaw 0 gives 350 - 90 - 0 = 260, which
		// the check below turns into -100.
		if(GameManager.race_Reverse)
   			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn_Reverse1").transform.localEulerAngles.y + 90) - GameObject.Find("RaceSpawn_Reverse1").transform.parent.parent.localEulerAngles.y;
   		else
			controlWheelAngle = GameObject.Find("Main Camera").transform.localEulerAngles.y - (GameObject.Find("RaceSpawn1").transform.localEulerAngles.y + 90) - GameObject.Find("RaceSpawn1").transform.parent.parent.localEulerAngles.y;
		
		// Correct for exceptions
		if(controlWheelAngle>180)
    		controlWheelAngle-=360;
    	else if(controlWheelAngle < -180)
    		controlWheelAngle+=360;
		
	    //Get aspect ratio
        screenAspect = 1.0f * Screen.width / Screen.height;
        // Example: at 1920x1080 the aspect is about 1.778, so an orthographic size of 10 gives a
        // viewWidth of about 17.78.
        inverseAspect= 1.0f * Screen.height / Screen.width;
        viewHeight = GameObject.Find("UI_InGame(Clone)").camera.orthographicSize;
        viewWidth  = screenAspect * viewHeight;
        
       GameManager.SetShake(1);

		// Base Logic uses 'Awake' so we need to call it...
		base.Awake();
    }	
	
	public override void Update () {
		
		// These are cleared every frame so that only input seen in this frame can set them.
		fireNitro = false;
		
		UI_controls_Accel_down = false;
		UI_controls_Nitro_down = false;
		
		// The settings are read every frame, so changes made while paused apply as soon as play
		// resumes.
		playerControlScheme = GameManager.user_settings_ControlScheme;
		input_controlFlip = GameManager.user_settings_ControlFlip;
		input_controlAutoAccelerateActive = GameManager.user_settings_ControlAutoAccelerate;
					
		
		// Easing example: 0.25 becomes 0.15, then 0.05, then -0.05, which is clamped to 0, so the
		// wheel recentres in three frames.
		if(inputSteeringTouchIndex==-1) // wait till we've lifted off the steering
		{
			if(steeringTorque > 0)
			{
				steeringTorque-=0.1f;
				if(steeringTorque<0) steeringTorque = 0;
			}else{
				if(steeringTorque<0)
				{
					steeringTorque+=0.1f;
					if(steeringTorque>0) steeringTorque = 0;
				}
			}
		}
		
		// Basic Pause
		if( (playerNum==0 && Input.GetKeyDown(KeyCode.Escape)) || (playerNum==1 && Input.GetKeyDown("escape 2"))){
			// The pause is skipped while the game is already paused or while pauseReady is false.
			if(!(GlobalEventController.isGamePaused) && Base_GameLogic_NEW.pauseReady==true) //if game is not paused and user is not in the process of starting the game
			{
				DTV.SetPointerAsMouse(playerNum);
				GlobalEventController.PauseGame(true);
			}			
		}
		
		ismac = true;
		
		if(ismac || iswindows){
			//Accelerate
			float triggerRight = Input.GetAxis("triggerright");
			float winTrigger = Input.GetAxis("wintrigger");
			// On this branch a negative triggerright value counts as accelerate and a positive one
			// clears it.
			if(ismac && GameManager.user_settings_keyboardon){
				if(triggerRight < 0)
					UI_controls_Accel_down = true;
				if(triggerRight > 0)
					UI_controls_Accel_down = false;
			}
			else if(iswindows && GameManager.user_settings_keyboardon){
				if(winTrigger < 0)
					UI_controls_Accel_down = true;
				if(triggerRight > 0)
					UI_controls_Accel_down = false;
			}
		}
		
		//INPUT FOR PLAYER 1
		if(playerNum==0){
			
			//turning the wheel
			if(Input.GetButton("PlayerOneLeftSteer") || (!GameManager.twoPlayerMode && Input.GetAxis("PlayerTwoRightSteer") < 0)){ 
				if(steeringTorque >= -1)
					steeringTorque -= (0.18f * GameManager.pcKeySteeringMultiplier);
			}	
			if(Input.GetButton("PlayerOneRightSteer") || (!GameManager.twoPlayerMode && Input.GetAxis("PlayerTwoRightSteer") > 0)){ 
				if(steeringTorque <= 1)
					steeringTorque += (0.18f * GameManager.pcKeySteeringMultiplier);
			}
			
			//boost
			if(Input.GetButton("PlayerOneNOS") || (!GameManager.twoPlayerMode && Input.GetButton("PlayerTwoNOS")) || didShake(Input.GetGyro(0).userAcceleration)) {
				// The boost needs an unpaused game, nitroPossible, and carNitrosRemaining not
				// equal to 0.
				if(!(GlobalEventController.isGamePaused) && Script__CarBaseLogic.nitroPossible && Script__CarBaseLogic.carNitrosRemaining != 0)
				{
					if(!(boostOn)){
						boostOn = true;
						controlBoostXbox();
					}
				}
			}
			
			// Accelerate
			if(Input.GetButton("PlayerOneAccelerate"))
				UI_controls_Accel_down = true;
			if(Input.GetButton("PlayerOneAccelerate"))
				UI_controls_Accel_down = true;
			
			// Auto-accelerate or scheme 3 holds the accelerator down whatever the buttons do.
			if(input_controlAutoAccelerateActive || playerControlScheme == 3)
				UI_controls_Accel_down = true;
			
			// Scheme 1 shows the fixed wheel angle from Awake, and every other scheme shows the
			// live steeringTorque.
			if(playerControlScheme == 1)
				Script__GameUIHandler.updateControlsUI(controlWheelAngle/-180.0f, UI_controls_Accel_down, UI_controls_Nitro_down);
			else
				Script__GameUIHandler.updateControlsUI(steeringTorque, UI_controls_Accel_down, UI_controls_Nitro_down);
			
			output_Steering = steeringTorque;
			
			// Handle acceleration and brake as seperate outputs
			if(UI_controls_Accel_down)
				output_Accelerator = 1.0f;
			else
				output_Accelerator = 0.0f;
			
			output_FireNitro = fireNitro;
			
			// fireNitro is set by controlBoost or controlBoostXbox in this same frame.
			if(fireNitro)
				Script__CarBaseLogic.FireNitro();
				
				
		}else{
		
		//INPUT FOR PLAYER 2
		// Steering Input - MMRC RULES
			if(Input.GetAxis("PlayerTwoRightSteer") < 0 && GameManager.secondPlayerAndroid || (Input.GetKey(KeyCode.F) && GameManager.secondPlayerMMRC)){ 
				// The stick steers only when secondPlayerAndroid is set, and the F and G keys
				// steer only when secondPlayerMMRC is set.
				if(steeringTorque >= -1)
					steeringTorque -= (0.18f * GameManager.pcKeySteeringMultiplier);
			}	
			if(Input.GetAxis("PlayerTwoRightSteer") > 0 && GameManager.secondPlayerAndroid || (Input.GetKey(KeyCode.G) && GameManager.secondPlayerMMRC)){ 
				if(steeringTorque <= 1)
					steeringTorque += (0.18f * GameManager.pcKeySteeringMultiplier);
			}
			
			//Accelerate
			if(Input.GetButton("PlayerTwoAccelerate")){
				UI_controls_Accel_down = true;
			}
			
			// Grouping: the NOS button counts when secondPlayerAndroid is set, and "return 2" or a
			// shake of gyro 1 counts when secondPlayerMMRC is set. If the key was pressed, the
			// shake is not checked.
			if(Input.GetButton("PlayerTwoNOS") && GameManager.secondPlayerAndroid  || (Input.GetKeyDown("return 2") || didShake(Input.GetGyro(1).userAcceleration)) && GameManager.secondPlayerMMRC) {
				if(!(GlobalEventController.isGamePaused) && Script__CarBaseLogic.nitroPossible && Script__CarBaseLogic.carNitrosRemaining != 0)
				{
					if(!(boostOn)){
						boostOn = true;
						controlBoostXbox();
					}
				}
			}
			
			// This pause does not check isGamePaused or pauseReady.
			if(Input.GetKeyDown(KeyCode.Escape)){
				GlobalEventController.PauseGame(true);
			}
			// Accelerate
			if(Input.GetButton("PlayerTwoAccelerate"))
				UI_controls_Accel_down = true;
							
			if(input_controlAutoAccelerateActive || playerControlScheme == 3)
				UI_controls_Accel_down = true;

		
			if(playerControlScheme == 1)
				Script__GameUIHandler.updateControlsUI(controlWheelAngle/-180.0f, UI_controls_Accel_down, UI_controls_Nitro_down);
			else
				Script__GameUIHandler.updateControlsUI(steeringTorque, UI_controls_Accel_down, UI_controls_Nitro_down);
			
			output_Steering = steeringTorque;
			
			// Handle acceleration and brake as seperate outputs
			if(UI_controls_Accel_down)
				output_Accelerator = 1.0f;
			else
				output_Accelerator = 0.0f;
			
			output_FireNitro = fireNitro;
			
			if(fireNitro)
				Script__CarBaseLogic.FireNitro();			
		}
	}
	
	/// <summary>
	/// Each axis average moves 10% toward the new reading and acts as a slow baseline, and
	/// subtracting it leaves only sudden change. Example: starting from x = 0, a reading of x = 2
	/// moves the average to 0.2, leaving 1.8, which is at least 1.5, so it counts as a shake. A
	/// steady reading soon returns false.
	/// </summary>
	public virtual bool didShake(Vector3 accel){
		myAccelerometer1 = accel.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = accel.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
       	myAccelerometer3 = accel.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
    		        
        float x = accel.x - myAccelerometer1;
        float y = accel.y - myAccelerometer2;
        float z = accel.z - myAccelerometer3;
    
    float shakeAccelMagnitude = Mathf.Sqrt(x*x + y*y + z*z);
       
       //values needed to be tweaked in order
       if(shakeAccelMagnitude < 1.5f){
       	return false;
       	}
       	else{
       
       	return true;
       }
	}
	//function to let boosting work properly
	public virtual void allowShake(){
		// It is called by name through Invoke, so renaming it stops the latch from being cleared.
		boostOn = false;
	}
	//pressing the furthest left button on screen
	public virtual void controlBoost(){
		// This acts only when boostOn is already true, so the caller must set the latch first, and
		// boostOn stays set for 1 second.
		bool canBoost = true;
			
		if(boostOn == canBoost){
			//activate shake of screen work
			fireNitro = true;
			// The UI handler is told about the boost in the same frame that fireNitro is raised.
			Script__GameUIHandler.fireNitro();
				//allow shake
			Invoke("allowShake",(1));
		}
	}
	
	//pressing a button on the PC
	public virtual void controlBoostXbox(){
		bool canBoost = true;
		if(boostOn == canBoost){
			//activate shake of screen work
			fireNitro = true;
			Script__GameUIHandler.fireNitro();
			// After this shorter 0.5 second delay, holding the button fires the boost again.
			Invoke("allowShake",(0.5f));
		}
	}
}
