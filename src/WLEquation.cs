/*
 * Converts MathType equation fields into LaTeX text marks, and later links references to numbered
 * equations. Init must run first: it resets the counter, creates the label table and uses the
 * TDL_FILENAME option to decide whether the target is TeX. Each constructor call deletes its field
 * from the document, and the mark is placed where the field was. Numbered equations store their
 * printed label in the table. GetNumberedEquationsReferences then searches the document for each
 * label and adds a WLEquationReference that carries the generated name.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.Text.RegularExpressions;
using System.Collections;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLEquation.
	/// </summary>
	internal class WLEquation : WLDocumentMark
	{
		#region Atributes
		private string _eq;
		private static int _countEq = 0;
		/// <summary>
		/// Maps the label printed beside a numbered equation, such as "(3.2)", to its generated
		/// name, such as "eq1".
		/// </summary>
		private static Hashtable _equationLabels = null;
		private static bool _isTex = true;
		#endregion
		#region Operations
		
		public static void Init()
		{
			_countEq  = 0;
			_equationLabels = new Hashtable(10);
			Regex tex = new Regex("tex");
			// The test is case-insensitive: any TDL_FILENAME that contains "tex" selects TeX mode.
			if (tex.Match(WLConfiguration.GetOption("TDL_FILENAME").ToLower()).Success)
				_isTex = true;
			else
				_isTex = false;
		}

		public WLEquation(Word.Field field)
		{
			// The field is copied first, and WLMathType.Convert supplies the converted text. Line
			// breaks in that text become @WL-NL, and the whole text is wrapped in
			// @WL-EQ_START/@WL-EQ_END placeholders so later replacements can find its edges.
			field.Copy();
			_eq = WordToLatex.MathType.WLMathType.Convert().Trim();
			_eq = _eq.Replace("\r\n", "@WL-NL");
			_eq = "@WL-EQ_START"+_eq+"@WL-EQ_END";
			_eq = _eq.Replace("$@WL-NL@WL-EQ_END", "$@WL-EQ_END");
			field.Select();
			this.StartPos = this.EndPos = WLConvertor.WordApp.Selection.Start;
			// Paragraph and field bounds are read before the field is deleted, because they decide
			// below whether the equation is numbered, inline or displayed.
			int startParBef = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Start;
			int endParBef = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.End;
			int startEqBef = WLConvertor.WordApp.Selection.Start;
			int endEqBef = WLConvertor.WordApp.Selection.End;
			string prevParagraph = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Text.Trim();
			field.Delete();
			string labelStart;
			string labelEnd;
			string inlineStart;
			string inlineEnd;
			string outlineStart;
			string outlineEnd;
			string equationLabel;
			try
			{
				labelStart = WLConfiguration.GetTranslationTableItem("EQUATION_NUMBERED").Start;
				labelEnd = WLConfiguration.GetTranslationTableItem("EQUATION_NUMBERED").End;
				inlineStart = WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").Start;
				inlineEnd = WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").End;
				outlineStart = WLConfiguration.GetTranslationTableItem("EQUATION_OUTLINE").Start;
				outlineEnd = WLConfiguration.GetTranslationTableItem("EQUATION_OUTLINE").End;
				equationLabel = WLConfiguration.GetTranslationTableItem("EQUATION_LABEL").Start;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
				// At this point the field is already deleted and _eq still holds its placeholders.
				return;
			}
			//eqation with label
			Regex rx = new Regex(@"(\(\d+\.\d+\)$)|(\(\d+\)$)");
			// The paragraph of a numbered equation ends with "(n)" or "(n.m)", for example "(12)"
			// or "(3.2)".
			if (rx.Match(prevParagraph).Success)
			{
				++_countEq;
				this.StartPos = this.EndPos = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Start;
				// The mark moves to the paragraph start, and the paragraph text, label included,
				// is replaced by a single line break.
				WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Text = "\n";
				prevParagraph = prevParagraph.Trim();
				// The label is the text after the last space or tab, so "\t(3.2)" gives "(3.2)".
				// With no separator, the label stays "unknown label" and nothing is stored.
				int idx = Math.Max(prevParagraph.LastIndexOf(' '), prevParagraph.LastIndexOf('\t'));
				string origLabel = "unknown label";
				string name = "eq"+_countEq;
				if (idx!=-1)
				{
					try
					{
						origLabel = prevParagraph.Substring(idx+1, prevParagraph.Length-idx-1);
						// Hashtable.Add throws when the label is already present. The exception is
						// swallowed, so the first equation keeps that label.
						_equationLabels.Add(origLabel, name);
					}
					catch(Exception)
					{}
				}
				//replacing LaTeX delimiters
				_eq = _eq.Replace(@"\[",labelStart);
				_eq = _eq.Replace(@"\]",equationLabel+"@WL-NL"+labelEnd);
				_eq = _eq.Replace("@WL-EQ_START$",labelStart+"@WL-NL");
				_eq = _eq.Replace("$@WL-EQ_END","@WL-NL"+equationLabel+"@WL-NL"+labelEnd);
				if (!_isTex)
				{
					_eq = _eq.Replace("@WL-EQ_START", labelStart);
					_eq = _eq.Replace("@WL-EQ_END", equationLabel+labelEnd);
				}
				// Fills the placeholders that came in with the translation strings, for example
				// eq1 and (3.2).
				_eq = _eq.Replace("#NAME",name);
				_eq = _eq.Replace("#ORIG_LABEL",origLabel);
			}
			else
				if ((startParBef!=startEqBef)||((endParBef!=endEqBef)&&(endParBef-1!=endEqBef)))//inline equation
			{
				// The equation is inline when the field does not start at the paragraph start, or
				// when it ends neither at the paragraph end nor one character before it. Display
				// brackets are turned into $.
				_eq = _eq.Replace(@"\[@WL-NL", "$");
				_eq = _eq.Replace(@"\]", "$");
				_eq = _eq.Replace("@WL-NL$@WL-EQ_END", "$@WL-EQ_END");
				_eq = _eq.Replace("@WL-EQ_END@WL-NL", "@WL-EQ_END");
				if (!_isTex)
				{
					_eq = _eq.Replace("@WL-EQ_START", inlineStart);
					_eq = _eq.Replace("@WL-EQ_END", inlineEnd);
				}
			}
			// In non-TeX mode, numbered and inline equations have already lost their placeholders,
			// so only displayed equations receive the outline strings here.
			if (!_isTex)
			{
				_eq = _eq.Replace("@WL-EQ_START", outlineStart);
				_eq = _eq.Replace("@WL-EQ_END", outlineEnd);
			}
			
			//normal equation
			_eq = _eq.Replace("#ORIG_LABEL","");
			// In TeX mode the placeholders decide the form. Placeholders next to $ become the
			// inline strings, those next to \[ or \] become the outline strings, and any that
			// remain are dropped.
			_eq = _eq.Replace("@WL-EQ_START$",inlineStart);
			_eq = _eq.Replace("$@WL-EQ_END",inlineEnd);
			_eq = _eq.Replace(@"@WL-EQ_START\[",outlineStart);
			_eq = _eq.Replace(@"\]@WL-EQ_END",outlineEnd);
			_eq = _eq.Replace(@"@WL-EQ_END","");
			_eq = _eq.Replace(@"@WL-EQ_START","");
			// This is a single pass, so three consecutive @WL-NL become two.
			_eq = _eq.Replace(@"@WL-NL@WL-NL","@WL-NL");
		}
		public override string GetStartCommand()
		{
			return _eq;
		}
		public override string GetEndCommand()
		{
			WLConvertor.Log.WriteLine("WLEquation.GetEndCommand always returns empty string.");
			return "";
		}
		/// <summary>
		/// Needs Init and the constructors to have run first. Each label is matched literally
		/// across the whole document.
		/// </summary>
		public static void GetNumberedEquationsReferences()
		{
			object missing = System.Reflection.Missing.Value;
			Word.Range range;
			foreach(DictionaryEntry entry in _equationLabels)
			{
				WLConvertor.WordApp.Selection.WholeStory();
				WLConvertor.WordApp.Selection.Find.Format = false;
				WLConvertor.WordApp.Selection.Find.Text = (string)entry.Key;
				WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
				WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
				WLConvertor.WordApp.Selection.Find.Forward = true;
				WLConvertor.WordApp.Selection.Find.MatchWildcards = false;			
				WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing, 
					missing, missing, missing, missing, missing, missing, missing,
					missing, missing, missing, missing, missing);
				// The scan for one label ends when Find has no hit or returns the previous range
				// again, and then the next label starts.
				while (WLConvertor.WordApp.Selection.Find.Found == true) 
				{
					range = WLConvertor.WordApp.Selection.Range;
					WLMarks.AddStartAndEndMark(new WLEquationReference((string)entry.Value, range.Start, range.End));
					WLConvertor.WordApp.Selection.Find.Execute(missing, missing, missing,
						missing, missing, missing, missing, missing, missing, missing,
						missing, missing, missing, missing, missing);
					//if this is the last match, stop searching
					if ((WLConvertor.WordApp.Selection.Range.Start == range.Start) && 
						(WLConvertor.WordApp.Selection.Range.End == range.End))
						break;
				}
			}
		}

		#endregion
	}
}
