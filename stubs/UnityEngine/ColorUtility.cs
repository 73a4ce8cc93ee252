// Stand-in for the Unity engine's ColorUtility (html colour strings).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class ColorUtility
	{
		static readonly Dictionary<string, uint> names = new Dictionary<string, uint>
		{
			{ "red", 0xff0000ff }, { "cyan", 0x00ffffff }, { "blue", 0x0000ffff }, { "darkblue", 0x0000a0ff },
			{ "lightblue", 0xadd8e6ff }, { "purple", 0x800080ff }, { "yellow", 0xffff00ff }, { "lime", 0x00ff00ff },
			{ "fuchsia", 0xff00ffff }, { "white", 0xffffffff }, { "silver", 0xc0c0c0ff }, { "grey", 0x808080ff },
			{ "black", 0x000000ff }, { "orange", 0xffa500ff }, { "brown", 0xa52a2aff }, { "maroon", 0x800000ff },
			{ "green", 0x008000ff }, { "olive", 0x808000ff }, { "navy", 0x000080ff }, { "teal", 0x008080ff },
			{ "aqua", 0x00ffffff }, { "magenta", 0xff00ffff },
		};

		/// Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default(Color);
			if (string.IsNullOrEmpty(htmlString)) return false;
			uint rgba;
			if (htmlString[0] != '#')
			{
				if (!names.TryGetValue(htmlString.ToLowerInvariant(), out rgba)) return false;
			}
			else
			{
				string hex = htmlString.Substring(1);
				if (hex.Length == 3 || hex.Length == 4)
				{
					string wide = "";
					foreach (char ch in hex) wide += new string(ch, 2);
					hex = wide;
				}
				if (hex.Length == 6) hex += "ff";
				if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba)) return false;
			}
			color = new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
			return true;
		}

		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}
}
