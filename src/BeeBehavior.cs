/*
 * Drives the player beetle along a looping path. Each frame Update advances a 0-to-1 path position
 * by a speed that ramps toward a cap, reads touch swipes and arrow keys to step between three
 * lanes, swings FluegelL and FluegelR, and toggles the shield particles. Lane, height and pitch
 * changes all go through doMove, which tweens the beetle and theCamFollower with iTween. Globals
 * carries shared state both ways: the timed coroutines here and BeeCollision write
 * speedMultiplier, shieldOn and beetleYPos, and beetlePos is published for the cars. splashBee
 * ends the run and hands control to MainScript.
 */
using System;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BeeBehavior : MonoBehaviour
{
	public GameObject theCamFollower;

	public GameObject theBeetle;

	public AudioClip theBeetleSound;

	public AudioClip theBeetleSplashSound;

	public GameObject FluegelL;

	public GameObject FluegelR;

	public GameObject MainScriptHolder;

	public GameObject BeeObj;

	public ParticleEmitter shieldParticles;

	public GameObject theCam;

	public AudioClip theLoopSound;

	public GameObject PathObj;

	private bool beeAlive;

	private float yPos;

	private float sinNum;

	private float speed;

	private float pathpercent;

	private float maxSpeed;

	private float speedChange;

	/// <summary>
	/// Lane index, kept between 1 and 3 by the input checks. doMove maps it to a local x of (posNum
	/// - 2) * 23, so 1 gives -23, 2 gives 0 and 3 gives 23.
	/// </summary>
	private int posNum;

	/// <summary>
	/// Added to the base pitch in doMove. It is 0.5 while flyUp is in effect and 0 otherwise.
	/// </summary>
	private float pitchShift;

	/// <summary>
	/// Latch for the arrow keys. It is set on the frame a lane change happens and cleared only on
	/// release, so holding a key moves just one lane.
	/// </summary>
	private bool leftPressed;

	private bool rightPressed;

	/// <summary>
	/// Last shield state seen, so the emitter is switched only when Globals.shieldOn changes.
	/// </summary>
	private bool checkShield;

	/// <summary>
	/// Screen x where the current touch was anchored. A move more than 10 pixels past it counts as
	/// a swipe.
	/// </summary>
	private int touchStartPos;

	private bool touchMovedL;

	private bool touchMovedR;

	public BeeBehavior()
	{
		beeAlive = true;
		yPos = Globals.beetleBaseYPos;
		speed = 0.001f;
		pathpercent = 0.2f;
		maxSpeed = 0.007f;
		speedChange = 0.000001f;
		posNum = 2;
		touchStartPos = 2;
	}

	public virtual void Start()
	{
		// Adds the AudioSource that theBeetle.audio and doMove's pitch tween rely on, so this must
		// run before doMove.
		theBeetle.gameObject.AddComponent(typeof(AudioSource));
		theBeetle.audio.clip = theBeetleSound;
		theBeetle.audio.loop = true;
		theBeetle.audio.volume = 0.3f;
		theBeetle.audio.playOnAwake = false;
		theBeetle.audio.Play();
		shieldParticles.emit = false;
		theCam.gameObject.AddComponent(typeof(AudioSource));
		theCam.audio.clip = theLoopSound;
		theCam.audio.loop = true;
		theCam.audio.volume = 0.3f;
		theCam.audio.pitch = 1;
		theCam.audio.playOnAwake = false;
		theCam.audio.Play();
		doMove();
	}

	public virtual float getPathpercent()
	{
		return pathpercent;
	}

	public virtual bool getAlive()
	{
		return beeAlive;
	}

	public virtual float getSpeed()
	{
		return speed;
	}

	public virtual void splashBee()
	{
		// Clearing beeAlive stops all of Update's work: no movement, input or sound ramp happens
		// after this.
		beeAlive = false;
		speed = 0;
		UnityEngine.Object.Destroy(theBeetle);
		theCam.audio.clip = theBeetleSplashSound;
		theCam.audio.loop = false;
		theCam.audio.volume = 1;
		theCam.audio.pitch = 1;
		theCam.audio.Play();
		// Lifts the camera follower to local y 20 over one second. iTween then calls EndScene on
		// this object.
		iTween.MoveTo(theCamFollower, new Hash
		{
			{ "y", 20 },
			{ "islocal", true },
			{ "transition", "easeOutExpo" },
			{ "time", 1 },
			{ "oncomplete", "EndScene" },
			{ "oncompletetarget", gameObject }
		});
		MainScript MainScriptVar = (MainScript)MainScriptHolder.GetComponent(typeof(MainScript));
		MainScriptVar.StartCoroutine_Auto(MainScriptVar.beeSplashed());
	}

	public virtual void EndScene()
	{
		print("End Scene");
	}

	public virtual void Update()
	{
		if (beeAlive == true)
		{
			// Speed is per frame and scaled by speedMultiplier. For example, 0.007 * 0.4 = 0.0028
			// per frame while slowed.
			pathpercent += speed * Globals.speedMultiplier;
			// Published before the wrap below, so readers can briefly see a value above 1.
			Globals.beetlePos = pathpercent;
			if (!(pathpercent <= 1))
			{
				pathpercent -= 1;
			}
			FollowPath ThePathScriptVar = (FollowPath)PathObj.GetComponent(typeof(FollowPath));
			// Aims the beetle at the point 0.05 further along the path.
			ThePathScriptVar.setOnPath(gameObject, pathpercent, pathpercent + 0.05f);
			foreach (Touch t in Input.touches)
			{
				if (t.phase == TouchPhase.Began)
				{
					touchStartPos = (int)t.position.x;
					touchMovedL = false;
					touchMovedR = false;
				}
				if (t.phase == TouchPhase.Moved)
				{
					if (!touchMovedL)
					{
						// A left swipe needs x more than 10 pixels left of the anchor and a lane
						// above 1. touchMovedL then blocks further left steps until the anchor is
						// reset.
						if (!(t.position.x >= touchStartPos - 10) && posNum > 1)
						{
							posNum--;
							touchMovedL = true;
							iTween.RotateTo(theBeetle, new Hash
							{
								{ "z", 30 },
								{ "islocal", true },
								{ "time", 0.1f },
								{ "transition", "easeInOutExpo" },
								{ "oncomplete", "RotNull" },
								{ "oncompletetarget", gameObject }
							});
							doMove();
						}
					}
					if (!touchMovedR)
					{
						if (!(t.position.x <= touchStartPos + 10) && posNum < 3)
						{
							posNum++;
							touchMovedR = true;
							iTween.RotateTo(theBeetle, new Hash
							{
								{ "z", -30 },
								{ "islocal", true },
								{ "time", 0.1f },
								{ "transition", "easeInOutExpo" },
								{ "oncomplete", "RotNull" },
								{ "oncompletetarget", gameObject }
							});
							doMove();
						}
					}
				}
				else
				{
					// Any phase other than Moved re-anchors the touch and clears both latches, so
					// a finger that pauses can swipe again.
					touchStartPos = (int)t.position.x;
					touchMovedL = false;
					touchMovedR = false;
				}
			}
			if (Input.GetKey(KeyCode.LeftArrow))
			{
				if (posNum > 1 && !leftPressed)
				{
					posNum--;
					leftPressed = true;
					iTween.RotateTo(theBeetle, new Hash
					{
						{ "z", 30 },
						{ "islocal", true },
						{ "time", 0.1f },
						{ "transition", "easeInOutExpo" },
						{ "oncomplete", "RotNull" },
						{ "oncompletetarget", gameObject }
					});
					doMove();
				}
			}
			else
			{
				leftPressed = false;
			}
			if (Input.GetKey(KeyCode.RightArrow))
			{
				if (posNum < 3 && !rightPressed)
				{
					posNum++;
					rightPressed = true;
					iTween.RotateTo(theBeetle, new Hash
					{
						{ "z", -30 },
						{ "islocal", true },
						{ "time", 0.1f },
						{ "transition", "easeInOutExpo" },
						{ "oncomplete", "RotNull" },
						{ "oncompletetarget", gameObject }
					});
					doMove();
				}
			}
			else
			{
				rightPressed = false;
			}
			// Speed grows by 0.000001 per frame from 0.001 to 0.007, which takes about 6000
			// frames. After that the else branch pins it at the cap.
			if (!(speed >= maxSpeed) && beeAlive == true)
			{
				speed += speedChange;
				// Loop pitch tracks speed: 0.5 at 0.001, 1.0 at 0.002 and 3.5 at the cap, each
				// times speedMultiplier.
				float setPitch = (0.5f + (speed - 0.001f) * 500) * Globals.speedMultiplier;
				// At a multiplier of 1 or more, pitch is raised to at least 1. While slowed the
				// low value stays, for example 0.5 * 0.4 = 0.2.
				if (!(setPitch >= 1) && !(Globals.speedMultiplier < 1))
				{
					setPitch = 1;
				}
				theCam.audio.pitch = setPitch;
				// Volume is 0 until speed reaches 0.0016, then rises to the 0.3 clamp at 0.0022.
				float setVolume = -0.3f + (speed - 0.001f) * 500;
				if (!(setVolume >= 0))
				{
					setVolume = 0;
				}
				if (!(setVolume <= 0.3f))
				{
					setVolume = 0.3f;
				}
				theCam.audio.volume = setVolume;
			}
			else if (beeAlive == true)
			{
				speed = maxSpeed;
			}
			// Advances one radian per frame times the multiplier, giving a ±20 degree swing that
			// is mirrored between the two sides.
			sinNum += 1 * Globals.speedMultiplier;
			Vector3 anglesL = FluegelL.transform.localEulerAngles;
			anglesL.z = 20 * Mathf.Sin(sinNum);
			FluegelL.transform.localEulerAngles = anglesL;
			Vector3 anglesR = FluegelR.transform.localEulerAngles;
			anglesR.z = 0 - 20 * Mathf.Sin(sinNum);
			FluegelR.transform.localEulerAngles = anglesR;
			if (Globals.shieldOn == true && !checkShield)
			{
				checkShield = true;
				shieldParticles.emit = true;
			}
			if (!Globals.shieldOn && checkShield == true)
			{
				checkShield = false;
				shieldParticles.emit = false;
			}
			BeeCollision BeeScriptVar = (BeeCollision)BeeObj.GetComponent(typeof(BeeCollision));
			// A new Globals.beetleYPos, written by BeeCollision or flyDown, is acted on once.
			// Above base starts flyUp, at base plays the fly-down sound, and in both cases doMove
			// tweens to the new height.
			if (yPos != Globals.beetleYPos)
			{
				yPos = Globals.beetleYPos;
				if (!(yPos <= Globals.beetleBaseYPos))
				{
					StartCoroutine_Auto(flyUp());
				}
				else
				{
					BeeScriptVar.flyDownSnd();
				}
				doMove();
			}
		}
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so pitchShift is already 0.5 when
	/// Update's doMove follows. After 3.5 seconds flyDown resets the base height, and the next
	/// Update turns that into the descent.
	/// </summary>
	public virtual IEnumerator flyUp()
	{
		SmoothFollow TheCamFollowerScript = (SmoothFollow)Camera.mainCamera.GetComponent(typeof(SmoothFollow));
		TheCamFollowerScript.height = -3;
		pitchShift = 0.5f;
		yield return new WaitForSeconds(3.5f);
		flyDown();
	}

	public virtual void flyDown()
	{
		SmoothFollow TheCamFollowerScript = (SmoothFollow)Camera.mainCamera.GetComponent(typeof(SmoothFollow));
		TheCamFollowerScript.height = -1;
		pitchShift = 0;
		Globals.beetleYPos = Globals.beetleBaseYPos;
	}

	/// <summary>
	/// Each call restores the multiplier to 1 after its own 3.5 seconds, even if another slowdown
	/// started later.
	/// </summary>
	public virtual IEnumerator slowDown()
	{
		Globals.speedMultiplier = 0.4f;
		yield return new WaitForSeconds(3.5f);
		doSpeedUp();
	}

	public virtual void doSpeedUp()
	{
		BeeCollision BeeScriptVar = (BeeCollision)BeeObj.GetComponent(typeof(BeeCollision));
		BeeScriptVar.speedUpSnd();
		Globals.speedMultiplier = 1;
	}

	public virtual IEnumerator activateShield()
	{
		Globals.shieldOn = true;
		yield return new WaitForSeconds(3.5f);
		deactivateShield();
	}

	public virtual void deactivateShield()
	{
		Globals.shieldOn = false;
	}

	/// <summary>
	/// iTween calls this after a lane-change tilt. The rotation back to z 0 takes 0.3 /
	/// (speedMultiplier / 2) seconds, which is 0.6 at normal speed.
	/// </summary>
	public virtual void RotNull()
	{
		iTween.RotateTo(theBeetle, new Hash
		{
			{ "z", 0 },
			{ "islocal", true },
			{ "time", 0.3f / (Globals.speedMultiplier / 2) },
			{ "transition", "easeInOutExpo" }
		});
	}

	public virtual void doMove()
	{
		// Pitch jumps to 1.3 and then glides to (1 + pitchShift) * speedMultiplier over 0.4
		// seconds at normal speed, giving a blip on each move.
		theBeetle.audio.pitch = 1.3f;
		iTween.AudioTo(theBeetle, new Hash
		{
			{ "pitch", (1 + pitchShift) * Globals.speedMultiplier },
			{ "time", 0.2f / (Globals.speedMultiplier / 2) }
		});
		iTween.MoveTo(theBeetle, new Hash
		{
			{ "x", (posNum - 2) * 23 },
			{ "y", yPos },
			{ "islocal", true },
			{ "time", 0.9f / (Globals.speedMultiplier / 2) }
		});
		// The follower uses a 20-unit lane spacing against the beetle's 23. Both take 0.9 /
		// (speedMultiplier / 2) seconds: 1.8 at normal speed and 4.5 while slowed.
		iTween.MoveTo(theCamFollower, new Hash
		{
			{ "x", (posNum - 2) * 20 },
			{ "y", yPos },
			{ "islocal", true },
			{ "time", 0.9f / (Globals.speedMultiplier / 2) }
		});
	}

	public virtual void Main()
	{
	}
}
