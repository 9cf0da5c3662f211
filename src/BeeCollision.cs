/*
 * Turns physics collisions on the beetle into game events by matching the other object's name,
 * plain or with the "(Clone)" suffix that Unity gives instantiated copies. A car is destroyed
 * while the shield is on and otherwise ends the run through BeeBehavior.splashBee. Pickups play a
 * sound, change Globals or start a BeeBehavior coroutine, and are then destroyed. All sounds share
 * the one AudioSource added in Start, so a new clip cuts off the one playing.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BeeCollision : MonoBehaviour
{
	public GameObject mainBee;

	public GameObject soundHolder;

	public AudioClip slowDownSound;

	public AudioClip speedUpSound;

	public AudioClip pointSound;

	public AudioClip flyHigh;

	public AudioClip flyLow;

	public AudioClip shieldSound;

	public AudioClip crashSound;

	public virtual void OnCollisionEnter(Collision collision)
	{
		print("COLLISION! with " + collision.gameObject.name);
		BeeBehavior BeeBehaviorScript = (BeeBehavior)mainBee.GetComponent(typeof(BeeBehavior));
		if (collision.gameObject.name == "Car1" || collision.gameObject.name == "Car2" || collision.gameObject.name == "Car3")
		{
			if (Globals.shieldOn)
			{
				playSound(crashSound);
				UnityEngine.Object.Destroy(collision.gameObject);
			}
			else
			{
				BeeBehaviorScript.splashBee();
			}
		}
		if (collision.gameObject.name == "ArrowUp" || collision.gameObject.name == "ArrowUp(Clone)")
		{
			playSound(flyHigh);
			// This only requests the climb. BeeBehavior.Update notices the changed value on its
			// next frame and performs it.
			Globals.beetleYPos = 20;
			UnityEngine.Object.Destroy(collision.gameObject);
		}
		if (collision.gameObject.name == "SlowDown" || collision.gameObject.name == "SlowDown(Clone)")
		{
			playSound(slowDownSound);
			// The coroutine runs on BeeBehavior, so its timer and the later speed restore belong
			// to that component.
			BeeBehaviorScript.StartCoroutine_Auto(BeeBehaviorScript.slowDown());
			UnityEngine.Object.Destroy(collision.gameObject);
		}
		if (collision.gameObject.name == "Point" || collision.gameObject.name == "Point(Clone)")
		{
			playSound(pointSound);
			// Each Point pickup adds a flat 100 to the shared score.
			Globals.score += 100;
			UnityEngine.Object.Destroy(collision.gameObject);
		}
		if (collision.gameObject.name == "Shield" || collision.gameObject.name == "Shield(Clone)")
		{
			playSound(shieldSound);
			BeeBehaviorScript.StartCoroutine_Auto(BeeBehaviorScript.activateShield());
			UnityEngine.Object.Destroy(collision.gameObject);
		}
	}

	public virtual void speedUpSnd()
	{
		playSound(speedUpSound);
	}

	public virtual void flyDownSnd()
	{
		playSound(flyLow);
	}

	public virtual void Update()
	{
	}

	public virtual void Start()
	{
		// Must run before any playSound call, because playSound reads soundHolder.audio.
		soundHolder.gameObject.AddComponent(typeof(AudioSource));
	}

	public virtual void playSound(AudioClip getSound)
	{
		print("Play Cam Sound");
		// Clip, loop, volume and pitch are reset on every call because the shared source may hold
		// another setting.
		soundHolder.audio.clip = getSound;
		soundHolder.audio.loop = false;
		soundHolder.audio.volume = 0.5f;
		soundHolder.audio.pitch = 1;
		soundHolder.audio.Play();
	}

	public virtual void Main()
	{
	}
}
