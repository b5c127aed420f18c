using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts a level of the host as on a fresh run of the game, and reads what it holds.
/// </summary>
static class Scene
{
	public static void Level (string level, int car = 0)
	{
		Reset ();
		carcamerascript.selectedcar = car;
		Host.Load (level);
	}

	// An empty scene that the action builds, its Awake messages sent once it is built.
	public static void Build (System.Action build)
	{
		Reset ();
		Engine.scene.Clear ();
		Engine.loading = true;
		build ();
		Engine.Loaded ();
	}

	static void Reset ()
	{
		Input.held.Clear ();
		Input.axes.Clear ();
		Input.touches.Clear ();
		Input.EndFrame ();
		PlayerPrefs.floats.Clear ();
		HeyzapAds.started = false;
		HZInterstitialAd.available.Clear ();
		AdmobAdds.loads = 0;
		Time.timeScale = 1;
	}

	public static T Find<T> () where T : class => Engine.scene.Select (go => go.GetComponent<T> ()).First (c => c != null);

	public static GameObject Tagged (string tag) => GameObject.FindGameObjectWithTag (tag);

	public static GameObject[] Named (string name) => Engine.scene.Where (go => go.name == name).ToArray ();

	public static void Seconds (float seconds) => Host.Frames ((int)System.Math.Round (seconds / Time.fixedDeltaTime));

	// A touch held at a screen point from the upper left, as the host's touch command.
	public static void Touch (float x, float y) => Host.Command (System.FormattableString.Invariant ($"touch {x} {y}"));

	public static string Box (string name) => GUI.drawn.Find (d => d.name == name)?.text.Trim ();

	public static void Near (Vector3 expected, Vector3 actual) => Assert.True (Vector3.Distance (expected, actual) < 0.01f, "expected " + expected + ", was " + actual);

	public static void Move (string tag, float x, float z) => Host.Command (System.FormattableString.Invariant ($"move {tag} {x} {z}"));
}
