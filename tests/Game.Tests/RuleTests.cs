// The rules that play rests on: switching tagged objects off and on, and laying and scrolling the floor.
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void TaggedObjectsAreHiddenCachedAndShownAgain()
	{
		World.Start();
		// Hiding a tag stores the objects it found, three for Gui1, so that they can be shown
		// again once they can no longer be found.
		GameControllerBase.ChangeInactiveTagObjects("Gui1", false);
		Assert.Null(GameObject.FindWithTag("Gui1"));
		Assert.Equal(3, GameControllerBase._inactiveTagObjects["Gui1"].Length);

		GameControllerBase.ChangeInactiveTagObjects("Gui1", false);   // none found: the cache is kept
		Assert.Equal(3, GameControllerBase._inactiveTagObjects["Gui1"].Length);

		// Showing the tag again sets isActive back to true, even though it was false beforehand.
		GUIButtonBase.isActive = false;
		GameControllerBase.ChangeInactiveTagObjects("Gui1", true);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gui1").Length);
		Assert.True(GUIButtonBase.isActive);
	}

	[Fact]
	public void FloorIsLaidFiveApartAndNoSpecialPieceFollowsAnother()
	{
		World.LoadMain();
		var floor = World.Floor;
		var pieces = floor.stepList;
		// The floor starts as 11 pieces spaced exactly 5 apart in z.
		Assert.Equal(11, pieces.Count);
		for (int i = 1; i < pieces.Count; i++) Assert.Equal(5, pieces[i].transform.position.z - pieces[i - 1].transform.position.z, 3);

		floor.rateHole = floor.rateHurdle = 0.5f;
		// With high rates and 40 pushes both special pieces do appear, yet of any two neighbouring
		// pieces at least one is a plain step.
		for (int i = 0; i < 40; i++) floor.pushFloor();
		var names = pieces.Select(p => p.name).ToList();
		Assert.Contains("hole", names);
		Assert.Contains("hurdle", names);
		for (int i = 1; i < names.Count; i++) Assert.True(names[i - 1] == "step" || names[i] == "step");

		// getNextStep counts forward through the list; from the last piece, or from an object not
		// in the list, it gives null.
		Assert.Same(pieces[2], floor.getNextStep(pieces[0], 2));
		Assert.Null(floor.getNextStep(pieces[^1]));
		Assert.Null(floor.getNextStep(new GameObject("elsewhere")));
	}

	[Fact]
	public void PassedPieceTipsAwayAndANewOneComesAtTheFloorsRates()
	{
		World.LoadMain();
		var floor = World.Floor;
		// A hole rate of 1 makes the next piece added a hole.
		floor.rateHole = 1;
		var first = floor.stepList[0];
		var last = floor.stepList[^1];
		World.Until(() => floor.stepList[0] != first);
		// The passed piece is behind z -0.5 by the time it is dropped, the list keeps 11 pieces,
		// and the new piece goes 5 past the old last one.
		Assert.True(first.transform.position.z < -0.5f);
		Assert.Equal(11, floor.stepList.Count);
		Assert.Equal("hole", floor.stepList[^1].name);
		Assert.Equal(5, floor.stepList[^1].transform.position.z - last.transform.position.z, 3);

		Engine.Run(1);
		Assert.True(first.transform.rotation.x < 0 && first.transform.position.y < 0);   // tipping and sinking
		Engine.Run(1.1f);
		// About 2.1 s after it leaves the list, the tipped piece is destroyed and so compares as
		// false.
		Assert.False(first);
	}
}
