// Stand-in for the Unity engine, which can't run here: the scene, its objects and components, and the
// messages that Unity sends to scripts. Only what the game, the host example and the tests use; it has
// no physics, renderer or editor. Engine holds what Unity does around the scripts, for the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Copies a GameObject, or the GameObject of a component, with its children and components.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy (null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (!Engine.loading)
				foreach (Transform part in copy.GetComponentsInChildren<Transform> ())
					part.gameObject.Awake ();
			return original == source ? copy : copy.components[source.components.IndexOf ((Component)original)];
		}

		// Only GameObjects are destroyed here: the object and its children leave the scene.
		public static void Destroy (Object obj)
		{
			((GameObject)obj).Remove ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.scene.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public Collider collider => GetComponent<Collider> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public Camera camera => GetComponent<Camera> ();
		public Renderer renderer => GetComponent<Renderer> ();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter> ();

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public static GameObject FindGameObjectWithTag (string tag) => Engine.scene.Find (go => go.tag == tag);

		public T GetComponent<T> () where T : class => components.Find (c => c is T) as T;

		// This object first, then its active children depth first.
		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = new List<T> ();
			Collect (found);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found) where T : class
		{
			if (!activeSelf)
				return;
			foreach (Component c in components)
				if (c is T t)
					found.Add (t);
			foreach (Transform child in transform.children)
				child.gameObject.Collect (found);
		}

		public T AddComponent<T> () where T : Component, new () => (T)Add (new T ());

		Component Add (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			if (!Engine.loading && Engine.scene.Contains (this))
				Awake ();
			return component;
		}

		// Any message, to private methods too, with the value when the method takes one.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray ())
				Engine.Call (c, methodName, value);
		}

		internal void Awake ()
		{
			foreach (Component c in components.ToArray ())
				if (!c.awake) {
					c.awake = true;
					Engine.Call (c, "Awake", null);
				}
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject (parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components)
				if (c != transform) {
					Component part = c.Copy ();
					part.gameObject = copy;
					part.awake = false;
					if (part is MonoBehaviour behaviour)
						behaviour.started = false;
					copy.components.Add (part);
				}
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform);
			return copy;
		}

		internal void Remove ()
		{
			Engine.scene.Remove (this);
			foreach (Transform child in transform.children)
				child.gameObject.Remove ();
		}
	}

	public class Component : Object
	{
		internal bool awake;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public Camera camera => gameObject.camera;
		public Renderer renderer => gameObject.renderer;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;

		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();
		public T[] GetComponentsInChildren<T> () where T : class => gameObject.GetComponentsInChildren<T> ();

		internal Component Copy () => (Component)MemberwiseClone ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Transform Find (string name) => children.Find (child => child.gameObject.name == name);

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		// Turns +z to the target, keeping the object level.
		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = (worldPosition - position).normalized;
			if (d.magnitude > 0)
				rotation = Quaternion.Euler (-Mathf.Asin (d.y) * Mathf.Rad2Deg, Mathf.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public Vector3 InverseTransformPoint (Vector3 point) => Quaternion.Inverse (rotation) * (point - position);
		public Vector3 InverseTransformDirection (Vector3 direction) => Quaternion.Inverse (rotation) * direction;
	}

	/// <summary>
	/// What Unity does around the scripts, for the host example and the tests: the scene, level loading
	/// and the messages of a frame.
	/// </summary>
	public static class Engine
	{
		// Every GameObject from new or Instantiate until Destroy; prefabs are kept out of it.
		public static readonly List<GameObject> scene = new List<GameObject> ();
		// While a level is built, Awake waits for Loaded, as Unity sets inspector values first.
		public static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public static void Loaded ()
		{
			loading = false;
			foreach (GameObject go in scene.ToArray ())
				go.Awake ();
		}

		public static GameObject Prefab (GameObject go)
		{
			go.Remove ();
			return go;
		}

		// Sends a message to the enabled scripts of active objects, Start first for each not started.
		public static void Send (string message)
		{
			foreach (GameObject go in scene.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour b && b.enabled && go.activeInHierarchy && scene.Contains (go)) {
						if (!b.started) {
							b.started = true;
							Call (b, "Start", null);
						}
						Call (b, message, null);
					}
		}

		internal static void Call (Component c, string message, object value)
		{
			if (!methods.TryGetValue ((c.GetType (), message), out MethodInfo m))
				methods[(c.GetType (), message)] = m = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}
}
