/*
 * Wraps a span of text that cites a numbered equation. The start command fills #NAME of the
 * MATH_REFERENCE item with the equation's name, and the end command returns that item's end text.
 * A missing item is logged and yields "".
 */
using System;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLEquationReference.
	/// </summary>
	internal class WLEquationReference : WLDocumentMark
	{
		#region Attributes
		private string _label;
		#endregion
		#region Operations
		/// <summary>
		/// The label is the generated name, such as eq1, not the label printed in the document.
		/// </summary>
		public WLEquationReference(string label, int startpos, int endpos) 
		{
			_label = label;
			this.StartPos = startpos;
			this.EndPos = endpos;
		}
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				result += WLConfiguration.GetTranslationTableItem("MATH_REFERENCE").Start.Replace("#NAME", _label);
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
				result += WLConfiguration.GetTranslationTableItem("MATH_REFERENCE").End;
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
