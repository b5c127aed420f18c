// The host example: a stand-in for Unity, which loads these scripts and can't run here. On the engine
// stand-in of stubs/UnityEngine it does Unity's part and no more: it builds the level that
// Application.LoadLevel asks for, with just the objects, tags, names and inspector values that the
// scripts look up (no art), runs frames 50 a second, sends the contact messages of Unity's physics,
// and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TouchControlsKit;
using TouchControlsKit.Ugui;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	/// <summary>
	/// Printed for an unknown command, for an empty line (no words, so the switch sees null) and
	/// after any command that throws.
	/// </summary>
	const string Usage = "commands: frames N | click X Y | touch X Y | lift | key K | axis NAME V | release | move TAG X Z (screen points from the upper left)";
	/// <summary>
	/// The order of one frame's broadcasts. Each frame sends FixedUpdate once, so FixedUpdate and
	/// Update run equally often.
	/// </summary>
	static readonly string[] Messages = { "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDrawGizmos" };
	/// <summary>
	/// Print lists objects with these tags. Other objects are listed only when they carry
	/// destination1.
	/// </summary>
	static readonly string[] Tags = { "taxi", "streetcar", "green", "blue", "red" };
	// The colliders that touched after the last frame, each pair in scene order.
	static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)> ();

	static Host ()
	{
		// Load stores a level's index in this array as loadedLevel, so mainmenu is 0 and AI is 1.
		// Print reads the name back by that index.
		Application.levels = new[] { "mainmenu", "AI" };
	}

	public static void Main ()
	{
		Load ("mainmenu");
		Print ();
		// Reads one command per line until standard input ends, and prints the state after every
		// line, failed ones included.
		for (string line; (line = Console.ReadLine ()) != null;) {
			try {
				Command (line);
			} catch (Exception e) {
				// A missing word, a number that won't parse, or a tag with no object (Find gives
				// null) ends the command here, and the loop goes on with the next line.
				Console.WriteLine ("error: " + e.Message);
				Console.WriteLine (Usage);
			}
			Print ();
		}
	}

	public static void Command (string line)
	{
		// RemoveEmptyEntries keeps repeated spaces from shifting the arguments along.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "frames":
			Frames (int.Parse (words[1]));
			break;
		case "click":
			Click (Number (words[1]), Number (words[2]));
			break;
		case "touch":
			// The command counts y from the top, but touches count it from the bottom. With a
			// screen 800 high, "touch 100 700" gives the position (100, 100). The touch stays in
			// the list until lift.
			Input.touches.Add (new Touch { position = new Vector2 (Number (words[1]), Screen.height - Number (words[2])), phase = TouchPhase.Began });
			break;
		case "lift":
			Input.touches.Clear ();
			break;
		case "key":
			// A key stays held over later frames until release clears it.
			Input.held.Add (words[1]);
			break;
		case "axis":
			// Setting the same axis again overwrites its value, and release clears it.
			Input.axes[words[1]] = Number (words[2]);
			break;
		case "release":
			Input.held.Clear ();
			Input.axes.Clear ();
			break;
		case "move":
			// Moves the first object in scene order with the tag. Only x and z change, and the
			// height is kept.
			Transform moved = GameObject.FindGameObjectWithTag (words[1]).transform;
			moved.position = new Vector3 (Number (words[2]), moved.position.y, Number (words[3]));
			break;
		default:
			Console.WriteLine (Usage);
			break;
		}
	}

	/// <summary>
	/// The invariant culture makes "1.5" parse the same whatever the machine's locale.
	/// </summary>
	static float Number (string word) => float.Parse (word, CultureInfo.InvariantCulture);

	// A one-frame click: the GUI buttons see it, and the collider under it, through the camera, gets
	// OnMouseDown.
	public static void Click (float x, float y)
	{
		// GUI.click uses GUI coordinates (top left, as given). The ray below flips y, because
		// screen points count from the bottom.
		GUI.click = new Vector2 (x, y);
		// The first object in the scene with a Camera casts the ray, so each level builds exactly
		// one camera.
		Ray ray = Engine.scene.Select (go => go.camera).First (c => c != null).ScreenPointToRay (new Vector3 (x, Screen.height - y));
		// OnMouseDown reaches the hit object before the frame below runs, so that frame's Update
		// already sees its effect.
		if (Physics.Raycast (ray.origin, ray.direction, out RaycastHit hit, 1000))
			hit.transform.gameObject.SendMessage ("OnMouseDown");
		// The click lives for this one frame only, because Frames sets it back to null afterwards.
		Frames (1);
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count; i++) {
			// These are cleared at the start of each frame, so after a run of frames Print shows
			// only the last frame's drawing.
			GUI.drawn.Clear ();
			Gizmos.lines.Clear ();
			Gizmos.spheres.Clear ();
			Debug.lines.Clear ();
			// OnDrawGizmos last, as the editor's scene view draws.
			foreach (string message in Messages)
				Engine.Send (message);
			// Contact messages come after all of the frame's script messages, so scripts react to
			// them on the next frame.
			Contacts ();
			Input.EndFrame ();
			GUI.click = null;
			// A level asked for during a frame is built only after that whole frame ends, and any
			// remaining frames of the count run in the new level.
			if (Application.requestedLevel != null)
				Load (Application.requestedLevel);
		}
	}

	// Overlapping colliders get OnCollisionEnter on the first frame of a contact and OnCollisionStay after
	// it, or OnTriggerStay and then OnTriggerExit where one is a trigger.
	static void Contacts ()
	{
		// The pairs follow the collection's order with i < j, which keeps each pair's tuple the
		// same from frame to frame, so it can be found in touching.
		SphereCollider[] all = Physics.colliders.ToArray ();
		HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)> ();
		for (int i = 0; i < all.Length; i++)
			for (int j = i + 1; j < all.Length; j++) {
				SphereCollider a = all[i], b = all[j];
				Vector3 between = b.transform.position - a.transform.position;
				// Two spheres touch when the distance between their centres is at most the sum of
				// their radii. For the taxi (1.5) and a passenger (0.5) that is within 2.
				if (between.magnitude > a.radius + b.radius)
					continue;
				now.Add ((a, b));
				// A trigger pair gets OnTriggerStay on every overlapping frame, the first one too.
				// No enter message is sent for triggers.
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.SendMessage ("OnTriggerStay", b);
					b.gameObject.SendMessage ("OnTriggerStay", a);
					continue;
				}
				// A pair that was absent from the previous frame's set gets OnCollisionEnter.
				string message = touching.Contains ((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
				// Both sides get the same single point, on a's surface facing b. With a at the
				// origin, radius 1.5, and b at (3, 0, 0), the point is (1.5, 0, 0).
				ContactPoint[] contacts = { new ContactPoint { point = a.transform.position + between.normalized * a.radius } };
				a.gameObject.SendMessage (message, new Collision { gameObject = b.gameObject, contacts = contacts });
				b.gameObject.SendMessage (message, new Collision { gameObject = a.gameObject, contacts = contacts });
			}
		// Only trigger pairs get an exit message. Colliding pairs that separate are sent nothing.
		foreach ((SphereCollider a, SphereCollider b) in touching)
			if (!now.Contains ((a, b)) && (a.isTrigger || b.isTrigger)) {
				a.gameObject.SendMessage ("OnTriggerExit", b);
				b.gameObject.SendMessage ("OnTriggerExit", a);
			}
		touching = now;
	}

	// The old level's objects go; static fields stay.
	public static void Load (string level)
	{
		Engine.scene.Clear ();
		// Cleared so that pairs in the new level start with OnCollisionEnter and no exits are sent
		// for old objects.
		touching.Clear ();
		GUI.drawn.Clear ();
		// Cleared first, so Frames does not load the same level again after this.
		Application.requestedLevel = null;
		Application.loadedLevel = Array.IndexOf (Application.levels, level);
		// Awake for everything built below is put off until Loaded, once the inspector fields set
		// here are in place.
		Engine.loading = true;
		if (level == "mainmenu")
			MainMenu ();
		else
			Game ();
		Engine.Loaded ();
	}

	public static void Print ()
	{
		Console.WriteLine ("level " + Application.levels[Application.loadedLevel]);
		foreach (GUI.Drawn drawn in GUI.drawn)
			Console.WriteLine ("  " + drawn);
		// An opened URL is reported once and then forgotten.
		if (Application.openedURL != null)
			Console.WriteLine ("  opened " + Application.openedURL);
		Application.openedURL = null;
		foreach (GameObject go in Engine.scene)
			if (Tags.Contains (go.tag) || go.GetComponent<destination1> () != null)
				Console.WriteLine ("  " + (Tags.Contains (go.tag) ? go.tag : "destination") + " " + go.transform.position);
	}

	static void MainMenu ()
	{
		// The menu script sits on the camera's own object.
		GameObject eye = Make ("Main Camera", Vector3.zero);
		eye.AddComponent<Camera> ();
		manmenu menu = eye.AddComponent<manmenu> ();
		menu.mainmenu = new Rect (0, 0, 1280, 800);
		menu.mainmenuS = Style ("menu");
		menu.play = new Rect (540, 560, 200, 80);
		menu.playS = Style ("play");
		menu.moregames = new Rect (100, 560, 200, 80);
		menu.moregamesS = Style ("moregames");
		menu.rateus = new Rect (980, 560, 200, 80);
		menu.rateusS = Style ("rateus");
		menu.left = new Rect (0, 360, 100, 80);
		menu.leftS = Style ("left");
		menu.right = new Rect (1180, 360, 100, 80);
		menu.rightS = Style ("right");
		// Play raises the camera 40 to face car1; left moves it 40 along x to face car2.
		Sphere (Make ("car1", new Vector3 (0, 40, 10)), 3).AddComponent<car1> ();
		Sphere (Make ("car2", new Vector3 (40, 40, 10)), 3).AddComponent<car2> ();
	}

	static void Game ()
	{
		TouchManagerUgui touch = Make ("TouchManager", Vector3.zero).AddComponent<TouchManagerUgui> ();
		// Names and anchors pair up by index: a touch in the lower-left cell presses
		// steeringWheel, lower centre presses handbrake, and so on.
		touch.controlNames = new[] { "steeringWheel", "handbrake", "vertical", "pause", "reset" };
		touch.controlAnchors = new[] { ControllerAnchor.LowerLeft, ControllerAnchor.LowerCenter, ControllerAnchor.LowerRight, ControllerAnchor.UpperRight, ControllerAnchor.UpperLeft };

		GameObject taxi = Sphere (Make ("taxi", new Vector3 (0, 0.5f, 0), null, "taxi"), 1.5f);
		taxi.AddComponent<Rigidbody> ();
		taxi.AddComponent<AudioSource> ();
		carcontrollscript car = taxi.AddComponent<carcontrollscript> ();
		car.wheelfl = Wheel (taxi, -0.8f, 1.2f);
		car.wheelfr = Wheel (taxi, 0.8f, 1.2f);
		car.wheelbl = Wheel (taxi, -0.8f, -1.2f);
		car.wheelbr = Wheel (taxi, 0.8f, -1.2f);
		// The wheel models take the same local positions as their colliders, under the taxi.
		car.fltransform = Make ("wheel", car.wheelfl.transform.localPosition, taxi);
		car.frtransform = Make ("wheel", car.wheelfr.transform.localPosition, taxi);
		car.bltransform = Make ("wheel", car.wheelbl.transform.localPosition, taxi);
		car.brtransform = Make ("wheel", car.wheelbr.transform.localPosition, taxi);
		car.brakelightleft = Make ("brakelight", new Vector3 (-0.6f, 0.3f, -2), taxi);
		car.brakelightright = Make ("brakelight", new Vector3 (0.6f, 0.3f, -2), taxi);
		car.headlights = Make ("headlights", new Vector3 (0, 0.3f, 2), taxi);
		// The headlights start switched off.
		car.headlights.SetActive (false);
		Make ("taxibody", Vector3.zero, taxi);
		Make ("Taxi", Vector3.zero, taxi);
		// The arrow waits 20 up until a trip brings it down.
		Make ("arrow", new Vector3 (0, 23, 0), taxi, "arrow");
		// Kept out of the scene, so only Instantiate copies ever appear. Each copy carries
		// destroytimer.
		car.spark = Prefab ("spark");
		car.collisionsound = Prefab ("crashsound");
		car.collisionsound.AddComponent<AudioSource> ();
		car.gearratio = new[] { 10, 20, 30 };
		car.speedometer = new Texture2D { name = "speedometer" };
		car.speedometerpointer = new Texture2D { name = "needle" };
		// The speedometer and its needle share one rectangle.
		car.meterR = car.meterp = new Rect (973, 386, 260, 260);
		skiddingsound skid = car.wheelbl.gameObject.AddComponent<skiddingsound> ();
		skid.skidsound = Prefab ("skidsound");
		skid.skidsmoke = Make ("skidsmoke", Vector3.zero, car.wheelbl.gameObject);
		// Smoke is not emitted at the start.
		skid.skidsmoke.AddComponent<ParticleEmitter> ().emit = false;
		skid.skidmaterial = new Material { name = "skidmark" };

		GameObject eye = Make ("Main Camera", new Vector3 (0, 3.5f, -6.8f));
		eye.AddComponent<Camera> ();
		carcamerascript view = eye.AddComponent<carcamerascript> ();
		view.cash = new Rect (20, 20, 240, 60);
		view.cashS = Style ("cash");
		view.gametime = new Rect (1020, 20, 240, 60);
		view.gametimeS = Style ("time");
		// Pause and game-over share one panel, and the menu and restart buttons share the
		// game-over buttons' rectangles.
		view.pauseR = view.Gameover = new Rect (340, 120, 600, 560);
		view.pauseS = Style ("pause");
		view.GameoverS = Style ("gameover");
		view.play = new Rect (540, 220, 200, 80);
		view.playS = Style ("play");
		view.mainmenu = view.Gameover1 = new Rect (540, 340, 200, 80);
		view.mainmenuS = Style ("mainmenu");
		view.restart = view.Gameover2 = new Rect (540, 460, 200, 80);
		view.restartS = Style ("restart");

		GameObject path = Make ("path", new Vector3 (0, 0, -60));
		path.AddComponent<pathscript> ();
		// The nodes' positions are relative to the path, so (-20, 0, 5) lies at (-20, 0, -55) in
		// the world, near where the streetcar starts.
		foreach (Vector3 node in new[] { new Vector3 (-20, 0, 5), new Vector3 (20, 0, 0), new Vector3 (20, 0, -30), new Vector3 (-20, 0, -30) })
			Make ("node", node, path);
		GameObject streetcar = Sphere (Make ("streetcar", new Vector3 (-20, 0.5f, -60), null, "streetcar"), 1.5f);
		streetcar.AddComponent<Rigidbody> ();
		AIcarscript ai = streetcar.AddComponent<AIcarscript> ();
		ai.pathgroup = path.transform;
		ai.wheelfl = Wheel (streetcar, -0.8f, 1.2f);
		ai.wheelfr = Wheel (streetcar, 0.8f, 1.2f);
		ai.wheelbl = Wheel (streetcar, -0.8f, -1.2f);
		ai.wheelbr = Wheel (streetcar, 0.8f, -1.2f);

		// The passenger prefabs are tagged by colour, and every destination holds all three.
		GameObject green = Passenger ("green"), blue = Passenger ("blue"), red = Passenger ("red");
		car.destinations = new[] { new Vector3 (40, 20, 40), new Vector3 (-40, 20, 40), new Vector3 (40, 20, -40) }.Select (spot => {
			// Each stop is a trigger of radius 4, so the taxi there gets OnTriggerStay and
			// OnTriggerExit, never collision messages.
			GameObject stop = Sphere (Make ("destination", spot), 4, true);
			destination1 drop = stop.AddComponent<destination1> ();
			drop.passangergreen = green;
			drop.passangerblue = blue;
			drop.passangerred = red;
			drop.timeR = new Rect (520, 20, 240, 60);
			drop.timeS = Style ("trip");
			return stop;
		}).ToArray ();
		// These copies are made while loading, so their Awake also waits for Loaded. Each copy is
		// named "passenger(Clone)".
		Object.Instantiate (green, new Vector3 (10, 0.5f, 0), Quaternion.identity);
		Object.Instantiate (blue, new Vector3 (-10, 0.5f, 0), Quaternion.identity);
		Object.Instantiate (red, new Vector3 (0, 0.5f, 10), Quaternion.identity);
	}

	static GameObject Make (string name, Vector3 position, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject (name) { tag = tag };
		// The parent is set before localPosition, so the position given is relative to the parent.
		// A null parent makes a root object.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Sphere (GameObject go, float radius, bool trigger = false)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider> ();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return go;
	}

	static WheelCollider Wheel (GameObject car, float x, float z)
	{
		// Each wheel collider sits on its own child object, offset x across and z along the car.
		WheelCollider wheel = Make ("wheelcollider", new Vector3 (x, 0, z), car).AddComponent<WheelCollider> ();
		wheel.radius = 0.4f;
		wheel.suspensionDistance = 0.2f;
		return wheel;
	}

	static GameObject Prefab (string name)
	{
		GameObject prefab = Make (name, Vector3.zero);
		prefab.AddComponent<destroytimer> ();
		return Engine.Prefab (prefab);
	}

	static GameObject Passenger (string colour)
	{
		// A passenger's tag is its colour. Its collider (0.5, not a trigger) makes it collide with
		// the taxi.
		GameObject passenger = Sphere (Make ("passenger", Vector3.zero, null, colour), 0.5f);
		passenger.AddComponent<Rigidbody> ();
		passenger.AddComponent<Animator> ();
		passenger.AddComponent<passanger> ();
		return Engine.Prefab (passenger);
	}

	static GUIStyle Style (string name) => new GUIStyle { name = name };
}
