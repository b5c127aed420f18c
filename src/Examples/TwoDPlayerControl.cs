using UnityEngine;
using TouchControlsKit;

namespace Examples
{
	/// <summary>
	/// Faces the player the way the "moveJoystick" is pushed.
	/// </summary>
	public class TwoDPlayerControl : MonoBehaviour
	{
		public bool facingRight = true;	// For determining which way the player is currently facing.


		private void Update ()
		{
			float h = InputManager.GetAxis ("moveJoystick", "Horizontal");

			// If the input is moving the player one way and the player is facing the other, turn.
			if (h > 0 && !facingRight || h < 0 && facingRight)
				facingRight = !facingRight;
		}
	}
}
