// The title screen, through the scenes as the example builds them.
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleOpensWithButtonsFadeWebPanelVersionAndBanner()
	{
		World.Start();
		// Each name is wrapped in quotes because World.Shows looks for the text inside
		// Engine.Listing lines, where element names appear quoted.
		foreach (var name in new[] { "start", "ranking", "rule", "title" }) Assert.True(World.Shows($"\"{name}\""));
		var fade = GameObject.Find("Fade(Clone)").guiTexture;
		// The fade overlay starts opaque, is partway through at 0.5 s and is fully clear by 0.8 s.
		Assert.Equal(1, fade.color.a);
		Engine.Run(0.5f);
		Assert.InRange(fade.color.a, 0.01f, 0.99f);
		Engine.Run(0.3f);
		Assert.Equal(0, fade.color.a);
		Assert.Equal("http://apps.example/ad/my_app_en", World.Web.url);
		Assert.Equal(new[] { 1080, 0, -10, 265 }, World.Web.margins);
		Assert.True(World.Web.visible);
		Assert.True(World.Said("log ver:1.0") && World.Said("log new ver:1.0"));
		Assert.True(AdvertisementHandler.shown);

		World.Down();
		try
		{
			World.Start();
			Engine.Run(0.2f);
			Assert.False(World.Said("new ver"));
			Assert.True(AdvertisementHandler.shown);
		}
		finally { World.Serve(); }
	}

	[Fact]
	public void StartSurprisesTheCharacterThenFadesIntoMain()
	{
		World.Start();
		var web = World.Web;
		// TapOn taps the middle of the first listed element whose line holds this text.
		World.TapOn("\"start\"");
		var marco = GameObject.Find("marco");
		Assert.True(marco.GetComponent<Animation>().IsPlaying("surprise"));
		Assert.Equal("marco_surprise", marco.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
		Assert.Null(GameObject.Find("sleep_balloon"));

		// At 1.05 s the fade is partway and the level is still top; by 1.3 s main has loaded.
		Engine.Run(1.05f);
		Assert.InRange(GameObject.Find("Fade(Clone)").guiTexture.color.a, 0.1f, 0.9f);
		Assert.Equal("top", Application.loadedLevelName);
		Engine.Run(0.25f);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.False(AdvertisementHandler.shown);
		Assert.False(web.visible);
	}

	[Fact]
	public void RulePanelHidesTheTitleAndItsCloseButtonBringsItBack()
	{
		World.Start();
		Engine.Run(1);
		World.TapOn("\"rule\"");
		Engine.Step();
		Assert.True(World.Shows("rule_panel"));
		// FindWithTag returns null when no active object carries the tag, so every title element
		// tagged Gui1 is hidden.
		Assert.Null(GameObject.FindWithTag("Gui1"));
		Assert.False(AdvertisementHandler.shown);
		Assert.False(World.Web.visible);

		World.TapOn("button \"close\"");
		Engine.Step();
		Assert.False(World.Shows("rule_panel"));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gui1").Length);
		Assert.True(AdvertisementHandler.shown);
		Assert.True(World.Web.visible);
		World.TapOn("\"rule\"");
		Engine.Step();
		Assert.True(World.Shows("rule_panel"));
	}

	[Fact]
	public void WebPanelMessagesOpenTheirPages()
	{
		World.Start();
		// Deliver feeds each message as the web panel would; each one prints an "open" line with
		// its target.
		World.Web.Deliver("click_mi");
		World.Web.Deliver("click_bc");
		World.Web.Deliver("click_sr");
		Assert.Equal(new[] { "open market://details?id=com.example.app.mi", "open market://details?id=com.example.app.bc", "open http://game.example/" },
			Engine.Printed.Where(line => line.StartsWith("open ")));
	}

	[Fact]
	public void ResumeShowsTheWebPanelAgainASecondLaterWhileStartIsActive()
	{
		World.Start();
		Engine.Run(1);
		Engine.Send("OnApplicationPause", true);
		Assert.False(World.Web.visible);
		Engine.Send("OnApplicationPause", false);
		Engine.Send("OnApplicationFocus", true);
		// A resume followed by focus brings the panel back only after about a second: it is still
		// hidden at 0.9 s and visible by 1.1 s.
		Engine.Run(0.9f);
		Assert.False(World.Web.visible);
		Engine.Run(0.2f);
		Assert.True(World.Web.visible);

		World.TapOn("\"rule\"");   // the start button is hidden under the rules
		Engine.Send("OnApplicationPause", false);
		Engine.Send("OnApplicationFocus", true);
		Engine.Run(1.2f);
		Assert.False(World.Web.visible);
	}

	[Fact]
	public void LetterboxKeepsTheLayoutsAspectAndTapsStillReachTheButtons()
	{
		// A 1024x768 screen against the default 1280x720 layout gives a scale of 1024/1280 = 0.8,
		// so the layout is 576 px tall and leaves 192 px, or 96 above and below; that makes rect.y
		// 96/768 = 0.125 and rect.height 576/768 = 0.75.
		World.Start(1024, 768);
		Assert.Equal(0.125f, Camera.main.rect.y, 3);
		Assert.Equal(0.75f, Camera.main.rect.height, 3);
		Assert.Equal(0.8f, cameraManager.scale.x, 3);
		Assert.Equal(0.8f, cameraManager.scale.y, 3);
		Assert.Equal(96, cameraManager.offset.y, 3);
		Engine.Run(1);
		World.TapOn("\"rule\"");
		Engine.Step();
		// These coordinates are in screen pixels after scaling and the letterbox offset.
		Assert.True(World.Shows("texture \"rule_panel\" 244,177 535x414"));
		World.TapOn("button \"close\"");
		Engine.Step();
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gui1").Length);
	}
}
