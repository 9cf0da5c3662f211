/*
 * Holds static game-wide state, such as lives, scores, beetle positions, a speed multiplier, a
 * shield flag and three initials, which other scripts read and write without an instance.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Globals : MonoBehaviour
{
	[NonSerialized]
	public static int lives = 3;

	[NonSerialized]
	public static int beetle1Score;

	[NonSerialized]
	public static int beetle2Score;

	[NonSerialized]
	public static int beetle3Score;

	[NonSerialized]
	public static float beetleYPos = 2f;

	[NonSerialized]
	public static float beetleBaseYPos = 2f;

	[NonSerialized]
	public static float speedMultiplier = 1f;

	[NonSerialized]
	public static int score;

	[NonSerialized]
	public static int bestScore;

	[NonSerialized]
	public static bool shieldOn;

	[NonSerialized]
	public static string initial1 = ".";

	[NonSerialized]
	public static string initial2 = ".";

	[NonSerialized]
	public static string initial3 = ".";

	[NonSerialized]
	public static float beetlePos;

	/// <summary>
	/// Constructed when the static fields of Globals are initialized; if it is the first Gamestats
	/// of the run, it fixes the session ID.
	/// </summary>
	[NonSerialized]
	public static Gamestats gs = new Gamestats(69);

	public Globals()
	{
	}

	public virtual void Main()
	{
	}
}
