/*
 * Builds one stage's scene and drives the car script through it in the engine's call order. The
 * constructor resets the engine, then creates and wires the jukebox, the car with its wheels, GUI
 * buttons, textures and prefabs, the following camera and the named trigger lines. Begin then
 * saves the stage and level numbers and calls the car's Awake and Start. Frame advances a fixed
 * time step, and Run and Cross build on it.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for one stage: builds the objects that the stage's scene holds, calls
/// Awake and Start, and runs frames with a plain physics step. A trigger line is crossed by
/// starting OnTriggerEnter with its collider as a coroutine, as the engine does.
/// </summary>
public class Stage
{
	public const float FrameTime = 0.02f;

	public Car4WheelScript Car;
	public SmoothFollowVersion2 CameraScript;
	public JukeBoxScript JukeBox;

	public Stage()
	{
		// Each new GameObject adds itself to Engine.Scene, so clearing first keeps Find from
		// returning an object left by an earlier stage.
		Engine.Reset();

		// The jukebox is left playing by the main menu.
		GameObject jukeBox = new GameObject("JukeBox");
		jukeBox.AddComponent<AudioSource>();
		JukeBox = jukeBox.AddComponent<JukeBoxScript>();
		// Awake sets JukeBoxScript.instance, which otherwise stays null.
		JukeBox.Awake();
		JukeBox.Play();

		GameObject transporter = new GameObject("Transporter");
		transporter.AddComponent<Rigidbody>().drag = 0.35f;
		Car = transporter.AddComponent<Car4WheelScript>();
		Car.FrontLeftWheel = Wheel("FrontLeftWheel");
		Car.FrontRightWheel = Wheel("FrontRightWheel");
		Car.RearLeftWheel = Wheel("RearLeftWheel");
		Car.RearRightWheel = Wheel("RearRightWheel");
		Car.EngineAudioSource = transporter.AddComponent<AudioSource>();

		Car.GUITextStageTime = new GameObject("StageTime").AddComponent<GUIText>();
		Car.GUITextStageTime.fontSize = 30;
		Car.GUITextureSoundButton = Button("SoundButton", 0.9f, 0.88f);
		Car.GUITextureBackButton = Button("BackButton", 0.01f, 0.88f);
		Car.GUITextureSFXButton = Button("SFXButton", 0.8f, 0.88f);
		Car.GUITextureControlsButton = Button("ControlsButton", 0.7f, 0.88f);
		Car.brakeButton = Button("BrakeButton", 0, 0);
		Car.gasButton = Button("GasButton", 0, 0);
		Car.leftButton = Button("LeftButton", 0, 0);
		Car.rightButton = Button("RightButton", 0, 0);
		Car.SoundOnTexture = new Texture { name = "SoundOn" };
		Car.SoundOffTexture = new Texture { name = "SoundOff" };
		Car.SFXOnTexture = new Texture { name = "SFXOn" };
		Car.SFXOffTexture = new Texture { name = "SFXOff" };
		Car.ControlsLeftTexture = new Texture { name = "ControlsLeft" };
		Car.ControlsRightTexture = new Texture { name = "ControlsRight" };

		foreach (string dust in new[] { "CarRengasEtuVasenDust", "CarRengasEtuOikeaDust", "CarRengasTakaVasenDust", "CarRengasTakaOikeaDust" })
			new GameObject(dust).AddComponent<ParticleEmitter>();

		Car.ConcretePipe = Prefab("ConcretePipe");
		Car.Drum = Prefab("Drum");
		Car.Log = Prefab("Log");
		Car.LogLong = Prefab("LogLong");
		Car.LogTall = Prefab("LogTall");
		Car.WoodCrateMedium = Prefab("WoodCrateMedium");
		Car.WoodCrateSmall = Prefab("WoodCrateSmall");
		Car.Locker = Prefab("Locker");

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		CameraScript = camera.AddComponent<SmoothFollowVersion2>();
		CameraScript.target = transporter.transform;

		// Cross looks these up by name, so a name missing here makes Find return null.
		foreach (string line in new[] { "Startline", "Finishline", "CameraLineFirst", "CameraLineSecond", "CameraLineThird", "PhysicLineFirst", "PhysicLineSecond", "PhysicLineReturnToNormal" })
			new GameObject(line).AddComponent<Collider>();
	}

	static WheelCollider Wheel(string name)
	{
		WheelCollider wheel = new GameObject(name).AddComponent<WheelCollider>();
		wheel.radius = 0.5f;
		wheel.mass = 0.4f;
		wheel.suspensionSpring.spring = 5000;
		wheel.forwardFriction.stiffness = 1;
		wheel.sidewaysFriction.stiffness = 1;
		// A non-null contact makes GetGroundHit report the wheel as grounded. Leaving it null
		// would mean the wheel is in the air.
		wheel.groundContact = new WheelHit();
		return wheel;
	}

	static GUITexture Button(string name, float x, float y)
	{
		GUITexture button = new GameObject(name).AddComponent<GUITexture>();
		// The position is a screen fraction. On the default 1280x800 screen, (0.9, 0.88) with the
		// 64-pixel inset covers x 1152–1216 and y 704–768.
		button.transform.position = new Vector3(x, y, 0);
		button.pixelInset = new Rect(0, 0, 64, 64);
		return button;
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<Rigidbody>();
		return prefab;
	}

	// The stage-select scene saves the numbers, then the engine loads the stage.
	public virtual void Begin(int stageNumber, int levelNumber)
	{
		// The numbers are saved before Awake and Start, so they are already in place when those
		// run.
		PlayerPrefs.SetInt("StageNumber", stageNumber);
		PlayerPrefs.SetInt("LevelNumber", levelNumber);
		Car.Awake();
		Car.Start();
	}

	public virtual void Frame()
	{
		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		Car.FixedUpdate();

		// The physics' share, kept plain: each wheel's rpm follows its motor torque, and brake
		// torque slows it toward rest.
		foreach (WheelCollider wheel in Car.WheelColliders)
		{
			float rpm = wheel.rpm + wheel.motorTorque * FrameTime;
			float braking = wheel.brakeTorque * FrameTime;
			// Braking clamps at rest rather than reversing. For example, rpm 0.5 with brakeTorque
			// 100 gives braking 2, which is at least 0.5, so rpm becomes 0.
			wheel.rpm = Math.Abs(rpm) <= braking ? 0 : rpm - Math.Sign(rpm) * braking;
		}

		Car.Update();
		// Runs after Time.time has advanced. A WaitForSeconds(1) started at time t resumes on the
		// first frame where the time reaches t+1, about 50 frames later.
		Engine.ResumeCoroutines();
		CameraScript.LateUpdate();
	}

	public virtual void Run(float seconds)
	{
		// Rounds to the nearest whole frame, so Run(1) runs 50 frames. Run(0.01) gives exactly
		// 0.5, which Math.Round takes to 0, so no frame runs.
		for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
			Frame();
	}

	public virtual void Cross(string line)
	{
		// StartCoroutine runs OnTriggerEnter up to its first yield at once. Later Frame calls
		// resume the rest.
		Car.StartCoroutine(Car.OnTriggerEnter(GameObject.Find(line).GetComponent<Collider>()));
	}
}
