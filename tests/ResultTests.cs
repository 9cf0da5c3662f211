using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResultTests : Play
{
	[Fact]
	public void TheBestScoreIsKeptAndTheTypedInitialsSaveTheScore()
	{
		Globals.score = 80000001;
		Run("frames 2");
		Application.LoadLevel("Result");
		Run("frames 2");
		Assert.Equal(80000001, PlayerPrefs.GetInt("BestBeeScore"));
		Assert.True(Drew("label \"80000001\""));
		// Letters are upper-cased and the digit is skipped, so the third initial keeps its "."
		// until a third letter is typed.
		Run("type x1y");
		Assert.Equal("X", Globals.initial1);
		Assert.Equal("Y", Globals.initial2);
		Assert.Equal(".", Globals.initial3);
		Assert.True(Drew("texture LetterX"));
		// The third letter completes the initials. The save then reaches the server and the game
		// returns to the title.
		Run("type z", "frames 2");
		Assert.Contains(new KeyValuePair<string, int>("XYZ", 80000001), GamestatsServer.scores);
		Assert.Equal("MainTitle", Application.loadedLevelName);
		Run("frames 25", "click 100 720", "frames 1");
		Assert.True(Drew("label \"Personal best: 80000001\""));
		Assert.True(Drew("label \"XYZ\""));
	}

	[Fact]
	public void ALowerScoreLeavesTheBestAndAFailedSaveShowsTheErrorUntilAClick()
	{
		Globals.score = 5;
		Globals.bestScore = 6;
		PlayerPrefs.SetInt("BestBeeScore", 6);
		Run("frames 2");
		// The proxy is switched only after the title frames, so that only the save runs offline.
		Environment.SetEnvironmentVariable("http_proxy", Offline);
		Application.LoadLevel("Result");
		Run("frames 2", "type abc", "frames 2");
		Assert.Equal(6, PlayerPrefs.GetInt("BestBeeScore"));
		Assert.True(Drew("button noConnection (0, 0, 1024, 768)"));
		Run("click 10 10");
		Assert.Equal("MainTitle", Application.loadedLevelName);
	}
}
