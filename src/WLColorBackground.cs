/*
 * Records highlighted runs of text as marks that carry their highlight colour. GetColorBackgrounds
 * uses Word's Find with the highlight flag set and no search text, and handles each hit as one
 * highlighted run. The start command later fills #COLOR in the COLOR_BG item with the colour as a
 * six-digit hex string from WLRGB.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLColorBackground.
	/// </summary>
	internal class WLColorBackground:WLDocumentMark
	{
		#region attributes
		private long _color;
		#endregion
		#region operations
		public WLColorBackground(long color, long startpos, long endpos)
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
				// The stored value goes through WLRGB.GetHTMLColor, so an automatic colour would
				// be written as 000000.
				result += WLConfiguration.GetTranslationTableItem("COLOR_BG").Start.Replace("#COLOR", WLRGB.GetHTMLColor(_color));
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
				result += WLConfiguration.GetTranslationTableItem("COLOR_BG").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public static void GetColorBackgrounds()
		{
			WLConvertor.Log.WriteLine("Converting color backgrounds (highlights).");
			object missing = System.Reflection.Missing.Value;
			Word.Range range;
			WLConvertor.WordApp.Selection.WholeStory();
			WLConvertor.WordApp.Selection.Find.Format = false;
			WLConvertor.WordApp.Selection.Find.Text = "";
			WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
			WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
			WLConvertor.WordApp.Selection.Find.Forward = true;
			// The search text is empty and Highlight is set, so hits are picked by highlighting
			// rather than by their text.
			WLConvertor.WordApp.Selection.Find.Highlight = 1; //highlighted - whatever color
			WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing, 
				missing, missing, missing, missing, missing, missing, missing,
				missing, missing, missing, missing, missing);
			// Ends when Find reports no hit or when the next search returns the same range as the
			// previous one.
			while (WLConvertor.WordApp.Selection.Find.Found == true) 
			{
				range = WLConvertor.WordApp.Selection.Range;
				try
				{					
					Word.WdColor col = WLRGB.GetWordColor(range.HighlightColorIndex);
					// No mark is made when the run's text is empty after low-ASCII characters are
					// removed. No mark is made either when GetWordColor maps the index to
					// automatic, which happens for any index missing from its table.
					if ((WLCharTranslation.RemoveLowAsciiChars(range.Text)!="") && (col!=Word.WdColor.wdColorAutomatic))
					{
						WLColorBackground bg = new WLColorBackground((int)col, range.Start, range.End);
						WLMarks.AddStartAndEndMark(bg);
					}
				}
				catch (Exception e)
				{
					// A failure on one run is logged, and the scan goes on to the next hit.
					WLConvertor.Log.WriteLine(e.Message);
				}
				//finding the next element
				WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing,
					missing, missing, missing, missing, missing, missing, missing,
					missing, missing, missing, missing, missing);
				//if this is the last match, stop searching
				if ((WLConvertor.WordApp.Selection.Range.Start == range.Start) && 
					(WLConvertor.WordApp.Selection.Range.End == range.End))
					return;
			}
			
		}
		#endregion
	}
}
