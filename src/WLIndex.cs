using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// The place of the index (INDEX field), written as the INDEX item.
	/// </summary>
	internal class WLIndex : WLDocumentMark
	{
		#region Operations
		/// <summary>
		/// Takes the place of the field, before the field is deleted.
		/// </summary>
		/// <param name="field">INDEX field</param>
		public WLIndex(Word.Field field)
		{
			field.Select();
			this.StartPos = this.EndPos = WLConvertor.WordApp.Selection.Start;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("INDEX").Start;
				result += WLConfiguration.GetTranslationTableItem("INDEX").End;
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
