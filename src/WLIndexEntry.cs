using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// An index entry (XE field), written as the INDEX_ENTRY item (#NAME = the entry).
	/// </summary>
	internal class WLIndexEntry : WLDocumentMark
	{
		#region Attributes
		private string _name;
		#endregion

		#region Operations
		/// <summary>
		/// Takes the entry (the quoted text of the code, e.g. XE "Apple" gives Apple) and
		/// the place of an XE field, before the field is deleted.
		/// </summary>
		/// <param name="field">XE field</param>
		public WLIndexEntry(Word.Field field)
		{
			string code = field.Code.Text;
			Match quoted = Regex.Match(code, "\"([^\"]*)\"");
			if (quoted.Success)
				_name = quoted.Groups[1].Value;
			else
				_name = Regex.Replace(code.Trim(), "^XE", "").Trim();
			field.Select();
			this.StartPos = this.EndPos = WLConvertor.WordApp.Selection.Start;
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				string name = WLCharTranslation.TranslateSpecialChars(WLCharTranslation.TranslateSpecialLatexChars(_name));
				result = WLConfiguration.GetTranslationTableItem("INDEX_ENTRY").Start.Replace("#NAME", name);
				result += WLConfiguration.GetTranslationTableItem("INDEX_ENTRY").End.Replace("#NAME", name);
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
