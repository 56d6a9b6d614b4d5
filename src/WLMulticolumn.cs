using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// A section of the document set in more than one text column, written inside the
	/// MULTICOLUMN item (#COLS = number of columns).
	/// </summary>
	internal class WLMulticolumn : WLDocumentMark
	{
		#region Attributes
		private int _columns;
		#endregion

		#region Operations
		/// <summary>
		/// Creates the mark of a section with several columns.
		/// </summary>
		/// <param name="columns">number of text columns</param>
		/// <param name="startpos">start of the section</param>
		/// <param name="endpos">end of the section</param>
		public WLMulticolumn(int columns, int startpos, int endpos)
		{
			_columns = columns;
			this.StartPos = startpos;
			this.EndPos = endpos;
		}

		/// <summary>
		/// Adds start and end marks around each section of more than one text column.
		/// </summary>
		public static void GetMulticolumns()
		{
			WLConvertor.Log.WriteLine("Converting multicolumn sections");
			foreach (Word.Section section in WLConvertor.Doc.Sections)
			{
				int columns = section.PageSetup.TextColumns.Count;
				if (columns > 1)
					WLMarks.AddStartAndEndMark(new WLMulticolumn(columns, section.Range.Start, section.Range.End));
			}
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("MULTICOLUMN").Start.Replace("#COLS", _columns.ToString());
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
				result = WLConfiguration.GetTranslationTableItem("MULTICOLUMN").End.Replace("#COLS", _columns.ToString());
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		#endregion
	}
}
