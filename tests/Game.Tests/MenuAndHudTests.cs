/*
 * Drives the main menu and the in-game HUD as a player would: it loads a level, steps frames and
 * clicks screen points, then reads the ad, store, camera, level and GUI state that the game leaves
 * in static fields and in GUI.drawn. Each test starts with Scene.Level, which clears input, saved
 * values, ad flags and the time scale.
 */
using UnityEngine;
using Xunit;

public class MenuAndHudTests
{
	[Fact]
	public void MenuStartsTheAdsOpensTheStoresAndMovesBetweenTwoCars ()
	{
		Scene.Level ("mainmenu");
		Host.Frames (1);
		Assert.True (HeyzapAds.started && HZInterstitialAd.isAvailable ("default"));
		// Scene.Seconds rounds 2.9 / 0.02 to 145 frames, so no Admob load is expected after 146
		// frames in all; the next 0.2 s adds 10 frames and exactly one load is expected.
		Scene.Seconds (2.9f);
		Assert.Equal (0, AdmobAdds.loads);
		Scene.Seconds (0.2f);
		Assert.Equal (1, AdmobAdds.loads);
		Host.Click (200, 600);
		Assert.Contains ("developer", Application.openedURL);
		Host.Click (1080, 600);
		Assert.Contains ("details", Application.openedURL);
		Transform eye = Scene.Find<manmenu> ().transform;
		// The centre click is expected to put the menu camera at height 40; after that, the car
		// choices move it along x.
		Host.Click (640, 600);
		Assert.Equal (40f, eye.position.y);
		// Two left-edge clicks and 3 s (150 frames) of easing are expected to leave the camera at
		// x 40, so a second left click goes no further. The right edge brings it back to 0.
		Host.Click (50, 400);
		Host.Click (50, 400);
		Scene.Seconds (3);
		Assert.Equal (40f, eye.position.x, 0);
		Host.Click (1230, 400);
		Scene.Seconds (3);
		Assert.Equal (0f, eye.position.x, 0);
		// None of the clicks or camera moves is expected to load a further Admob ad.
		Assert.Equal (1, AdmobAdds.loads);
	}

	[Fact]
	public void TappingACarStoresTheChoiceAndLoadsTheGame ()
	{
		// Car 1 is preset here, yet the tap with the camera unmoved stores car 0, so the stored
		// choice follows the menu rather than the preset value.
		Scene.Level ("mainmenu", 1);
		Host.Click (640, 600);
		// The second centre click, on the car at y 400, is expected to load level 1.
		Host.Click (640, 400);
		Assert.Equal (0, carcamerascript.selectedcar);
		Assert.Equal (1, Application.loadedLevel);
		Scene.Level ("mainmenu");
		Host.Click (640, 600);
		Host.Click (50, 400);
		Scene.Seconds (3);
		Host.Click (640, 400);
		Assert.Equal (1, carcamerascript.selectedcar);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void HudCountsDownKeepsTheCashAndPauses ()
	{
		Scene.Level ("AI");
		// An interstitial is fetched so that showing it on the pause screen can be seen as
		// isAvailable turning false.
		HZInterstitialAd.fetch ("default");
		Scene.Seconds (1);
		Assert.Equal ("0", Scene.Box ("cash"));
		Assert.Equal ("54", Scene.Box ("time"));
		// The cash box keeps 12 across a reload of the level, so the money set here outlives a
		// level load.
		carcamerascript.money = 12;
		Host.Frames (1);
		Host.Load ("AI");
		Host.Frames (1);
		Assert.Equal ("12", Scene.Box ("cash"));
		// The touch at 1200, 100 is taken as the pause button: two frames later the pause box is
		// drawn with empty text and the fetched ad has been used.
		Scene.Touch (1200, 100);
		Host.Frames (2);
		Assert.Equal ("", Scene.Box ("pause"));
		Assert.False (HZInterstitialAd.isAvailable ("default"));
		float time = carcamerascript.maintime;
		Host.Frames (10);
		Assert.Equal (time, carcamerascript.maintime);
		// The click at 640, 260 resumes: the pause box is no longer drawn and maintime runs down
		// again.
		Host.Click (640, 260);
		Host.Frames (1);
		Assert.Null (Scene.Box ("pause"));
		Assert.True (carcamerascript.maintime < time);
		// With the game not paused, a click where the menu button sits on the pause screen is
		// expected to leave level 1 loaded. Paused again, the same point loads level 0 with the
		// time scale back at 1.
		Host.Click (640, 380);
		Assert.Equal (1, Application.loadedLevel);
		Host.Command ("lift");
		Host.Frames (1);
		Scene.Touch (1200, 100);
		Host.Frames (2);
		Host.Click (640, 380);
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void GameOverFreezesTimeShowsOneAdAndLeavesByRestartOrMainMenu ()
	{
		Scene.Level ("AI");
		Host.Frames (1);
		HZInterstitialAd.fetch ("default");
		// With 0.01 s left, the timer runs out within two frames, which should draw the game-over
		// box and show the fetched ad.
		carcamerascript.maintime = 0.01f;
		Host.Frames (2);
		Assert.Equal ("", Scene.Box ("gameover"));
		Assert.False (HZInterstitialAd.isAvailable ("default"));
		// A second fetch stays available through ten frozen frames, so game over shows one ad
		// rather than one each frame.
		HZInterstitialAd.fetch ("default");
		float time = carcamerascript.maintime;
		Host.Frames (10);
		Assert.Equal (time, carcamerascript.maintime);
		Assert.True (HZInterstitialAd.isAvailable ("default"));
		// The restart button at 640, 500 is expected to start the timer over, reading 55 after one
		// frame.
		Host.Click (640, 500);
		Host.Frames (1);
		Assert.Equal ("55", Scene.Box ("time"));
		carcamerascript.maintime = 0.01f;
		Host.Frames (2);
		Host.Click (640, 380);
		Assert.Equal (0, Application.loadedLevel);
		// The menu's camera still eases: time runs again.
		Host.Click (640, 600);
		Host.Click (50, 400);
		Scene.Seconds (3);
		Assert.Equal (40f, Scene.Find<manmenu> ().transform.position.x, 0);
	}
}
