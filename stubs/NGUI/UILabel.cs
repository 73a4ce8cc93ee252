// Stand-in for the NGUI widget kit: UILabel and NGUIText; text is measured with a fixed glyph width, not drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	/// <summary>The languages a label can be shown in; their order is the game's language number.</summary>
	public enum Language { ja, en, ko, zh, SCH, de, fr, es, it, pl, pt, ru, no, sv, da, nl, fi, el, et, lt, sk, sl, th, ms, id }

	string mText = "";
	int mFontSize = 16;
	NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	Overflow mOverflow = Overflow.ShrinkContent;
	int mMaxLineCount = 0;
	int mSpacingX = 0;
	int mSpacingY = 0;
	Color mEffectColor = Color.black;
	bool mApplyGradient = false;
	Color mGradientTop = Color.white;
	Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	GameObject mTargetLanguage;

	/// <summary>The object whose language the label's font follows.</summary>
	public GameObject targetLanguage { get { return mTargetLanguage; } set { mTargetLanguage = value; } }

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			ProcessText();
		}
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); ProcessText(); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; ProcessText(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	/// <summary>Size of the text as it is laid out, markup left out.</summary>
	public Vector2 printedSize { get; private set; }

	/// <summary>Fonts are built in, so a label's language font is always in place.</summary>
	public bool isOnChangedLanguageFont() { return true; }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
	}

	/// <summary>Lays the text out into lines and resizes the label as its overflow asks.</summary>
	void ProcessText()
	{
		bool wrap = mOverflow != Overflow.ResizeFreely;
		List<string> lines = NGUIText.WrapText(NGUIText.StripSymbols(mText), mFontSize, mSpacingX, wrap ? width : int.MaxValue, mMaxLineCount);
		float w = 0f;
		foreach (string line in lines) w = Mathf.Max(w, NGUIText.CalculateWidth(line, mFontSize, mSpacingX));
		int count = Mathf.Max(lines.Count, 1);
		float h = count * mFontSize + (count - 1) * mSpacingY;
		if (mOverflow == Overflow.ResizeFreely) SetDimensions(Mathf.CeilToInt(w), Mathf.CeilToInt(h));
		else if (mOverflow == Overflow.ResizeHeight) SetDimensions(width, Mathf.CeilToInt(h));
		else if (mOverflow == Overflow.ClampContent) h = Mathf.Min(h, height);
		printedSize = new Vector2(w, h);
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	static readonly Regex symbols = new Regex(
		@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	/// <summary>Leaves out NGUI's markup: colours, styles and links.</summary>
	public static string StripSymbols(string text)
	{
		return string.IsNullOrEmpty(text) ? "" : symbols.Replace(text, "");
	}

	/// <summary>Narrow (Latin) glyphs are half the font size wide, the rest the full size.</summary>
	public static float GlyphWidth(char c, int fontSize)
	{
		return c < 0x100 ? fontSize * 0.5f : fontSize;
	}

	public static float CalculateWidth(string line, int fontSize, int spacingX)
	{
		float w = 0f;
		for (int i = 0; i < line.Length; ++i) w += GlyphWidth(line[i], fontSize) + (i > 0 ? spacingX : 0);
		return w;
	}

	/// <summary>Breaks at new lines and, where a line outgrows maxWidth, before the glyph that overflows.</summary>
	public static List<string> WrapText(string text, int fontSize, int spacingX, int maxWidth, int maxLines)
	{
		List<string> lines = new List<string>();
		foreach (string raw in text.Split('\n'))
		{
			int start = 0;
			float w = 0f;
			for (int i = 0; i < raw.Length; ++i)
			{
				float gw = GlyphWidth(raw[i], fontSize) + (i > start ? spacingX : 0);
				if (i > start && w + gw > maxWidth)
				{
					lines.Add(raw.Substring(start, i - start));
					start = i;
					w = GlyphWidth(raw[i], fontSize);
				}
				else w += gw;
			}
			lines.Add(raw.Substring(start));
		}
		if (maxLines > 0 && lines.Count > maxLines) lines.RemoveRange(maxLines, lines.Count - maxLines);
		return lines;
	}
}
