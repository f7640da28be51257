// Scene components and public calls that no flow names, placed as the example places them or called as a caller would.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ComponentTests
{
	/// <summary>
	/// Compares by the absolute dot product, so q and -q, which are the same rotation, both pass;
	/// the check is to four decimal places.
	/// </summary>
	static void Near(Quaternion expected, Quaternion actual) =>
		Assert.Equal(1, Math.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w), 4);

	/// <summary>
	/// Collects the completion messages that a fade sends to the object it was given; nothing here
	/// calls these methods directly, so they are reached by their names.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public readonly List<string> heard = new List<string>();
		void FadeInComplete() => heard.Add("in");
		void FadeOutComplete() => heard.Add("out");
	}

	[Fact]
	public void BillboardsFollowTheCamera()
	{
		World.Start();
		var camera = Camera.main.transform;
		// A known camera rotation, so that after one frame the balloon's rotation can be checked
		// against the camera's rotation turned 270 degrees about x.
		camera.rotation = Quaternion.Euler(10, 90, 0);
		Engine.Step();
		Near(camera.rotation * Quaternion.Euler(270, 0, 0), GameObject.Find("sleep_balloon").transform.rotation);

		World.LoadMain();
		Engine.Run(2);
		camera = Camera.main.transform;
		var filter = GameObject.Find("screen_filter").transform;
		// The screen filter must sit exactly one unit ahead of the camera, along its forward
		// direction, and face the same way as the balloon does.
		Assert.Equal(0, (camera.position + camera.forward - filter.position).magnitude, 3);
		Near(camera.rotation * Quaternion.Euler(270, 0, 0), filter.rotation);
	}

	[Fact]
	public void MainSceneComponentsScrollTurnAndCount()
	{
		World.LoadMain();
		Engine.Run(1.5f);
		// Material 2 of the background is the road; its x offset is read before and after a single
		// frame.
		var road = World.Find<Renderer>("background").materials[2];
		float offset = road.GetTextureOffset("_MainTex").x;
		var roller = GameObject.Find("roller").transform;
		// The roller is expected to turn by minus one degree about y in each frame.
		var turned = roller.rotation * Quaternion.Euler(0, -1, 0);
		Engine.Step();
		// The road scrolls back by 46.85 / 512 of the game speed each frame; at a speed of 0.1
		// that is about 0.00915.
		Assert.Equal(offset - 46.85f / 512 * GameControllerBase.gameSpeed, road.GetTextureOffset("_MainTex").x, 5);
		Near(turned, roller.rotation);
		// The fps label reads "rate | speed", and the two groups capture those two parts.
		var fps = Regex.Match(string.Join("\n", Engine.Listing()), "guitext fps \"([^ ]+) \\| ([^\"]+)\"");
		Assert.Equal(30, float.Parse(fps.Groups[1].Value), 1);
		Assert.Equal(GameControllerBase.gameSpeed.ToString(), fps.Groups[2].Value);
	}

	[Fact]
	public void TitleSceneComponentsStretchTheTitleSpinTheIndicatorAndCreateTheBanner()
	{
		World.Start(1024, 768);
		Engine.Step();
		// At 1024x768 the title fills the full width and is 1024 * 9 / 16 = 576 high, which leaves
		// (768 - 576) / 2 = 96 above and below it.
		Assert.True(World.Shows("guitexture title(Clone) \"title\" 0,96 1024x576"));
		Assert.True(AdvertisementHandler.enabled);
		Assert.Equal("BANNER HORIZONTAL BOTTOM CENTER_HORIZONTAL", AdvertisementHandler.banner);
		var indicator = World.Find<GuiButtonRanking>("ranking(Clone)")._guiCreateUserObj.GetComponent<GUICreateUser>()._prefabIndicator;
		Object.Instantiate(indicator, Vector3.zero, Quaternion.identity);
		Engine.Step();
		Engine.Step();
		Engine.Step();
		Assert.True(World.Shows("\"indicator turned 0.4\""));
	}

	[Fact]
	public void RetryButtonFadesThenReloadsMainAndTitleButtonLoadsTopAtOnce()
	{
		World.LoadMain();
		new GameObject("retry").AddComponent<ButtonRetry>();
		Engine.Step();
		// The first "scene main" line comes from LoadMain; the reload waits for the fade, so it is
		// printed after 0.4 s but before 0.6 s.
		World.TapOn("button \"retry\"");
		Engine.Run(0.4f);
		Assert.Equal(1, Engine.Printed.Count(line => line == "scene main"));
		Engine.Run(0.2f);
		Assert.Equal(2, Engine.Printed.Count(line => line == "scene main"));

		new GameObject("title").AddComponent<ButtonTitle>();
		Engine.Step();
		World.TapOn("button \"title\"");
		// The title button has no fade: the level has changed as soon as the tap returns.
		Assert.Equal("top", Application.loadedLevelName);
	}

	[Fact]
	public void FadesTellTheObjectPassedWhenTheyEnd()
	{
		World.LoadMain();
		var listener = new GameObject("listener").AddComponent<Listener>();
		var fade = Singleton<Fade>.instance;
		fade.FadeIn(0.5f, listener.gameObject);
		Engine.Run(0.6f);
		fade.FadeOut(0.5f, listener.gameObject);
		Engine.Run(0.6f);
		// A fade that is given null notifies no object, so the listener still holds only the two
		// entries.
		fade.FadeIn(0.5f, null);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "in", "out" }, listener.heard);

		var overlay = Singleton<FadeManager>.instance;
		// The overlay is found by the default name that the parameterless GameObject constructor
		// gives.
		var texture = GameObject.Find("New Game Object").guiTexture;
		overlay.Fade(null, FadeManager.TYPE.FADE_IN_NORMAL);
		Engine.Run(0.3f);
		// FADE_IN_NORMAL has not finished by 0.3 s and reaches zero alpha by 0.55 s.
		Assert.InRange(texture.color.a, 0.01f, 0.49f);
		Engine.Run(0.25f);
		Assert.Equal(0, texture.color.a);
	}

	[Fact]
	public void VibrationNumbersAndTheSampleWebView()
	{
		World.LoadMain();
		var vibrator = Singleton<VibrateManager>.instance;
		vibrator.Vibrate(VibrateManager.TYPE.HOLE);
		vibrator.Vibrate(VibrateManager.TYPE.HURDLE);
		vibrator.Vibrate(VibrateManager.TYPE.JUMP);
		vibrator.Vibrate(250);
		// HOLE and HURDLE each vibrate for 500, JUMP for 100, and a plain number is passed through
		// as given.
		Assert.Equal(new[] { "vibrate 500", "vibrate 500", "vibrate 100", "vibrate 250" }, Engine.Printed.Where(line => line.StartsWith("vibrate ")));

		var number = new GameObject("number");
		number.AddComponent<MeshFilter>();
		number.AddComponent<DrawNumber>().SetNumber(5);
		// After SetNumber(5) the object is inactive, and the first two uv x values are 6/13 and
		// 5/13.
		Assert.False(number.active);
		var uv = number.GetComponent<MeshFilter>().sharedMesh.uv;
		Assert.Equal(6 / 13f, uv[0].x, 5);
		Assert.Equal(5 / 13f, uv[1].x, 5);

		new GameObject("sample").AddComponent<SampleWebView>().Url = "http://page.example/";
		Engine.Step();
		Assert.Equal("http://page.example/", World.Web.url);
		// The margins are stored left, top, right, bottom, so only the bottom 400 is left free of
		// the page.
		Assert.Equal(new[] { 0, 0, 0, 400 }, World.Web.margins);
		Assert.True(World.Web.visible);
		// Each page message is checked by the "open" line it prints: click_bc opens the market
		// link and click_sr opens the site.
		World.Web.Deliver("click_bc");
		World.Web.Deliver("click_sr");
		Assert.Equal(new[] { "open market://details?id=com.example.app.bc", "open http://game.example/" }, Engine.Printed.Where(line => line.StartsWith("open ")));
	}
}
