using System;
using Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLRGB.
	/// </summary>
	internal class WLRGB
	{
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
			return (int)((col/256)/256);
		}

		public static string GetHTMLColor(long col)
		{
			if (col == -16777216)
				col = 0;
			col &= 0xFFFFFF;
			string colstr1 = System.Convert.ToString(GetRed(col), 16);
			colstr1 = colstr1.ToUpper();
			string colstr2 = System.Convert.ToString(GetGreen(col), 16);
			colstr2 = colstr2.ToUpper();
			string colstr3 = System.Convert.ToString(GetBlue(col), 16);
			colstr3 = colstr3.ToUpper();
			if (colstr1.Length == 1)
				colstr1 = "0" + colstr1;
			if (colstr2.Length == 1)
				colstr2 = "0" + colstr2;
			if (colstr3.Length == 1)
				colstr3 = "0" + colstr3;
			string colstr = colstr1 + colstr2 + colstr3;
			return colstr;
		}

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
