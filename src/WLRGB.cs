/*
 * Converts Word colour values. It splits a packed colour into channels, formats it as a six-digit
 * upper-case hex string, and maps highlight indexes to colours.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLRGB.
	/// </summary>
	internal class WLRGB
	{
		/// <summary>
		/// Red is the lowest byte, green the next byte and blue the third, so the value 255 is pure
		/// red.
		/// </summary>
		public static int GetRed(long col)
		{
			return (int)(col%256);
		}

		public static int GetGreen(long col)
		{
			return (int)((col/256)%256);
		}

		public static int GetBlue(long col)
		{
			// No modulo is taken here, so the result is a single byte only when the value has
			// already been masked to 24 bits, as GetHTMLColor does.
			return (int)((col/256)/256);
		}

		public static string GetHTMLColor(long col)
		{
			// The automatic colour is written as black.
			if (col == (long)WdColor.wdColorAutomatic)
				col = 0;
			col &= 0xFFFFFF;
			string red = System.Convert.ToString(GetRed(col), 16);
			red = red.ToUpper();
			string green = System.Convert.ToString(GetGreen(col), 16);
			green = green.ToUpper();
			string blue = System.Convert.ToString(GetBlue(col), 16);
			blue = blue.ToUpper();
			// Single hex digits are padded to two. For example 65535 gives red FF, green FF and
			// blue "0" padded to "00", so the result is "FFFF00".
			if (red.Length == 1)
				red = "0" + red;
			if (green.Length == 1)
				green = "0" + green;
			if (blue.Length == 1)
				blue = "0" + blue;
			return red + green + blue;
		}

		/// <summary>
		/// Any index not listed here, including white and no highlight, maps to automatic, and
		/// WLColorBackground skips runs with that result.
		/// </summary>
		public static WdColor GetWordColor(WdColorIndex colorindex)
		{
			switch (colorindex)
			{
				case WdColorIndex.wdBlack:
					return WdColor.wdColorBlack;
				case WdColorIndex.wdBlue:
					return WdColor.wdColorBlue;
				case WdColorIndex.wdBrightGreen:
					return WdColor.wdColorBrightGreen;
				case WdColorIndex.wdDarkBlue:
					return WdColor.wdColorDarkBlue;
				case WdColorIndex.wdDarkRed:
					return WdColor.wdColorDarkRed;
				case WdColorIndex.wdDarkYellow:
					return WdColor.wdColorDarkYellow;
				case WdColorIndex.wdGray25:
					return WdColor.wdColorGray25;
				case WdColorIndex.wdGray50:
					return WdColor.wdColorGray50;
				case WdColorIndex.wdGreen:
					return WdColor.wdColorGreen;
				case WdColorIndex.wdPink:
					return WdColor.wdColorPink;
				case WdColorIndex.wdRed:
					return WdColor.wdColorRed;
				case WdColorIndex.wdTeal:
					return WdColor.wdColorTeal;
				case WdColorIndex.wdTurquoise:
					return WdColor.wdColorTurquoise;
				case WdColorIndex.wdViolet:
					return WdColor.wdColorViolet;
				case WdColorIndex.wdYellow:
					return WdColor.wdColorYellow;
				default:
					return WdColor.wdColorAutomatic;
			}
		}
	}
}
