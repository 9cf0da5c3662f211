// Stand-in for the gamestats server that the game's Gamestats class talks to, which can't be reached from here.
// It listens on 127.0.0.1 at the address of the proxy setting http_proxy, which points the game's requests at it,
// and keeps what it is sent while it runs: stats.php counts visits, save.php keeps scores whose cnnc matches,
// load.php answers the best of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GamestatsServer
{
	// Visits by visit_type, and the saved scores.
	public static readonly Dictionary<string, int> visits = new Dictionary<string, int>();
	public static readonly List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

	public static void Main()
	{
		Start(Environment.GetEnvironmentVariable("http_proxy")).WaitForShutdown();
	}

	// Starts the server at a url such as http://127.0.0.1:8069 and gives back the running app.
	public static WebApplication Start(string url)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls(url);
		WebApplication app = builder.Build();
		app.MapPost("/stats.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			lock (visits)
			{
				visits[form["visit_type"]] = visits.GetValueOrDefault(form["visit_type"]) + 1;
				Console.WriteLine($"stats.php: visit of type {form["visit_type"]} to game {form["game_id"]}");
			}
			return "ok";
		});
		app.MapPost("/save.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			string checksum = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("SALT_PREFIX_PLACEHOLDER" + form["score"] + "SALT_SUFFIX_PLACEHOLDER"))).Substring(0, 30);
			if (form["cnnc"] != checksum)
			{
				Console.WriteLine($"save.php: refused {form["nick"]} {form["score"]}, wrong cnnc");
				return Results.StatusCode(403);
			}
			lock (scores)
			{
				scores.Add(new KeyValuePair<string, int>(form["nick"], int.Parse(form["score"])));
			}
			Console.WriteLine($"save.php: saved {form["nick"]} {form["score"]}");
			return Results.Text("saved");
		});
		app.MapPost("/load.php", async (HttpRequest request) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			StringBuilder answer = new StringBuilder();
			lock (scores)
			{
				KeyValuePair<string, int>[] best = scores.OrderByDescending(s => s.Value).Take(int.Parse(form["num"])).ToArray();
				answer.Append($"<status>1</status><intervall>month</intervall><date>{DateTime.Now:yyyy-MM-dd}</date><number>{best.Length}</number>");
				foreach (KeyValuePair<string, int> score in best)
				{
					answer.Append($"<nick>{System.Security.SecurityElement.Escape(score.Key)}</nick><score>{score.Value}</score>");
				}
			}
			return answer.ToString();
		});
		app.Start();
		return app;
	}
}
