using System.Collections;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// A tab character of the document, written as the TAB item.
	/// </summary>
	internal class WLTab : WLDocumentMark
	{
		#region Operations
		/// <summary>
		/// Creates the mark of a tab character.
		/// </summary>
		/// <param name="position">position of the tab character</param>
		public WLTab(int position)
		{
			this.StartPos = this.EndPos = position;
		}

		/// <summary>
		/// Adds a mark at each tab character of the document.
		/// </summary>
		public static void GetTabs()
		{
			WLConvertor.Log.WriteLine("Converting tabs");
			foreach (int position in FindPositions("\t"))
				WLMarks.AddStartMark(new WLTab(position));
		}

		/// <summary>
		/// Finds the start positions of every occurrence of a literal text in the document.
		/// </summary>
		/// <param name="text">text to find</param>
		/// <returns>list of the positions (int)</returns>
		public static ArrayList FindPositions(string text)
		{
			object missing = System.Reflection.Missing.Value;
			ArrayList positions = new ArrayList();
			Word.Range range;
			WLConvertor.WordApp.Selection.WholeStory();
			WLConvertor.WordApp.Selection.Find.ClearFormatting();
			WLConvertor.WordApp.Selection.Find.Format = false;
			WLConvertor.WordApp.Selection.Find.Text = text;
			WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
			WLConvertor.WordApp.Selection.Find.MatchWildcards = false;
			WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
			WLConvertor.WordApp.Selection.Find.Forward = true;
			WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing,
				missing, missing, missing, missing, missing, missing, missing,
				missing, missing, missing, missing, missing);
			while (WLConvertor.WordApp.Selection.Find.Found == true)
			{
				range = WLConvertor.WordApp.Selection.Range;
				positions.Add(range.Start);
				WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing,
					missing, missing, missing, missing, missing, missing, missing,
					missing, missing, missing, missing, missing);
				//if this is the last match, stop searching
				if ((WLConvertor.WordApp.Selection.Range.Start == range.Start) &&
					(WLConvertor.WordApp.Selection.Range.End == range.End))
					break;
			}
			return positions;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("TAB").Start;
				result += WLConfiguration.GetTranslationTableItem("TAB").End;
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public override string GetEndCommand()
		{
			return "";
		}
		#endregion
	}
}
