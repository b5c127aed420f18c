/*
 * Moves a CharacterController forward or back at up to 5 units per second, from the sum of the
 * touch-kit axes and the standard input axes.
 */
using UnityEngine;
using TouchControlsKit;

public class CarMove : MonoBehaviour
{
	private CharacterController controller;

	private void Awake ()
	{
		controller = GetComponent<CharacterController> ();
	}

	private void Update ()
	{
		float steering = InputManager.GetAxis ("steeringWheel", "Horizontal") + Input.GetAxis ("Horizontal");
		float movement = InputManager.GetAxis ("moveJoystick", "Vertical") + Input.GetAxis ("Vertical");

		// Turning needs nonzero movement, and the steering value is applied as degrees per frame,
		// not scaled by deltaTime.
		if (movement != 0)
			transform.Rotate (0, steering, 0);

		Vector3 forward = transform.forward * movement * 5f;
		forward *= Time.deltaTime;
		controller.Move (forward);
	}
}
