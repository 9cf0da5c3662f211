/*
 * Runs one round of the road game: a short camera fly-in to the beetle, then a per-frame loop that
 * adds score while the beetle lives and spawns cars and pickups ahead of it on the shared path,
 * plus an OnGUI pass that draws lives, score and the zoom transitions. Update drives the timing
 * through the release counters and calls putCarOnTrack and putObstacleOnTrack, which read the
 * beetle's BeeBehavior for its path position and speed. beeSplashed is a coroutine: it takes a
 * life and, a second later, starts the zoom whose end loads CityScene again, or Result once no
 * lives remain. State shared with other scenes lives in Globals.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class MainScript : MonoBehaviour
{
	public GameObject beetle;
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject arrowUp;
	public GameObject slowDown;
	public GameObject shield;
	public GameObject point;
	public GameObject theCam;
	public GameObject theNums;
	private bool beeAlive = true;
	/// <summary>
	/// Frame counter toward the next car. It starts one short of releaseIntervall, so the first car
	/// comes on the first game frame at speedMultiplier 1 (49 + 1 = 50).
	/// </summary>
	private float release = 49;
	/// <summary>
	/// Frames between cars. It drops by releaseIntervallSub per car while the beetle lives, is
	/// floored at 35, and jumps to 100 once the beetle is dead.
	/// </summary>
	private float releaseIntervall = 50;
	private float releaseIntervallSub = 0.5f;
	private int lastPos;
	/// <summary>
	/// Same scheme for pickups, 109 against 110. Update advances this counter twice per frame, so
	/// the first pickup also comes on the first game frame.
	/// </summary>
	private float releaseObstacle = 109;
	private float releaseObstacleIntervall = 110;
	private int pointCount;
	private int pointCountInterval = 5;
	/// <summary>
	/// Frames of camera fly-in before gameplay starts; Update counts it down by one to 0.
	/// </summary>
	private float introCount = 50;
	[NonSerialized]
	public static int beePosition;
	private int secondCarTimeout;
	/// <summary>
	/// 99 marks "no car recorded". Lanes are only -1, 0 or 1, so 99 never matches a lane, and a
	/// speed of 99 is never below a new speed, so the first car is never slowed.
	/// </summary>
	private int lastCarPos = 99;
	private float lastCarSpeed = 99;
	private int lastCarPos2 = 99;
	private float lastCarSpeed2 = 99;
	public Texture2D beetleImg;
	public Texture2D splashImg;
	public Texture2D splashBlende;
	private bool doHideBlende = true;
	private bool doShowBlende;
	/// <summary>
	/// Zoom texture scale as a multiple of the screen size: 6 covers far past the edges and 0 hides
	/// it.
	/// </summary>
	private float scaleBlende = 6;
	private float speedBlende = 1;
	/// <summary>
	/// Pixel size of one grid unit for the lives row, from integer division, e.g. 16 on an
	/// 800-pixel-high screen.
	/// </summary>
	private int LivesDisplayUnit = Screen.height / 50;
	private Text ScoreText = new Text();

	public void Start()
	{
		// Resets the per-round beetle settings in Globals; lives and score are left alone so they
		// carry over between rounds.
		Application.targetFrameRate = 30;
		print("Start Game");
		Globals.beetleYPos = Globals.beetleBaseYPos;
		Globals.speedMultiplier = 1;
		Globals.shieldOn = false;
		ScoreText.font = "FontSyntax";
		ScoreText.size = Screen.height / 15;
		ScoreText.x = Screen.width - Screen.width / 100;
		ScoreText.y = Screen.width / 100;
		ScoreText.align = "right";
		ScoreText.valign = "top";
	}

	public void OnGUI()
	{
		// After the beetle is hit, the splash fills the screen until the closing zoom starts.
		if (!beeAlive && !doShowBlende)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splashImg);
		}
		if (doHideBlende == true && ! (scaleBlende <= 0))
		{
			// Opening zoom: the scale shrinks by speedBlende²/10 = 0.1 per OnGUI call, which Unity
			// can make more than once a frame, so starting from 6 it is gone after about 60 calls.
			scaleBlende -= speedBlende * speedBlende / 10;
			GUI.DrawTexture(new Rect(Screen.width / 2 - scaleBlende * Screen.width / 2, Screen.height / 2 - scaleBlende * Screen.height / 2, scaleBlende * Screen.width, scaleBlende * Screen.height), splashBlende);
			if (!(scaleBlende > 0))
			{
				doHideBlende = false;
			}
		}
		if (doShowBlende == true)
		{
			// Closing zoom: beeSplashed starts it at 1.2 and it grows by 0.1 per call, so about 48
			// calls later it reaches 6 and the next scene loads.
			scaleBlende += speedBlende * speedBlende / 10;
			GUI.DrawTexture(new Rect(Screen.width / 2 - scaleBlende * Screen.width / 2, Screen.height / 2 - scaleBlende * Screen.height / 2, scaleBlende * Screen.width, scaleBlende * Screen.height), splashBlende);
			if (scaleBlende >= 6)
			{
				print("Load Level");
				if (Globals.lives > 0)
				{
					Application.LoadLevel("CityScene");
				}
				else
				{
					Application.LoadLevel("Result");
				}
			}
		}
		// Three life slots, each 5 by 4 units, at x = 1, 6 and 11 units. Slot n shows the beetle
		// while lives > n and the splash otherwise, so with 2 lives only the third slot shows the
		// splash.
		if (Globals.lives > 0)
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), beetleImg);
		}
		else
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), splashImg);
		}
		if (Globals.lives > 1)
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit * 6, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), beetleImg);
		}
		else
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit * 6, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), splashImg);
		}
		if (Globals.lives > 2)
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit * 11, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), beetleImg);
		}
		else
		{
			GUI.DrawTexture(new Rect(LivesDisplayUnit * 11, LivesDisplayUnit, LivesDisplayUnit * 5, LivesDisplayUnit * 4), splashImg);
		}
		if (Globals.lives > 0)
		{
			// Adding the score to empty strings through the Boo runtime turns it into text.
			ScoreText.Write(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, Globals.score), string.Empty));
		}
	}

	public IEnumerator beeSplashed()
	{
		// Takes the life at once and clears beeAlive, which stops scoring and spawning. It then
		// waits a second so the hit is visible before the zoom starts.
		Globals.lives--;
		beeAlive = false;
		yield return new WaitForSeconds(1);
		doShowBlende = true;
		scaleBlende = 1.2f;
	}

	public virtual void Update()
	{
		if (!(introCount <= 0))
		{
			SmoothFollow follow = (SmoothFollow)theCam.GetComponent(typeof(SmoothFollow));
			follow.enabled = false;
			SmoothLookAt lookAt = (SmoothLookAt)theCam.GetComponent(typeof(SmoothLookAt));
			lookAt.enabled = true;
			Vector3 camPos = theCam.transform.position;
			// During the fly-in the look-at script aims the camera while it is placed relative to
			// the beetle. At introCount 50 the offset is x - 50, y - 6, z - 49.9, and it shrinks
			// by one step each frame.
			camPos.x = beetle.transform.position.x - introCount;
			camPos.y = beetle.transform.position.y - (1 + introCount / 10);
			camPos.z = beetle.transform.position.z + (0.1f - introCount);
			theCam.transform.position = camPos;
			introCount -= 1;
			if (introCount == 0)
			{
				// On the last fly-in frame the camera is handed back to SmoothFollow; after that
				// this branch no longer runs because introCount is 0.
				follow.enabled = true;
				lookAt.enabled = false;
			}
		}
		else
		{
			release += 1 * Globals.speedMultiplier;
			releaseObstacle += 1 * Globals.speedMultiplier;
			if (beeAlive == true)
			{
				Globals.score++;
			}
			if (!(release < releaseIntervall))
			{
				putCarOnTrack();
				BeeBehavior bee = (BeeBehavior)beetle.GetComponent(typeof(BeeBehavior));
				// getAlive comes from the beetle's own script and is separate from beeAlive, which
				// only beeSplashed clears.
				if (bee.getAlive() == true)
				{
					releaseIntervall -= releaseIntervallSub;
				}
				else
				{
					releaseIntervall = 100;
				}
				// Example: starting from 50, the interval falls by 0.5 per car and reaches the
				// floor of 35 after 30 cars.
				if (!(releaseIntervall >= 35))
				{
					releaseIntervall = 35;
				}
				// A random start of 0 to 19 shortens the next gap by up to 19 frames, so cars do
				// not arrive on a fixed beat.
				release = UnityEngine.Random.Range(0, 20);
			}
			// This step adds to the multiplier step, so at multiplier 1 the counter gains 2 per
			// frame and a gap of 110 takes at most 55 frames.
			releaseObstacle += 1;
			if (!(releaseObstacle < releaseObstacleIntervall))
			{
				putObstacleOnTrack();
				releaseObstacle = UnityEngine.Random.Range(0, 20);
			}
		}
	}

	/// <summary>
	/// Spawns one car 0.14 of the path ahead of the beetle in a random lane, with a speed tied to
	/// the beetle's, and sometimes a second car in another lane. The last lane and speed of each
	/// car are kept so that a later car in the same lane is never faster than the earlier one.
	/// </summary>
	public virtual void putCarOnTrack()
	{
		if (beeAlive == true)
		{
			BeeBehavior bee = (BeeBehavior)beetle.GetComponent(typeof(BeeBehavior));
			float beeSpeed = bee.getSpeed();
			GameObject car = null;
			// Range with int bounds excludes the upper bound, so carType is 1, 2 or 3, and lanes
			// are -1, 0 or 1, giving positions -25, 0 and 25.
			int carType = UnityEngine.Random.Range(1, 4);
			if (carType == 1)
			{
				car = (GameObject)UnityEngine.Object.Instantiate(car1);
			}
			if (carType == 2)
			{
				car = (GameObject)UnityEngine.Object.Instantiate(car2);
			}
			if (carType == 3)
			{
				car = (GameObject)UnityEngine.Object.Instantiate(car3);
			}
			float beePathpercent = bee.getPathpercent();
			CarBehaviour carBehaviour = (CarBehaviour)car.GetComponent(typeof(CarBehaviour));
			carBehaviour.setPathpercent(beePathpercent + 0.14f);
			int lane = UnityEngine.Random.Range(-1, 2);
			lastPos = lane;
			carBehaviour.setCarPos(25 * lane);
			// Integer division makes the random term 0 or 1. With beeSpeed 0.02 the car gets (1 +
			// 2 + 0 or 1) / 100 = 0.03 or 0.04.
			float carSpeed = (1 + beeSpeed * 100 + UnityEngine.Random.Range(0, 15) / 10) / 100;
			// A car that would be faster than the previous one in the same lane is slowed to that
			// car's speed.
			if (lastCarPos == lane && !(lastCarSpeed >= carSpeed))
			{
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("corr speed car1 on lane ", lane), " (1): "), carSpeed), "->"), lastCarSpeed));
				carSpeed = lastCarSpeed;
			}
			if (lastCarPos2 == lane && !(lastCarSpeed2 >= carSpeed))
			{
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("corr speed car1 on lane ", lane), " (2): "), carSpeed), "->"), lastCarSpeed));
				carSpeed = lastCarSpeed2;
			}
			carBehaviour.setSpeed(carSpeed);
			carBehaviour.setDrivingdist(beeSpeed);
			// After a second car, the next two releases skip it and set the second-car lane to 99,
			// so that car is no longer compared against.
			if (secondCarTimeout > 0)
			{
				secondCarTimeout--;
				lastCarPos2 = 99;
			}
			else
			{
				int secondCarChance = UnityEngine.Random.Range(0, 3);
				if (secondCarChance == 1)
				{
					GameObject secondCar = (GameObject)UnityEngine.Object.Instantiate(car1);
					CarBehaviour secondCarBehaviour = (CarBehaviour)secondCar.GetComponent(typeof(CarBehaviour));
					secondCarBehaviour.setPathpercent(beePathpercent + 0.14f);
					int secondLane = UnityEngine.Random.Range(-1, 2);
					// Moves the second car off the first car's lane: lanes -1 and 0 step up and
					// lane 1 steps down, so both at 1 gives 0.
					if (secondLane == lastPos)
					{
						if (secondLane < 1)
						{
							secondLane++;
						}
						else
						{
							secondLane--;
						}
					}
					secondCarBehaviour.setCarPos(25 * secondLane);
					// This gives a fixed 0.02 or 0.03, not tied to the beetle's speed.
					float secondCarSpeed = (2f + UnityEngine.Random.Range(0, 15) / 10) / 100;
					// The comparison uses the previous release's records, because lastCarPos and
					// lastCarSpeed are only updated after this block.
					if (lastCarPos == secondLane && !(lastCarSpeed >= secondCarSpeed))
					{
						print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("corr speed car2 on lane ", secondLane), " (1): "), carSpeed), "->"), lastCarSpeed));
						secondCarSpeed = lastCarSpeed;
					}
					if (lastCarPos2 == secondLane && !(lastCarSpeed2 >= secondCarSpeed))
					{
						print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("corr speed car2 on lane ", secondLane), " (2): "), carSpeed), "->"), lastCarSpeed));
						secondCarSpeed = lastCarSpeed2;
					}
					secondCarBehaviour.setSpeed(secondCarSpeed);
					secondCarBehaviour.setDrivingdist(beeSpeed);
					secondCarTimeout = 2;
					lastCarPos2 = secondLane;
					lastCarSpeed2 = secondCarSpeed;
				}
			}
			lastCarPos = lane;
			lastCarSpeed = carSpeed;
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Set vals: ", lastCarPos), " / "), lastCarSpeed), " /// "), lastCarPos2), " / "), lastCarSpeed2), string.Empty));
		}
	}

	/// <summary>
	/// Places one pickup 0.14 of the path ahead of the beetle in lane -22, 0 or 22. Every fifth
	/// call it is a random arrowUp, slowDown or shield; otherwise it is a point.
	/// </summary>
	public virtual void putObstacleOnTrack()
	{
		if (beeAlive == true)
		{
			BeeBehavior bee = (BeeBehavior)beetle.GetComponent(typeof(BeeBehavior));
			GameObject obstacleObj = null;
			pointCount++;
			int obstacleType;
			if (pointCount >= pointCountInterval)
			{
				pointCount = 0;
				obstacleType = UnityEngine.Random.Range(1, 4);
				if (obstacleType == 1)
				{
					obstacleObj = (GameObject)UnityEngine.Object.Instantiate(arrowUp);
				}
				if (obstacleType == 2)
				{
					obstacleObj = (GameObject)UnityEngine.Object.Instantiate(slowDown);
				}
				if (obstacleType == 3)
				{
					obstacleObj = (GameObject)UnityEngine.Object.Instantiate(shield);
				}
			}
			else
			{
				obstacleObj = (GameObject)UnityEngine.Object.Instantiate(point);
			}
			float beePathpercent = bee.getPathpercent();
			ObstacleBehaviour obstacleBehaviour = (ObstacleBehaviour)obstacleObj.GetComponent(typeof(ObstacleBehaviour));
			obstacleBehaviour.setPathpercent(beePathpercent + 0.14f);
			int lane = UnityEngine.Random.Range(-1, 2);
			obstacleBehaviour.setObstaclePos(22 * lane);
		}
	}
}
