/*
 * Handles Word endnotes in two ways. GetEndnotes registers a start-only mark at each endnote's
 * reference that emits the ENDNOTE_REFERENCE item filled with the number and the note text.
 * ConvertAllToBiblio instead writes all endnotes at once to WLConvertor.Out, as a section built
 * from the ENDNOTES_SECTION and ENDNOTE items. Both paths clean the text the same way: low-ASCII
 * characters are removed first, then LaTeX special characters are translated, then other special
 * characters.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLEndnote.
	/// </summary>
	internal class WLEndnote : WLDocumentMark
	{
		#region Attributes
		Word.Endnote _endnote;
		#endregion
		#region operations
		public WLEndnote(Word.Endnote endnote)
		{
			_endnote = endnote;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				string s = "";
				// A null range text is treated as an empty note.
				if (_endnote.Range.Text != null)
					s = _endnote.Range.Text;
				string start = WLConfiguration.GetTranslationTableItem("ENDNOTE_REFERENCE").Start;
				string translatedText = WLCharTranslation.TranslateSpecialChars(WLCharTranslation.TranslateSpecialLatexChars(WLCharTranslation.RemoveLowAsciiChars(s)));
				// #NUMBER receives the endnote's Index and #CONTENT the cleaned text. A missing
				// translation item is logged and leaves the result empty.
				result = start.Replace("#NUMBER", _endnote.Index.ToString());
				result = result.Replace("#CONTENT", translatedText);
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		
		public override string GetEndCommand()
		{
			WLConvertor.Log.WriteLine("WLEndnote.GetEndCommand() always returns empty string");
			return "";
		}

		public static void GetEndnotes()
		{
			if (WLConvertor.Doc.Endnotes.Count>0)
				WLConvertor.Log.WriteLine("Converting endnotes.");
			foreach (Word.Endnote endnote in WLConvertor.Doc.Endnotes)
			{	
				WLEndnote wlendnote = new WLEndnote(endnote);
				// Only StartPos is set, so EndPos keeps the 0 from the base constructor, and the
				// note is added as a start mark only.
				wlendnote.StartPos = endnote.Reference.Start;
				WLMarks.AddStartMark(wlendnote);
			}
		}

		public static void ConvertAllToBiblio()
		{
			if (WLConvertor.Doc.Endnotes.Count<=0)
				return;
			WLConvertor.Log.WriteLine("Converting endnotes to bibliography.");
			// A single try covers the whole section. A missing item stops the output at that
			// point, and anything already written to Out remains.
			try
			{
				string startSect = WLConfiguration.GetTranslationTableItem("ENDNOTES_SECTION").Start;
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(startSect));
				foreach(Word.Endnote endnote in WLConvertor.Doc.Endnotes)
				{
					string s = "";
					if (endnote.Range.Text != null)
						s = endnote.Range.Text;
					string start = WLConfiguration.GetTranslationTableItem("ENDNOTE").Start;
					string end = WLConfiguration.GetTranslationTableItem("ENDNOTE").End;
					WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(start.Replace("#NUMBER", endnote.Index.ToString())));
					WLConvertor.Out.Write(WLCharTranslation.TranslateSpecialChars(WLCharTranslation.TranslateSpecialLatexChars(WLCharTranslation.RemoveLowAsciiChars(s))));
					WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(end));
				}
				string endSect = WLConfiguration.GetTranslationTableItem("ENDNOTES_SECTION").End;
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(endSect));
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
		}

		#endregion
	}
}
