/*
 * Tests for taxi trips in the "AI" level: boarding a passenger, dropping them off, and running out
 * of time. Each test starts with Board, which drives the taxi onto a passenger and lets frames run
 * so the trip starts. The tests then check the clock, the money, the arrow and which destination
 * is lowered.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TripTests
{
	// Drives onto the waiting passenger at x, z and gives the destination that the trip brings down.
	static destination1 Board (float x, float z)
	{
		Scene.Level ("AI");
		Scene.Move ("taxi", x, z);
		Host.Frames (3);
		// Single throws unless exactly one destination1 sits at height zero, so boarding must
		// lower exactly one.
		return Engine.scene.Select (go => go.GetComponent<destination1> ()).Single (d => d != null && d.transform.position.y == 0);
	}

	static Transform Arrow => Scene.Tagged ("arrow").transform;

	[Theory]
	[InlineData (10f, 0f, 40f)]
	[InlineData (-10f, 0f, 30f)]
	[InlineData (0f, 10f, 15f)]
	public void ATripBringsDownOneDestinationAndTheArrowAndGivesTimeByFare (float x, float z, float allowance)
	{
		destination1 stop = Board (x, z);
		// Example: a destination 50 units from the taxi with allowance 40 should grant 50/10 + 40
		// = 45 seconds.
		float give = Vector3.Distance (stop.transform.position, Scene.Tagged ("taxi").transform.position) / 10 + allowance;
		Assert.Equal (give, stop.timwasset, 3);
		// After the boarding frames the main clock is expected at 55 plus the grant, less 0.08;
		// one simulated second later it is 1.08 less.
		Assert.Equal (55 + give - 0.08f, carcamerascript.maintime, 2);
		Assert.Equal (3.5f, Arrow.position.y, 3);
		Assert.True (Vector3.Distance (Arrow.forward, (stop.transform.position - Arrow.position).normalized) < 0.001f);
		Scene.Seconds (1);
		Assert.Equal (55 + give - 1.08f, carcamerascript.maintime, 2);
		Assert.Equal (give - 1.04f, stop.destTime, 2);
		// The "trip" box is expected to show destTime rounded to a whole number.
		Assert.Equal (Mathf.RoundToInt (stop.destTime).ToString (), Scene.Box ("trip"));
	}

	[Theory]
	[InlineData ("green", 10f, 0f, 5f, "blue")]
	[InlineData ("blue", -10f, 0f, 10f, "red")]
	[InlineData ("red", 0f, 10f, 17f, "red")]
	public void DropOffPaysTheFareAndLeavesThePassengerWhoMovesUpAColour (string colour, float x, float z, float fare, string next)
	{
		destination1 stop = Board (x, z);
		Vector3 spot = stop.transform.position;
		Scene.Move ("taxi", spot.x, spot.z);
		// Just over the two seconds the taxi must wait at the destination to drop off.
		Scene.Seconds (2.1f);
		Assert.Equal (fare, carcamerascript.money);
		Assert.False (carcontrollscript.pasangeronboard);
		// On drop-off the destination rises to 20 and the arrow to 23.5.
		Assert.Equal (20f, stop.transform.position.y);
		Assert.Equal (23.5f, Arrow.position.y, 3);
		GameObject left = Scene.Tagged (colour);
		Scene.Near (spot, left.transform.position);
		Assert.False (left.collider.enabled);
		Scene.Move ("taxi", 0, 0);
		Scene.Seconds (5);
		// After five seconds exactly one tagged object must stand at the spot, and its tag must
		// match the next colour in the data.
		GameObject now = Engine.scene.Single (go => go.tag != "Untagged" && Vector3.Distance (go.transform.position, spot) < 0.01f);
		Assert.Equal (next, now.tag);
		Assert.True (now.collider.enabled);
	}

	[Fact]
	public void LeavingTheDestinationBeforeTwoSecondsStartsTheWaitAgain ()
	{
		destination1 stop = Board (10, 0);
		Vector3 spot = stop.transform.position;
		Scene.Move ("taxi", spot.x, spot.z);
		Scene.Seconds (1.5f);
		Scene.Move ("taxi", 0, 0);
		Host.Frames (1);
		Scene.Move ("taxi", spot.x, spot.z);
		// 1.5 + 1.5 seconds is more than two, but leaving reset the wait, so the passenger is
		// still on board; 0.6 more seconds crosses two.
		Scene.Seconds (1.5f);
		Assert.True (carcontrollscript.pasangeronboard);
		Scene.Seconds (0.6f);
		Assert.False (carcontrollscript.pasangeronboard);
	}

	[Fact]
	public void WhenTheAllowanceRunsOutThePassengerIsLostAndItsTimeTakenBack ()
	{
		destination1 stop = Board (10, 0);
		float give = stop.timwasset;
		Scene.Seconds (give - 0.5f);
		Assert.True (carcontrollscript.pasangeronboard);
		float time = carcamerascript.maintime;
		Scene.Seconds (0.6f);
		Assert.False (carcontrollscript.pasangeronboard);
		Assert.Equal (20f, stop.transform.position.y);
		Assert.Equal (23.5f, Arrow.position.y, 3);
		// The clock loses the 0.6 seconds that passed plus the whole grant taken back.
		Assert.Equal (time - 0.6f - give, carcamerascript.maintime, 2);
		Assert.Null (Scene.Box ("trip"));
	}
}
