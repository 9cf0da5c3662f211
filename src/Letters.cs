/*
 * Draws a word on screen from per-letter textures held in public Texture2D fields, right-aligned
 * to a given x. printWord turns its argument into a string and draws one square glyph per
 * character. getLetImg picks the texture for each uppercase letter or space.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Letters : MonoBehaviour
{
	public Texture2D LetterA;

	public Texture2D LetterB;

	public Texture2D LetterC;

	public Texture2D LetterD;

	public Texture2D LetterE;

	public Texture2D LetterF;

	public Texture2D LetterG;

	public Texture2D LetterH;

	public Texture2D LetterI;

	public Texture2D LetterJ;

	public Texture2D LetterK;

	public Texture2D LetterL;

	public Texture2D LetterM;

	public Texture2D LetterN;

	public Texture2D LetterO;

	public Texture2D LetterP;

	public Texture2D LetterQ;

	public Texture2D LetterR;

	public Texture2D LetterS;

	public Texture2D LetterT;

	public Texture2D LetterU;

	public Texture2D LetterV;

	public Texture2D LetterW;

	public Texture2D LetterX;

	public Texture2D LetterY;

	public Texture2D LetterZ;

	/// <summary>
	/// Drawn for a space character.
	/// </summary>
	public Texture2D LetterEmpty;

	public float scale;

	private string t_letStr;

	public Letters()
	{
		scale = 1f;
		t_letStr = string.Empty;
	}

	/// <summary>
	/// Must be called from GUI code such as OnGUI, because it draws with GUI.DrawTexture.
	/// </summary>
	public virtual void printWord(object getString, int getPositionX, int getPositionY, float getHeight)
	{
		t_letStr = RuntimeServices.op_Addition(string.Empty, getString);
		int length = t_letStr.Length;
		// Glyphs are laid out in 51-unit squares, and letterScale maps that size to getHeight; for
		// example, a height of 25.5 gives 0.5.
		float letterScale = getHeight / 51;
		for (int i = 0; i < length; i++)
		{
			// Glyph i sits (length - i) * 40 + 8 units left of getPositionX, so the word ends at
			// the given x and neighbouring glyphs overlap by 11 units. Example at scale 1 with
			// "AB": A is at x - 88 and B at x - 48, so the right edge of B is at x + 3.
			GUI.DrawTexture(new Rect(getPositionX - ((length - i) * 40f + 8f) * letterScale, getPositionY, 51 * letterScale, 51 * letterScale), getLetImg(t_letStr.Substring(i, 1)));
		}
	}

	/// <summary>
	/// Only uppercase A to Z and a space are matched; lowercase letters, digits and any other
	/// character return null.
	/// </summary>
	public virtual Texture2D getLetImg(object getVal)
	{
		if (RuntimeServices.EqualityOperator(getVal, "A"))
		{
			return LetterA;
		}
		if (RuntimeServices.EqualityOperator(getVal, "B"))
		{
			return LetterB;
		}
		if (RuntimeServices.EqualityOperator(getVal, "C"))
		{
			return LetterC;
		}
		if (RuntimeServices.EqualityOperator(getVal, "D"))
		{
			return LetterD;
		}
		if (RuntimeServices.EqualityOperator(getVal, "E"))
		{
			return LetterE;
		}
		if (RuntimeServices.EqualityOperator(getVal, "F"))
		{
			return LetterF;
		}
		if (RuntimeServices.EqualityOperator(getVal, "G"))
		{
			return LetterG;
		}
		if (RuntimeServices.EqualityOperator(getVal, "H"))
		{
			return LetterH;
		}
		if (RuntimeServices.EqualityOperator(getVal, "I"))
		{
			return LetterI;
		}
		if (RuntimeServices.EqualityOperator(getVal, "J"))
		{
			return LetterJ;
		}
		if (RuntimeServices.EqualityOperator(getVal, "K"))
		{
			return LetterK;
		}
		if (RuntimeServices.EqualityOperator(getVal, "L"))
		{
			return LetterL;
		}
		if (RuntimeServices.EqualityOperator(getVal, "M"))
		{
			return LetterM;
		}
		if (RuntimeServices.EqualityOperator(getVal, "N"))
		{
			return LetterN;
		}
		if (RuntimeServices.EqualityOperator(getVal, "O"))
		{
			return LetterO;
		}
		if (RuntimeServices.EqualityOperator(getVal, "P"))
		{
			return LetterP;
		}
		if (RuntimeServices.EqualityOperator(getVal, "Q"))
		{
			return LetterQ;
		}
		if (RuntimeServices.EqualityOperator(getVal, "R"))
		{
			return LetterR;
		}
		if (RuntimeServices.EqualityOperator(getVal, "S"))
		{
			return LetterS;
		}
		if (RuntimeServices.EqualityOperator(getVal, "T"))
		{
			return LetterT;
		}
		if (RuntimeServices.EqualityOperator(getVal, "U"))
		{
			return LetterU;
		}
		if (RuntimeServices.EqualityOperator(getVal, "V"))
		{
			return LetterV;
		}
		if (RuntimeServices.EqualityOperator(getVal, "W"))
		{
			return LetterW;
		}
		if (RuntimeServices.EqualityOperator(getVal, "X"))
		{
			return LetterX;
		}
		if (RuntimeServices.EqualityOperator(getVal, "Y"))
		{
			return LetterY;
		}
		if (RuntimeServices.EqualityOperator(getVal, "Z"))
		{
			return LetterZ;
		}
		if (RuntimeServices.EqualityOperator(getVal, " "))
		{
			return LetterEmpty;
		}
		return null;
	}

	public virtual void Main()
	{
	}
}
