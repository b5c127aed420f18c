// Stand-in for the Unity engine, which can't run here: colliders, bodies and the physics queries,
// with no dynamics. Colliders are spheres; bodies and wheels hold the values that the scripts, the
// host or a test set on them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.1f;
		public float rpm, motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		// Set by the host or a test, as the ground under the wheel.
		public WheelHit groundHit;

		public bool GetGroundHit (out WheelHit hit)
		{
			hit = groundHit;
			return true;
		}
	}

	public class CharacterController : Collider
	{
		public void Move (Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass, velocity;
		public float mass = 1;
		public bool useGravity = true;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;

		public Transform transform => gameObject.transform;
	}

	public static class Physics
	{
		// The enabled sphere colliders of active objects in the scene; wheels take no part.
		public static IEnumerable<SphereCollider> colliders =>
			from go in Engine.scene.ToArray () where go.activeInHierarchy
			from c in go.components.OfType<SphereCollider> () where c.enabled select c;

		// The nearest hit; a ray that starts inside a collider doesn't hit it.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			foreach (SphereCollider c in colliders) {
				Vector3 o = origin - c.transform.position;
				float b = Vector3.Dot (o, d), inside = Vector3.Dot (o, o) - c.radius * c.radius;
				// t is NaN for a ray that passes by.
				float t = -b - Mathf.Sqrt (b * b - inside);
				if (inside > 0 && t >= 0 && t <= maxDistance) {
					maxDistance = t;
					hitInfo = new RaycastHit { point = origin + d * t, transform = c.transform };
				}
			}
			return hitInfo.transform != null;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			colliders.Where (c => Vector3.Distance (c.transform.position, position) <= radius + c.radius).ToArray<Collider> ();
	}
}
