/*
 * Finds bracketed citation keys in the document text and records each one as a mark over its
 * match. GetCitations drives Word's Find through the whole story and hands every hit to WLMarks.
 * The start and end commands later wrap that span with the BIBLIO_REFERENCE translation item, with
 * the key filling #NAME.
 */
using System;
using Word = Microsoft.Office.Interop.Word;


namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLCitation.
	/// </summary>
	internal class WLCitation : WLDocumentMark
	{
		#region Attributes
		private string _ref;
		#endregion

		#region Operations
		public WLCitation(string reference, int startpos, int endpos)
		{
			_ref = reference;
			this.StartPos = startpos;
			this.EndPos = endpos;
		}		
		
		public override string GetStartCommand()
		{
			string result = "";
			try 
			{
				result += WLConfiguration.GetTranslationTableItem("BIBLIO_REFERENCE").Start.Replace("#NAME", _ref);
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
				result += WLConfiguration.GetTranslationTableItem("BIBLIO_REFERENCE").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		
		public static void GetCitations()
		{
			object missing = System.Reflection.Missing.Value;
			Word.Range range;
			WLConvertor.WordApp.Selection.WholeStory();
			WLConvertor.WordApp.Selection.Find.Format = false;
			// Word wildcard pattern in which @ repeats the preceding class one or more times. It
			// matches keys such as [smith_99] or [a-1], but not [] or keys that contain spaces.
			WLConvertor.WordApp.Selection.Find.Text = @"\[[A-Za-z0-9_-]@\]";
			WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
			WLConvertor.WordApp.Selection.Find.MatchWildcards = true;
			WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
			WLConvertor.WordApp.Selection.Find.Forward = true;
			WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing, 
				missing, missing, missing, missing, missing, missing, missing,
				missing, missing, missing, missing, missing);
			// Loops until Find reports no hit, or until the next search returns the same range as
			// the previous one, which ends the scan at the final match.
			while (WLConvertor.WordApp.Selection.Find.Found == true) 
			{	
				range = WLConvertor.WordApp.Selection.Range;
				string reference = range.Text;
				//removing low-ASCII chars.
				reference = WLCharTranslation.RemoveLowAsciiChars(reference);
				//removing brackets []
				reference = reference.Replace("[","").Replace("]","");
				// The mark keeps the range of the whole match, so the brackets are covered too;
				// for example "[smith_99]" yields the key "smith_99" over all ten characters.
				WLMarks.AddStartAndEndMark(new WLCitation(reference, range.Start, range.End));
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
