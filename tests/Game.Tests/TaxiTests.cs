/*
 * Drives the player's taxi in level AI with touches, key names and direct wheel and body values.
 * It checks the torque, steering, brakes, lights, sound, wheel meshes, reset, crash effects,
 * speedometer and passenger pickup that the game is expected to produce. Speeds reach the game as
 * the rear-left wheel's rpm through Rpm, and touches as screen points from the upper left.
 */
using UnityEngine;
using Xunit;

public class TaxiTests
{
	// The rear-left wheel's rpm for a speed, with the host's wheel radius 0.4.
	static float Rpm (float speed) => speed / (6.28f * 0.4f * 16f / 1000f);

	/// <summary>
	/// Looked up on each call, since each Scene.Level loads a new scene with a new taxi.
	/// </summary>
	static carcontrollscript Taxi () => Scene.Find<carcontrollscript> ();

	[Theory]
	[InlineData (0, "taxibody", "Taxi", 500f, 600f)]
	[InlineData (1, "Taxi", "taxibody", 800f, 650f)]
	public void TheChosenCarShowsItsBodyWithItsMassAndTorque (int car, string shown, string hidden, float mass, float torque)
	{
		// The two cars differ in which body child is active and in the rigidbody mass and maximum
		// torque the taxi takes after one frame.
		Scene.Level ("AI", car);
		Host.Frames (1);
		Assert.True (Taxi ().transform.Find (shown).gameObject.activeSelf);
		Assert.False (Taxi ().transform.Find (hidden).gameObject.activeSelf);
		Assert.Equal (mass, Taxi ().rigidbody.mass);
		Assert.Equal (torque, Taxi ().maxtorque);
	}

	[Fact]
	public void TouchesAndKeysDriveSteerAndLightTheTaxi ()
	{
		Scene.Level ("AI");
		// Touches at 1280, 667 and 320, 667 are expected to give 12 drive on both rear wheels and
		// a steer angle of 1, with no brake and the brake lights off.
		Scene.Touch (1280, 667);
		Scene.Touch (320, 667);
		Host.Frames (2);
		Assert.Equal (12f, Taxi ().wheelbr.motorTorque, 3);
		Assert.Equal (12f, Taxi ().wheelbl.motorTorque, 3);
		Assert.Equal (1f, Taxi ().wheelfl.steerAngle, 2);
		Assert.Equal (0f, Taxi ().wheelbl.brakeTorque);
		Assert.False (Taxi ().brakelightleft.activeSelf);
		// At 25 a second, the Vertical, s and h keys are expected to light both brake lights and
		// the headlights, leave the brake torque at 0 and narrow the steering to 0.55 degrees.
		Taxi ().rigidbody.velocity = new Vector3 (0, 0, 25);
		Host.Command ("key Vertical");
		Host.Command ("key s");
		Host.Command ("key h");
		Host.Frames (2);
		Assert.Equal (0.55f, Taxi ().wheelfr.steerAngle, 2);
		Assert.Equal (0f, Taxi ().wheelbl.brakeTorque);
		Assert.True (Taxi ().brakelightleft.activeSelf && Taxi ().brakelightright.activeSelf);
		Assert.True (Taxi ().headlights.activeSelf);
		// With the keys released and the touches lifted, the taxi holds with a brake torque of 10.
		// Pressing h again switches the headlights off.
		Host.Command ("release");
		Host.Command ("lift");
		Host.Frames (2);
		Assert.Equal (10f, Taxi ().wheelbl.brakeTorque);
		Host.Command ("key h");
		Host.Frames (1);
		Assert.False (Taxi ().headlights.activeSelf);
	}

	[Theory]
	[InlineData (30.5f)]
	[InlineData (-30.5f)]
	public void NoTorqueOutsideTheSpeedBand (float speed)
	{
		Scene.Level ("AI");
		// Rpm(30.5) is 30.5 / 0.040192, about 759. Speeds of 30.5 forward and backward are just
		// outside the band, so the drive touch adds no torque.
		Taxi ().wheelbl.rpm = Rpm (speed);
		Scene.Touch (1280, 667);
		Host.Frames (2);
		Assert.Equal (0f, Taxi ().wheelbr.motorTorque);
	}

	[Fact]
	public void HandbrakeBrakesTheFrontAndLetsTheRearSlipAboveOneUnitASecond ()
	{
		Scene.Level ("AI");
		// At 2 a second, a drive touch plus a centre touch is expected to brake the front at 50,
		// cut the drive and drop the rear friction to 0.001 forward and 0.0001 sideways. Once the
		// taxi is at rest, the sideways stiffness returns to 1.
		Taxi ().rigidbody.velocity = new Vector3 (0, 0, 2);
		Scene.Touch (1280, 667);
		Scene.Touch (640, 667);
		Host.Frames (3);
		Assert.Equal (50f, Taxi ().wheelfl.brakeTorque);
		Assert.Equal (0f, Taxi ().wheelbl.motorTorque);
		Assert.Equal (0.001f, Taxi ().wheelbl.forwardFriction.stiffness);
		Assert.Equal (0.0001f, Taxi ().wheelbr.sidewaysFriction.stiffness);
		Assert.True (Taxi ().brakelightleft.activeSelf);
		Taxi ().rigidbody.velocity = Vector3.zero;
		Host.Frames (1);
		Assert.Equal (1f, Taxi ().wheelbr.sidewaysFriction.stiffness);
		// Lifting the touches is expected to release the front brake.
		Host.Command ("lift");
		Host.Frames (2);
		Assert.Equal (0f, Taxi ().wheelfr.brakeTorque);
	}

	[Fact]
	public void EnginePitchFollowsTheGearAndWheelMeshesSpinSteerAndStandOnTheGround ()
	{
		Scene.Level ("AI");
		// The top of this ground sphere, of radius 10 centred at 0.8, -10, -1.2, is at y 0. The
		// left rear wheel mesh is expected at 0.3 and the right at 0.4.
		GameObject ground = new GameObject ("ground");
		ground.AddComponent<SphereCollider> ().radius = 10;
		ground.transform.position = new Vector3 (0.8f, -10, -1.2f);
		// Rpm(15) is about 373, which is 15 a second, and the pitch is expected at 1.7; the same
		// pitch is expected again at 5 a second.
		Taxi ().wheelbl.rpm = Rpm (15);
		Taxi ().wheelbr.rpm = 100;
		Scene.Touch (320, 667);
		Host.Frames (2);
		Assert.Equal (1.7f, Taxi ().audio.pitch, 3);
		// 100 rpm is 600 degrees a second, 12 a frame, so the rear-right mesh is expected to have
		// turned 24 degrees about x after two frames.
		Assert.Equal (24f, Taxi ().brtransform.transform.localEulerAngles.x, 2);
		Assert.Equal (Taxi ().wheelfl.steerAngle, Taxi ().fltransform.transform.localEulerAngles.y, 3);
		Assert.Equal (0.4f, Taxi ().brtransform.transform.position.y, 3);
		Assert.Equal (0.3f, Taxi ().bltransform.transform.position.y, 3);
		Taxi ().wheelbl.rpm = Rpm (5);
		Host.Frames (1);
		Assert.Equal (1.7f, Taxi ().audio.pitch, 3);
	}

	[Fact]
	public void LongContactWithAStreetcarOrTheResetButtonPutsTheTaxiBackUpright ()
	{
		Vector3 back = new Vector3 (0, 4.5f, 0);
		Scene.Level ("AI");
		Transform taxi = Scene.Tagged ("taxi").transform;
		// Held at -18, -60, where it meets a streetcar, the taxi stays put for 5 s (250 frames).
		// Within another 0.2 s it is expected back at 0, 4.5, 0.
		Scene.Seconds (2.4f);
		Scene.Move ("taxi", -18, -60);
		Scene.Seconds (5);
		Assert.Equal (-18f, taxi.position.x);
		Scene.Seconds (0.2f);
		Scene.Near (back, taxi.position);
		Scene.Level ("AI");
		taxi = Scene.Tagged ("taxi").transform;
		Scene.Seconds (2.4f);
		Scene.Move ("taxi", 5, 5);
		Scene.Seconds (1);
		taxi.rotation = Quaternion.Euler (0, 90, 30);
		// A touch at the upper left corner works as the reset button: it puts the tilted taxi
		// upright at the start point. The third run checks that it works as early as 0.2 s in.
		Scene.Touch (0, 0);
		Host.Frames (1);
		Scene.Near (back, taxi.position);
		Scene.Near (Vector3.zero, taxi.eulerAngles);
		Scene.Level ("AI");
		taxi = Scene.Tagged ("taxi").transform;
		Scene.Seconds (0.2f);
		Scene.Touch (0, 0);
		Host.Frames (1);
		Scene.Near (back, taxi.position);
	}

	[Fact]
	public void CrashesMakeSparksAndSoundsButPassengersDoNot ()
	{
		Scene.Level ("AI");
		// At 10, 0 the taxi meets a passenger and no spark is made. At -18, -60 it hits a
		// streetcar and one spark and one crash sound appear, the spark at -19.5, 0.5, -60, and
		// both are gone within 0.6 s.
		Scene.Move ("taxi", 10, 0);
		Host.Frames (1);
		Assert.Empty (Scene.Named ("spark(Clone)"));
		Scene.Move ("taxi", -18, -60);
		Host.Frames (1);
		GameObject spark = Assert.Single (Scene.Named ("spark(Clone)"));
		Assert.Single (Scene.Named ("crashsound(Clone)"));
		Scene.Near (new Vector3 (-19.5f, 0.5f, -60), spark.transform.position);
		Scene.Seconds (0.6f);
		Assert.Empty (Scene.Named ("spark(Clone)"));
		Assert.Empty (Scene.Named ("crashsound(Clone)"));
	}

	[Theory]
	[InlineData (15f, 90f)]
	[InlineData (-15f, 90f)]
	[InlineData (45f, 180f)]
	public void SpeedometerNeedleTurnsWithSpeedOverTopSpeed (float speed, float angle)
	{
		Scene.Level ("AI");
		Taxi ().wheelbl.rpm = Rpm (speed);
		Host.Frames (1);
		// The speedometer is expected to be the first thing drawn in the frame.
		Assert.Equal ("speedometer", GUI.drawn[0].name);
		// The needle's GUI matrix should turn a unit x vector about its pivot at 1280 / 1.16, 800
		// / 1.55 by the expected angle. 15 a second in either direction gives 90 degrees and 45
		// gives 180, so the sign of the speed makes no difference.
		Matrix4x4 m = GUI.drawn.Find (d => d.name == "needle").matrix;
		Vector3 pivot = new Vector3 (1280 / 1.16f, 800 / 1.55f);
		Vector3 turned = m.MultiplyPoint (pivot + Vector3.right) - m.MultiplyPoint (pivot);
		Assert.Equal (System.MathF.Cos (angle * Mathf.Deg2Rad), turned.x, 3);
		Assert.Equal (System.MathF.Sin (angle * Mathf.Deg2Rad), turned.y, 3);
	}

	[Fact]
	public void APassengerWaitsThenRunsToANearbyTaxiAndBoardsIt ()
	{
		Scene.Level ("AI");
		// The taxi at -6, 0 is 4 from the passenger at -10. The passenger is expected to wait 7.9
		// s (395 frames), be running with Run set by 8.2 s, and within one more second be gone,
		// with the passenger aboard and destination type 1.
		Scene.Move ("taxi", -6, 0);
		Transform blue = Scene.Tagged ("blue").transform;
		Scene.Seconds (7.9f);
		Assert.Equal (-10f, blue.position.x);
		Scene.Seconds (0.3f);
		Assert.True (blue.position.x > -10);
		Assert.True (blue.GetComponent<Animator> ().bools["Run"]);
		Scene.Seconds (1);
		Assert.Null (Scene.Tagged ("blue"));
		Assert.True (carcontrollscript.pasangeronboard);
		Assert.Equal (1, destination1.type);
	}

	[Fact]
	public void HittingAWaitingPassengerWithOneAboardCostsTenSeconds ()
	{
		Scene.Level ("AI");
		Scene.Move ("taxi", 10, 0);
		Host.Frames (3);
		// The time is read after three frames at 10, 0. Moving onto the waiting passenger at -10,
		// 0 should take away 10 s plus the frame's 0.02 and remove that passenger.
		float time = carcamerascript.maintime;
		Scene.Move ("taxi", -10, 0);
		Host.Frames (1);
		Assert.Equal (time - 10.02f, carcamerascript.maintime, 3);
		Assert.Null (Scene.Tagged ("blue"));
		Assert.Equal (0, destination1.type);
	}
}
