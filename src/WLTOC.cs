using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// The place of the table of contents (TOC field), written as the TOC item.
	/// </summary>
	internal class WLTOC : WLDocumentMark
	{
		#region Operations
		/// <summary>
		/// Takes the place of the field, before the field is deleted.
		/// </summary>
		/// <param name="field">TOC field</param>
		public WLTOC(Word.Field field)
		{
			field.Select();
			this.StartPos = this.EndPos = WLConvertor.WordApp.Selection.Start;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("TOC").Start;
				result += WLConfiguration.GetTranslationTableItem("TOC").End;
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
