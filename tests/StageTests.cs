using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in is static, so these run one at a time in one class, each on a fresh
// scene with empty PlayerPrefs.
public class StageTests
{
	/// <summary>
	/// The callback runs after the Stage is constructed and before Begin, so any preference, screen
	/// size or car flag it sets is already in place when Begin reads it.
	/// </summary>
	static Stage Begin(int stageNumber, int levelNumber, Action<Stage> scene = null)
	{
		Stage stage = new Stage();
		if (scene != null) scene(stage);
		stage.Begin(stageNumber, levelNumber);
		return stage;
	}

	/// <summary>
	/// Places the point as GUITexture.HitTest does: the button's position as a fraction of the
	/// screen is scaled to pixels, then the inset offset and half the inset size are added.
	/// </summary>
	static Vector2 Centre(GUITexture button)
	{
		return new Vector2(button.transform.position.x * Screen.width + button.pixelInset.x + button.pixelInset.width / 2,
			button.transform.position.y * Screen.height + button.pixelInset.y + button.pixelInset.height / 2);
	}

	// Touches are read in Update, so the drive acts on them in the next frame's FixedUpdate.
	static void Hold(Stage stage, params GUITexture[] buttons)
	{
		// Each listed button gets one finger at its centre. With no buttons the array is empty,
		// which lifts every finger so that the next press counts as a new touch.
		Input.touches = buttons.Select(button => new Touch { position = Centre(button) }).ToArray();
		stage.Frame();
		stage.Frame();
	}

	static void SetRpm(Stage stage, float rpm)
	{
		foreach (WheelCollider wheel in stage.Car.WheelColliders) wheel.rpm = rpm;
	}

	static GameObject[] Cargo()
	{
		// Instantiate names each copy with this suffix, which separates spawned cargo from every
		// other scene object.
		return Engine.Scene.Where(gameObject => gameObject.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void CargoIsSpawnedAtTheStageAndLevelsPlaces()
	{
		Begin(1, 5);
		Assert.Equal(6, Cargo().Length);
		Assert.Equal(4, Cargo().Count(cargo => cargo.name == "WoodCrateMedium(Clone)"));
		// Instantiate stores the spawn position unchanged, so an exact float comparison holds.
		Assert.Contains(Cargo(), cargo => cargo.name == "WoodCrateSmall(Clone)" && cargo.transform.position.x == 42.64f && cargo.transform.position.z == 23.81f);
		// Instantiate copies every component but the Transform, so the prefab's Rigidbody comes
		// along.
		Assert.NotNull(Cargo()[0].GetComponent<Rigidbody>());
	}

	[Theory]
	[InlineData(7, 1)]
	[InlineData(1, 8)]
	public void NoCargoOutsideTheStagesAndLevels(int stageNumber, int levelNumber)
	{
		// Numbers beyond those with cargo places spawn nothing, and Begin does not throw.
		Begin(stageNumber, levelNumber);
		Assert.Empty(Cargo());
	}

	[Fact]
	public void UpgradesScaleTorqueDragSpringsAndGrip()
	{
		Stage stage = Begin(1, 1, _ => { PlayerPrefs.SetInt("PlayerEngineLevel", 10); PlayerPrefs.SetInt("PlayerSpringsLevel", 10); });
		// The third argument is the number of decimal places compared, since the upgrade-scaled
		// values are inexact floats.
		Assert.Equal(208f, stage.Car.EngineTorque, 3);
		Assert.Equal(0.28f, stage.Car.rigidbody.drag, 4);
		Assert.Equal(-0.3f, stage.Car.rigidbody.centerOfMass.y, 4);
		foreach (WheelCollider wheel in stage.Car.WheelColliders)
		{
			Assert.Equal(6000f, wheel.suspensionSpring.spring, 2);
			Assert.Equal(1.4f, wheel.forwardFriction.stiffness, 4);
			Assert.Equal(1f, wheel.sidewaysFriction.stiffness);
		}
	}

	[Fact]
	public void KeyboardDrivesBrakesAgainstTheTravelAndLimitsSpeedAndSteering()
	{
		Stage stage = Begin(1, 1);
		Car4WheelScript car = stage.Car;
		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = 1;
		// On the keyboard the torque is split evenly, a quarter per wheel, and full right reaches
		// 20 degrees within one frame.
		stage.Frame();
		Assert.All(car.WheelColliders, wheel => Assert.Equal(car.EngineTorque / 4, wheel.motorTorque));
		Assert.Equal(20f, car.FrontRightWheel.steerAngle);

		// Rolling forward at 100 rpm while pressing back counts as braking against the travel:
		// motor torque drops to 0 and each wheel gets 220 of brake torque.
		SetRpm(stage, 100);
		Input.axes["Vertical"] = -1;
		stage.Frame();
		Assert.All(car.WheelColliders, wheel => { Assert.Equal(0f, wheel.motorTorque); Assert.Equal(220f, wheel.brakeTorque); });

		// 300 rpm is 57 km/h, past TopSpeed 40: no torque, and steering eased by 40/57.
		SetRpm(stage, 300);
		Input.axes["Vertical"] = 1;
		stage.Frame();
		Assert.Equal(57f, car.CurrentSpeed);
		Assert.All(car.WheelColliders, wheel => { Assert.Equal(0f, wheel.motorTorque); Assert.Equal(0f, wheel.brakeTorque); });
		// 20 × 40 / 57 is about 14.04 degrees, compared here to three decimals.
		Assert.Equal(20f * 40 / 57, car.FrontLeftWheel.steerAngle, 3);
	}

	[Fact]
	public void TouchDrivesBrakesReversesSteersAndCoasts()
	{
		// Android is set before Begin so that the car takes its input from touches on its buttons.
		Stage stage = Begin(1, 1, s => s.Car.Android = true);
		Car4WheelScript car = stage.Car;
		Hold(stage, car.gasButton, car.leftButton);
		Assert.All(car.WheelColliders, wheel => Assert.Equal(car.EngineTorque / 4, wheel.motorTorque));
		float steer = car.FrontLeftWheel.steerAngle;
		// Left gives a negative angle, and the range allows any amount down to full lock; pressing
		// right afterwards must raise it.
		Assert.InRange(steer, -20f, -0.1f);

		Hold(stage, car.rightButton);
		Assert.True(car.FrontLeftWheel.steerAngle > steer);

		// While the wheels roll forward the brake button brakes. At 0 rpm the same button drives
		// backward with minus a quarter of the torque and no brake.
		SetRpm(stage, 100);
		Hold(stage, car.brakeButton);
		Assert.All(car.WheelColliders, wheel => { Assert.Equal(0f, wheel.motorTorque); Assert.Equal(220f, wheel.brakeTorque); });

		SetRpm(stage, 0);
		Hold(stage, car.brakeButton);
		Assert.All(car.WheelColliders, wheel => { Assert.Equal(car.EngineTorque / -4, wheel.motorTorque); Assert.Equal(0f, wheel.brakeTorque); });

		steer = car.FrontLeftWheel.steerAngle;
		// With no fingers down the car coasts with neither torque nor brake, and the steering
		// moves back toward centre.
		Hold(stage);
		Assert.All(car.WheelColliders, wheel => { Assert.Equal(0f, wheel.motorTorque); Assert.Equal(0f, wheel.brakeTorque); });
		Assert.True(Math.Abs(car.FrontLeftWheel.steerAngle) < Math.Abs(steer));
	}

	[Fact]
	public void TimerHoldsAtZeroRunsOnceFromStartlineAndFreezesOnTheSavedTime()
	{
		Stage stage = Begin(1, 1);
		// The timer shows 0.0 until Startline. Crossing it again at 2.5 s does not restart the
		// count, so another 0.5 s reads 3.0.
		stage.Run(1);
		Assert.Equal("0.0", stage.Car.GUITextStageTime.text);
		stage.Cross("Startline");
		stage.Run(2.5f);
		Assert.Equal("2.5", stage.Car.GUITextStageTime.text);
		stage.Cross("Startline");
		stage.Run(0.5f);
		Assert.Equal("3.0", stage.Car.GUITextStageTime.text);
		// After Finishline the saved time is 3, and the text stays frozen on it while another
		// second runs.
		stage.Cross("Finishline");
		stage.Run(1);
		Assert.Equal(3f, PlayerPrefs.GetFloat("FinishedTime", 0), 3);
		Assert.Equal("3.0", stage.Car.GUITextStageTime.text);
	}

	[Fact]
	public void FinishSavesTheResultsAndLoadsResultsThreeSecondsLater()
	{
		Stage stage = Begin(3, 2, _ => Input.axes["Vertical"] = 1);
		stage.Cross("Startline");
		stage.Run(4);
		stage.Cross("Finishline");
		Assert.Equal(1, PlayerPrefs.GetInt("CargoArrived", 0));
		Assert.Equal(4f, PlayerPrefs.GetFloat("FinishedTime", 0), 3);
		Assert.Equal(stage.Car.DistanceTravelledWithCargo, PlayerPrefs.GetFloat("DistanceTravelledWithCargo", 0));
		Assert.True(stage.Car.DistanceTravelledWithCargo > 0);
		// The per-level keys join the stage and level numbers. With no best time stored
		// beforehand, the 4 s run is saved as the best and flagged as new.
		Assert.Equal(1, PlayerPrefs.GetInt("Stage3Level2Succeeded", 0));
		Assert.Equal(4f, PlayerPrefs.GetFloat("Stage3Level2BestTime", 0), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("NewBestTime", 0));
		// Nothing is loaded at 2.9 s, and Results is loaded by 3.1 s.
		stage.Run(2.9f);
		Assert.Null(Application.loadedLevelName);
		stage.Run(0.2f);
		Assert.Equal("Results", Application.loadedLevelName);
	}

	[Fact]
	public void ASlowerFinishKeepsTheBestTime()
	{
		// A stored best of 1 s beats the 2 s run, so the best stays exactly 1 and NewBestTime is
		// 0.
		Stage stage = Begin(3, 2, _ => PlayerPrefs.SetFloat("Stage3Level2BestTime", 1));
		stage.Cross("Startline");
		stage.Run(2);
		stage.Cross("Finishline");
		Assert.Equal(1f, PlayerPrefs.GetFloat("Stage3Level2BestTime", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("NewBestTime", 0));
	}

	[Fact]
	public void SoundButtonPausesAndPlaysTheJukeboxOncePerTouch()
	{
		// The jukebox is paused before Begin yet is playing afterwards, so Begin plays it while
		// SoundOn is not yet stored.
		Stage stage = Begin(1, 1, s => { s.Car.Android = true; s.JukeBox.Pause(); });
		AudioSource music = stage.JukeBox.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Hold(stage, stage.Car.GUITextureSoundButton);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
		Assert.False(music.isPlaying);
		Assert.Same(stage.Car.SoundOffTexture, stage.Car.GUITextureSoundButton.texture);
		// Lifting every finger between presses is needed: a button toggles only on a new touch, so
		// a finger held through both frames of Hold toggles once.
		Hold(stage);
		Hold(stage, stage.Car.GUITextureSoundButton);
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn", 0));
		Assert.True(music.isPlaying);
		// A second finger elsewhere doesn't make the held one toggle again.
		Hold(stage);
		// The setting was last 1, so one toggle gives 0 even with the gas finger down as well.
		Hold(stage, stage.Car.gasButton, stage.Car.GUITextureSoundButton);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
	}

	[Fact]
	public void SfxButtonStopsTheEngineSound()
	{
		Stage stage = Begin(1, 1, s => s.Car.Android = true);
		// One frame starts the engine sound while EngineSounds is not yet stored.
		stage.Frame();
		Assert.True(stage.Car.EngineAudioSource.isPlaying);
		Hold(stage, stage.Car.GUITextureSFXButton);
		Assert.Equal(0, PlayerPrefs.GetInt("EngineSounds", 1));
		Assert.Same(stage.Car.SFXOffTexture, stage.Car.GUITextureSFXButton.texture);
		Assert.False(stage.Car.EngineAudioSource.isPlaying);
		Hold(stage);
		// After the fingers are lifted, pressing SFX alongside gas counts as one new touch and
		// turns engine sounds back on.
		Hold(stage, stage.Car.gasButton, stage.Car.GUITextureSFXButton);
		Assert.Equal(1, PlayerPrefs.GetInt("EngineSounds", 0));
	}

	[Fact]
	public void ControlsButtonMovesTheDriveButtonsAndBackLeavesTheStage()
	{
		Stage stage = Begin(1, 1, s => s.Car.Android = true);
		Vector2 oldGas = Centre(stage.Car.gasButton);
		Hold(stage, stage.Car.GUITextureControlsButton);
		Assert.Equal(0, PlayerPrefs.GetInt("ControlsPosition", 1));
		Assert.Equal(0.82f, stage.Car.gasButton.transform.position.x);
		// A finger on the gas button's old spot no longer hits it, so after the same two frames
		// that Hold runs there is no torque.
		Input.touches = new[] { new Touch { position = oldGas } };
		stage.Frame();
		stage.Frame();
		Assert.Equal(0f, stage.Car.FrontLeftWheel.motorTorque);
		Hold(stage, stage.Car.gasButton);
		Assert.Equal(stage.Car.EngineTorque / 4, stage.Car.FrontLeftWheel.motorTorque);
		// Toggling again while the gas finger stays down restores layout 1, so the other finger
		// does not block the toggle.
		Hold(stage, stage.Car.gasButton, stage.Car.GUITextureControlsButton);
		Assert.Equal(1, PlayerPrefs.GetInt("ControlsPosition", 0));

		Hold(stage, stage.Car.GUITextureBackButton);
		Assert.Equal("SelectStage", Application.loadedLevelName);
	}

	[Fact]
	public void EnginePitchFollowsTheFrontWheelsClampedToOneAndTwo()
	{
		Stage stage = Begin(1, 1);
		// The rear wheels are left unset, and the 1.5 pitch comes from the front pair. 600 rpm
		// pushes the pitch to the top of the range and -300 to the bottom.
		stage.Car.FrontLeftWheel.rpm = 100;
		stage.Car.FrontRightWheel.rpm = 200;
		stage.Frame();
		Assert.Equal(1.5f, stage.Car.EngineAudioSource.pitch, 4);
		SetRpm(stage, 600);
		stage.Frame();
		Assert.Equal(2f, stage.Car.EngineAudioSource.pitch);
		SetRpm(stage, -300);
		stage.Frame();
		Assert.Equal(1f, stage.Car.EngineAudioSource.pitch);
	}

	[Fact]
	public void DustShowsWhereAGroundedWheelSlipsMoreThanOne()
	{
		Stage stage = Begin(1, 1);
		// Slip counts by size in either direction: 1.5 and -1.5 raise dust and 0.5 does not. A
		// wheel with no ground contact, where GetGroundHit returns false, raises none.
		stage.Car.FrontLeftWheel.groundContact = new WheelHit { forwardSlip = 1.5f };
		stage.Car.FrontRightWheel.groundContact = new WheelHit { forwardSlip = 0.5f };
		stage.Car.RearLeftWheel.groundContact = new WheelHit { forwardSlip = -1.5f };
		stage.Car.RearRightWheel.groundContact = null;
		stage.Frame();
		Assert.True(GameObject.Find("CarRengasEtuVasenDust").particleEmitter.emit);
		Assert.False(GameObject.Find("CarRengasEtuOikeaDust").particleEmitter.emit);
		Assert.True(GameObject.Find("CarRengasTakaVasenDust").particleEmitter.emit);
		Assert.False(GameObject.Find("CarRengasTakaOikeaDust").particleEmitter.emit);
	}

	[Fact]
	public void SmallScreenScalesTheFontAndEveryButton()
	{
		// Begin sizes the font and buttons from the screen set in the callback, and all eight
		// buttons, drive and menu alike, share one square size.
		Stage stage = Begin(1, 1, _ => { Screen.width = 480; Screen.height = 320; });
		Car4WheelScript car = stage.Car;
		Assert.Equal(19, car.GUITextStageTime.fontSize);
		foreach (GUITexture button in new[] { car.GUITextureSoundButton, car.GUITextureSFXButton, car.GUITextureBackButton, car.GUITextureControlsButton, car.brakeButton, car.gasButton, car.leftButton, car.rightButton })
		{
			Assert.Equal(41.6f, button.pixelInset.width, 3);
			Assert.Equal(41.6f, button.pixelInset.height, 3);
		}
	}

	[Fact]
	public void CameraFollowsThirtyFiveBehindOnStageFourAndTurnsWithTheTransporter()
	{
		Stage stage = Begin(4, 1);
		Transform camera = stage.CameraScript.transform;
		// The car faces +z at the identity rotation, so a camera 35 behind sits at z = 5 - 35 =
		// -30 with the same x.
		stage.Car.transform.position = new Vector3(10, 0, 5);
		stage.Frame();
		Assert.Equal(10f, camera.position.x, 3);
		Assert.Equal(-30f, camera.position.z, 3);

		stage.Car.transform.rotation = Quaternion.Euler(0, 90, 0);
		stage.Frame();
		// The heading is lerped by rotationDamping times deltaTime, so one frame turns the camera
		// only part of the way.
		Assert.InRange(camera.eulerAngles.y, 1f, 10f);
		stage.Run(5);
		// After 5 s the camera has caught up to 90 degrees. (0, 0, -35) turned 90 degrees about y
		// is (-35, 0, 0), so the camera sits at x = 10 - 35 = -25 and keeps z 5.
		Assert.Equal(90f, camera.eulerAngles.y, 1);
		Assert.Equal(-25f, camera.position.x, 1);
		Assert.Equal(5f, camera.position.z, 1);
	}

	[Fact]
	public void StageThreeCameraLinesSetDistanceAndDamping()
	{
		Stage stage = Begin(3, 1);
		// Stage 3 starts the camera 30 behind. CameraLineFirst puts it back there after the test
		// moves it to -10, and CameraLineThird slows the turning to a damping of 1.
		Assert.Equal(-30f, stage.CameraScript.ChangeCameraPositionBehindTheGameObject);
		stage.CameraScript.ChangeCameraPositionBehindTheGameObject = -10;
		stage.Cross("CameraLineFirst");
		Assert.Equal(-30f, stage.CameraScript.ChangeCameraPositionBehindTheGameObject);
		stage.Cross("CameraLineThird");
		Assert.Equal(1f, stage.CameraScript.rotationDamping);
	}

	[Fact]
	public void StageThreePhysicLinesLowerForwardGripThenReturnToNormal()
	{
		Stage stage = Begin(3, 1);
		stage.Cross("PhysicLineFirst");
		// PhysicLineFirst halves forward grip from the normal 0.624 to 0.312, leaves sideways grip
		// at 1 and raises drag to 0.6. The return line restores 0.624 and a drag of 0.35.
		Assert.All(stage.Car.WheelColliders, wheel => { Assert.Equal(0.312f, wheel.forwardFriction.stiffness, 4); Assert.Equal(1f, wheel.sidewaysFriction.stiffness); });
		Assert.Equal(0.6f, stage.Car.rigidbody.drag);
		stage.Cross("PhysicLineReturnToNormal");
		Assert.All(stage.Car.WheelColliders, wheel => Assert.Equal(0.624f, wheel.forwardFriction.stiffness, 4));
		Assert.Equal(0.35f, stage.Car.rigidbody.drag);
	}

	[Fact]
	public void StageFivePhysicLinesMakeTheTrackSlipperyThenReturnToNormal()
	{
		Stage stage = Begin(5, 1);
		stage.Cross("PhysicLineFirst");
		// The first line cuts sideways grip to 0.624 / 30 = 0.0208, wheel mass to a fifth of the
		// normal 0.4 and drag to 0. The second cuts forward grip to 0.624 / 20 = 0.0312. The
		// return line restores drag to 0.3, not stage 3's 0.35.
		Assert.All(stage.Car.WheelColliders, wheel => { Assert.Equal(0.0208f, wheel.sidewaysFriction.stiffness, 4); Assert.Equal(0.08f, wheel.mass); });
		Assert.Equal(0f, stage.Car.rigidbody.drag);
		stage.Cross("PhysicLineSecond");
		Assert.All(stage.Car.WheelColliders, wheel => Assert.Equal(0.0312f, wheel.forwardFriction.stiffness, 4));
		stage.Cross("PhysicLineReturnToNormal");
		Assert.All(stage.Car.WheelColliders, wheel => { Assert.Equal(0.624f, wheel.sidewaysFriction.stiffness, 4); Assert.Equal(0.4f, wheel.mass); });
		Assert.Equal(0.3f, stage.Car.rigidbody.drag);
	}
}
