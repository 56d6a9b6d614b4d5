namespace WordToLatex
{
	/// <summary>
	/// A page break (char 12) of the document, written as the PAGE_BREAK item.
	/// </summary>
	internal class WLPageBreak : WLDocumentMark
	{
		#region Operations
		/// <summary>
		/// Creates the mark of a page break.
		/// </summary>
		/// <param name="position">position of the page break character</param>
		public WLPageBreak(int position)
		{
			this.StartPos = this.EndPos = position;
		}

		/// <summary>
		/// Adds a mark at each page break of the document.
		/// </summary>
		public static void GetPageBreaks()
		{
			WLConvertor.Log.WriteLine("Converting page breaks");
			foreach (int position in WLTab.FindPositions(((char)12).ToString()))
				WLMarks.AddStartMark(new WLPageBreak(position));
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("PAGE_BREAK").Start;
				result += WLConfiguration.GetTranslationTableItem("PAGE_BREAK").End;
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
