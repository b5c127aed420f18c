/*
 * Builds small scenes around a TouchManagerUgui whose controls are given by name and anchor.
 * Through InputManager it checks the axes and presses that touches produce, and how CarMove, the
 * 2D player and its gun respond to them. Axes are measured from a control's cell centre in half
 * cells, so every expected value can be worked from the grid described above Manager.
 */
using Examples;
using TouchControlsKit;
using TouchControlsKit.Ugui;
using UnityEngine;
using Xunit;

public class TouchControlsTests
{
	// Screen 1280 x 800 in 3 x 3 cells: the lower left cell's centre is at 213.3, 666.7 from the upper
	// left, and half a cell is 213.3 wide and 133.3 high.
	static void Manager (params (string name, ControllerAnchor anchor)[] controls)
	{
		TouchManagerUgui manager = new GameObject ("touch").AddComponent<TouchManagerUgui> ();
		// The two arrays are filled in the same order, so index i of controlNames and
		// controlAnchors describes one control.
		manager.controlNames = System.Array.ConvertAll (controls, c => c.name);
		manager.controlAnchors = System.Array.ConvertAll (controls, c => c.anchor);
	}

	[Fact]
	public void TouchesSetTheNamedControlsAxesAndPresses ()
	{
		Scene.Build (() => Manager (("steeringWheel", ControllerAnchor.LowerLeft), ("shootButton", ControllerAnchor.LowerRight)));
		// 320, 600 is (320 - 213.3) / 213.3 = 0.5 across and (666.7 - 600) / 133.3 = 0.5 up from
		// the lower left centre, so both axes read 0.5.
		Scene.Touch (320, 600);
		Host.Frames (1);
		Assert.Equal (0.5f, InputManager.GetAxis ("steeringWheel", "Horizontal"), 3);
		Assert.Equal (0.5f, InputManager.GetAxis ("steeringWheel", "Vertical"), 3);
		Assert.True (InputManager.GetButton ("steeringWheel"));
		Assert.True (InputManager.GetButtonDown ("steeringWheel"));
		Assert.False (InputManager.GetButton ("shootButton"));
		// After the lift, the axes return to 0 and the press ends.
		Host.Command ("lift");
		Host.Frames (1);
		Assert.Equal (0f, InputManager.GetAxis ("steeringWheel", "Horizontal"));
		Assert.False (InputManager.GetButton ("steeringWheel"));
	}

	[Fact]
	public void TouchMappingRules ()
	{
		Scene.Build (() => Manager (("steeringWheel", ControllerAnchor.LowerLeft), ("shootButton", ControllerAnchor.LowerRight)));
		// Outside every control: nothing is pressed.
		Scene.Touch (640, 100);
		Host.Frames (1);
		Assert.False (InputManager.GetButton ("steeringWheel") || InputManager.GetButton ("shootButton"));
		// Two touches on two controls, the axes clamped at the screen's corners.
		Scene.Touch (0, 800);
		Scene.Touch (1280, 800);
		Host.Frames (1);
		// 0, 800 is -213.3 / 213.3 = -1 across from the left centre, and 800 is 133.3 below 666.7,
		// which gives the right control's vertical axis -1.
		Assert.Equal (-1f, InputManager.GetAxis ("steeringWheel", "Horizontal"), 3);
		Assert.Equal (-1f, InputManager.GetAxis ("shootButton", "Vertical"), 3);
		Assert.True (InputManager.GetButtonDown ("shootButton"));
		// Held a second frame: still pressed, no longer down.
		Host.Frames (1);
		Assert.True (InputManager.GetButton ("shootButton"));
		Assert.False (InputManager.GetButtonDown ("shootButton"));
		// A name that no control has.
		Assert.Equal (0f, InputManager.GetAxis ("moveJoystick", "Vertical"));
		Assert.False (InputManager.GetButton ("reset"));
	}

	[Fact]
	public void CarMoveDrivesByJoystickAndKeysAndTurnsOnlyWhileMoving ()
	{
		CharacterController car = null;
		Scene.Build (() => {
			Manager (("moveJoystick", ControllerAnchor.LowerRight), ("steeringWheel", ControllerAnchor.LowerLeft));
			car = new GameObject ("car").AddComponent<CharacterController> ();
			car.gameObject.AddComponent<CarMove> ();
		});
		// 1066.7, 600 is the lower right centre in x and half a cell up, so the joystick's
		// vertical axis is 0.5. Moving 0.5 in 10 frames (0.2 s) means 5 a second at full axis.
		Scene.Touch (1066.7f, 600);
		Host.Frames (10);
		Assert.Equal (0.5f, car.transform.position.z, 3);
		// The steering wheel's horizontal axis of 0.5 is expected to turn the moving car 5 degrees
		// in 10 frames.
		Scene.Touch (320, 666.7f);
		Host.Frames (10);
		Assert.Equal (5f, car.transform.eulerAngles.y, 2);
		Host.Command ("lift");
		// With the touches lifted and the car still, the Horizontal key alone leaves the angle at
		// 5. Adding Vertical 1 moves the car 5 × 0.2 = 1 in 10 frames.
		Host.Command ("axis Horizontal 1");
		Host.Frames (10);
		Assert.Equal (5f, car.transform.eulerAngles.y, 2);
		Host.Command ("axis Vertical 1");
		Vector3 before = car.transform.position;
		Host.Frames (10);
		Assert.Equal (1f, Vector3.Distance (before, car.transform.position), 2);
	}

	[Fact]
	public void TwoDGunFiresARocketTheWayThePlayerFaces ()
	{
		Animator player = null;
		Scene.Build (() => {
			Manager (("shootButton", ControllerAnchor.LowerRight), ("moveJoystick", ControllerAnchor.LowerLeft));
			player = new GameObject ("player").AddComponent<Animator> ();
			player.gameObject.AddComponent<TwoDPlayerControl> ();
			GameObject gun = new GameObject ("gun");
			gun.transform.parent = player.transform;
			GameObject rocket = new GameObject ("rocket");
			rocket.AddComponent<rocketLifetime> ();
			// The gun's copies of this rocket are later found in the scene as rocket(Clone).
			gun.AddComponent<TwoDGun> ().rocket = rocket.AddComponent<Rigidbody2D> ();
			Engine.Prefab (rocket);
		});
		// A touch at the shoot button's cell centre fires a rocket at 20 along +x and sets the
		// Shoot trigger.
		Scene.Touch (1066.7f, 666.7f);
		Host.Frames (1);
		Rigidbody2D right = Scene.Named ("rocket(Clone)")[0].GetComponent<Rigidbody2D> ();
		Assert.Equal (20f, right.velocity.x);
		Assert.Contains ("Shoot", player.triggers);
		Host.Command ("lift");
		Host.Frames (1);
		// Holding the joystick left of its centre (100 against 213.3) turns the player, so the
		// next rocket flies at -20 with a z angle of 180.
		Scene.Touch (100, 666.7f);
		Scene.Touch (1066.7f, 666.7f);
		Host.Frames (1);
		Rigidbody2D left = Scene.Named ("rocket(Clone)")[1].GetComponent<Rigidbody2D> ();
		Assert.Equal (-20f, left.velocity.x);
		Assert.Equal (180f, left.transform.eulerAngles.z, 3);
		// Each rocket's first update is on the frame after it was fired; the 38th passes 0.75 s.
		Host.Frames (36);
		// By now the first rocket has had 38 updates, 0.76 s, and is gone. The second has had 36,
		// 0.72 s, and goes two frames later.
		Assert.Single (Scene.Named ("rocket(Clone)"));
		Host.Frames (2);
		Assert.Empty (Scene.Named ("rocket(Clone)"));
	}
}
