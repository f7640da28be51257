// Stand-in for the game's servers (ranking.example, ranking-server.example and apps.example), which can't be had:
// user creation, the ranking and the version check, kept in memory. It answers by path whatever the host, so the
// standard http_proxy setting points the game at it. It listens on 127.0.0.1 only.
RankingServer.Create(args).Run();

public static class RankingServer
{
	record Score(string Id, string Name, long Value, DateTime At);

	public static WebApplication Create(string[] args)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
		builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
		var app = builder.Build();
		var version = app.Configuration["version"] ?? "1.0";
		var scores = new List<Score>();

		app.MapPost("/user/create", async (HttpRequest request) =>
		{
			string name = (await request.ReadFormAsync())["name"];
			return string.IsNullOrEmpty(name) ? Results.Json(new { error = "name is required" }) : Results.Json(new { id = Guid.NewGuid().ToString("N") });
		});

		app.MapPost("/ranking/save", async (HttpRequest request) =>
		{
			var form = await request.ReadFormAsync();
			if (!long.TryParse(form["score"], out var score) || string.IsNullOrEmpty(form["id"])) return Results.Json(new { error = "id and score are required" });
			lock (scores) scores.Add(new Score(form["id"], form["name"], score, DateTime.UtcNow));
			return Results.Json(new { result = "ok" });
		});

		app.MapPost("/ranking/read", async (HttpRequest request) =>
		{
			string id = (await request.ReadFormAsync())["user_id"];
			lock (scores)
			{
				var hs = Ranking(scores);
				int mine = hs.FindIndex(row => row.id == id);
				var around = mine < 0 ? [] : hs.Skip(Math.Max(0, mine - 5)).Take(11).ToList();
				return Results.Json(new { hs, ws = Ranking(scores.Where(s => s.At > DateTime.UtcNow.AddDays(-7))), ar = around });
			}
		});

		app.MapGet("/app/check_version", () => Results.Json(new { version }));
		return app;
	}

	// Each user's best score, best first.
	static List<Row> Ranking(IEnumerable<Score> scores) => scores.GroupBy(s => s.Id)
		.Select(g => g.OrderByDescending(s => s.Value).First()).OrderByDescending(s => s.Value)
		.Select((s, i) => new Row(i + 1, s.Name, s.Value, s.Id)).ToList();

	record Row(int rank, string name, long score, string id);
}
