/*
 * Checks what runs beside the player in level AI: the chase camera, the AI cars' path following,
 * their braking and deadlock handling, the path gizmos and the wheel skid effects. Each test loads
 * the level and places objects directly or with the host's move command. It then steps frames and
 * compares positions, wheel values and created objects with worked numbers.
 */
using UnityEngine;
using Xunit;

public class SceneryTests
{
	[Fact]
	public void ChaseCameraFollowsBehindSwingsRoundWhenReversingAndWidensWithSpeed ()
	{
		Scene.Level ("AI");
		Transform eye = Scene.Find<carcamerascript> ().transform, taxi = Scene.Tagged ("taxi").transform;
		// With the taxi turned to face +x, 4 s (200 frames) should settle the camera 6.8 behind it
		// and 3.5 up. Reversing at 5 a second swings the camera to the other side.
		taxi.rotation = Quaternion.Euler (0, 90, 0);
		Scene.Seconds (4);
		Scene.Near (new Vector3 (-6.8f, 3.5f, 0), eye.position);
		taxi.GetComponent<Rigidbody> ().velocity = new Vector3 (-5, 0, 0);
		Scene.Seconds (4);
		Scene.Near (new Vector3 (6.8f, 3.5f, 0), eye.position);
		// The expected field of view is 80 plus 5 × 0.7 × 0.02, that is 80.07, where 5 is the
		// speed and 0.02 the frame time.
		Assert.Equal (80 + 5 * 0.7f * 0.02f, eye.GetComponent<Camera> ().fieldOfView, 4);
	}

	[Fact]
	public void AICarSteersToItsNodesInTurnAndKeepsBelowTopSpeed ()
	{
		Scene.Level ("AI");
		AIcarscript ai = Scene.Find<AIcarscript> ();
		Host.Frames (1);
		// The path group itself is skipped, on the way round as at the start.
		Assert.Equal (1, ai.currentpathobj);
		// Below top speed, one frame is expected to put 100 drive torque on the rear-left wheel.
		Assert.Equal (100f, ai.wheelbl.motorTorque);
		// With the AI car moved to -24, -58, the front-left wheel is expected to steer 48 degrees
		// toward its node.
		Scene.Move ("streetcar", -24, -58);
		Host.Frames (1);
		Assert.Equal (48f, ai.wheelfl.steerAngle, 3);
		// Reaching node 4, the last, wraps the index to 0, and the next frame moves it on to 1.
		ai.currentpathobj = 4;
		Scene.Move ("streetcar", -20, -89.5f);
		Host.Frames (1);
		Assert.Equal (0, ai.currentpathobj);
		Host.Frames (1);
		Assert.Equal (1, ai.currentpathobj);
		// A rear-right rpm of 1000 counts as over top speed: drive drops to 0 and a brake torque
		// of 10 is applied.
		ai.wheelbr.rpm = 1000;
		Host.Frames (1);
		Assert.Equal (0f, ai.wheelbl.motorTorque);
		Assert.Equal (10f, ai.wheelbr.brakeTorque);
	}

	[Fact]
	public void AICarsBrakeForAStreetcarAheadAndBreakADeadlockForAboutASecond ()
	{
		Scene.Level ("AI");
		AIcarscript first = Scene.Find<AIcarscript> ();
		// A second AI car is built by hand as a sphere of radius 1.5 at -20, 0.5, -55, turned to
		// face -z. All four of its wheel fields point at one WheelCollider.
		GameObject car = new GameObject ("streetcar") { tag = "streetcar" };
		car.transform.position = new Vector3 (-20, 0.5f, -55);
		car.transform.rotation = Quaternion.Euler (0, 180, 0);
		car.AddComponent<SphereCollider> ().radius = 1.5f;
		car.AddComponent<Rigidbody> ();
		AIcarscript second = car.AddComponent<AIcarscript> ();
		second.pathgroup = first.pathgroup;
		second.wheelfl = second.wheelfr = second.wheelbl = second.wheelbr = car.AddComponent<WheelCollider> ();
		// After one frame, the first car is expected to brake at 50 with no drive, and the second
		// to be in deadlock, steering 35 degrees.
		Host.Frames (1);
		Assert.True (first.isbraking);
		Assert.Equal (50f, first.wheelfr.brakeTorque);
		Assert.Equal (0f, first.wheelbr.motorTorque);
		Assert.True (second.deadlocksituation);
		Assert.Equal (35f, second.wheelfl.steerAngle);
		// Frames are counted until the deadlock ends, capped at 100; 49 to 52 frames is about one
		// second at 50 frames a second.
		int frames = 0;
		for (; second.deadlocksituation && frames < 100; frames++)
			Host.Frames (1);
		Assert.InRange (frames, 49, 52);
		Scene.Move ("streetcar", 0, 0);
		Host.Frames (1);
		Assert.False (first.isbraking);
	}

	[Fact]
	public void PathDrawsYellowLinesBetweenNodesAndASphereAtEach ()
	{
		Scene.Level ("AI");
		Host.Frames (1);
		// The four nodes give three yellow lines and four spheres. The first line ends at the
		// second node, 20, 0, -60, where sphere 1 is centred.
		Assert.Equal (3, Gizmos.lines.Count);
		Assert.Equal (4, Gizmos.spheres.Count);
		Assert.All (Gizmos.lines, line => Assert.Equal (Color.yellow, line.color));
		Scene.Near (new Vector3 (20, 0, -60), Gizmos.lines[0].to);
		Assert.Equal (Gizmos.lines[0].to, Gizmos.spheres[1].center);
	}

	[Fact]
	public void SkiddingWheelSoundsSmokesAndLaysJoinedMarksThatGo ()
	{
		Scene.Level ("AI");
		skiddingsound skid = Scene.Find<skiddingsound> ();
		WheelCollider wheel = skid.GetComponent<WheelCollider> ();
		// A sideways slip of -1.5 is taken as skidding. Moving the ground point from z -1.2 to
		// -0.8 between frames lays two mark segments.
		wheel.groundHit = new WheelHit { point = new Vector3 (-0.8f, 0, -1.2f), sidewaysSlip = -1.5f };
		Host.Frames (1);
		wheel.groundHit.point.z = -0.8f;
		Host.Frames (1);
		Assert.True (skid.skidsmoke.particleEmitter.emit);
		Assert.Single (Scene.Named ("skidsound(Clone)"));
		GameObject[] marks = Scene.Named ("Mark");
		Assert.Equal (2, marks.Length);
		Vector3[] first = marks[0].GetComponent<MeshFilter> ().mesh.vertices, second = marks[1].GetComponent<MeshFilter> ().mesh.vertices;
		// The marks are joined: the second segment's first two vertices are the first segment's
		// last two, in reverse order, and its far edge lies at the new z -0.8.
		Assert.Equal (first[3], second[0]);
		Assert.Equal (first[2], second[1]);
		Assert.Equal (-0.8f, second[2].z, 3);
		// A slip of 0.5 ends the skid; within 0.6 s (30 frames) the smoke stops and every Mark
		// object is gone.
		wheel.groundHit.sidewaysSlip = 0.5f;
		Scene.Seconds (0.6f);
		Assert.False (skid.skidsmoke.particleEmitter.emit);
		Assert.Empty (Scene.Named ("Mark"));
	}
}
