/*
 * Drives a four-wheeled transporter through a timed stage and runs its on-screen touch controls.
 * Awake reads the stage, level and setting prefs, spawns that level's cargo, scales engine, drag,
 * springs and friction by the upgrade prefs, and finds the dust emitters. Update keeps the stage
 * clock and turns touches into toggle taps and drive flags. FixedUpdate turns those flags, or the
 * keyboard axes when Android is false, into wheel torque and steering. OnTriggerEnter starts the
 * clock, saves results to PlayerPrefs at the finish before loading the Results scene, and swaps
 * wheel physics or camera settings at named lines on some stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Car4WheelScript : MonoBehaviour
{
    /// <summary>
    /// The four wheels are set in the inspector, and every torque, brake and steer write in this
    /// script goes to them one by one. Speed is read from FrontLeftWheel alone, and engine pitch
    /// from both front wheels.
    /// </summary>
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RearLeftWheel;
    public WheelCollider RearRightWheel;
	
    /// <summary>
    /// PopulateWheelCollidersArray fills this in Awake in the order front left, front right, rear
    /// left, rear right. InitializeTransporterPhysics and the trigger physics lines loop over it,
    /// so it must be filled before they run.
    /// </summary>
    public WheelCollider[] WheelColliders;
	
    /// <summary>
    /// TopSpeed, EngineTorque, CenterOfMass, MaxBrakeTorque, MaxBackWardSpeed and the turning
    /// values are all overwritten in InitializeTransporterPhysics during Awake, so any inspector
    /// values for them are lost.
    /// </summary>
    public float TopSpeed;
	public float EngineTorque;
	public float CenterOfMass;
    public float MaxBrakeTorque;
    public float MaxBackWardSpeed;
    public float TurningAmount;
    /// <summary>
    /// Fraction of TopSpeed above which keyboard steering is scaled down. It is set to 1, so with
    /// TopSpeed 40 the scaling starts at a speed of 40.
    /// </summary>
    public float TurningAmountProcent;
	/// <summary>
	/// Used as the rate factor in the Mathf.Lerp touch steering and multiplied by Time.deltaTime. A
	/// value of 4 at a 0.02 s step moves the angle 8% of the way to its target each step.
	/// </summary>
	public int LerpinKaantymisKerroin;
	/// <summary>
	/// Target steer angle for touch steering: left aims at its negative and right at its positive.
	/// It is 20 after InitializeTransporterPhysics.
	/// </summary>
	public int KaannoksenMaksimiKulma;
	public int AccEffectLimit;
	
    /// <summary>
    /// Signed speed from FrontLeftWheel's rpm, rounded to a whole number in FixedUpdate. It is
    /// negative while reversing, and that sign is how braking against motion is detected.
    /// </summary>
    public float CurrentSpeed;
	public float DistanceTravelledWithCargo; // Used for saving progress
    /// <summary>
    /// Set each physics step by comparing the input with the sign of CurrentSpeed. When true, motor
    /// torque is zeroed and MaxBrakeTorque goes to all four wheels.
    /// </summary>
    private bool IsBraking = false;
	private bool IsGrounding = false;	
	
	public GUIText GUITextStageTime;
	public GUITexture GUITextureSoundButton;
	public Texture SoundOnTexture;
	public Texture SoundOffTexture;
	/// <summary>
	/// Mirror of the SoundOn pref. InitializeSounds reads it, and ChangeGUITextureSoundButton flips
	/// it between 0 and 1.
	/// </summary>
	private int SoundOn;
	/// <summary>
	/// True while a touch has stayed on the sound button since it last toggled, so holding the
	/// button does not flip the setting every frame.
	/// </summary>
	private bool GUITextureSoundButtonStillPressed;
	public GUITexture GUITextureBackButton;
	
	public GUITexture GUITextureSFXButton;	
	public Texture SFXOnTexture;
	public Texture SFXOffTexture;
	private bool GUITextureSFXButtonStillPressed;	
	
	public GUITexture GUITextureControlsButton;
	public Texture ControlsLeftTexture;
	public Texture ControlsRightTexture;	
	private bool GUITextureControlsButtonStillPressed;
	
    public GUITexture brakeButton;
    public GUITexture gasButton;
    public GUITexture leftButton;
    public GUITexture rightButton;
	
    /// <summary>
    /// Touch-control flags, cleared and rebuilt from Input.touches in every Update and read by
    /// FixedUpdate. Keyboard play never sets them.
    /// </summary>
    private bool up = false;
    private bool down = false;
    private bool left = false;
    private bool right = false;
	
	/// <summary>
	/// Time.time at the start line. The live stage clock and FinishedTime are both measured from
	/// it.
	/// </summary>
	private float StartTime;
	private float StopTime;
	public float CurrentLapTime;	
	
	private ParticleEmitter LRAccDustPE;
	private ParticleEmitter RRAccDustPE;	
 	private ParticleEmitter LFDustPE;
	private ParticleEmitter RFDustPE;
	private ParticleEmitter LRDustPE;
	private ParticleEmitter RRDustPE;
	
	/// <summary>
	/// Picks the control path: true uses the touch flags and on-screen buttons, false reads the
	/// Vertical and Horizontal input axes. It also gates jukebox playback in InitializeSounds.
	/// </summary>
	public bool Android;
	
	/// <summary>
	/// Both numbers are read from PlayerPrefs in Awake and default to 1. Together they pick the
	/// cargo, the camera settings, the trigger physics and the pref keys for success and best time.
	/// </summary>
	private int LevelNumber;
	private int StageNumber;	

	// Cargo prefabs
	public GameObject ConcretePipe;
	public GameObject Drum;
	public GameObject Log;
	public GameObject LogLong;
	public GameObject LogTall;
	public GameObject WoodCrateMedium;
	public GameObject WoodCrateSmall;	
	public GameObject Locker;	
		
	/// <summary>
	/// Fetched from the main camera in Start for stages 3 to 6. The stage 3 camera lines in
	/// OnTriggerEnter rely on it being set.
	/// </summary>
	public SmoothFollowVersion2 camerascript;
	
	/// <summary>
	/// May be left unset; FixedUpdate skips all engine sound work when it is null.
	/// </summary>
	public AudioSource EngineAudioSource;
	
	/// <summary>
	/// Together these two flags give the stage clock three states: not started, running and
	/// finished. Each is set once in OnTriggerEnter and never cleared here, so crossing a line
	/// again changes nothing.
	/// </summary>
	private bool StartlineCrossed = false;
	private bool FinishlineCrossed = false;	
	
	/// <summary>
	/// Multiplier applied to the font size and button sizes when the screen is 480 by 320. A button
	/// 100 pixels wide becomes 65 pixels.
	/// </summary>
	private float ScaleRatio = 0.65f;
	
	/// <summary>
	/// Shown in GUITextStageTime with one decimal. FinishedTime is the same elapsed time rounded to
	/// three decimals and saved to PlayerPrefs.
	/// </summary>
	public float CurrentStageTime;
	public float FinishedTime;
	
	/// <summary>
	/// Order matters here. The stage and level numbers must be read before cargo is spawned, and
	/// the wheel array must be filled before InitializeTransporterPhysics loops over it.
	/// </summary>
	public virtual void Awake() 
	{		
		AdMobAndroid.hideBanner (true);
		AdMobAndroid.requestInterstital(MainMenuScript.IdInterstitial);
		
		// PLAYERPREFERENCES-----------------------------------------------------------------------------
		StageNumber = PlayerPrefs.GetInt("StageNumber",1);
		LevelNumber = PlayerPrefs.GetInt("LevelNumber",1);

		// EngineSounds defaults to 1. Any nonzero value counts as on, both here and in FixedUpdate
		// and the SFX toggle.
		if (PlayerPrefs.GetInt("EngineSounds",1)!=0) GUITextureSFXButton.texture = SFXOnTexture;
		else GUITextureSFXButton.texture = SFXOffTexture;		
		// Positions the four drive buttons and sets the controls button texture from the
		// ControlsPosition pref before the first frame.
		SetControlsPosition();
		// ----------------------------------------------------------------------------------------------
		
		
		InitializeSounds();
		
		PopulateWheelCollidersArray();
		
		InstantiateCargoPrefabs();

		InitializeTransporterPhysics();		

		InitializeParticleEmitters();
		
    }	
	
    /// <summary>
    /// Start runs after every Awake, which is where the main camera's follow script is looked up.
    /// Small-screen scaling is applied here once.
    /// </summary>
    public virtual void Start()
    {				
		// Only an exact 480 by 320 screen is scaled; any other size keeps the layout as authored.
		if (Screen.width == 480 && Screen.height == 320) // If screen resolution is Samsung Galaxy Tab 10.1 resolution 
		{
			ScaleLayoutGUITextsForSmallScreen();
			ScaleLayoutGUITexturesForSmallScreen();
		}
		
		// Stages 1 and 2 leave the camera script alone. Stage 3 sets
		// ChangeCameraPositionBehindTheGameObject to -30, and stages 4 to 6 set it to -35 with
		// rotationDamping 2. The stage 3 camera lines in OnTriggerEnter change these values again
		// later.
		if (StageNumber == 1)
		{
		}
		else if (StageNumber == 2)
		{
			
		}
		else if (StageNumber == 3)
		{
			camerascript = (SmoothFollowVersion2)Camera.main.GetComponent(typeof(SmoothFollowVersion2));
			camerascript.ChangeCameraPositionBehindTheGameObject = -30;
		}
		else if (StageNumber == 4)
		{
			camerascript = (SmoothFollowVersion2)Camera.main.GetComponent(typeof(SmoothFollowVersion2));
			camerascript.ChangeCameraPositionBehindTheGameObject = -35;
			camerascript.rotationDamping = 2f;
		}
		else if (StageNumber == 5)
		{
			camerascript = (SmoothFollowVersion2)Camera.main.GetComponent(typeof(SmoothFollowVersion2));
			camerascript.ChangeCameraPositionBehindTheGameObject = -35;
			camerascript.rotationDamping = 2f;
		}
		else if (StageNumber == 6)
		{
			camerascript = (SmoothFollowVersion2)Camera.main.GetComponent(typeof(SmoothFollowVersion2));
			camerascript.ChangeCameraPositionBehindTheGameObject = -35;
			camerascript.rotationDamping = 2f;
		}
		
    }

    /// <summary>
    /// Runs the stage clock every frame. On the touch path it also turns this frame's touches into
    /// toggle taps and the four drive flags that FixedUpdate reads.
    /// </summary>
    public virtual void Update()
    {
		// StageTime Timer
		if (StartlineCrossed && !FinishlineCrossed)
		{
			// Elapsed scaled time divided by timeScale. With timeScale 1 and a start at 12.0 s, a
			// Time.time of 47.3 shows 35.3.
			CurrentStageTime = (Time.time - StartTime) / Time.timeScale;
			GUITextStageTime.text = CurrentStageTime.ToString("F1");				
		}
		else if (!StartlineCrossed)
		{
			CurrentStageTime = 0;
			GUITextStageTime.text = CurrentStageTime.ToString("F1");	
		}
		else if (StartlineCrossed && FinishlineCrossed)
		{
			// After the finish the clock freezes on FinishedTime, so the display stops at the
			// saved value; 35.346 shows as 35.3.
			CurrentStageTime = FinishedTime;
			GUITextStageTime.text = CurrentStageTime.ToString("F1");
		}
			
		if (Android)
		{
			// All four flags are cleared first and then set only by touches, so lifting every
			// finger releases gas, brake and steering on the next physics step.
			up = false;
			down = false;
			left = false;
			right = false;
			// Records whether any touch is on each toggle button this frame. These values are
			// checked after the loop to re-arm the StillPressed flags.
			bool soundTouched = false, sfxTouched = false, controlsTouched = false;
			foreach (Touch touch in Input.touches) 
			{
				if (GUITextureSoundButton.HitTest(touch.position)) 
				{
					// The StillPressed flag makes a held finger toggle the setting only once. The
					// flag is cleared after the loop when no touch is on the button.
					soundTouched = true;
					if (!GUITextureSoundButtonStillPressed)
					{
						GUITextureSoundButtonStillPressed = true;
						ChangeGUITextureSoundButton();
					}
				}

				// The back button has no held-touch guard; a touch on it loads the SelectStage
				// scene straight away.
				if (GUITextureBackButton.HitTest(touch.position))
				{
					
					// Back To Level Select Screen
					Application.LoadLevel("SelectStage");	
				}
				
				if (GUITextureSFXButton.HitTest(touch.position)) 
				{
					sfxTouched = true;
					if (!GUITextureSFXButtonStillPressed)
					{
						GUITextureSFXButtonStillPressed = true;
						// The coroutine toggles the setting before its first yield, so the change
						// takes effect this frame. The half-second wait after it only ends the
						// coroutine.
						StartCoroutine(ChangeGUITextureSFXButton());
					}
				}
				
				
				if (GUITextureControlsButton.HitTest(touch.position)) 
				{
					controlsTouched = true;
					if (!GUITextureControlsButtonStillPressed)
					{
						GUITextureControlsButtonStillPressed = true;
						StartCoroutine(ChangeGUITextureControlsButton());
					}
				}
				
										
				// Once a flag is true it stays true for the rest of the loop, so with several
				// fingers down any one finger on a button holds it. Gas and brake can both be true
				// at once.
				if (!up) 
					up = gasButton.HitTest(touch.position);
				if (!down) 
					down = brakeButton.HitTest(touch.position);
				if (!left) 
					left = leftButton.HitTest(touch.position);
				if (!right) 
					right = rightButton.HitTest(touch.position);
			}
			
			// Ensure that when no touch is on a button, the button can be pressed afterwards.
			if (!soundTouched) GUITextureSoundButtonStillPressed = false;
			if (!sfxTouched) GUITextureSFXButtonStillPressed = false;
			if (!controlsTouched) GUITextureControlsButtonStillPressed = false;
		}		
	}

    public virtual void FixedUpdate()
    {		
		
		// When engine sound is on, the pitch follows the average front-wheel rpm. When the pref is
		// off, a source that is playing is stopped.
		if (EngineAudioSource != null)
		{
			if (PlayerPrefs.GetInt("EngineSounds",1)!=0)
			{

				// Pitch is 1 plus the average front rpm divided by 300, clamped to the range 1 to
				// 2. Rpm 150 on both wheels gives 1.5, rpm 400 gives 2.33 clamped to 2, and
				// reverse rpm falls below 1 and is clamped to 1.
				float dubbingPitch = Mathf.Clamp(1 + (FrontLeftWheel.rpm + FrontRightWheel.rpm) /2 /300, 1.0f, 2.0f);
				// Without gas on the touch controls the engine idles at pitch 1. Keyboard play
				// never sets up, so it keeps the rpm pitch.
				if (Android && !up)
					dubbingPitch = 1f;
				EngineAudioSource.pitch = dubbingPitch;
				if (!EngineAudioSource.isPlaying)
					EngineAudioSource.Play();
			}
			else if (EngineAudioSource.isPlaying && PlayerPrefs.GetInt("EngineSounds",1)==0)
				EngineAudioSource.Stop();
			
		}
		
		// Calculate current speed, assumes all wheels are same radius, etc.
		CurrentSpeed = (2*Mathf.PI*FrontLeftWheel.radius)*((FrontLeftWheel.rpm*60)/1000);
		// Speed is the circumference times revolutions per hour, divided by 1000, which is
		// kilometres per hour when the radius is in metres. A radius of 0.5 at 200 rpm gives
		// 3.1416 × 12 = 37.7, rounded to 38.
		CurrentSpeed = Mathf.Round(CurrentSpeed);
		// Each physics step adds half of speed times step time: at 38 and a 0.02 s step that adds
		// 0.38. Reversing speed is negative and subtracts. The total is saved to PlayerPrefs at
		// the finish line.
		DistanceTravelledWithCargo += CurrentSpeed*Time.deltaTime/2;
		
		
		if (!Android) // Keyboard controls
		{ 
		
			
			// Braking means the Vertical axis opposes the current direction, for example speed 20
			// with the axis at -1, or speed -10 with it at +1. At speed 0 the axis always drives
			// rather than brakes.
			if ((CurrentSpeed > 0 && Input.GetAxis("Vertical") < 0) || 
				(CurrentSpeed < 0 && Input.GetAxis("Vertical") > 0))
			{
				IsBraking = true;
			}
			else
			{
				IsBraking = false;
			}	
			
						
	        if (!IsBraking)
	        {
	            // Apply torque along the local Z-axis of tire. 
	            // Torque is determined by engine torque, user input

	            if (CurrentSpeed < TopSpeed && CurrentSpeed > MaxBackWardSpeed)
				{
	            	// Torque is applied only while speed is strictly between MaxBackWardSpeed and
	            	// TopSpeed, which are -30 and 40 after setup. Each wheel gets a quarter of
	            	// EngineTorque scaled by the axis, so 164.8 / 4 × 0.5 = 20.6 at half throttle.
	            	FrontLeftWheel.motorTorque = (EngineTorque/4) * Input.GetAxis("Vertical");
	            	FrontRightWheel.motorTorque = (EngineTorque/4) * Input.GetAxis("Vertical");
	            	RearLeftWheel.motorTorque = (EngineTorque/4) * Input.GetAxis("Vertical");
	            	RearRightWheel.motorTorque = (EngineTorque/4) * Input.GetAxis("Vertical");
				}
				else
				{
	            	FrontLeftWheel.motorTorque = 0;
	            	FrontRightWheel.motorTorque = 0;
	            	RearLeftWheel.motorTorque = 0;
	            	RearRightWheel.motorTorque = 0;
				}
	            // Brake torque is cleared whenever the car is not braking, so releasing the
	            // opposing input lets the wheels roll again on the next step.
	            FrontLeftWheel.brakeTorque = 0;
	            FrontRightWheel.brakeTorque = 0;
	            RearLeftWheel.brakeTorque = 0;
	            RearRightWheel.brakeTorque = 0;	            
				
	        }
			else if (IsBraking == true)
	        {
	            // If user is no accelerating, set torque to zero
	            FrontLeftWheel.motorTorque = 0;
	            FrontRightWheel.motorTorque = 0;
	            RearLeftWheel.motorTorque = 0;
	            RearRightWheel.motorTorque = 0;

	            // Set brakeTorque determined by handbrake, user input
	            FrontLeftWheel.brakeTorque = MaxBrakeTorque;
	            FrontRightWheel.brakeTorque = MaxBrakeTorque;
	            RearLeftWheel.brakeTorque = MaxBrakeTorque;
	            RearRightWheel.brakeTorque = MaxBrakeTorque;

	        }
			
			// Dust is updated every physics step on both control paths, after the torques are set.
			setTiresDustEffects();
        
	        // Turn front wheels
			if (CurrentSpeed < TurningAmountProcent*TopSpeed)
			{
				// Below TurningAmountProcent × TopSpeed (40 with the values set in Awake), the
				// steer angle is TurningAmount times the axis, up to ±20 degrees. Reverse speeds
				// always fall in this branch.
				FrontLeftWheel.steerAngle = TurningAmount*   Input.GetAxis("Horizontal");
                FrontRightWheel.steerAngle = TurningAmount*  Input.GetAxis("Horizontal");
			}
			else
			{
				// Above that speed the angle shrinks by the threshold divided by speed: at speed
				// 50 with full input, 20 × 40 / 50 = 16 degrees. Here CurrentSpeed is at least the
				// threshold, so for a positive threshold it is never zero.
				FrontLeftWheel.steerAngle = TurningAmount*   Input.GetAxis("Horizontal") * (TurningAmountProcent*TopSpeed/CurrentSpeed);
                FrontRightWheel.steerAngle = TurningAmount* Input.GetAxis("Horizontal") * (TurningAmountProcent*TopSpeed/CurrentSpeed);
			}
			
		}


		if (Android)
		{ 
						
			// When reversing (speed below 0), gas counts as braking. Otherwise each wheel gets
			// forward torque of a quarter of EngineTorque, and the IsBraking block further down
			// zeroes that torque if braking.
			if (up)
			{
	            if (CurrentSpeed < 0)
				{
					IsBraking = true;
				}
				else
				{
					IsBraking = false;
				}	
				
	            // Apply torque along the local Z-axis of tire. 
	            // Torque is determined by engine torque, user input
	           
	            FrontLeftWheel.motorTorque = (EngineTorque/4);
	            FrontRightWheel.motorTorque = (EngineTorque/4);
	            RearLeftWheel.motorTorque = (EngineTorque/4);
	            RearRightWheel.motorTorque = (EngineTorque/4);
			}

			// The brake button is handled after gas, so when both are held its values win. Above
			// speed 0 it brakes; at 0 or below it applies reverse torque of -EngineTorque / 4,
			// which is -41.2 at engine level 1.
			if (down) 
			{
				if (CurrentSpeed > 0)
				{
					IsBraking = true;
				}
				else
				{
					IsBraking = false;
				}					
				
				FrontLeftWheel.motorTorque = (EngineTorque/-4);
	            FrontRightWheel.motorTorque = (EngineTorque/-4);
	            RearLeftWheel.motorTorque = (EngineTorque/-4);
	            RearRightWheel.motorTorque = (EngineTorque/-4);
			}

			// Touch steering eases toward -KaannoksenMaksimiKulma instead of snapping, and above
			// 80% of TopSpeed (32) the rate is cut by a tenth. From 0 at a 0.02 s step with factor
			// 4, t is 0.08, so the first step reaches -1.6 degrees, or -1.44 at high speed.
			if (left)
				if (CurrentSpeed > 0.8f*TopSpeed) // More careful steering on high speeds
				{
	            	FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle,-KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin*0.9f));
	            	FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle,-KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin*0.9f));					
				}
				else
				{
	            	FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle,-KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin));
	            	FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle,-KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin));					
				}
			
			// Mirror of the left branch. When both buttons are held both Lerps run, left first and
			// then right starting from left's result.
			if (right) 
				if (CurrentSpeed > 0.8f*TopSpeed) // More careful steering with high speeds
				{
	            	FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle,KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin*0.9f));
	            	FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle,KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin*0.9f));					
				}
				else
				{
	            	FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle,KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin));
	            	FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle,KaannoksenMaksimiKulma, Time.deltaTime * (LerpinKaantymisKerroin));					
				}
			
			
	        // This block runs after gas and brake, so a braking decision always clears the motor
	        // torque they set.
	        if (IsBraking)
	        {
	            // If user is no accelerating, set torque to zero
	            FrontLeftWheel.motorTorque = 0;
	            FrontRightWheel.motorTorque = 0;
	            RearLeftWheel.motorTorque = 0;
	            RearRightWheel.motorTorque = 0;

	            // Set brakeTorque determined by handbrake, user input
	            FrontLeftWheel.brakeTorque = MaxBrakeTorque;
	            FrontRightWheel.brakeTorque = MaxBrakeTorque;
	            RearLeftWheel.brakeTorque = MaxBrakeTorque;
	            RearRightWheel.brakeTorque = MaxBrakeTorque;
	        }
			else
			{
				FrontLeftWheel.brakeTorque = 0;
				FrontRightWheel.brakeTorque = 0;
				RearLeftWheel.brakeTorque = 0;
				RearRightWheel.brakeTorque = 0;				
			}

	        // Never exceed TopSpeed or MaxBackWardSpeed
			
			if ((CurrentSpeed > TopSpeed) || (CurrentSpeed < MaxBackWardSpeed))
			{
				// The speed limit is checked after the controls. Outside the MaxBackWardSpeed to
				// TopSpeed range the motor torque is dropped, but any brake torque set above
				// stays.
				FrontLeftWheel.motorTorque = 0;
				FrontRightWheel.motorTorque = 0;
				RearLeftWheel.motorTorque = 0;
				RearRightWheel.motorTorque = 0;				
			}

			// With neither pedal held, motor torque is zero and IsBraking is cleared for the next
			// step. Brake torque set in this step's IsBraking block stays until that next step.
			if (!up && !down) 
			{
				IsBraking = false;
	            FrontLeftWheel.motorTorque = 0;
	            FrontRightWheel.motorTorque = 0;
	            RearLeftWheel.motorTorque = 0;
	            RearRightWheel.motorTorque = 0;					
			}
			
			// Without steering input the front wheels ease back to 0 at the full rate; with t =
			// 0.08, 20 degrees becomes 18.4 in one step.
			if (!left && !right)
			{
    			FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle,0, Time.deltaTime * LerpinKaantymisKerroin);
    			FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle,0, Time.deltaTime * LerpinKaantymisKerroin);
			}
			
			setTiresDustEffects();

		}
		
		// Past the finish line the slowdown torques replace whatever the controls set above.
		if (FinishlineCrossed)
			SlowDownTransporter();
    }	
	
	
	/// <summary>
	/// Runs as a coroutine on each trigger entry. The start and finish lines are handled on any
	/// stage; the rest depends on StageNumber and acts by line name.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider other)
    {
		
		// Lines are matched by the other collider's object name. The flag lets only the first
		// entry start the clock.
		if (other.transform.name == "Startline" && !StartlineCrossed)
		{
			StartTime = Time.time;
			StartlineCrossed = true;
		}
		
		
		if (other.transform.name == "Finishline" && !FinishlineCrossed)
		{
			// The flag is set before the wait, so further entries into the finish line during the
			// three-second delay do nothing.
			FinishlineCrossed = true;
			
			SlowDownTransporter();
			
			// Results are handed on to the Results scene through PlayerPrefs: arrival, distance,
			// time, success and any new best.
			PlayerPrefs.SetInt("CargoArrived", 1);
			
			PlayerPrefs.SetFloat("DistanceTravelledWithCargo", DistanceTravelledWithCargo);
			
			// Elapsed time is rounded to three decimals: 35.34567 becomes 35346 thousandths, which
			// is 35.346.
			FinishedTime = Mathf.Round((Time.time - StartTime) /Time.timeScale * 1000)/1000;
			PlayerPrefs.SetFloat("FinishedTime",FinishedTime);
			
			PlayerPrefs.SetInt("Stage"+StageNumber+"Level"+LevelNumber+"Succeeded",1);
				
			// Save new best time
			float PreviousBestTime = PlayerPrefs.GetFloat("Stage"+StageNumber+"Level"+LevelNumber+"BestTime",10000);
			// A missing best time reads as 10000, so the first finish below that is always saved.
			// A tie keeps the old value and does not set NewBestTime.
			if (PreviousBestTime > FinishedTime)
			{
				PlayerPrefs.SetFloat("Stage"+StageNumber+"Level"+LevelNumber+"BestTime",FinishedTime);
				PlayerPrefs.SetInt("NewBestTime",1);
			}
			// WaitForSeconds counts scaled time, so multiplying by timeScale gives three real
			// seconds; at timeScale 0.5 it waits 1.5 scaled seconds. For the finish trigger the
			// rest of the method runs only after this wait, while other triggers reach it in the
			// same call.
			yield return new WaitForSeconds (Time.timeScale*3);
			
			Application.LoadLevel("Results");
			
		}
		
		// The following scripting is not lazy, it includes all possibilities in case one event would need be custom written.
		
		

		if (StageNumber == 1)
		{
		}
		else if (StageNumber == 2)
		{

		}
		else if (StageNumber == 3)
		{
			// Only stage 3 has camera lines. CameraLineSecond is matched but changes nothing.
			if (other.transform.name == "CameraLineFirst")
				camerascript.ChangeCameraPositionBehindTheGameObject = -30;
			else if (other.transform.name == "CameraLineSecond")
			{
				
			}
			else if (other.transform.name == "CameraLineThird")
			{
				camerascript.ChangeCameraPositionBehindTheGameObject = -30;
				camerascript.rotationDamping = 1;
			}

			if (other.transform.name == "PhysicLineFirst")
			{
				foreach (WheelCollider tire in WheelColliders)
				{
					// Stiffness is set outright, not scaled from the current value. With
					// PlayerSpringsLevel 1 this gives 0.3 × (1 + 1 / 100 × 4) = 0.312 forward
					// stiffness, half of the 0.624 that PhysicLineReturnToNormal restores.
					float tireSpringStiffness = 0.3f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction = tire.forwardFriction;
					tireFriction.stiffness = tireSpringStiffness;
					tire.forwardFriction = tireFriction;
				}				
				// The drag of 0.6 here, and 0.35 after the return line, replace the drag set by
				// the engine upgrade in Awake.
				rigidbody.drag = 0.6f;
			}	
			
			if (other.transform.name == "PhysicLineReturnToNormal")
			{
				foreach (WheelCollider tire in WheelColliders)
				{
					float tireSpringStiffness = 0.6f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction = tire.forwardFriction;
					tireFriction.stiffness = tireSpringStiffness;
					tire.forwardFriction = tireFriction;	
				}				
				rigidbody.drag = 0.35f;
			}			
		}
		else if (StageNumber == 4)
		{

		}
		else if (StageNumber == 5)
		{
			// Stage 5 cuts both forward and sideways stiffness to 0.02 × 1.04 = 0.0208 at springs
			// level 1, lightens each wheel to mass 0.08 and removes drag. The second line raises
			// stiffness a little, to 0.0312.
			if (other.transform.name == "PhysicLineFirst")
			{
				foreach (WheelCollider tire in WheelColliders)
				{
					float tireSpringStiffness = 0.02f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction = tire.forwardFriction;
					tireFriction.stiffness = tireSpringStiffness;
					tire.forwardFriction = tireFriction;					
					
					float tireSpringStiffness2 = 0.02f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction2 = tire.sidewaysFriction;
					tireFriction2.stiffness = tireSpringStiffness2;
					tire.sidewaysFriction = tireFriction2;	
					
					tire.mass = 0.08f;
				}				
				rigidbody.drag = 0f;
			}	
			
			if (other.transform.name == "PhysicLineSecond")
			{
				foreach (WheelCollider tire in WheelColliders)
				{
					float tireSpringStiffness = 0.03f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction = tire.forwardFriction;
					tireFriction.stiffness = tireSpringStiffness;
					tire.forwardFriction = tireFriction;					
					
					float tireSpringStiffness2 = 0.03f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction2 = tire.sidewaysFriction;
					tireFriction2.stiffness = tireSpringStiffness2;
					tire.sidewaysFriction = tireFriction2;	
					
					tire.mass = 0.08f;
				}				
				rigidbody.drag = 0f;
			}			
			
			if (other.transform.name == "PhysicLineReturnToNormal")
			{
				foreach (WheelCollider tire in WheelColliders)
				{
					// The return line sets forward and sideways stiffness to 0.6 times the springs
					// factor (0.624 at level 1), wheel mass to 0.4 and drag to 0.3, whatever the
					// wheels had from the prefab or the Awake upgrades.
					float tireSpringStiffness = 0.6f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction = tire.forwardFriction;
					tireFriction.stiffness = tireSpringStiffness;
					tire.forwardFriction = tireFriction;					
					
					float tireSpringStiffness2 = 0.6f * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
					WheelFrictionCurve tireFriction2 = tire.sidewaysFriction;
					tireFriction2.stiffness = tireSpringStiffness2;
					tire.sidewaysFriction = tireFriction2;	
					
					tire.mass = 0.4f;
				}				
				rigidbody.drag = 0.3f;
			}			
		}
		else if (StageNumber == 6)
		{

		}
		
    }


    public virtual void InitializeParticleEmitters()
    {
		// Each dust emitter is looked up once in Awake by its scene object name.
		// setTiresDustEffects needs all four to exist.
		LFDustPE = GameObject.Find("CarRengasEtuVasenDust").particleEmitter;
		RFDustPE = GameObject.Find("CarRengasEtuOikeaDust").particleEmitter;
		LRDustPE = GameObject.Find("CarRengasTakaVasenDust").particleEmitter;
		RRDustPE = GameObject.Find("CarRengasTakaOikeaDust").particleEmitter;	
    }


    // INITIALIZE TRANSPORTER PHYSICS according to player preferences
    public virtual void InitializeTransporterPhysics()
    {

        // Each upgrade below multiplies the value already on the rigidbody or wheel, so this
        // method must run only once per load or the effect compounds.
        TopSpeed = 40;
		
		// Engine level upgrade
		rigidbody.drag *= (1f-PlayerPrefs.GetInt("PlayerEngineLevel",1)/100f *2f);

		// Engine torque is 160 raised by 3% per engine level: level 1 gives 164.8 and level 10
		// gives 208. The drag line above lowers drag by 2% per level, so drag is 0.8 times the
		// prefab drag at level 10.
		EngineTorque = 160* (1f+PlayerPrefs.GetInt("PlayerEngineLevel",1)/100f *3f);
		
		foreach (WheelCollider tire in WheelColliders)
		{
			// Spring level upgrade
			float tireSpringStiffness = tire.suspensionSpring.spring * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *2f);
			// The suspension spring rises by 2% per springs level over the collider's own value.
			// JointSpring is a struct, so it is copied, edited and written back.
			JointSpring tireSpring = tire.suspensionSpring;
			tireSpring.spring = tireSpringStiffness;
			tire.suspensionSpring = tireSpring;			
		}
		
		foreach (WheelCollider tire in WheelColliders)
		{
			// Forward friction stiffness rises by 4% per springs level over the collider's value,
			// so 1 becomes 1.04 at level 1. The stage physics lines later replace it outright.
			float tireSpringStiffness = tire.forwardFriction.stiffness * (1f+PlayerPrefs.GetInt("PlayerSpringsLevel",1)/100f *4f); 
			WheelFrictionCurve tireFriction = tire.forwardFriction;
			tireFriction.stiffness = tireSpringStiffness;
			tire.forwardFriction = tireFriction;
		}

		
        // Center of mass. Default Vector3(0,0,0)
		CenterOfMass = -0.3f; 
		// Adds -0.3 to the y of the existing center of mass, lowering it; a second call would
		// lower it again.
		rigidbody.centerOfMass += new Vector3(0, CenterOfMass, 0);

		
        // Each wheel brakes with a torque of 220. MaxBackWardSpeed, -30, is the lower bound on
        // CurrentSpeed for driving torque.
        MaxBrakeTorque = 220;
		MaxBackWardSpeed = -30;
		
		TurningAmount = 20;
		TurningAmountProcent = 1; // More careful turning after CurrentSpped is TurningAmountProcent * TopSpeed
		LerpinKaantymisKerroin = 4;
		KaannoksenMaksimiKulma = 20;
    }
	
    // POPULATE WHEELCOLLIDERS ARRAY
    public virtual void PopulateWheelCollidersArray()
    {
        // A fresh array is built on each call, so it always matches the four wheel fields at that
        // moment.
        WheelColliders = new WheelCollider[4];
        WheelColliders[0] = FrontLeftWheel;
        WheelColliders[1] = FrontRightWheel;
        WheelColliders[2] = RearLeftWheel;
        WheelColliders[3] = RearRightWheel;
    }
	

    // SlowDownTransporter
    public virtual void SlowDownTransporter()
    {
        // After the finish every wheel gets a small forward torque of 20 and a brake torque of 40.
        // This is applied at the crossing and again on every later physics step, overriding the
        // controls.
        int SlowDownTorqueMotorTorque = 20;
		int SlowDownTorqueBrakeTorque = 40;

        FrontLeftWheel.motorTorque = SlowDownTorqueMotorTorque;
        FrontRightWheel.motorTorque = SlowDownTorqueMotorTorque;
        RearLeftWheel.motorTorque = SlowDownTorqueMotorTorque;
        RearRightWheel.motorTorque = SlowDownTorqueMotorTorque;
		
		FrontLeftWheel.brakeTorque = SlowDownTorqueBrakeTorque;
        FrontRightWheel.brakeTorque = SlowDownTorqueBrakeTorque;
        RearLeftWheel.brakeTorque = SlowDownTorqueBrakeTorque;
        RearRightWheel.brakeTorque = SlowDownTorqueBrakeTorque;
    }
	
	
	
	// INITIALIZE SOUNDS
	public virtual void InitializeSounds()
	{

		// Any nonzero SoundOn pref counts as on. The jukebox plays only on the touch path, and
		// only if its instance exists.
		SoundOn = PlayerPrefs.GetInt("SoundOn",1);
		if (SoundOn != 0)
		{
			GUITextureSoundButton.texture = SoundOnTexture;
			
			if(Android)
				if (JukeBoxScript.instance != null) // Will be null if Debug with PC !!
					JukeBoxScript.instance.Play();
		}
		else
		{
			GUITextureSoundButton.texture = SoundOffTexture;
		}

	}
	
	public virtual IEnumerator ChangeGUITextureSFXButton()
	{
		if (PlayerPrefs.GetInt("EngineSounds",1)!=0)
		{
			// Each tap flips the EngineSounds pref. FixedUpdate reads the pref every step, so the
			// engine sound stops or starts on the next physics step.
			GUITextureSFXButton.texture = SFXOffTexture;
			PlayerPrefs.SetInt("EngineSounds", 0);
		}
		else
		{
			GUITextureSFXButton.texture = SFXOnTexture;
			PlayerPrefs.SetInt("EngineSounds", 1);	
		}
		
		yield return new WaitForSeconds(0.5f);
		
	}
	
	public virtual IEnumerator ChangeGUITextureControlsButton()
	{
		// Flips ControlsPosition and re-lays the buttons at once through SetControlsPosition,
		// which also sets this button's texture again.
		if (PlayerPrefs.GetInt("ControlsPosition",1)!=0)
		{
			GUITextureControlsButton.texture = ControlsRightTexture;
			PlayerPrefs.SetInt("ControlsPosition", 0);
			SetControlsPosition();
		}
		else
		{
			GUITextureControlsButton.texture = ControlsLeftTexture;
			PlayerPrefs.SetInt("ControlsPosition", 1);	
			SetControlsPosition();
		}
		
		yield return new WaitForSeconds(0.5f);		
	}
	
	
	// For now, only Control Buttons are set here on both Editor and APK
	public virtual void SetControlsPosition()
	{
		// Player preferences ControlsPosition: 1==Left, 0==Right
		
		if (PlayerPrefs.GetInt("ControlsPosition",1)!=0)
		{
			// Positions are GUITexture transform coordinates as viewport fractions, where 0.01 is
			// near the left edge and 0.82 near the right. The left layout puts brake and gas at x
			// 0.01 (y 0.12 and 0.40) and the steering buttons on the right. X and y are written in
			// two separate passes, and z is left as it was.
			GUITextureControlsButton.texture = ControlsLeftTexture;
			
			float PosX = 0.01f;
			Vector3 PosXVector = brakeButton.transform.position;
			PosXVector.x = PosX;
			brakeButton.transform.position = PosXVector;
			
			float PosY = 0.12f;
			Vector3 PosYVector = brakeButton.transform.position;
			PosYVector.y = PosY;
			brakeButton.transform.position = PosYVector;
			
			
			PosX = 0.01f;
			PosXVector = gasButton.transform.position;
			PosXVector.x = PosX;
			gasButton.transform.position = PosXVector;
			
			PosY = 0.40f;
			PosYVector = gasButton.transform.position;
			PosYVector.y = PosY;
			gasButton.transform.position = PosYVector;	
			
			
			PosX = 0.75f;
			PosXVector = leftButton.transform.position;
			PosXVector.x = PosX;
			leftButton.transform.position = PosXVector;
			
			PosY = 0.10f;
			PosYVector = leftButton.transform.position;
			PosYVector.y = PosY;
			leftButton.transform.position = PosYVector;	
			
			
			PosX = 0.86f;
			PosXVector = rightButton.transform.position;
			PosXVector.x = PosX;
			rightButton.transform.position = PosXVector;
			
			PosY = 0.28f;
			PosYVector = rightButton.transform.position;
			PosYVector.y = PosY;
			rightButton.transform.position = PosYVector;				
			
		}
		else // Right Controls
		{
			// The right layout mirrors it: brake and gas at x 0.82, and left and right steering at
			// x 0.01 and 0.12, with their heights swapped so that left sits higher.
			GUITextureControlsButton.texture = ControlsRightTexture;
			
			float PosX = 0.82f;
			Vector3 PosXVector = brakeButton.transform.position;
			PosXVector.x = PosX;
			brakeButton.transform.position = PosXVector;
			
			float PosY = 0.12f;
			Vector3 PosYVector = brakeButton.transform.position;
			PosYVector.y = PosY;
			brakeButton.transform.position = PosYVector;
			
			
			PosX = 0.82f;
			PosXVector = gasButton.transform.position;
			PosXVector.x = PosX;
			gasButton.transform.position = PosXVector;
			
			PosY = 0.40f;
			PosYVector = gasButton.transform.position;
			PosYVector.y = PosY;
			gasButton.transform.position = PosYVector;	
			
			
			PosX = 0.01f;
			PosXVector = leftButton.transform.position;
			PosXVector.x = PosX;
			leftButton.transform.position = PosXVector;
			
			PosY = 0.28f;
			PosYVector = leftButton.transform.position;
			PosYVector.y = PosY;
			leftButton.transform.position = PosYVector;	
			
			
			PosX = 0.12f;
			PosXVector = rightButton.transform.position;
			PosXVector.x = PosX;
			rightButton.transform.position = PosXVector;
			
			PosY = 0.10f;
			PosYVector = rightButton.transform.position;
			PosYVector.y = PosY;
			rightButton.transform.position = PosYVector;				
		}
	}
	
    public virtual void setTiresDustEffects()
    {		
		WheelHit hit;
		// One WheelHit is reused for all four wheels, and a wheel off the ground stops its
		// emitter.
		if (RearLeftWheel.GetGroundHit(out hit))
		{
			if (Mathf.Abs(hit.forwardSlip) > 1) // Don't show dust until forward slip is enough
			{
				LRDustPE.emit = true;
			}
			else LRDustPE.emit = false;
		}
		else LRDustPE.emit = false;
		
		
		if (RearRightWheel.GetGroundHit(out hit))
		{
			if (Mathf.Abs(hit.forwardSlip) > 1) // Don't show dust until forward slip is enough
			{
				RRDustPE.emit = true;
			}
			else RRDustPE.emit = false;
		}
		else RRDustPE.emit = false;
		
		if (FrontLeftWheel.GetGroundHit(out hit))
		{
			if (Mathf.Abs(hit.forwardSlip) > 1) // Don't show dust until forward slip is enough
			{
				LFDustPE.emit = true;
			}
			else LFDustPE.emit = false;
		}
		else LFDustPE.emit = false;
		
		
		if (FrontRightWheel.GetGroundHit(out hit))
		{
			if (Mathf.Abs(hit.forwardSlip) > 1) // Don't show dust until forward slip is enough
			{
				RFDustPE.emit = true;
			}
			else RFDustPE.emit = false;
		}			
		else RFDustPE.emit = false;
		
    }	
	
	// CHANGE GUITEXTURE
	public virtual void ChangeGUITextureSoundButton()
	{
		// A SoundOn of exactly 1 pauses the jukebox. Any other value, 0 or not, starts it and
		// stores 1, so the next tap pauses it.
		if (SoundOn == 1)
		{			
			JukeBoxScript.instance.Pause();
			GUITextureSoundButton.texture = SoundOffTexture;
			PlayerPrefs.SetInt("SoundOn",0);
			SoundOn = 0;
		}
		else
		{
			JukeBoxScript.instance.Play();
			GUITextureSoundButton.texture = SoundOnTexture;
			PlayerPrefs.SetInt("SoundOn",1);
			SoundOn = 1;
		}
	}
	
	public virtual void ScaleLayoutGUITextsForSmallScreen()
	{
		// Font size is cut by ScaleRatio and truncated to an int: 30 becomes 19.5, then 19.
		GUITextStageTime.fontSize = (int)(GUITextStageTime.fontSize * ScaleRatio);
	}
	
	public virtual void ScaleLayoutGUITexturesForSmallScreen()
	{
		// Scale Note: GUITexture.pixelInset = Rect (left,top,width,height); Use (+-left,+-top,0,0) for scaling
		
		//x right-left
		//y top-bottom
		
		// GUITextureSoundButton
		float Width = GUITextureSoundButton.pixelInset.width * ScaleRatio;
		// Only the width and height of each pixelInset shrink, while left and top stay, so each
		// button shrinks toward its inset origin. Rect is a struct, so it is copied, edited and
		// assigned back.
		Rect WidthVector = GUITextureSoundButton.pixelInset;
		WidthVector.width = Width;
		GUITextureSoundButton.pixelInset = WidthVector;
		
		float Height = GUITextureSoundButton.pixelInset.height * ScaleRatio;
		Rect HeightVector = GUITextureSoundButton.pixelInset;
		HeightVector.height = Height;
		GUITextureSoundButton.pixelInset = HeightVector;
		
		// GUITextureSFXButton
		Width = GUITextureSFXButton.pixelInset.width * ScaleRatio;
		WidthVector = GUITextureSFXButton.pixelInset;
		WidthVector.width = Width;
		GUITextureSFXButton.pixelInset = WidthVector;
		
		Height = GUITextureSFXButton.pixelInset.height * ScaleRatio;
		HeightVector = GUITextureSFXButton.pixelInset;
		HeightVector.height = Height;
		GUITextureSFXButton.pixelInset = HeightVector;

		// GUITextureBackButton
		Width = GUITextureBackButton.pixelInset.width * ScaleRatio;
		WidthVector = GUITextureBackButton.pixelInset;
		WidthVector.width = Width;
		GUITextureBackButton.pixelInset = WidthVector;
		
		Height = GUITextureBackButton.pixelInset.height * ScaleRatio;
		HeightVector = GUITextureBackButton.pixelInset;
		HeightVector.height = Height;
		GUITextureBackButton.pixelInset = HeightVector;
		
		
		// GUITextureControlsButton
		Width = GUITextureControlsButton.pixelInset.width * ScaleRatio;
		WidthVector = GUITextureControlsButton.pixelInset;
		WidthVector.width = Width;
		GUITextureControlsButton.pixelInset = WidthVector;
		
		Height = GUITextureControlsButton.pixelInset.height * ScaleRatio;
		HeightVector = GUITextureControlsButton.pixelInset;
		HeightVector.height = Height;
		GUITextureControlsButton.pixelInset = HeightVector;	

		// BrakeButton 
		Width = brakeButton.pixelInset.width * ScaleRatio;
		WidthVector = brakeButton.pixelInset;
		WidthVector.width = Width;
		brakeButton.pixelInset = WidthVector;
		
		Height = brakeButton.pixelInset.height * ScaleRatio;
		HeightVector = brakeButton.pixelInset;
		HeightVector.height = Height;
		brakeButton.pixelInset = HeightVector;	

		

		// GasButton 
		Width = gasButton.pixelInset.width * ScaleRatio;
		WidthVector = gasButton.pixelInset;
		WidthVector.width = Width;
		gasButton.pixelInset = WidthVector;
		
		Height = gasButton.pixelInset.height * ScaleRatio;
		HeightVector = gasButton.pixelInset;
		HeightVector.height = Height;
		gasButton.pixelInset = HeightVector;	
		
		// LeftButton 
		Width = leftButton.pixelInset.width * ScaleRatio;
		WidthVector = leftButton.pixelInset;
		WidthVector.width = Width;
		leftButton.pixelInset = WidthVector;
		
		Height = leftButton.pixelInset.height * ScaleRatio;
		HeightVector = leftButton.pixelInset;
		HeightVector.height = Height;
		leftButton.pixelInset = HeightVector;			
		
		// RightButton 
		Width = rightButton.pixelInset.width * ScaleRatio;
		WidthVector = rightButton.pixelInset;
		WidthVector.width = Width;
		rightButton.pixelInset = WidthVector;
		
		Height = rightButton.pixelInset.height * ScaleRatio;
		HeightVector = rightButton.pixelInset;
		HeightVector.height = Height;
		rightButton.pixelInset = HeightVector;						
	}
	

	
	/// <summary>
	/// Cargo is spawned at fixed world positions chosen by stage and level. A level outside 1 to 7
	/// or a stage outside 1 to 6 spawns nothing. This runs in Awake before the transporter physics
	/// are set.
	/// </summary>
	public virtual void InstantiateCargoPrefabs()
	{
		
		// Each stage places its cargo near its own start point. Stages 2 and 3 share identical
		// placements, as do stages 4, 5 and 6.
		if (StageNumber == 1)
		{
			// Normal Vs Slippery Grounding
		
			if (LevelNumber == 1)
			{
				// Normal Boxes
				Instantiate(WoodCrateSmall, new Vector3(42.25f, 4f, 24), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateMedium, new Vector3(42.877f, 4f, 24.217f), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateMedium, new Vector3(42.420f, 4f, 23.720f), Quaternion.Euler(0,22.89f,0));	
			}
			else if (LevelNumber == 2)
			{
				// Normal Big Log
				Instantiate(Log, new Vector3(42.440f, 4f, 23.410f), Quaternion.Euler(90,0,0));			
			}		
			else if (LevelNumber == 3)
			{
				// Normal Concrete Pipe
				Instantiate(ConcretePipe, new Vector3(42.440f, 4f, 23.640f), Quaternion.Euler(0,24,0));			
			}	
			else if (LevelNumber == 4)
			{
				// Normal Long Logs
				Instantiate(LogLong, new Vector3(42.06f, 3f, 23.63f), Quaternion.Euler(0,24.19f,0));
				Instantiate(LogLong, new Vector3(42.49f, 3f, 23.44f), Quaternion.Euler(0,24.19f,0));					
			}	
			else if (LevelNumber == 5)
			{
				// Normal Boxes
				Instantiate(WoodCrateMedium, new Vector3(42.39f, 2f, 24.41f), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateMedium, new Vector3(42.84f, 2f, 24.12f), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateMedium, new Vector3(42.13f, 2f, 23.81f), Quaternion.Euler(0,22.89f,0));	
				Instantiate(WoodCrateMedium, new Vector3(42.61f, 2f, 23.64f), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateSmall, new Vector3(42.22f, 4f, 24.05f), Quaternion.Euler(0,22.89f,0));
				Instantiate(WoodCrateSmall, new Vector3(42.64f, 4f, 23.81f), Quaternion.Euler(0,22.89f,0));
			}				
			else if (LevelNumber == 6)
			{
				// Normal Tall Log
				Instantiate(LogTall, new Vector3(42.52f, 4f, 24.32f), Quaternion.Euler(-90,0,0));
			}		
			else if (LevelNumber == 7)
			{
				// Normal Lockers ! DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(41.66f, 2f, 22.61f), Quaternion.Euler(0,-66,-90));
				Instantiate(Locker, new Vector3(42.08f, 2f, 22.42f), Quaternion.Euler(0,-66,-90));	
				Instantiate(Locker, new Vector3(41.66f, 3f, 22.61f), Quaternion.Euler(0,-66,-90));
				Instantiate(Locker, new Vector3(42.08f, 3f, 22.42f), Quaternion.Euler(0,-66,-90));	
			}		
	
		}
		else if (StageNumber == 2)
		{
		
			if (LevelNumber == 1)
			{
				Instantiate(WoodCrateSmall, new Vector3(60.36f, 4f, 26.81f), Quaternion.Euler(0,65.18f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.92f, 4f, 26.76f), Quaternion.Euler(0,65.18f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.80f, 4f, 26.10f), Quaternion.Euler(0,61.20f,0));	
			}
			else if (LevelNumber == 2)
			{
				Instantiate(Log, new Vector3(60.73f, 4f, 26.16f), Quaternion.Euler(90,0,0));			
			}	
			else if (LevelNumber == 3)
			{
				Instantiate(ConcretePipe, new Vector3(60.76f, 4f, 26.4f), Quaternion.Euler(0,336,0));			
			}	
			else if (LevelNumber == 4)
			{
				Instantiate(LogLong, new Vector3(60.62f, 3f, 26.13f), Quaternion.Euler(0,335.93f,0));
				Instantiate(LogLong, new Vector3(61.12f, 3f, 26.35f), Quaternion.Euler(0,335.93f,0));					
			}
			else if (LevelNumber == 5)
			{
				Instantiate(WoodCrateMedium, new Vector3(60.33f, 2f, 26.86f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.82f, 2f, 27f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.55f, 2f, 26.35f), Quaternion.Euler(0,65.91f,0));	
				Instantiate(WoodCrateMedium, new Vector3(61.07f, 2f, 26.47f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateSmall, new Vector3(60.45f, 4f, 26.76f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateSmall, new Vector3(60.95f, 4f, 26.50f), Quaternion.Euler(0,24.50f,0));
								
			}		
			else if (LevelNumber == 6)
			{
				Instantiate(LogTall, new Vector3(60.72f, 4f, 26.38f), Quaternion.Euler(90,0,0));
			}				
			else if (LevelNumber == 7)
			{
				// DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(61.51f, 2f, 25.38f), Quaternion.Euler(0,-114,-90));
				Instantiate(Locker, new Vector3(61.07f, 2f, 25.18f), Quaternion.Euler(0,-114,-90));	
				Instantiate(Locker, new Vector3(61.51f, 3f, 25.38f), Quaternion.Euler(0,-114,-90));
				Instantiate(Locker, new Vector3(61.07f, 3f, 25.18f), Quaternion.Euler(0,-114,-90));	
			}		
		
		}	
		
		else if (StageNumber == 3)
		{
			
			if (LevelNumber == 1)
			{
				Instantiate(WoodCrateSmall, new Vector3(60.36f, 4f, 26.81f), Quaternion.Euler(0,65.18f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.92f, 4f, 26.76f), Quaternion.Euler(0,65.18f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.80f, 4f, 26.10f), Quaternion.Euler(0,61.20f,0));	
			}
			else if (LevelNumber == 2)
			{
				Instantiate(Log, new Vector3(60.73f, 4f, 26.16f), Quaternion.Euler(90,0,0));			
			}	
			else if (LevelNumber == 3)
			{
				Instantiate(ConcretePipe, new Vector3(60.76f, 4f, 26.4f), Quaternion.Euler(0,336,0));			
			}	
			else if (LevelNumber == 4)
			{
				Instantiate(LogLong, new Vector3(60.62f, 3f, 26.13f), Quaternion.Euler(0,335.93f,0));
				Instantiate(LogLong, new Vector3(61.12f, 3f, 26.35f), Quaternion.Euler(0,335.93f,0));					
			}
			else if (LevelNumber == 5)
			{
				Instantiate(WoodCrateMedium, new Vector3(60.33f, 2f, 26.86f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.82f, 2f, 27f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateMedium, new Vector3(60.55f, 2f, 26.35f), Quaternion.Euler(0,65.91f,0));	
				Instantiate(WoodCrateMedium, new Vector3(61.07f, 2f, 26.47f), Quaternion.Euler(0,65.91f,0));
				Instantiate(WoodCrateSmall, new Vector3(60.45f, 4f, 26.76f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateSmall, new Vector3(60.95f, 4f, 26.50f), Quaternion.Euler(0,24.50f,0));
								
			}		
			else if (LevelNumber == 6)
			{
				Instantiate(LogTall, new Vector3(60.72f, 4f, 26.38f), Quaternion.Euler(90,0,0));
			}				
			else if (LevelNumber == 7)
			{
				// DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(61.51f, 2f, 25.38f), Quaternion.Euler(0,-114,-90));
				Instantiate(Locker, new Vector3(61.07f, 2f, 25.18f), Quaternion.Euler(0,-114,-90));	
				Instantiate(Locker, new Vector3(61.51f, 3f, 25.38f), Quaternion.Euler(0,-114,-90));
				Instantiate(Locker, new Vector3(61.07f, 3f, 25.18f), Quaternion.Euler(0,-114,-90));	
			}		
						
		}			


		else if (StageNumber == 4)
		{
			if (LevelNumber == 1)
			{
				// Normal Boxes
				Instantiate(WoodCrateSmall, new Vector3(47.40f, 4f, 27.06f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateSmall, new Vector3(47.74f, 4f, 26.62f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateMedium, new Vector3(47.41f, 4f, 26.19f), Quaternion.Euler(0,24.50f,0));	
			}
			else if (LevelNumber == 2)
			{
				// Normal Big Log
				Instantiate(Log, new Vector3(47.60f, 4f, 26.39f), Quaternion.Euler(90,0,0));			
			}		
			else if (LevelNumber == 3)
			{
				// Normal Concrete Pipe
				Instantiate(ConcretePipe, new Vector3(47.61f, 4f, 26.44f), Quaternion.Euler(0,0,0));			
			}	
			else if (LevelNumber == 4)
			{
				// Normal Long Logs
				Instantiate(LogLong, new Vector3(47.33f, 3f, 26.13f), Quaternion.Euler(0,0,0));
				Instantiate(LogLong, new Vector3(47.81f, 3f, 26.13f), Quaternion.Euler(0,0,0));					
			}	
			else if (LevelNumber == 5)
			{
				// Normal Boxes
				Instantiate(WoodCrateMedium, new Vector3(47.31f, 2f, 26.62f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.65f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.32f, 2f, 26.11f), Quaternion.Euler(0,0,0));	
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.11f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateSmall, new Vector3(47.56f, 2f, 27.13f), Quaternion.Euler(0,0,0));
			}				
			else if (LevelNumber == 6)
			{
				// Normal Tall Log
				Instantiate(LogTall, new Vector3(47.58f, 4f, 26.40f), Quaternion.Euler(90,0,0));
			}		
			else if (LevelNumber == 7)
			{
				// Normal Lockers ! DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(47.30f, 2f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 2f, 25.26f), Quaternion.Euler(0,-90,-90));	
				Instantiate(Locker, new Vector3(47.30f, 3f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 3f, 25.26f), Quaternion.Euler(0,-90,-90));	
			}		
		}			
		
		else if (StageNumber == 5)
		{
			
			if (LevelNumber == 1)
			{
				// Normal Boxes
				Instantiate(WoodCrateSmall, new Vector3(47.40f, 4f, 27.06f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateSmall, new Vector3(47.74f, 4f, 26.62f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateMedium, new Vector3(47.41f, 4f, 26.19f), Quaternion.Euler(0,24.50f,0));	
			}
			else if (LevelNumber == 2)
			{
				// Normal Big Log
				Instantiate(Log, new Vector3(47.60f, 4f, 26.39f), Quaternion.Euler(90,0,0));			
			}		
			else if (LevelNumber == 3)
			{
				// Normal Concrete Pipe
				Instantiate(ConcretePipe, new Vector3(47.61f, 4f, 26.44f), Quaternion.Euler(0,0,0));			
			}	
			else if (LevelNumber == 4)
			{
				// Normal Long Logs
				Instantiate(LogLong, new Vector3(47.33f, 3f, 26.13f), Quaternion.Euler(0,0,0));
				Instantiate(LogLong, new Vector3(47.81f, 3f, 26.13f), Quaternion.Euler(0,0,0));					
			}	
			else if (LevelNumber == 5)
			{
				// Normal Boxes
				Instantiate(WoodCrateMedium, new Vector3(47.31f, 2f, 26.62f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.65f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.32f, 2f, 26.11f), Quaternion.Euler(0,0,0));	
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.11f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateSmall, new Vector3(47.56f, 2f, 27.13f), Quaternion.Euler(0,0,0));
			}				
			else if (LevelNumber == 6)
			{
				// Normal Tall Log
				Instantiate(LogTall, new Vector3(47.58f, 4f, 26.40f), Quaternion.Euler(90,0,0));
			}		
			else if (LevelNumber == 7)
			{
				// Normal Lockers ! DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(47.30f, 2f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 2f, 25.26f), Quaternion.Euler(0,-90,-90));	
				Instantiate(Locker, new Vector3(47.30f, 3f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 3f, 25.26f), Quaternion.Euler(0,-90,-90));	
			}		

		}	
		
		else if (StageNumber == 6)
		{
			
			// The same as in SpringStage 5 for now ...
			
			if (LevelNumber == 1)
			{
				// Normal Boxes
				Instantiate(WoodCrateSmall, new Vector3(47.40f, 4f, 27.06f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateSmall, new Vector3(47.74f, 4f, 26.62f), Quaternion.Euler(0,24.50f,0));
				Instantiate(WoodCrateMedium, new Vector3(47.41f, 4f, 26.19f), Quaternion.Euler(0,24.50f,0));	
			}
			else if (LevelNumber == 2)
			{
				// Normal Big Log
				Instantiate(Log, new Vector3(47.60f, 4f, 26.39f), Quaternion.Euler(90,0,0));			
			}		
			else if (LevelNumber == 3)
			{
				// Normal Concrete Pipe
				Instantiate(ConcretePipe, new Vector3(47.61f, 4f, 26.44f), Quaternion.Euler(0,0,0));			
			}	
			else if (LevelNumber == 4)
			{
				// Normal Long Logs
				Instantiate(LogLong, new Vector3(47.33f, 3f, 26.13f), Quaternion.Euler(0,0,0));
				Instantiate(LogLong, new Vector3(47.81f, 3f, 26.13f), Quaternion.Euler(0,0,0));					
			}	
			else if (LevelNumber == 5)
			{
				// Normal Boxes
				Instantiate(WoodCrateMedium, new Vector3(47.31f, 2f, 26.62f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.65f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateMedium, new Vector3(47.32f, 2f, 26.11f), Quaternion.Euler(0,0,0));	
				Instantiate(WoodCrateMedium, new Vector3(47.83f, 2f, 26.11f), Quaternion.Euler(0,0,0));
				Instantiate(WoodCrateSmall, new Vector3(47.56f, 2f, 27.13f), Quaternion.Euler(0,0,0));
			}				
			else if (LevelNumber == 6)
			{
				// Normal Tall Log
				Instantiate(LogTall, new Vector3(47.58f, 4f, 26.40f), Quaternion.Euler(90,0,0));
			}		
			else if (LevelNumber == 7)
			{
				// Normal Lockers ! DON'T MODIFY UNTIL ANYONE EVER UNLOCKS THIS LEVEL !
				Instantiate(Locker, new Vector3(47.30f, 2f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 2f, 25.26f), Quaternion.Euler(0,-90,-90));	
				Instantiate(Locker, new Vector3(47.30f, 3f, 25.20f), Quaternion.Euler(0,-90,-90));
				Instantiate(Locker, new Vector3(47.77f, 3f, 25.26f), Quaternion.Euler(0,-90,-90));	
			}		
				
		}			



	}
	
    // SET PLAYER PREFERENCES (For Level Testing Purpocessing)
    public virtual void SetPlayerPreferencesForTestingPurposes()
    {
    }
}
