/*
 * A zero-width reference mark. At its position the start command emits the complete NOTE_REFERENCE
 * item with the name in #NAME. The end command returns "" and logs the call.
 */
using System;


namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLNoteReference.
	/// </summary>
	internal class WLNoteReference : WLDocumentMark
	{
		#region Attributes
		private string _name;
		#endregion
		#region Operations
		public WLNoteReference(string name, int pos)
		{
			_name = name;
			// Start and end are the same position, so text is inserted at one point.
			this.StartPos = this.EndPos = pos;
		}
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("NOTE_REFERENCE").Start.Replace("#NAME", _name);
				result += WLConfiguration.GetTranslationTableItem("NOTE_REFERENCE").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}
		public override string GetEndCommand()
		{
			WLConvertor.Log.WriteLine("WLNoteReference.GetEndCommand() always returns empty string.");
			return "";
		}
		#endregion
	}
}
