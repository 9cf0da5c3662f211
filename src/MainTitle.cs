/*
 * Title screen: it slides the logo and beetle image in, raises a three-part button strip from the
 * bottom, and splits clicks on that strip by horizontal thirds into highscores, game start and
 * credits. Layout sizes are recomputed from the screen on every OnGUI call, scaled from a
 * 1024-wide design. Highscores are fetched with Globals.gs.loadHighscore; its failure callback,
 * loadError, swaps the screen for a full-screen no-connection button until that is clicked.
 * Starting a game resets lives and score in Globals, slides the buttons out and grows the zoom
 * texture until CityScene loads.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MainTitle : MonoBehaviour
{
	public Texture2D beetleImg;
	public Texture2D titleImg;
	public Texture2D splashBlende;
	public Texture2D creditsContent;
	public Texture2D hsBackground;
	public Texture2D noConnection;
	public Texture2D btnsTitel;
	public Texture2D btnsTitel1;
	public Texture2D btnsTitel3;
	private bool doStart;
	private float scaleBlende;
	private float speedBlende = 1;
	private bool showConnectionError;
	private float imageOffsetBeetle;
	private float imageOffsetTitle;
	private float title_btn_width;
	private float title_btn_height;
	private float title_btn_y;
	private float btnsYoffset;
	private float title_instr_width;
	private float title_instr_height;
	private float contentOffset;
	public GUISkin customGUISkin;
	private int showContent = 1;
	public AudioClip Mouseclicksound;
	public AudioClip Mouseclicksound2;

	public MainTitle()
	{
		title_btn_width = Screen.width;
		// The strip height keeps the 1024 × 85 artwork ratio, e.g. 85 pixels on a 1024-wide screen
		// and about 64 on a 768-wide one.
		title_btn_height = title_btn_width / 1024 * 85;
		title_btn_y = Screen.height - title_btn_height;
		btnsYoffset = title_btn_height;
		title_instr_width = Screen.width;
		title_instr_height = title_instr_width / 1024 * 518;
	}

	public void Start()
	{
		// Game stats are saved when the title opens, in a coroutine that runs alongside the menu.
		StartCoroutine(Globals.gs.saveGamestats());
		Application.targetFrameRate = 30;
		// PlayerPrefs.GetInt gives 0 when the key is absent, so a first run shows a best score of
		// 0.
		Globals.bestScore = PlayerPrefs.GetInt("BestBeeScore");
		// Both images start a full screen width away from their place and slide in.
		imageOffsetBeetle = Screen.width;
		imageOffsetTitle = Screen.width;
		contentOffset = Screen.height;
		title_btn_width = Screen.width;
		title_btn_height = title_btn_width / 1024 * 85;
		title_btn_y = Screen.height - title_btn_height;
		// The buttons begin one strip height below the bottom edge.
		btnsYoffset = title_btn_height;
		title_instr_width = Screen.width;
		title_instr_height = title_instr_width / 1024 * 518;
	}

	public void OnGUI()
	{
		title_btn_width = Screen.width;
		title_btn_height = title_btn_width / 1024 * 85;
		title_btn_y = Screen.height - title_btn_height;
		title_instr_width = Screen.width;
		title_instr_height = title_instr_width / 1024 * 518;
		GUI.skin = customGUISkin;
		// Each call moves an image 1/20 of its remaining distance, so it eases in. The beetle
		// waits until the title offset is under a tenth of the beetle's own offset, e.g. below 100
		// on a 1000-wide screen.
		if (!(imageOffsetBeetle <= 0) && !(imageOffsetTitle >= imageOffsetBeetle / 10))
		{
			imageOffsetBeetle -= imageOffsetBeetle / 20;
		}
		if (!(imageOffsetTitle <= 0))
		{
			imageOffsetTitle -= imageOffsetTitle / 20;
		}
		if (!(contentOffset >= Screen.height))
		{
			contentOffset += 1 + contentOffset / 10;
		}
		// The buttons rise by 1/20 of the strip height per call and clamp at 0; after a start they
		// keep sinking off screen.
		if (!doStart)
		{
			if (!(btnsYoffset <= 0))
			{
				btnsYoffset -= title_btn_height / 20;
			}
			if (!(btnsYoffset >= 0))
			{
				btnsYoffset = 0;
			}
		}
		else
		{
			btnsYoffset += title_btn_height / 20;
		}
		// Integer sums keep the art ratios. At 1000 wide the beetle is 400 wide and 400 × 1000 ×
		// 458 / 566 / 1000 = 323 high, and the logo is 1000 - 10 × 2 = 980 wide.
		int l_titleImg_width = (int)Mathf.Round(Screen.width / 2.5f);
		int l_titleImg_y = (int)Mathf.Round(Screen.height / 20);
		int l_titleImg_height = (int)Mathf.Round(l_titleImg_width * 1000 * 458 / 566 / 1000);
		int l_gameLogo_width = (int)Mathf.Round(Screen.width - Screen.width / 100 * 2);
		int l_gameLogo_y = (int)Mathf.Round(l_titleImg_y + l_titleImg_height / 1.6f);
		int l_gameLogo_height = (int)Mathf.Round(l_gameLogo_width * 1000 * 184 / 753 / 1000);
		if (showConnectionError == true)
		{
			if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), noConnection))
			{
				showConnectionError = false;
			}
		}
		else
		{
			// The logo slides in from the left because its offset is subtracted; the beetle slides
			// in from the right because its offset is added.
			GUI.DrawTexture(new Rect(Mathf.Round(Screen.width / 100) - imageOffsetTitle, l_gameLogo_y, l_gameLogo_width, l_gameLogo_height), titleImg);
			GUI.DrawTexture(new Rect(l_titleImg_width - Mathf.Round(l_titleImg_width / 20) + imageOffsetBeetle, l_titleImg_y, l_titleImg_width, l_titleImg_height), beetleImg);
			Event l_event = Event.current;
			// The strip texture follows the open panel: showContent 2 for highscores and 3 for
			// credits.
			Texture2D buttonsImg = btnsTitel;
			if (showContent == 2)
			{
				buttonsImg = btnsTitel1;
			}
			if (showContent == 3)
			{
				buttonsImg = btnsTitel3;
			}
			if (GUI.Button(new Rect(0, title_btn_y + btnsYoffset, title_btn_width, title_btn_height), buttonsImg))
			{
				// Clicks are told apart by their x position within thirds of the width. The left
				// third toggles highscores and starts loading them, the right third toggles
				// credits, and the middle starts a game.
				if (!(l_event.mousePosition.x >= title_btn_width / 3))
				{
					doClickSound2();
					if (showContent != 2)
					{
						showContent = 2;
						StartCoroutine(Globals.gs.loadHighscore(0, 20, loadError));
					}
					else
					{
						showContent = 1;
					}
				}
				else if (!(l_event.mousePosition.x <= title_btn_width / 3 * 2))
				{
					doClickSound2();
					if (showContent != 3)
					{
						showContent = 3;
					}
					else
					{
						showContent = 1;
					}
				}
				else
				{
					showContent = 1;
					doClickSound();
					// A new game always begins with 3 lives and a score of 0; MainScript then
					// carries both across rounds.
					Globals.lives = 3;
					Globals.score = 0;
					doStart = true;
				}
			}
			Text l_titleText;
			Text l_highscoreText;
			if (showContent == 2)
			{
				// The panel sits above the strip and overlaps it by a quarter of the strip height.
				GUI.DrawTexture(new Rect(0, title_btn_y - title_instr_height + title_btn_height / 4, title_instr_width, title_instr_height), hsBackground);
				l_titleText = new Text();
				l_titleText.font = "FontSyntax";
				l_titleText.size = (int)(title_btn_height / 2);
				l_titleText.x = (int)(title_instr_width / 2);
				l_titleText.y = (int)(title_btn_y - title_instr_height + title_btn_height / 2);
				l_titleText.align = "center";
				l_titleText.valign = "top";
				l_titleText.Write(RuntimeServices.op_Addition("Personal best: ", Globals.bestScore));
				l_highscoreText = new Text();
				l_highscoreText.font = "FontSyntax";
				l_highscoreText.size = (int)(title_btn_height / 2);
				l_highscoreText.lineSpacing = 0;
				l_highscoreText.x = (int)(title_instr_width / 2);
				l_highscoreText.y = (int)(title_btn_y - title_instr_height + title_btn_height / 0.75f);
				l_highscoreText.align = "center";
				l_highscoreText.valign = "top";
				l_highscoreText.Write(RuntimeServices.op_Addition(string.Empty, Gamestats.hs_titel));
				// One Text object is reused for all six columns. Each column is shrunk and moved
				// relative to the centre, at -1/3, -1/3.5, -1/10, +1/12, +1/7 and +1/3 of the
				// width, with right or left alignment.
				l_highscoreText.size = (int)(title_btn_height / 3);
				l_highscoreText.x = (int)(title_instr_width / 2 - title_instr_width / 3);
				l_highscoreText.y = (int)(title_btn_y - title_instr_height + title_btn_height / 0.75f + title_btn_height / 1.5f);
				l_highscoreText.align = "right";
				l_highscoreText.Write(Gamestats.hs_spalte1);
				l_highscoreText.x = (int)(title_instr_width / 2 - title_instr_width / 3.5f);
				l_highscoreText.align = "left";
				l_highscoreText.Write(Gamestats.hs_spalte2);
				l_highscoreText.x = (int)(title_instr_width / 2 - title_instr_width / 10);
				l_highscoreText.align = "right";
				l_highscoreText.Write(Gamestats.hs_spalte3);
				l_highscoreText.x = (int)(title_instr_width / 2 + title_instr_width / 12);
				l_highscoreText.align = "right";
				l_highscoreText.Write(Gamestats.hs_spalte4);
				l_highscoreText.x = (int)(title_instr_width / 2 + title_instr_width / 7);
				l_highscoreText.align = "left";
				l_highscoreText.Write(Gamestats.hs_spalte5);
				l_highscoreText.x = (int)(title_instr_width / 2 + title_instr_width / 3);
				l_highscoreText.align = "right";
				l_highscoreText.Write(Gamestats.hs_spalte6);
			}
			if (showContent == 3)
			{
				GUI.DrawTexture(new Rect(0, title_btn_y - title_instr_height + title_btn_height / 4, title_instr_width, title_instr_height), creditsContent);
			}
			if (doStart == true)
			{
				// The zoom grows by 0.2 per call from 0, reaching 6 after about 30 calls, and then
				// the game scene loads.
				scaleBlende += speedBlende * speedBlende / 5;
				GUI.DrawTexture(new Rect(Screen.width / 2 - scaleBlende * Screen.width / 2, Screen.height / 2 - scaleBlende * Screen.height / 2, scaleBlende * Screen.width, scaleBlende * Screen.height), splashBlende);
				if (!(scaleBlende < 6))
				{
					Application.LoadLevel("CityScene");
				}
			}
		}
	}

	/// <summary>
	/// Failure callback for the highscore load: it closes the panel and shows the full-screen error
	/// button.
	/// </summary>
	public virtual void loadError()
	{
		showContent = 1;
		showConnectionError = true;
	}

	public virtual void doClickSound()
	{
		playSound(Mouseclicksound, Camera.mainCamera.transform.position, 1);
	}

	/// <summary>
	/// Plays a one-shot clip at the given point; both click helpers pass the main camera position.
	/// </summary>
	public virtual void playSound(AudioClip clip, Vector3 position, float volume)
	{
		AudioSource.PlayClipAtPoint(clip, position);
	}

	public virtual void doClickSound2()
	{
		playSound(Mouseclicksound2, Camera.mainCamera.transform.position, 1);
	}

	public virtual void Update()
	{
	}
}
