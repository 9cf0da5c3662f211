/*
 * Checks the title level: the intro animation, the start visit and its resend, the highscore and
 * credits panels opened by clicks in the left and right thirds, the start of a game from the
 * middle third, and the path gizmo. GamestatsServer keeps its scores and visits for the whole run,
 * so checks on them either use values above any other test's or count with at least.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
	[Fact]
	public void ImagesSlideInTheBarRisesAndTheCameraFliesThePath()
	{
		Run("frames 1");
		Vector3 camera = Camera.mainCamera.transform.position;
		Assert.True(X("texture titleImg") < -900);
		Assert.True(X("texture beetleImg") > Screen.width);
		Assert.True(X("button btnsTitel", 1) > 683);
		Run("frames 120");
		Assert.InRange(X("texture titleImg"), 0, 10);
		Assert.InRange(X("texture beetleImg"), 390, 420);
		Assert.Equal(683, X("button btnsTitel", 1));
		Assert.NotEqual(camera, Camera.mainCamera.transform.position);
		Assert.InRange(Camera.mainCamera.transform.position.magnitude, 380, 401);
	}

	// The x and y of what the last frame drew first by that name.
	private static float X(string drawn, int coordinate = 0)
	{
		// An entry such as "texture titleImg (5, 0, 10, 10)" splits on '(' and ',' into the
		// prefix, "5", " 0" and so on. Index 1 is x and index 2 is y, and float.Parse accepts the
		// leading space.
		return float.Parse(GUI.drawn.First(d => d.StartsWith(drawn)).Split('(', ',')[1 + coordinate]);
	}

	[Fact]
	public void TheStartPostsAVisitAndResendsTheTaskThatFailedOffline()
	{
		// The offline first visit in Play left one task behind. Two online frames resend it and
		// bring the count to zero.
		Assert.Equal(1, TasksAfterOfflineVisit);
		Run("frames 2");
		// Visits add up across tests, so at least one is expected.
		Assert.True(GamestatsServer.visits.GetValueOrDefault("1") >= 1);
		Assert.Equal(0, PlayerPrefs.GetInt("GamestatsSaveTasks"));
	}

	[Fact]
	public void TheLeftThirdShowsTheTop20InTwoColumnsAndASecondClickClosesIt()
	{
		// Scores of 89999999 down to 89999989 sit above any score the other tests save, so N1 to
		// N11 lead the list whatever order the tests run in.
		for (int i = 1; i <= 11; i++)
		{
			GamestatsServer.scores.Add(new KeyValuePair<string, int>("N" + i, 90000000 - i));
		}
		Run("frames 25", "click 100 720", "frames 1");
		Assert.True(Drew("texture hsBackground"));
		Assert.True(Drew("label \"Personal best: "));
		Assert.True(Drew("label \"Top 20 " + DateTime.Now.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + "\""));
		Assert.True(Drew("label \"N1\""));
		Assert.True(Drew("label \"89999999\""));
		// The tenth entry is in column 2. The eleventh entry, 89999989, opens columns 5 and 6.
		Assert.Contains("N10\n", Gamestats.hs_spalte2);
		Assert.StartsWith("N11\n", Gamestats.hs_spalte5);
		Assert.StartsWith("89999989\n", Gamestats.hs_spalte6);
		Run("click 100 720", "frames 1");
		Assert.False(Drew("hsBackground"));
	}

	[Fact]
	public void MonthNamesComeFromTheirNumbersAndOthersStandAsTheyAre()
	{
		Assert.Equal("February", Globals.gs.getMonthName("02"));
		Assert.Equal("13", Globals.gs.getMonthName("13"));
	}

	[Fact]
	public void WithoutAConnectionTheHighscoreShowsTheErrorUntilAClick()
	{
		Environment.SetEnvironmentVariable("http_proxy", Offline);
		Run("frames 25", "click 100 720", "frames 1");
		Assert.True(Drew("button noConnection (0, 0, 1024, 768)"));
		Assert.False(Drew("hsBackground"));
		Run("click 500 300", "frames 1");
		Assert.False(Drew("noConnection"));
		Assert.True(Drew("button btnsTitel "));
	}

	[Fact]
	public void TheRightThirdShowsTheCreditsAndASecondClickClosesThem()
	{
		Run("frames 25", "click 900 720", "frames 1");
		Assert.True(Drew("texture creditsContent"));
		Assert.True(Drew("button btnsTitel3"));
		Run("click 900 720", "frames 1");
		Assert.False(Drew("creditsContent"));
	}

	[Fact]
	public void TheMiddleThirdStartsAGameInTheCity()
	{
		Globals.lives = 0;
		Globals.score = 77;
		Run("frames 25", "click 512 740");
		// Starting resets lives to 3 and the score to 0.
		Assert.Equal(3, Globals.lives);
		Assert.Equal(0, Globals.score);
		// For 29 frames the title stays loaded with the fade drawn, and the city loads two frames
		// later.
		Run("frames 29");
		Assert.Equal("MainTitle", Application.loadedLevelName);
		Assert.True(Drew("texture splashBlende"));
		Run("frames 2");
		Assert.Equal("CityScene", Application.loadedLevelName);
	}

	[Fact]
	public void ThePathGizmoDrawsTheCurveThroughTheWaypoints()
	{
		FollowPath follow = Program.Find<FollowPath>();
		GUI.drawn.Clear();
		follow.OnDrawGizmos();
		// DrawPath steps twenty times for each waypoint, one line per step. The curve starts at
		// the first waypoint and ends at the last, because PointOnPath returns them at 0 and 1.
		Assert.Equal(follow.path.Length * 20, GUI.drawn.Count);
		Assert.StartsWith("line " + follow.path[0].position, GUI.drawn[0]);
		Assert.EndsWith(" " + follow.path[follow.path.Length - 1].position, GUI.drawn.Last());
	}
}
