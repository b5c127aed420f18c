// Stand-ins for the ad services (the Heyzap SDK and the AdMob interstitial), which are not rebuilt:
// they record what the game asks of them and nothing goes to a network.
using UnityEngine;
using System.Collections.Generic;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;
	public static bool started;

	public static void start (string publisherId, int options)
	{
		started = true;
	}
}

public static class HZInterstitialAd
{
	// The tags whose ad has been fetched and not shown yet.
	public static readonly HashSet<string> available = new HashSet<string> ();

	public static void fetch (string tag)
	{
		available.Add (tag);
	}

	public static bool isAvailable (string tag) => available.Contains (tag);

	public static void show (string tag)
	{
		if (available.Remove (tag))
			Debug.Log ("interstitial ad shown: " + tag);
	}
}

public static class AdmobAdds
{
	public static int loads;

	public static void Load_Interstitial ()
	{
		loads++;
	}
}
