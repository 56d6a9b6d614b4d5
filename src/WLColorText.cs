using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLColorText.
	/// </summary>
	internal class WLColorText:WLDocumentMark
	{
		#region Atributes
		private long _color;
		#endregion
		#region Operations
		public WLColorText(long color, long startpos, long endpos)
		{
			_color = color;
			this.StartPos = startpos;
			this.EndPos = endpos;
		}
		
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result += WLConfiguration.GetTranslationTableItem("COLOR_TEXT").Start.Replace("#COLOR", WLRGB.GetHTMLColor(_color));
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public override string GetEndCommand()
		{
			string result = "";
			try
			{
				result += WLConfiguration.GetTranslationTableItem("COLOR_TEXT").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		public static void GetColors()
		{
			WLConvertor.Log.WriteLine("Converting colors.");
			Word.WdColor prevColor = Word.WdColor.wdColorAutomatic; 
			long startchange=0;
			Word.WdColor actualColor;
			foreach(Word.Range range in WLConvertor.Doc.Characters)
			{
				actualColor = range.Font.Color;
				//first change of color
				if (prevColor == Word.WdColor.wdColorAutomatic)
				{
					//if the font color of this character is different from black and not default(i.e. from Hyperlink color)
					//mark this character as color changed, save color and startpos
					if ((actualColor != Word.WdColor.wdColorBlack) && (actualColor != Word.WdColor.wdColorAutomatic))
					{
						prevColor = actualColor;
						startchange = range.Start;
						continue;
					}
				}
				
				//if the color has changed
				if ((prevColor != Word.WdColor.wdColorAutomatic) & (actualColor != prevColor)) 
				{
					//checking, if the previouscharacter color is different than prevColor
					//this prevents marking hyperlinks or references or symbols
					try
					{
						object paramOne = 1;
						object unit = Word.WdUnits.wdCharacter;
						object prevStyle = range.Previous(ref unit, ref paramOne).Style;
						Word.Style style = WLConvertor.Doc.Styles.Item(ref prevStyle);
						if (style.Font.Color != prevColor)
						{
							WLColorText newBeginning = new WLColorText((int)prevColor, startchange, range.Start);
							WLMarks.AddStartAndEndMark(newBeginning);
						}
					}
					catch(Exception)
					{
						//this exception will be thrown, if this range is the only one or the first one
						//no mark is added in that case
					}
					//reset values for new cycle of looking for color changes
					startchange = 0;
					prevColor = Word.WdColor.wdColorAutomatic;
					//if this character is black, don't mark it
					if ((actualColor != Word.WdColor.wdColorBlack) && (actualColor != Word.WdColor.wdColorAutomatic)) 
					{
						startchange = range.Start;
						prevColor = actualColor;
					}
				}
			}
			if (prevColor != Word.WdColor.wdColorAutomatic)
				WLMarks.AddStartAndEndMark(new WLColorText((int)prevColor, startchange, WLConvertor.Doc.Content.End));
		}
		#endregion
	}
}
