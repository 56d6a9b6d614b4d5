/*
 * A zero-width reference mark placed at one position. Its start command emits the whole REFERENCE
 * or PAGE_REFERENCE translation item, with the target name in #NAME, and its end command is always
 * empty.
 */
using System;


namespace WordToLatex
{
	
	/// <summary>
	/// Summary description for WLCrossReference.
	/// </summary>
	internal class WLCrossReference : WLDocumentMark
	{
		#region Attributes
		private WLCrossReferenceType _type;
		private string _name;
		#endregion
		#region operations
		public WLCrossReference(WLCrossReferenceType type, string name, int pos)
		{
			_type = type;
			_name = name;
			// Start and end are the same position, so the mark inserts text at one point instead
			// of wrapping a span.
			this.StartPos = this.EndPos = pos;
		}
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				// There is no default branch, so any type other than the two handled here yields
				// an empty string.
				switch (_type) 
				{
					case WLCrossReferenceType.COMMON_REFERENCE:
						result = WLConfiguration.GetTranslationTableItem("REFERENCE").Start.Replace("#NAME", _name);
						result = result + WLConfiguration.GetTranslationTableItem("REFERENCE").End;
						break;
					case WLCrossReferenceType.PAGE_REFERENCE:
						result = WLConfiguration.GetTranslationTableItem("PAGE_REFERENCE").Start.Replace("#NAME", _name);
						result = result + WLConfiguration.GetTranslationTableItem("PAGE_REFERENCE").End;
						break;
				}
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		public override string GetEndCommand()
		{
			// Writes a log line on every call, even though the result never changes.
			WLConvertor.Log.WriteLine("WLCrossReference.GetEndCommand() always returns empty string as end command");
			return "";
		}

		#endregion
	}
}
