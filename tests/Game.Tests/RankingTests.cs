// User registration and the ranking screen, from the title screen as the example builds it.
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>
	/// Runs the title for one second before the tap; with no stored user the tap opens the
	/// registration window one frame later.
	/// </summary>
	static void OpenRegistration()
	{
		World.Start();
		Engine.Run(1);
		World.TapOn("\"ranking\"");
		Engine.Step();
		Assert.True(World.Shows("create_window"));
	}

	/// <summary>
	/// The step between typing and tapping ok lets the field take the typed text.
	/// </summary>
	static void Send(string name)
	{
		Engine.Type(name);
		Engine.Step();
		World.TapOn("button \"ok\"");
	}

	[Fact]
	public void RegisteringStoresTheUserAndOpensTheRanking()
	{
		OpenRegistration();
		// The three Gui1 buttons stay hidden for as long as the window is open.
		Assert.Null(GameObject.FindWithTag("Gui1"));
		Send("bob42xyz9");
		Assert.True(World.Shows("\"indicator\""));
		// A name that is too long is cut to its first seven characters: "bob42xyz9" is stored as
		// "bob42xy".
		Assert.Equal("bob42xy", PlayerPrefs.GetString("name"));
		Assert.NotEqual("", PlayerPrefs.GetString("id"));
		// Within 0.2 s the window and the indicator are gone, and the ranking screen shows the
		// stored name.
		Engine.Run(0.2f);
		Assert.False(World.Shows("create_window"));
		Assert.False(World.Shows("\"indicator\""));
		Assert.True(World.Shows("ranking_back"));
		Assert.True(World.Shows("label \"bob42xy\""));
	}

	[Fact]
	public void AWrongNameShowsTheDialogClearsTheFieldAndSendsNothing()
	{
		OpenRegistration();
		// The empty name and the name with "!" both show the same dialog and clear the field; the
		// tap closes the dialog before the next try.
		foreach (var name in new[] { "", "bob!" })
		{
			Send(name);
			Assert.True(World.Shows("dialog Invalid characters entered"));
			Assert.True(World.Shows("field \"\""));
			Assert.False(World.Shows("\"indicator\""));
			Engine.Tap(1, 1);
		}
		Assert.Equal("", PlayerPrefs.GetString("id"));
	}

	[Fact]
	public void WithNoServerRegistrationShowsTheDialog()
	{
		OpenRegistration();
		// Makes the server unreachable; the finally block restores it even when an assert fails.
		World.Down();
		try
		{
			Send("amy");
			Assert.True(World.Shows("dialog Can not connect server"));
			Assert.Equal("", PlayerPrefs.GetString("id"));
		}
		finally { World.Serve(); }
	}

	[Fact]
	public void AnErrorAnswerIsLoggedAndTheWindowStays()
	{
		OpenRegistration();
		// The server answers with an error object; its text is logged as "error:busy", and no id
		// is stored.
		World.Serve("{\"error\":\"busy\"}");
		try
		{
			Send("amy");
			Engine.Step();
			Assert.True(World.Said("log error:busy"));
			Assert.True(World.Shows("create_window"));
			Assert.Equal("", PlayerPrefs.GetString("id"));
		}
		finally { World.Serve(); }
	}

	[Fact]
	public void ClosingTheWindowBringsTheButtonsBack()
	{
		OpenRegistration();
		World.TapOn("button \"close\"");
		Engine.Step();
		Assert.False(World.Shows("create_window"));
		// Closing the window shows all three Gui1 buttons again.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gui1").Length);
	}

	[Fact]
	public void RankingListsTheServersTabsScrollsAndCloses()
	{
		World.Start();
		// Twelve users with scores from 1000 to 12000; the sixth, p5 with a score of 6000, becomes
		// the stored user.
		for (int i = 0; i < 12; i++)
		{
			var user = World.NewUser("p" + i);
			World.Post("/ranking/save", "id", user, "name", "p" + i, "score", (1000 * (i + 1)).ToString());
			if (i == 5) PlayerPrefs.SetString("id", user);
		}
		PlayerPrefs.SetString("name", "p5");
		PlayerPrefs.SetInt("score", 4321);
		Engine.Run(1);
		World.TapOn("\"ranking\"");
		Assert.False(AdvertisementHandler.shown);
		Assert.False(World.Web.visible);
		Engine.Step();
		Engine.Step();
		Assert.True(World.Shows("\"indicator\""));
		var ranking = World.Find<GUIRanking>("GUIRanking(Clone)");
		// Scores are shown divided by 100 as metres, so 12000 reads 120.00m; the highest score
		// comes first.
		Assert.True(World.Shows("\" 1位      p11 |  2位      p10"));
		Assert.True(World.Shows("\"    120.00m |     110.00m"));
		// p5's 6000 has six higher scores above it (12000 down to 7000), so the "mine" marker is
		// on the seventh row.
		Assert.True(World.Shows("texture \"mine\" 345,206"));   // the seventh row
		// The locally stored 4321 shows as 43.21m.
		Assert.True(World.Shows("label \"43.21m\""));

		World.TapOn("button \"Weekly\"");
		Assert.Equal(GUIRanking.STATE.WEEKLY, ranking._state);
		World.TapOn("button \"Ranking\"");
		Assert.Equal(GUIRanking.STATE.RANKING, ranking._state);
		Assert.True(World.Shows("\" 2位      p10"));
		World.TapOn("button \"HiScore\"");
		Assert.True(World.Shows("\" 1位      p11"));

		// Dragging down by 100 pixels moves the list away from scroll position 0.
		Engine.Drag(700, 300, 700, 400);
		Assert.False(World.Shows("scroll \"at 0\""));

		World.TapOn("button \"close\"");
		Engine.Step();
		Assert.False(World.Shows("ranking_back"));
		// Closing the ranking brings back the banner and the web view, which opening it had
		// hidden.
		Assert.True(AdvertisementHandler.shown);
		Assert.True(World.Web.visible);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gui1").Length);

		World.Down();
		try
		{
			World.TapOn("\"ranking\"");
			// With the server down, the connection dialog appears within 0.1 s.
			Engine.Run(0.1f);
			Assert.True(World.Shows("dialog Can not connect server"));
		}
		finally { World.Serve(); }
	}
}
