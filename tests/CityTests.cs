/*
 * Drives the city level through Play's text commands (frames, clicks, keys, swipes, hits) and
 * checks the game's state afterwards. Most tests begin with Fly, which leaves the beetle flying
 * past the intro. Release puts a chosen MainScript prefab ahead of the beetle so that a "hit"
 * command can reach it. Live lists the objects of a type that still exist, so an object missing
 * from it has been removed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests : Play
{
	[Fact]
	public void TheIntroSweepsTheCameraToTheBeetleThenSmoothFollowTakesOver()
	{
		// Twenty-five title frames, a click in the middle third, then 31 frames reach the city, as
		// TitleTests shows with 29 plus 2. Ten more frames land inside the intro, while
		// SmoothLookAt still steers the camera.
		Run("frames 25", "click 512 740", "frames 31", "frames 10");
		SmoothFollow follow = Program.Find<SmoothFollow>();
		SmoothLookAt lookAt = Program.Find<SmoothLookAt>();
		Assert.False(follow.enabled);
		Assert.True(lookAt.enabled);
		// After 51 city frames in all, SmoothFollow has taken over and SmoothLookAt is off.
		Run("frames 41");
		Assert.True(follow.enabled);
		Assert.False(lookAt.enabled);
	}

	[Fact]
	public void TheBeetleFliesThePathSpeedingUpWithFlappingWingsAndEngineSound()
	{
		BeeBehavior bee = Fly();
		float path = bee.getPathpercent();
		float speed = bee.getSpeed();
		float wing = bee.FluegelL.transform.localEulerAngles.z;
		int score = Globals.score;
		Run("frames 1200");
		Assert.True(bee.getSpeed() > speed);
		Assert.NotEqual(path, bee.getPathpercent());
		Assert.NotEqual(wing, bee.FluegelL.transform.localEulerAngles.z);
		// With no pickup hit, the score grows by exactly one a frame, so 1200 frames add 1200.
		Assert.Equal(score + 1200, Globals.score);
		// Pitch follows speed, to three decimals: a speed of 0.002 gives 0.5 + 0.001 * 500 = 1.0.
		Assert.Equal(0.5f + (bee.getSpeed() - 0.001f) * 500, bee.theCam.audio.pitch, 3);
		Assert.Equal(0.3f, bee.theCam.audio.volume);
	}

	[Fact]
	public void ArrowKeysChangeLaneWithinTheThreeAndTheBeetleTiltsAndLevels()
	{
		BeeBehavior bee = Fly();
		Run("key left", "frames 3");
		// Lanes are numbered 1 to 3, and one left from the start lane gives 1. Three frames in,
		// the beetle is tilted 30 degrees.
		Assert.Equal(1, Program.Lane(bee));
		Assert.Equal(30, bee.theBeetle.transform.localEulerAngles.z, 0);
		Run("key left", "frames 60");
		// A second left stays in lane 1. After 60 frames the beetle has settled at x -23 and
		// levelled out.
		Assert.Equal(1, Program.Lane(bee));
		Assert.Equal(-23, bee.theBeetle.transform.localPosition.x, 1);
		Assert.Equal(0, bee.theBeetle.transform.localEulerAngles.z, 1);
		// Three rights from lane 1 stop at lane 3.
		Run("key right", "frames 1", "key right", "frames 1", "key right");
		Assert.Equal(3, Program.Lane(bee));
	}

	[Fact]
	public void ASwipeOfMoreThanTenPixelsChangesLaneWithinTheThree()
	{
		BeeBehavior bee = Fly();
		// A 10 pixel swipe leaves the lane at 2. The 11 pixel swipe that follows moves it to 3.
		Run("swipe 500 510");
		Assert.Equal(2, Program.Lane(bee));
		Run("swipe 500 511");
		Assert.Equal(3, Program.Lane(bee));
		// A longer swipe past the last lane has no effect. A swipe back the other way returns to
		// 2.
		Run("swipe 500 600");
		Assert.Equal(3, Program.Lane(bee));
		Run("swipe 500 400");
		Assert.Equal(2, Program.Lane(bee));
	}

	[Fact]
	public void CarsAreReleasedAheadInLanesAndRemovedOncePassed()
	{
		Fly();
		Run("frames 1");
		CarBehaviour[] cars = Live<CarBehaviour>();
		Assert.InRange(cars.Length, 1, 2);
		// Every released car sits at one of the three lane offsets.
		Assert.All(cars, car => Assert.Contains(car.car.transform.localPosition.x, new float[] { -25, 0, 25 }));
		Run("frames 150");
		// The cars seen in the first frame are compared by reference, so this checks that those
		// same cars are gone 150 frames later.
		Assert.All(cars, car => Assert.DoesNotContain(car, Live<CarBehaviour>()));
	}

	[Fact]
	public void PickUpsArePointsAndEveryFifthASpecialRemovedOncePassed()
	{
		Fly();
		HashSet<string> seen = new HashSet<string>();
		ObstacleBehaviour first = null;
		// Over 300 frames the first obstacle is kept and every obstacle name seen is collected.
		for (int frame = 0; frame < 300; frame++)
		{
			Run("frames 1");
			first = first ?? Live<ObstacleBehaviour>().FirstOrDefault();
			seen.UnionWith(Live<ObstacleBehaviour>().Select(o => o.gameObject.name));
		}
		Assert.Equal("Point(Clone)", first.gameObject.name);
		Assert.Contains(first.obstacle.transform.localPosition.x, new float[] { -22, 0, 22 });
		Assert.DoesNotContain(first, Live<ObstacleBehaviour>());
		// Exactly one of the three specials turns up in that span.
		Assert.Single(seen.Intersect(new[] { "ArrowUp(Clone)", "SlowDown(Clone)", "Shield(Clone)" }));
	}

	[Fact]
	public void APointAdds100()
	{
		Fly();
		Release(main => main.point);
		int score = Globals.score;
		// The point is found before the hit so that its removal can be checked afterwards.
		GameObject point = GameObject.Find("Point");
		Run("hit Point");
		Assert.Equal(score + 100 + 1, Globals.score);
		Assert.DoesNotContain(point, Live<GameObject>());
	}

	[Fact]
	public void AShieldSavesFromACarAndTheArrowAndSlowDownLastThreeAndAHalfSeconds()
	{
		BeeBehavior bee = Fly();
		SmoothFollow follow = Program.Find<SmoothFollow>();
		Release(main => main.shield);
		Run("hit Shield", "frames 1");
		Assert.True(Globals.shieldOn);
		Assert.True(bee.shieldParticles.emit);
		Release(main => main.car2);
		GameObject car = GameObject.Find("Car2");
		Run("hit Car2");
		Assert.DoesNotContain(car, Live<GameObject>());
		Assert.Equal(3, Globals.lives);
		Assert.Contains("crashSound", AudioSource.played);
		Release(main => main.arrowUp);
		Release(main => main.slowDown);
		Run("hit ArrowUp", "hit SlowDown", "frames 1");
		Assert.Equal(20, Globals.beetleYPos);
		Assert.Equal(-3, follow.height);
		Assert.Equal(0.4f, Globals.speedMultiplier);
		// Sounds are cleared so that the checks below see only the sounds played as the effects
		// run out.
		AudioSource.played.Clear();
		// 105 frames stand for the three and a half seconds in the test name, which makes 30
		// frames a second.
		Run("frames 105");
		Assert.False(Globals.shieldOn);
		Assert.False(bee.shieldParticles.emit);
		Assert.Equal(Globals.beetleBaseYPos, Globals.beetleYPos);
		Assert.Equal(-1, follow.height);
		Assert.Equal(1, Globals.speedMultiplier);
		Assert.Contains("flyLow", AudioSource.played);
		Assert.Contains("speedUpSound", AudioSource.played);
	}

	[Fact]
	public void TheHudShowsTheLivesLeftAndTheScoreTopRight()
	{
		Fly();
		Globals.lives = 2;
		Run("frames 1");
		Assert.Equal(2, GUI.drawn.Count(d => d.StartsWith("texture beetleImg")));
		Assert.Contains(GUI.drawn, d => d.StartsWith("texture splashImg (165, 15,"));
		// The score label is drawn in a rect that includes 10.
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"" + Globals.score + "\" (") && d.Contains(", 10, "));
	}

	[Fact]
	public void ACarSplashesTheBeetleAndTheCityStartsAgainUntilNoLifeIsLeft()
	{
		Fly();
		Release(main => main.car1);
		Run("hit Car1");
		Assert.Equal(2, Globals.lives);
		Assert.False(Program.Find<BeeBehavior>().getAlive());
		Assert.Null(GameObject.Find("BeetleModel"));
		// Twenty frames after the crash, the splash covers the whole 1024 by 768 screen.
		Run("frames 20");
		Assert.True(Drew("texture splashImg (0, 0, 1024, 768)"));
		// Sixty frames later the city loads again with a live beetle.
		Run("frames 60");
		Assert.Equal("CityScene", Application.loadedLevelName);
		Assert.True(Program.Find<BeeBehavior>().getAlive());
		Globals.lives = 1;
		// Fifty-one frames get past the intro, and a crash with the last life ends in the Result
		// level.
		Run("frames 51");
		Release(main => main.car3);
		Run("hit Car3", "frames 80");
		Assert.Equal("Result", Application.loadedLevelName);
	}

	private static T[] Live<T>()
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}
}
