/*
 * Reports a visit to a remote stats service, and loads and saves a shared highscore table over
 * HTTP, using Unity WWW coroutines. The constructor sets static session state once per run: the
 * game ID, whether this device has been seen before, and one more pending visit in a PlayerPrefs
 * counter. saveGamestats posts the visit and keeps posting while that counter stays above zero.
 * loadHighscore fills the static hs_ strings for display, and saveHighscore posts a nick and score
 * with a check value. Each coroutine does nothing unless a Gamestats has been constructed first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Gamestats
{
	public int gamestatsVisits;

	/// <summary>
	/// Set when a visit post starts, so a second saveGamestats call in the same run returns at
	/// once; cleared again if the post fails.
	/// </summary>
	[NonSerialized]
	private static bool gamestatsVisitSaved;

	/// <summary>
	/// Static, so only the first Gamestats constructed in a run sets the ID, the visit status and a
	/// save task; later instances reuse that state.
	/// </summary>
	[NonSerialized]
	private static bool gamestatsSessionInited;

	[NonSerialized]
	private static int gamestatsNumb;

	/// <summary>
	/// 1 on the device's first run and 2 afterwards; sent as visit_type.
	/// </summary>
	[NonSerialized]
	private static int gamestatsVisitStatus;

	/// <summary>
	/// Display strings written by loadHighscore: a title and six text columns, with rank labels in
	/// 1 and 4, nicks in 2 and 5 and scores in 3 and 6, one row per newline.
	/// </summary>
	[NonSerialized]
	public static string hs_titel = "Highscore";

	[NonSerialized]
	public static string hs_spalte1 = string.Empty;

	[NonSerialized]
	public static string hs_spalte2 = string.Empty;

	[NonSerialized]
	public static string hs_spalte3 = string.Empty;

	[NonSerialized]
	public static string hs_spalte4 = string.Empty;

	[NonSerialized]
	public static string hs_spalte5 = string.Empty;

	[NonSerialized]
	public static string hs_spalte6 = string.Empty;

	public Gamestats(int getNum)
	{
		if (!gamestatsSessionInited)
		{
			Debug.Log(RuntimeServices.op_Addition("Init Gamestats with ID ", getNum));
			gamestatsNumb = getNum;
			gamestatsVisitStatus = checkGameStatsFirstVisitStatus();
			gamestatsSessionInited = true;
			// Each run adds one pending visit to the persisted counter that saveGamestats works
			// down.
			AddGameStatsSaveTask();
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("Gamestats already inited and ready with ID ", gamestatsNumb));
		}
	}

	public virtual IEnumerator saveGamestats()
	{
		if (gamestatsSessionInited)
		{
			if (!gamestatsVisitSaved)
			{
				gamestatsVisitSaved = true;
				Debug.Log(RuntimeServices.op_Addition("Try to save GameStats! Status ", gamestatsVisitStatus));
				string url = "http://www.gamestats.ch/stats.php";
				WWWForm form = new WWWForm();
				form.AddField("game_id", gamestatsNumb);
				form.AddField("visit_type", gamestatsVisitStatus);
				form.AddField("url", string.Empty);
				form.AddField("flash_version", "Unity 3D");
				form.AddField("systemcapabilities", RuntimeServices.op_Addition(RuntimeServices.op_Addition(SystemInfo.deviceModel, " / "), SystemInfo.operatingSystem));
				// Starts at 1 so at least one post is made. After each success it takes the
				// counter's new value, so visits left by earlier runs whose posts failed are sent
				// in the same loop. Example: a counter of 1 from a failed run becomes 2 at
				// construction; the first success drops it to 1 and posts again, and the next
				// success drops it to 0 and stops.
				int p_openTasks = 1;
				while (p_openTasks > 0)
				{
					WWW urlCall = new WWW(url, form);
					yield return urlCall;
					if (urlCall.error == null)
					{
						Debug.Log("Stats saved successfuly!");
						p_openTasks = RemoveAndGetGameStatsSaveTask();
						if (p_openTasks > 0)
						{
							Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Still ", p_openTasks), " open save tasks!"));
						}
					}
					else
					{
						// On error the counter keeps its value for a later run, and the flag is
						// cleared so saveGamestats may be started again.
						gamestatsVisitSaved = false;
						p_openTasks = 0;
						Debug.Log(RuntimeServices.op_Addition("WWW Error: ", urlCall.error));
					}
				}
			}
		}
	}

	public virtual IEnumerator loadHighscore(int getLimit, int getNum, Action callbackError)
	{
		if (gamestatsSessionInited)
		{
			// Shows a loading line, pushed down four rows, in both nick columns while the request
			// runs.
			hs_spalte1 = string.Empty;
			hs_spalte2 = "\n\n\n\nloading...";
			hs_spalte3 = string.Empty;
			hs_spalte4 = string.Empty;
			hs_spalte5 = "\n\n\n\nloading...";
			hs_spalte6 = string.Empty;
			// The same parameters go both in the query string and in the form body.
			string url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.gamestats.ch/load.php?game_id=", gamestatsNumb), "&limit="), getLimit), "&num="), getNum);
			Debug.Log(RuntimeServices.op_Addition("Try to load Highscore! URL: ", url));
			WWWForm form = new WWWForm();
			form.AddField("game_id", gamestatsNumb);
			form.AddField("limit", getLimit);
			form.AddField("num", getNum);
			WWW urlCall = new WWW(url, form);
			yield return urlCall;
			if (urlCall.error == null)
			{
				Debug.Log("Highscore loaded!");
				XMLParser parser = new XMLParser();
				// Expects header entries at indices 0 to 3 (status, intervall, date, number), then
				// nick and score entries in pairs from index 4.
				Hashtable[] array = parser.ParseString(urlCall.text);
				Debug.Log(RuntimeServices.op_Addition("Array Length: ", array.Length));
				Debug.Log(RuntimeServices.op_Addition("Status from GS data: ", array[0]["status"]));
				Debug.Log(RuntimeServices.op_Addition("Intervall from GS data: ", array[1]["intervall"]));
				Debug.Log(RuntimeServices.op_Addition("Date from GS data: ", array[2]["date"]));
				Debug.Log(RuntimeServices.op_Addition("Number from GS data: ", array[3]["number"]));
				// Takes the year from characters 0 to 3 and the two-digit month from characters 5
				// to 6, so the title reads Top, getNum, then the month name and year.
				string date = RuntimeServices.op_Addition(string.Empty, array[2]["date"]);
				string monthName = getMonthName(date.Substring(5, 2));
				string monthAndYear = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, monthName), " "), date.Substring(0, 4)), string.Empty);
				hs_titel = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Top ", getNum), " "), monthAndYear), string.Empty);
				hs_spalte1 = "1.\n2.\n3.\n4.\n5.\n6.\n7.\n8.\n9.\n10.";
				hs_spalte4 = "11.\n12.\n13.\n14.\n15.\n16.\n17.\n18.\n19.\n20.";
				hs_spalte2 = string.Empty;
				hs_spalte3 = string.Empty;
				hs_spalte5 = string.Empty;
				hs_spalte6 = string.Empty;
				// Pairs start at index 4 and step by 2. The i values 4 to 22 are ten pairs that
				// fill the left columns beside ranks 1 to 10; pairs from 24 on go to the right
				// columns beside ranks 11 to 20.
				int i = 4;
				while (i < array.Length)
				{
					if (i < 23)
					{
						hs_spalte2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hs_spalte2, string.Empty), array[i]["nick"]), "\n");
						hs_spalte3 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hs_spalte3, string.Empty), array[i + 1]["score"]), "\n");
					}
					else
					{
						hs_spalte5 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hs_spalte5, string.Empty), array[i]["nick"]), "\n");
						hs_spalte6 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hs_spalte6, string.Empty), array[i + 1]["score"]), "\n");
					}
					i += 2;
				}
			}
			else
			{
				Debug.Log(RuntimeServices.op_Addition("WWW Error: ", urlCall.error));
				// On error the columns keep their loading text and only callbackError is called,
				// so it must not be null.
				callbackError.Invoke();
			}
		}
	}

	/// <summary>
	/// Maps a two-character month string from "01" to "12" to its English name; any other value
	/// comes back as its own string form, so "13" returns "13".
	/// </summary>
	public virtual string getMonthName(object getNum)
	{
		string text = RuntimeServices.op_Addition(string.Empty, getNum);
		if (RuntimeServices.EqualityOperator(getNum, "01"))
		{
			text = "January";
		}
		if (RuntimeServices.EqualityOperator(getNum, "02"))
		{
			text = "February";
		}
		if (RuntimeServices.EqualityOperator(getNum, "03"))
		{
			text = "March";
		}
		if (RuntimeServices.EqualityOperator(getNum, "04"))
		{
			text = "April";
		}
		if (RuntimeServices.EqualityOperator(getNum, "05"))
		{
			text = "May";
		}
		if (RuntimeServices.EqualityOperator(getNum, "06"))
		{
			text = "June";
		}
		if (RuntimeServices.EqualityOperator(getNum, "07"))
		{
			text = "July";
		}
		if (RuntimeServices.EqualityOperator(getNum, "08"))
		{
			text = "August";
		}
		if (RuntimeServices.EqualityOperator(getNum, "09"))
		{
			text = "September";
		}
		if (RuntimeServices.EqualityOperator(getNum, "10"))
		{
			text = "October";
		}
		if (RuntimeServices.EqualityOperator(getNum, "11"))
		{
			text = "November";
		}
		if (RuntimeServices.EqualityOperator(getNum, "12"))
		{
			text = "December";
		}
		return text;
	}

	public virtual IEnumerator saveHighscore(string getNick, int getScore, Action callback, Action callbackError)
	{
		Debug.Log("Save function called");
		if (gamestatsSessionInited)
		{
			string url = "http://www.gamestats.ch/save.php";
			Debug.Log(RuntimeServices.op_Addition("Try to save Highscore! URL: ", url));
			WWWForm form = new WWWForm();
			form.AddField("game_id", gamestatsNumb);
			form.AddField("nick", getNick);
			form.AddField("score", getScore);
			// The check value is the score placed between two fixed strings, hashed with
			// md5functions.Md5Sum and cut to its first 30 characters; it is sent as cnnc alongside
			// the score.
			string cnnc = md5functions.Md5Sum(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SALT_PREFIX_PLACEHOLDER", getScore), "SALT_SUFFIX_PLACEHOLDER")).Substring(0, 30);
			form.AddField("cnnc", cnnc);
			Debug.Log("CNNC computed");
			WWW urlCall = new WWW(url, form);
			yield return urlCall;
			if (urlCall.error == null)
			{
				Debug.Log("Highscore saved!");
				Debug.Log(urlCall.text);
				// callback runs only on success and callbackError only on error; neither runs when
				// no session is inited.
				callback.Invoke();
			}
			else
			{
				Debug.Log(RuntimeServices.op_Addition("WWW Error: ", urlCall.error));
				callbackError.Invoke();
			}
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so the first call on a device stores 1 and
	/// reports 1, and every later run reports 2.
	/// </summary>
	private int checkGameStatsFirstVisitStatus()
	{
		int result = 0;
		if (PlayerPrefs.GetInt("GamestatsFirstVisit") == 0)
		{
			PlayerPrefs.SetInt("GamestatsFirstVisit", 1);
			result = 1;
		}
		else
		{
			result = 2;
		}
		return result;
	}

	/// <summary>
	/// Counter of visits not yet posted, kept in PlayerPrefs across runs and incremented once per
	/// run from the constructor.
	/// </summary>
	private void AddGameStatsSaveTask()
	{
		int tasks = PlayerPrefs.GetInt("GamestatsSaveTasks");
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Add a stats save task to existing ones (", tasks), "->"), tasks + 1), ")"));
		PlayerPrefs.SetInt("GamestatsSaveTasks", tasks + 1);
	}

	/// <summary>
	/// Decrements the counter after a successful post and returns the new value, which drives the
	/// loop in saveGamestats.
	/// </summary>
	private int RemoveAndGetGameStatsSaveTask()
	{
		int tasks = PlayerPrefs.GetInt("GamestatsSaveTasks");
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Remove a stats save task from existing ones (", tasks), "->"), tasks - 1), ")"));
		PlayerPrefs.SetInt("GamestatsSaveTasks", tasks - 1);
		return tasks - 1;
	}

	public virtual void Main()
	{
	}
}
