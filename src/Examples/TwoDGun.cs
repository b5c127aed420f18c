using UnityEngine;
using TouchControlsKit;

namespace Examples
{
	/// <summary>
	/// Fires a rocket along the player's facing when "shootButton" is pressed.
	/// </summary>
	public class TwoDGun : MonoBehaviour
	{

		public float speed = 20f;
		public Rigidbody2D rocket;				// Prefab of the rocket.
		private TwoDPlayerControl playerCtrl;	// Reference to the PlayerControl script.
		private Animator anim;					// Reference to the Animator component.


		private void Awake ()
		{
			// Setting up the references.
			anim = transform.root.gameObject.GetComponent<Animator> ();
			// Both references come from the hierarchy root, so this object must sit under a root
			// that carries an Animator and a TwoDPlayerControl.
			playerCtrl = transform.root.GetComponent<TwoDPlayerControl> ();
		}


		private void Update ()
		{
			// If the fire button is pressed...
			if (InputManager.GetButtonDown ("shootButton")) {
				// ... set the animator Shoot trigger parameter.
				anim.SetTrigger ("Shoot");

				// If the player is facing right...
				if (playerCtrl.facingRight) {
					// ... instantiate the rocket facing right and set it's velocity to the right. 
					Rigidbody2D bulletInstance = Instantiate (rocket, transform.position, Quaternion.Euler (Vector3.zero)) as Rigidbody2D;
					// Velocity sign follows facing; the left-facing rocket is also turned 180
					// degrees about z.
					bulletInstance.velocity = new Vector2 (speed, 0);
				} else {
					// Otherwise instantiate the rocket facing left and set it's velocity to the left.
					Rigidbody2D bulletInstance = Instantiate (rocket, transform.position, Quaternion.Euler (new Vector3 (0, 0, 180f))) as Rigidbody2D;
					bulletInstance.velocity = new Vector2 (-speed, 0);
				}
			}
		}
	}
}
