/*
 * Emits each Word footnote inline at its reference. GetFootnotes registers a start-only mark for
 * every footnote. The start command writes the FOOTNOTE start text, then the note text with
 * low-ASCII, LaTeX special and other special characters handled, then the FOOTNOTE end text.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLFootnote.
	/// </summary>
	internal class WLFootnote : WLDocumentMark
	{
		#region attributes
		Word.Footnote _footnote;
		#endregion
		#region operations
		public WLFootnote(Word.Footnote footnote)
		{
			_footnote = footnote;
			// Zero-width mark placed at the footnote's reference position.
			this.StartPos = this.EndPos = footnote.Reference.Start;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("FOOTNOTE").Start;
				// If only the end lookup fails, the returned result still holds the start text and
				// the content.
				result += WLCharTranslation.TranslateSpecialChars(WLCharTranslation.TranslateSpecialLatexChars(WLCharTranslation.RemoveLowAsciiChars(_footnote.Range.Text)));
				result += WLConfiguration.GetTranslationTableItem("FOOTNOTE").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public override string GetEndCommand()
		{
			WLConvertor.Log.WriteLine("WLFootnote.GetEndCommand always returns empty string.");
			return "";
		}

		public static void GetFootnotes()
		{
			WLConvertor.Log.WriteLine("Converting footnotes");
			foreach (Word.Footnote footnote in WLConvertor.Doc.Footnotes)
			{
				WLFootnote newFootnote = new WLFootnote(footnote);
				WLMarks.AddStartMark(newFootnote);
			}
		}

		#endregion
	}
}
