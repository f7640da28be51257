// The engine's part, and no more: builds the scenes top and main with their prefabs and resources as the editor would
// have (blank placeholder art, sized as the scripts draw it), loads top and runs frames from typed commands.
using UnityEngine;

var size = (args.Length > 0 ? args[0] : "1280x720").Split('x');
Scenes.Start(int.Parse(size[0]), int.Parse(size[1]));
for (string line; (line = Console.ReadLine()) != null && line != "quit";)
{
	var words = line.Split(' ', 2);
	float N(int i) => float.Parse(words[1].Split(' ')[i]);
	try
	{
		switch (words[0])
		{
		case "wait": Engine.Run(N(0)); break;
		case "tap": Engine.Tap(N(0), N(1)); break;
		case "drag": Engine.Drag(N(0), N(1), N(2), N(3)); break;
		case "type": Engine.Type(words[1]); break;
		case "web": GameObject.Find("WebViewObject").GetComponent<WebViewObject>().Deliver(words[1]); break;
		case "pause": Engine.Send("OnApplicationPause", true); break;
		case "resume": Engine.Send("OnApplicationPause", false); Engine.Send("OnApplicationFocus", true); break;
		case "screen": Engine.Listing().ForEach(Console.WriteLine); break;
		default: Console.WriteLine("commands: wait S, tap X Y, drag X Y X2 Y2, type TEXT, web MESSAGE, pause, resume, screen, quit"); break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("? " + e.Message);
	}
}

public static class Scenes
{
	/// <summary>Sets the screen, builds the prefabs and resources, registers the scenes and loads top.</summary>
	public static void Start(int width, int height)
	{
		Engine.Resize(width, height);
		Engine.Build(() =>
		{
			var skin = new GUISkin { name = "skin" };
			var touch = new AudioClip { name = "touch" };
			var fade = Make("Fade", null, typeof(GUITexture)).guiTexture;
			fade.texture = Texture("fade", 32, 32);
			fade.pixelInset = new Rect(0, 0, width, height);
			Engine.Resource("prefabs/GUI/Fade", fade.gameObject);
			Engine.Resource("Materials/marco_surprise", new Material { name = "marco_surprise" });

			var indicator = Make<NetworkIndicator>("NetworkIndicator");
			indicator._texBackground = Texture("indicator_back", 1280, 720);
			indicator._texIndicator = Texture("indicator", 128, 128);
			var createUser = Make<GUICreateUser>("GUICreateUser");
			createUser._texBg = Texture("create_back", 1280, 720);
			createUser._texWindow = Texture("create_window", 669, 518);
			createUser._texButtonOk = Texture("ok", 376, 83);
			createUser._texButtonClose = Texture("close", 110, 110);
			createUser._prefabIndicator = indicator.gameObject;
			createUser._seTouch = touch;
			var ranking = Make<GUIRanking>("GUIRanking");
			ranking._texBg = Texture("ranking_back", 1280, 720);
			ranking._texButtonClose = createUser._texButtonClose;
			ranking._texTabOn = Texture("tab_on", 265, 82);
			ranking._texTabOff = Texture("tab_off", 265, 82);
			ranking._texMine = Texture("mine", 75, 36);
			ranking._prefabIndicator = indicator.gameObject;
			ranking._seTouch = touch;
			var rule = Make<GUIRule>("GUIRule");
			rule._texRule = Texture("rule_panel", 669, 518);
			rule._texButton = Texture("close", 110, 110);
			rule._texBg = Texture("rule_back", 1280, 720);

			var start = Button<GUIButtonStart>("start", 0.5f, 320, 100);
			var rankingButton = Button<GuiButtonRanking>("ranking", 0.17f, 240, 90);
			rankingButton._guiCreateUserObj = createUser.gameObject;
			rankingButton._guiRankingObj = ranking.gameObject;
			var ruleButton = Button<GUIButtonRule>("rule", 0.83f, 240, 90);
			ruleButton._rule = rule.gameObject;
			var title = Make<GuiTitle>("title", null, typeof(GUITexture)).guiTexture;
			title.texture = Texture("title", 1280, 720);
			title.pixelInset = new Rect(0, 0, 1280, 720);

			var runner = Make<player>("player", null, typeof(Animation), typeof(AudioSource));
			var clips = runner.animation;
			clips.clip = "syutugen";
			clips.AddClip("syutugen", 0.5f, false, "DebutEnd", 0.5f);
			clips.AddClip("taiki", 1, true);
			clips.AddClip("jump", 0.5f);
			clips.AddClip("BigJump", 0.8f);
			clips.AddClip("acchi", 0.6f);
			clips.AddClip("acchi2", 1);
			runner._seJump = new AudioClip { name = "jump" };
			runner._seGround = new AudioClip { name = "ground" };
			runner._seDeath = new AudioClip { name = "death" };
			runner._seDamage = new AudioClip { name = "damage" };
			var step = Make<Step>("step").gameObject;
			var hole = Make<Hole>("hole").gameObject;
			var hurdle = Make<Hurdle>("hurdle").gameObject;
			var scoreText = Make<GUIScoreText>("GUIScoreText").gameObject;
			var result = Make<GUIScore>("GUIScore");
			result._texBg = Texture("result_back", 1280, 720);
			result._texWindow = Texture("result_window", 800, 560);
			result._texButtonRetry = Texture("retry", 524, 116);
			result._texButtonTitle = Texture("title_button", 376, 83);
			result._texScore = Texture("score", 480, 120);
			result._texHiScore = Texture("hiscore", 480, 120);
			result._texFade = fade.texture;
			result._prefabCreateUser = createUser.gameObject;
			result._seTouch = touch;
			foreach (var prefab in new Component[] { indicator, createUser, ranking, rule, start, rankingButton, ruleButton, title, runner, result })
				Engine.Asset(prefab.gameObject);
			foreach (var prefab in new[] { step, hole, hurdle, scoreText }) Engine.Asset(prefab);

			Engine.Scene("top", () =>
			{
				Make("Main Camera", "MainCamera", typeof(Camera), typeof(cameraManager));
				var top = Make<GameControllerTop>("GameControllerTop");
				top._guiButtonStart = start.gameObject;
				top._guiButtonRanking = rankingButton.gameObject;
				top._guiButtonRule = ruleButton.gameObject;
				top._title = title.gameObject;
				top._skin = skin;
				Make<AdvertisementManager>("AdvertisementManager");
				var marco = Make("marco", "Player", typeof(Animation));
				marco.GetComponent<Animation>().AddClip("surprise", 1);
				Make("body", null, typeof(SkinnedMeshRenderer)).transform.parent = marco.transform;
				Make<Billboard>("sleep_balloon")._isUpdate = true;
			});

			Engine.Scene("main", () =>
			{
				var camera = Make("Main Camera", "MainCamera", typeof(Camera), typeof(cameraManager), typeof(CameraTrace));
				camera.transform.position = new Vector3(0, 6, -8);
				camera.transform.rotation = Quaternion.Euler(25, 0, 0);
				var main = Make<gameControllerMain>("GameController", "GameController", typeof(inputManager), typeof(AudioSource));
				var floor = Make<floorManager>("floor");
				floor._step = step;
				floor._hole = hole;
				floor._hurdle = hurdle;
				var filter = Make<BillboardScreenFilter>("screen_filter");
				filter._isUpdate = true;
				main._playerObj = runner.gameObject;
				main._floorObj = floor.gameObject;
				main._cameraFilterObj = filter.gameObject;
				main._endScoreObj = result.gameObject;
				main._scoreObj = scoreText;
				main._guiCreateUserObj = createUser.gameObject;
				main._skin = skin;
				var road = new Material { name = "road" };
				road.SetTexture("_MainTex", Texture("road", 512, 64));
				Make<Factory>("background", null, typeof(Renderer)).renderer.materials = new[] { new Material { name = "wall" }, new Material { name = "rail" }, road };
				Make<roller>("roller");
				Make<fpsCounter>("fps", null, typeof(GUIText));
			});
		});
		Application.LoadLevel("top");
		Engine.Step();
	}

	static GameObject Make(string name, string tag, params Type[] components)
	{
		var made = new GameObject(name) { tag = tag ?? "Untagged" };
		foreach (var type in components) made.AddComponent(type);
		return made;
	}

	// The object's components come before T, so that T's Awake finds them.
	static T Make<T>(string name, string tag = null, params Type[] before) where T : Component =>
		Make(name, tag, before.Append(typeof(T)).ToArray()).GetComponent<T>();

	// A title-screen button: a GUITexture centred at x across, a fifth of the way up, tagged Gui1.
	static T Button<T>(string name, float x, int width, int height) where T : Component
	{
		var button = Make<T>(name, "Gui1", typeof(GUITexture));
		button.transform.position = new Vector3(x, 0.2f);
		button.guiTexture.texture = Texture(name, width, height);
		button.guiTexture.pixelInset = new Rect(-width / 2, -height / 2, width, height);
		return button;
	}

	static Texture2D Texture(string name, int width, int height) => new Texture2D(width, height) { name = name };
}
