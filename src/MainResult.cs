/*
 * Runs the result screen. Start raises the stored best score when this round beat it and resets
 * the three initials to ".", which marks an empty slot. Update fills the first empty slot with
 * each typed letter; on the third letter it starts the high-score save and passes saved and
 * saveError as callbacks. saved returns to the title. saveError makes OnGUI show one full-screen
 * button that returns there, in place of the score and initials.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MainResult : MonoBehaviour
{
	public Texture2D noConnection;
	private bool showConnectionError;
	private Text ScoreText = new Text();

	public void Start()
	{
		Application.targetFrameRate = 30;
		Globals.initial1 = ".";
		Globals.initial2 = ".";
		Globals.initial3 = ".";
		if (Globals.score > Globals.bestScore)
		{
			Globals.bestScore = Globals.score;
			PlayerPrefs.SetInt("BestBeeScore", Globals.score);
		}
		ScoreText.font = "FontSyntax";
		ScoreText.size = Screen.height / 10;
		ScoreText.x = Screen.width / 2;
		ScoreText.y = Screen.height / 5;
		ScoreText.align = "center";
		ScoreText.valign = "top";
	}

	public virtual void Update()
	{
		// Upper-casing lets lower-case typing count; letters after the third fall through every
		// branch and are dropped.
		foreach (char letter in Input.inputString.ToUpper())
		{
			if (letter >= 'A' && letter <= 'Z')
			{
				if (Globals.initial1 == ".")
				{
					Globals.initial1 = letter.ToString();
				}
				else if (Globals.initial2 == ".")
				{
					Globals.initial2 = letter.ToString();
				}
				else if (Globals.initial3 == ".")
				{
					Globals.initial3 = letter.ToString();
					StartCoroutine(Globals.gs.saveHighscore(Globals.initial1 + Globals.initial2 + Globals.initial3, Globals.score, saved, saveError));
				}
			}
		}
	}

	public void OnGUI()
	{
		if (showConnectionError == true)
		{
			if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), noConnection))
			{
				Application.LoadLevel("MainTitle");
			}
		}
		else
		{
			ScoreText.Write(RuntimeServices.op_Addition(string.Empty, Globals.score));
			Letters letters = (Letters)GetComponent(typeof(Letters));
			letters.printWord((Globals.initial1 + Globals.initial2 + Globals.initial3).Replace(".", " "), Screen.width / 2 + Screen.height / 8, Screen.height / 2, Screen.height / 8);
		}
	}

	public virtual void saved()
	{
		Application.LoadLevel("MainTitle");
	}

	public virtual void saveError()
	{
		showConnectionError = true;
	}
}
