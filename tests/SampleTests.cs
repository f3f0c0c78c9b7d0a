/*
 * Drives a loaded example scene with typed commands and checks positions, rotations, printed GUI
 * text and a combined-mesh component. The Scene base constructor resets state first, then scene 2
 * loads. Find looks objects up each time, so values reflect the latest simulated time.
 */
using System.Linq;
using LunarCatsStudio.SuperCombiner;
using UnityEngine;
using Xunit;

public class SampleTests : Scene {

	public SampleTests () { Program.Load (2); }

	static Transform Find (string name) { return GameObject.Find (name).transform; }

	[Fact]
	public void MoveSampleGoesTwoAlongXAndBack ()
	{
		Do ("wait 1.1");
		// The precision argument rounds to two decimals, so small timing drift still passes.
		Assert.Equal (2, Find ("MoveSample").position.x, 2);
		Do ("wait 1");
		Assert.Equal (0, Find ("MoveSample").position.x, 2);
		Do ("wait 1");
		Assert.Equal (2, Find ("MoveSample").position.x, 2);
	}

	[Fact]
	public void RotateSampleSwingsAQuarterTurnAndBack ()
	{
		Do ("wait 1.4");
		Assert.Equal (90, Find ("RotateSample").rotation.eulerAngles.x, 0);
		Do ("wait 1");
		Assert.Equal (0, Find ("RotateSample").rotation.eulerAngles.x, 0);
	}

	[Fact]
	public void SampleInfoDrawsItsTextAndItsButtonOpensTheSite ()
	{
		Do ("gui");
		Assert.Contains ("[http://itween.pixelplacement.com]", Printed ());
		// Printed empties the capture on every call, so this sees only output after the previous
		// call.
		Assert.DoesNotContain ("Open", Printed ());
		Do ("gui http://itween.pixelplacement.com");
		Assert.Contains ("Open http://itween.pixelplacement.com", Printed ());
	}

	[Fact]
	public void WalkerReachesOneWaypointThenHeadsForAnother ()
	{
		Transform walker = Find ("Walker");
		string[] reached = new string[0];
		// The cap of 3000 steps of 0.02 s allows 60 simulated seconds. The loop stops once two
		// distinct waypoints are reached.
		for (int i = 0; i < 3000 && reached.Length < 2; i++) {
			Do ("wait 0.02");
			// A waypoint within distance 1 counts as reached. When several qualify, the first in
			// list order wins.
			string near = new[] { "Waypoint0", "Waypoint1", "Waypoint2" }.FirstOrDefault (w => (Find (w).position - walker.position).magnitude < 1);
			if (near != null && !reached.Contains (near))
				reached = reached.Append (near).ToArray ();
			// Height must stay exactly 0 at every step.
			Assert.Equal (0, walker.position.y);
		}
		Assert.Equal (2, reached.Length);
	}

	[Fact]
	public void ListedMeshesAreRemovedFromTheCombinedMesh ()
	{
		// Exactly one instance id is expected, and it must be Mesh2's.
		Assert.Equal (new[] { GameObject.Find ("Mesh2").GetInstanceID () }, GameObject.Find ("CombinedMesh").GetComponent<CombinedMeshModification> ().instanceIds);
	}
}
