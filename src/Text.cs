using System;
using UnityEngine;

[Serializable]
public class Text
{
	public string font;

	public int size;

	public int x;

	public int y;

	public string align;

	public string valign;

	public int lineSpacing;

	public Text()
	{
		align = "left";
		valign = "top";
	}

	// Draws each line of the text below the last, anchored at x by align and at y by valign.
	public virtual void Write(string getText)
	{
		string[] lines = getText.Split('\n');
		int lineHeight = size + lineSpacing;
		float top = y;
		if (valign == "middle")
		{
			top -= lines.Length * lineHeight / 2f;
		}
		if (valign == "bottom")
		{
			top -= lines.Length * lineHeight;
		}
		for (int i = 0; i < lines.Length; i++)
		{
			float width = lines[i].Length * size / 2f;
			float left = x;
			if (align == "center")
			{
				left -= width / 2;
			}
			if (align == "right")
			{
				left -= width;
			}
			if (lines[i] != string.Empty)
			{
				GUI.Label(new Rect(left, top + i * lineHeight, width, size), lines[i]);
			}
		}
	}
}
