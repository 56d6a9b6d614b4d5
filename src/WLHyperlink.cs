/*
 * Wraps the text span of a hyperlink with the HYPERLINK translation item. The target address fills
 * #HREF in both the start string and the end string.
 */
using System;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLHyperlink.
	/// </summary>
	internal class WLHyperlink : WLDocumentMark
	{
		#region Attributes
		string _link;
		#endregion
		#region Operations
		public WLHyperlink(string link, int start, int end)
		{
			// The address is escaped for LaTeX once, when the mark is built, so both commands use
			// the escaped form. A missing item yields "".
			_link = WLCharTranslation.TranslateSpecialLatexChars(link);
			this.StartPos = start;
			this.EndPos = end;
		}
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("HYPERLINK").Start;
				result = result.Replace("#HREF", _link);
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
				result = WLConfiguration.GetTranslationTableItem("HYPERLINK").End;
				result = result.Replace("#HREF", _link);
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
