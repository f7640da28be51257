// Test helpers: the server stand-in in-process on a free loopback port (http_proxy points the game at it), and the
// program started as the example starts it, with a fresh program's state.
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	static readonly string url;
	static readonly HttpClient client;
	static WebApplication server;

	static World()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("http_proxy", url);
		client = new HttpClient();
		Serve();
	}

	/// <summary>Starts the server stand-in, or with an answer a server that gives only that answer.</summary>
	public static void Serve(string answer = null)
	{
		Down();
		var args = new[] { "--urls", url };
		server = answer == null ? RankingServer.Create(args) : WebApplication.Create(args);
		if (answer != null) server.Run(context => context.Response.WriteAsync(answer));
		server.StartAsync().Wait();
	}

	public static void Down()
	{
		server?.StopAsync().Wait();
		server = null;
	}

	public static void Start(int width = 1280, int height = 720)
	{
		PlayerPrefs.DeleteAll();
		typeof(gameControllerMain).GetField("_state", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gameControllerMain.STATE.GAME_START);
		GameControllerBase._inactiveTagObjects.Clear();
		AdvertisementHandler.shown = false;
		DialogManager.message = null;
		Engine.Printed.Clear();
		Scenes.Start(width, height);
	}

	public static void LoadMain()
	{
		Start();
		Application.LoadLevel("main");
		Engine.Step();
	}

	public static gameControllerMain.STATE State => gameControllerMain.state;
	public static floorManager Floor => Find<floorManager>("floor");
	public static player Player => Find<player>("player(Clone)");
	public static WebViewObject Web => Find<WebViewObject>("WebViewObject");
	public static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

	public static bool Shows(string text) => Engine.Listing().Any(line => line.Contains(text));
	public static bool Said(string text) => Engine.Printed.Any(line => line.Contains(text));

	/// <summary>Taps the middle of the first listed element whose line holds the text.</summary>
	public static void TapOn(string text)
	{
		var m = Regex.Match(Engine.Listing().First(line => line.Contains(text)), @"(-?\d+),(-?\d+) (\d+)x(\d+)");
		var n = m.Groups.Values.Skip(1).Select(g => float.Parse(g.Value)).ToArray();
		Engine.Tap(n[0] + n[2] / 2, n[1] + n[3] / 2);
	}

	public static void Until(Func<bool> done, float seconds = 10)
	{
		for (float end = Time.time + seconds; !done() && Time.time < end;) Engine.Step();
		Assert.True(done());
	}

	/// <summary>Stands still through a run of main until the end panel shows.</summary>
	public static void Die()
	{
		Until(() => State == gameControllerMain.STATE.GAME_MAIN);
		Until(() => State == gameControllerMain.STATE.GAME_RETRY);
		Engine.Step();
	}

	public static string Post(string path, params string[] pairs) => client.PostAsync("http://ranking.example" + path,
		new FormUrlEncodedContent(pairs.Chunk(2).Select(p => KeyValuePair.Create(p[0], p[1])))).Result.Content.ReadAsStringAsync().Result;

	public static string NewUser(string name) => Regex.Match(Post("/user/create", "name", name), "\"id\":\"(\\w+)\"").Groups[1].Value;
	public static string Ranking(string id) => Post("/ranking/read", "user_id", id);
}
