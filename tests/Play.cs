using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on the title of the example's game, with its requests pointed at the gamestats stand-in.
public abstract class Play
{
	/// <summary>
	/// Port 1 on the loopback, where nothing is expected to listen, so the game's requests fail as
	/// they would offline.
	/// </summary>
	protected const string Offline = "http://127.0.0.1:1";
	/// <summary>
	/// Port 0 lets the system pick a free port; Urls gives back the address actually bound. Static,
	/// so one server serves every test class.
	/// </summary>
	protected static readonly string Server = GamestatsServer.Start("http://127.0.0.1:0").Urls.First();
	// The save tasks that the game counted when its first visit, made offline, failed.
	protected static readonly int TasksAfterOfflineVisit = FirstVisitOffline();

	/// <summary>
	/// Static fields run first, in order: the server starts, then the offline visit sets http_proxy
	/// to Offline, which this constructor then points back at the server.
	/// </summary>
	protected Play()
	{
		Environment.SetEnvironmentVariable("http_proxy", Server);
		Program.Start();
	}

	/// <summary>
	/// One frame is enough for the first visit to be tried and fail. The test reading this expects
	/// it to leave one save task.
	/// </summary>
	private static int FirstVisitOffline()
	{
		Environment.SetEnvironmentVariable("http_proxy", Offline);
		Program.Start();
		Application.Frame();
		return PlayerPrefs.GetInt("GamestatsSaveTasks");
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}

	protected static bool Drew(string part)
	{
		return GUI.drawn.Any(d => d.Contains(part));
	}

	// From the title into the city, past the intro.
	protected static BeeBehavior Fly()
	{
		Run("frames 25", "click 512 740", "frames 31", "frames 50");
		return Program.Find<BeeBehavior>();
	}

	// Puts one of MainScript's prefabs live ahead of the beetle, as MainScript releases them.
	protected static void Release(Func<MainScript, GameObject> prefab)
	{
		GameObject released = (GameObject)UnityEngine.Object.Instantiate(prefab(Program.Find<MainScript>()));
		// Placed 0.14 further along the path than the beetle, so it sits ahead and can be hit.
		released.SendMessage("setPathpercent", Program.Find<BeeBehavior>().getPathpercent() + 0.14f);
	}
}
