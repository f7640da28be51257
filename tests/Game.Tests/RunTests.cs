// A run in scene main, through the scenes as the example builds them.
using UnityEngine;
using Xunit;
using STATE = gameControllerMain.STATE;
using Object = UnityEngine.Object;

public class RunTests
{
	[Fact]
	public void CountdownHoldsTheRunThenSpeedGrowsToItsMaximum()
	{
		World.LoadMain();
		// The countdown lasts between 1.2 and 1.3 s; until it ends the speed is 0 and the floor
		// has not moved.
		float loaded = Time.time;
		World.Until(() => World.State == STATE.GAME_MAIN);
		Assert.InRange(Time.time - loaded, 1.2f, 1.3f);
		Assert.Equal(0, GameControllerBase.gameSpeed);
		Assert.Equal(0, World.Floor.transform.position.z);
		for (int i = 0; i < 10; i++) Engine.Step();
		// The speed rises by 0.0006 each frame, and the floor moves back by the raised speed each
		// frame: 0.0006 * (1 + 2 + ... + 10) = 0.0006 * 55 = 0.033.
		Assert.Equal(0.006f, GameControllerBase.gameSpeed, 5);
		Assert.Equal(-0.033f, World.Floor.transform.position.z, 3);

		// 0.7998 + 0.0006 = 0.8004, which is held at the maximum of 0.8.
		GameControllerBase._gameSpeed = 0.7998f;
		Engine.Step();
		Assert.Equal(0.8f, GameControllerBase.gameSpeed);
	}

	[Fact]
	public void DebutEndsWithItsClipThenThePlayerStandsIdle()
	{
		World.LoadMain();
		var runner = World.Player;
		// The debut clip ends between 0.9 and 1.1 s, after which the player is idle and plays
		// "taiki".
		Engine.Run(0.9f);
		Assert.Equal(player.STATE.DEBUT, runner.state);
		Engine.Run(0.2f);
		Assert.Equal(player.STATE.IDLE, runner.state);
		Assert.True(runner.animation.IsPlaying("taiki"));
	}

	[Fact]
	public void RightHalfJumpsOnePieceLeftHalfTwoAndTheCameraFollows()
	{
		World.LoadMain();
		var runner = World.Player;
		var pieces = World.Floor.stepList.ToList();
		Engine.Run(1.3f);
		// A tap at x 900 gives a one-piece jump; the tap at x 200 further down gives a two-piece
		// "BigJump".
		Engine.Tap(900, 300);
		Assert.True(World.Said("sound jump"));
		Assert.True(runner.animation.IsPlaying("jump"));
		Engine.Run(1.4f);
		Assert.Same(pieces[1], runner.onStep);
		Assert.Equal(pieces[1].transform.position.z, runner.transform.position.z, 0.1f);
		// The camera has followed the player forward past z -7.
		Assert.True(Camera.main.transform.position.z > -7);

		Engine.Tap(200, 300);
		Assert.True(runner.animation.IsPlaying("BigJump"));
		Engine.Run(1.4f);
		Assert.Same(pieces[3], runner.onStep);
		Assert.Equal(pieces[3].transform.position.z, runner.transform.position.z, 0.1f);
	}

	[Fact]
	public void LandingOnAHoleHurtsAndCarriesThePlayerToTheNextPiece()
	{
		World.LoadMain();
		var floor = World.Floor;
		// Piece 1 is swapped for a hole at the same place, parented to the floor, so that the
		// first jump lands on it.
		var hole = (GameObject)Object.Instantiate(floor._hole, floor.stepList[1].transform.position, Quaternion.identity);
		hole.name = "hole";
		hole.transform.parent = floor.transform;
		Object.Destroy(floor.stepList[1]);
		floor.stepList[1] = hole;
		var next = floor.stepList[2];
		var runner = World.Player;
		Engine.Run(1.3f);
		Engine.Tap(900, 300);
		Engine.Run(1.4f);
		Assert.True(World.Said("sound damage"));
		Assert.Equal(player.STATE.DAMAGE, runner.state);
		Assert.True(runner.animation.IsPlaying("acchi"));
		// After the damage the player recovers within 0.7 s and stands on the piece after the
		// hole.
		Engine.Run(0.7f);
		Assert.Equal(player.STATE.IDLE, runner.state);
		Assert.Same(next, runner.onStep);
		Assert.Equal(next.transform.position.z, runner.transform.position.z, 0.1f);
	}

	[Fact]
	public void StandingStillFallsOffTheBackIntoTheDeathAndTheEndPanel()
	{
		World.LoadMain();
		var runner = World.Player;
		// With no taps the player falls off the back; one frame after GAME_OVER the player is in
		// DEATH, and after 1.1 s both the player and the game have reached their end states.
		World.Until(() => World.State == STATE.GAME_OVER);
		Engine.Step();
		Assert.Equal(player.STATE.DEATH, runner.state);
		Assert.True(World.Said("sound death"));
		Assert.True(runner.animation.IsPlaying("acchi"));
		Engine.Run(1.1f);
		Assert.Equal(player.STATE.DEATH_END, runner.state);
		Assert.Equal(STATE.GAME_RETRY, World.State);
		Assert.True(World.Shows("button \"retry\""));
	}

	[Fact]
	public void ScoreShowsTheDistanceAndABetterOneBecomesTheHighScore()
	{
		World.LoadMain();
		Engine.Run(2);
		// The label truncates the distance to hundredths: a moveDistance of 1.2345 becomes 123,
		// which is shown as 1.23m.
		Assert.True(World.Shows($"label \"Distance:{(int)(World.Floor.moveDistance * 100f) * 0.01f:N2}m\""));
		World.Die();
		Assert.True(PlayerPrefs.GetInt("score") > 0);
		Assert.True(World.Shows("texture \"hiscore\""));

		World.LoadMain();
		// A stored score higher than any real run stays as it is, and the panel shows "score"
		// instead of "hiscore".
		PlayerPrefs.SetInt("score", 100000);
		World.Die();
		Assert.Equal(100000, PlayerPrefs.GetInt("score"));
		Assert.True(World.Shows("texture \"score\""));
		Assert.False(World.Shows("hiscore"));
	}

	[Fact]
	public void PassingALevelsDistanceChangesTheRatesAndEasesTheSpeed()
	{
		World.LoadMain();
		Engine.Run(1.3f);
		var floor = World.Floor;
		// The floor is moved 101 back and the player 101 forward; two frames later the rates are
		// 0.3 and 0.15, and the speed eases to exactly 0.5 within one second.
		floor.transform.position = floor.transform.position + new Vector3(0, 0, -101);
		World.Player.transform.position = World.Player.transform.position + new Vector3(0, 0, 101);
		Engine.Step();
		Engine.Step();
		Assert.Equal(0.3f, floor.rateHole);
		Assert.Equal(0.15f, floor.rateHurdle);
		Engine.Run(0.5f);
		Assert.InRange(GameControllerBase.gameSpeed, 0.05f, 0.45f);
		Engine.Run(0.5f);
		Assert.Equal(0.5f, GameControllerBase.gameSpeed);
	}

	[Fact]
	public void ScoreIsPostedOnlyWithAStoredUser()
	{
		World.LoadMain();
		var id = World.NewUser("amy");
		PlayerPrefs.SetString("id", id);
		PlayerPrefs.SetString("name", "amy");
		World.Die();
		// With both an id and a name stored, the server's ranking holds that name with the stored
		// score.
		Assert.Contains($"\"name\":\"amy\",\"score\":{PlayerPrefs.GetInt("score")}", World.Ranking(id));

		World.LoadMain();
		id = World.NewUser("ben");
		PlayerPrefs.SetString("id", id);   // no name stored: nothing is sent
		World.Die();
		// Only an id is stored, so the ranking does not contain it.
		Assert.DoesNotContain(id, World.Ranking(id));
	}

	[Fact]
	public void EndPanelRetriesOrReturnsToTheTitle()
	{
		World.LoadMain();
		// With a stored user, retry reloads main straight away instead of opening registration.
		PlayerPrefs.SetString("id", "someone");
		PlayerPrefs.SetString("name", "someone");
		World.Die();
		World.TapOn("button \"retry\"");
		Engine.Run(0.6f);
		Assert.Equal(2, Engine.Printed.Count(line => line == "scene main"));

		World.Die();
		World.TapOn("button \"title_button\"");
		Engine.Run(0.6f);
		Assert.Equal("top", Application.loadedLevelName);
		// Going back to the title shows the banner again.
		Assert.True(AdvertisementHandler.shown);
	}

	[Fact]
	public void EndPanelWithNoUserOpensRegistrationAndThenPostsTheScore()
	{
		World.LoadMain();
		World.Die();
		// With no user, the retry button opens the registration window instead of reloading.
		World.TapOn("button \"retry\"");
		Engine.Step();
		Assert.True(World.Shows("create_window"));
		Engine.Type("zed");
		Engine.Step();
		World.TapOn("button \"ok\"");
		var id = PlayerPrefs.GetString("id");
		Assert.NotEqual("", id);
		// Polls for up to 50 * 20 ms = 1 s for the post to reach the server.
		for (int i = 0; i < 50 && !World.Ranking(id).Contains("zed"); i++) Thread.Sleep(20);   // the post is not awaited
		Assert.Contains($"\"name\":\"zed\",\"score\":{PlayerPrefs.GetInt("score")}", World.Ranking(id));
		// After registering, the scene is still main.
		Assert.Equal("main", Application.loadedLevelName);
	}
}
