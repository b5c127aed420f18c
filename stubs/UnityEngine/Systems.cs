// Stand-in for the Unity engine, which can't run here: input, time, levels, saved values, the GUI,
// debug drawing and the components that only hold values. What the device, the renderer or the editor
// would do is set by the host or a test, or recorded for them to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Set by the host or a test: keys and buttons held by name, axes, and touches in screen points
		// from the lower left.
		public static readonly HashSet<string> held = new HashSet<string> ();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static readonly List<Touch> touches = new List<Touch> ();
		static HashSet<string> heldBefore = new HashSet<string> ();

		public static int touchCount => touches.Count;

		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKey (string name) => held.Contains (name);
		public static bool GetKeyDown (string name) => held.Contains (name) && !heldBefore.Contains (name);
		public static bool GetButton (string buttonName) => held.Contains (buttonName);
		public static float GetAxis (string axisName) => axes.TryGetValue (axisName, out float value) ? value : 0;

		// After a frame, what is held is no longer new, and touches that began are held still.
		public static void EndFrame ()
		{
			heldBefore = new HashSet<string> (held);
			for (int i = 0; i < touches.Count; i++)
				touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
		}
	}

	public static class Time
	{
		// One step a frame: the host runs 50 frames a second.
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		public static float deltaTime => fixedDeltaTime * timeScale;
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;
	}

	public static class Application
	{
		// The levels in build order; a level asked for is loaded by the host after the frame.
		public static string[] levels = { };
		public static int loadedLevel;
		public static string requestedLevel;
		public static string openedURL;

		public static void LoadLevel (string name)
		{
			requestedLevel = name;
		}

		public static void LoadLevel (int index)
		{
			requestedLevel = levels[index];
		}

		public static void OpenURL (string url)
		{
			openedURL = url;
		}
	}

	public static class PlayerPrefs
	{
		public static readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		public static float GetFloat (string key) => floats.TryGetValue (key, out float value) ? value : 0;

		public static void SetFloat (string key, float value)
		{
			floats[key] = value;
		}
	}

	public class GUIStyle
	{
		public string name;
	}

	public static class GUI
	{
		public class Drawn
		{
			public string kind, name, text;
			public Rect rect;
			public Matrix4x4 matrix;

			public override string ToString () => kind + " " + name + (string.IsNullOrWhiteSpace (text) ? "" : " " + text.Trim ());
		}

		public static Matrix4x4 matrix = Matrix4x4.identity;
		// This frame's click in screen points from the upper left, set by the host or a test; the button
		// that takes it uses it up.
		public static Vector2? click;
		// What was drawn, for the host to print and clear each frame.
		public static readonly List<Drawn> drawn = new List<Drawn> ();

		public static void Box (Rect position, string text, GUIStyle style)
		{
			drawn.Add (new Drawn { kind = "Box", name = style?.name, text = text, rect = position, matrix = matrix });
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			drawn.Add (new Drawn { kind = "Button", name = style?.name, text = text, rect = position, matrix = matrix });
			if (click == null)
				return false;
			Vector3 p = matrix.inverse.MultiplyPoint (new Vector3 (click.Value.x, click.Value.y));
			if (!position.Contains (new Vector2 (p.x, p.y)))
				return false;
			click = null;
			return true;
		}

		public static void DrawTexture (Rect position, Texture image)
		{
			drawn.Add (new Drawn { kind = "Texture", name = image?.name, rect = position, matrix = matrix });
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3 (pivotPoint.x, pivotPoint.y);
			GUI.matrix = Matrix4x4.TRS (pivot, Quaternion.Euler (0, 0, angle), Vector3.one) * Matrix4x4.TRS (-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	// What the scene view would show, for the host or a test to read and clear each frame.
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)> ();
		public static readonly List<(Vector3 center, float radius, Color color)> spheres = new List<(Vector3, float, Color)> ();

		public static void DrawLine (Vector3 from, Vector3 to)
		{
			lines.Add ((from, to, color));
		}

		public static void DrawWireSphere (Vector3 center, float radius)
		{
			spheres.Add ((center, radius, color));
		}
	}

	public static class Debug
	{
		public static readonly List<(Vector3 start, Vector3 end, Color color)> lines = new List<(Vector3, Vector3, Color)> ();

		public static void Log (object message)
		{
			System.Console.WriteLine (message);
		}

		public static void DrawLine (Vector3 start, Vector3 end, Color color)
		{
			lines.Add ((start, end, color));
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The ray from the camera through a screen point from the lower left.
		public Ray ScreenPointToRay (Vector3 position)
		{
			float tan = Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 local = new Vector3 ((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray (transform.position, transform.rotation * local);
		}
	}

	public class Animator : Behaviour
	{
		// Replaced on each change, so that a copy never shares its original's parameters.
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public List<string> triggers = new List<string> ();

		public void SetBool (string name, bool value)
		{
			bools = new Dictionary<string, bool> (bools) { [name] = value };
		}

		public void SetTrigger (string name)
		{
			triggers = new List<string> (triggers) { name };
		}
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;

		// Nothing is rendered here, so there are no normals to work out.
		public void RecalculateNormals ()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
