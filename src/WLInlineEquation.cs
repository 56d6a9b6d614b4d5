/*
 * Marks short spans of plain text as inline equations and wraps them in the EQUATION_INLINE item.
 * IsEquation decides which strings qualify.
 */
using System.Text.RegularExpressions;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLInlineEquation.
	/// </summary>
	internal class WLInlineEquation : WLDocumentMark
	{
		/// <summary>
		/// Each pattern must match the whole string: a single letter such as "x", digits such as
		/// "42", a relation such as "a = 5", a pair such as "(x, 3)" or a call such as "sin(x)".
		/// </summary>
		private static string[] EquationRegexp = 
			{
				"[a-zA-Z]",
				"[0-9]+",
				@"([a-zA-Z]|[0-9]+)[ ]*[=<>\+\*\-/]+[ ]*([a-zA-Z]|[0-9]+)",
				@"\(([a-zA-Z]|[0-9]+)[ ]*,[ ]*([a-zA-Z]|[0-9]+)\)",
				@"[a-zA-Z]+\(([a-zA-Z]|[0-9]+)\)"
			};
		#region Operations
		public WLInlineEquation(int startpos, int endpos)
		{
			this.StartPos = startpos;
			this.EndPos = endpos;
		}
		public override string GetStartCommand()
		{
			string result = "";
			try
			{	
				result += WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").Start;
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
				result += WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public static bool IsEquation(string str)
		{
			foreach(string s in EquationRegexp)
			{
				// The regex is anchored with ^ and $ and rebuilt on every call. The first pattern
				// that matches returns true, and an empty string matches none of them, so it gives
				// false.
				Regex rx = new Regex("^" + s + "$");
				if (rx.Match(str).Success)
					return true;
			}
			return false;
		}
		#endregion
	}
}
