/*
 * Emits one Word paragraph as markup in three calls, PrintBegin, PrintContent and PrintEnd, all
 * writing to WLConvertor.Out. PrintBegin writes the translation-table opening for the paragraph
 * kind, then optional alignment and indentation openings. PrintEnd writes the matching closings in
 * reverse order so they nest. PrintContent walks the shared WLMarks start and end queues, splicing
 * each mark's command into the paragraph text at its character offset and consuming the marks that
 * fall in or before this paragraph, so paragraphs must be printed in document order. A static
 * counter shared by all instances drives progress logging and is reset by Init.
 */
using System;
using Word=Microsoft.Office.Interop.Word;

namespace WordToLatex
{
/**
 * Represents a Word paragraph, converted to (La)TeX format.
 * A paragraph is identified on the basis of its paragraph type - it can be a common paragraph, a list paragraph
 * or a table paragraph. The way it is converted to LaTeX format is described in configuration file (more precisely, in translation table section).
 **/
internal class WLParagraph : WLDocumentPart
	{
		public static void Init()
		{
			// Only the constructor increments this counter, so calling Init before a new
			// conversion restarts the progress numbering.
			countN = 0;
		}
		/**
		 * Constructor.
		 * PARAMETERS:
		 * 	@par - Word paragraph that is to be converted
		 * 	@partype - type of paragraph to be converted
		 **/
		public WLParagraph(Word.Paragraph par, WLParagraphType partype)
		{
			// The counter grows here, at construction, not when printing, so the number that
			// PrintContent logs counts paragraphs constructed so far.
			countN++;
			_paragraph = par;	
			_partype = partype;
			_configItem = "";
		
			// The paragraph type picks the translation-table key; any other type leaves the key
			// empty.
			switch (partype)
			{
				case WLParagraphType.COMMON_PARAGRAPH:
				    _configItem = "PARAGRAPH";
				    break;
				case WLParagraphType.LIST_PARAGRAPH:
				    _configItem = "LIST_PARAGRAPH";
				    break;
				case WLParagraphType.TABLE_PARAGRAPH:
				    _configItem = "TABLE_PARAGRAPH";
				    break;
			}			
		}
		
		/**
		 * Implementation of abstract base class function.
		 **/
		public override void PrintBegin()
		{
			try
			{
				// If this lookup throws, the outer handler logs the error and nothing is written
				// for the opening.
				string s = WLConfiguration.GetTranslationTableItem(_configItem).Start;
				string sadd = "";
				string stylename = "";
					
				//PARAGRAPH_ALIGNMENTS option implementation
				try
				{
					// The else below pairs with the OUTPUT_FORMAT test, so alignment is added only
					// when PARAGRAPH_ALIGNMENTS is yes. In LaTeX it is added only for common
					// paragraphs whose style is not a heading; in other formats it is added for
					// every paragraph type.
					if ((WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes"))
					if ((WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex"))
					{
						if (_partype == WLParagraphType.COMMON_PARAGRAPH)
						{	
							stylename = (_paragraph.Style as Word.Style).NameLocal;
							if (WLStyle.IsHeadingStyle(stylename) < 1)
								sadd += GetAlignmentCommand(_paragraph, _partype).Start;
						}
					}
					else
						sadd += GetAlignmentCommand(_paragraph, _partype).Start;
					
					//PARAGRAPH_INDENTATION option implementation
					if ((WLConfiguration.GetOption("PARAGRAPH_INDENTATION") == "yes")) 
					{
						// Indent values are truncated to whole numbers before substitution, e.g. a
						// first-line indent of 18.5 becomes 18. This block sits outside the
						// alignment test, so it applies whenever PARAGRAPH_INDENTATION is yes,
						// with the same LaTeX heading restriction.
						string sindent = WLConfiguration.GetTranslationTableItem("PAR_INDENT").Start.Replace(
							"#FIRST_LINE_INDENT", ((int)_paragraph.FirstLineIndent).ToString()).Replace("#LEFT_INDENT", ((int)_paragraph.LeftIndent).ToString()).Replace("#RIGHT_INDENT", ((int)_paragraph.RightIndent).ToString());
						if ((WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex"))
						{
							if (_partype == WLParagraphType.COMMON_PARAGRAPH)
							{	
								stylename = (_paragraph.Style as Word.Style).NameLocal;
								if (WLStyle.IsHeadingStyle(stylename) < 1)
									sadd += sindent;
							}
						}
						else
							sadd += sindent;
							
					}
				}
				catch (WLErrorException we)
				{
					WLConvertor.Log.WriteLine(we.Message);
				}
				// PrintEnd repeats the same empty-paragraph test, so an opening and its closing
				// are either both written or both skipped.
				if (!(WLConfiguration.GetOption("IGNORE_EMPTY_PAR") == "yes" && WLCharTranslation.RemoveLowAsciiChars(_paragraph.Range.Text).Trim()==""))
				
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(s+sadd));	
			}
			catch (WLErrorException we)
			{
				WLConvertor.Log.WriteLine(we.Message);
			}
		}
		
		/// <summary>
		/// Maps Word alignment to an item whose Start and End bracket the paragraph. Justified and
		/// unrecognised alignments give table paragraphs TABLE_ALIGN_LEFT and all others an item
		/// with empty Start and End, which adds nothing to the output.
		/// </summary>
		public static WLTranslationTableItem GetAlignmentCommand(Word.Paragraph par, WLParagraphType type)
		{
			switch (par.Alignment)
			{
				case Word.WdParagraphAlignment.wdAlignParagraphCenter:
					return ((type!=WLParagraphType.TABLE_PARAGRAPH)?
							WLConfiguration.GetTranslationTableItem("ALIGN_CENTER"):
							WLConfiguration.GetTranslationTableItem("TABLE_ALIGN_CENTER"));
				case Word.WdParagraphAlignment.wdAlignParagraphLeft:
					return ((type!=WLParagraphType.TABLE_PARAGRAPH) ? 
							WLConfiguration.GetTranslationTableItem("ALIGN_LEFT"):
							WLConfiguration.GetTranslationTableItem("TABLE_ALIGN_LEFT"));
				case Word.WdParagraphAlignment.wdAlignParagraphRight:
					return ((type!=WLParagraphType.TABLE_PARAGRAPH) ? 
							WLConfiguration.GetTranslationTableItem("ALIGN_RIGHT"):
							WLConfiguration.GetTranslationTableItem("TABLE_ALIGN_RIGHT"));
				case Word.WdParagraphAlignment.wdAlignParagraphJustify:
				default:
					if (type==WLParagraphType.TABLE_PARAGRAPH) 
						return WLConfiguration.GetTranslationTableItem("TABLE_ALIGN_LEFT");
					else
						return new WLTranslationTableItem("", "");
			}		
		}
		
		/**
		 * Implementation of abstract base class function.
		 **/
		public override void PrintContent()
		{
			// Mark positions are absolute, so they become offsets into this text by subtracting
			// Range.Start; lp is the offset up to which text has already been appended to s.
			string origtext = _paragraph.Range.Text;
			string newtext;
			string s = "";
			int lp = 0;
			// Holds the Id of the start mark that switched on verbatim mode, so only that mark's
			// own end mark switches it off.
			long leaveParId = -1;	//leave text untranslated while in <leave... tag
			
			bool wrapParagraph = true; //if true, option WRAP_PARAGRAPHS will be respected
			
			if (WLParagraph.countN % 100 == 0)
				WLConvertor.Log.WriteLine("\tparagraph: "+WLParagraph.countN);
			
			try {
			//Printing paragraph content
			while (
				WLMarks.StartMarks.Count > 0 || WLMarks.EndMarks.Count > 0) 
			{			
			    // Each pass handles whichever queue head comes first. A start mark wins only when
			    // its StartPos is strictly before the end head's EndPos, so when one mark ends at
			    // offset 10 and another starts at 10, the closing command is written before the
			    // opening one. The loop stops when the next mark belongs to a later paragraph.
			    WLDocumentMark mark, sMark, eMark;
			    string markLatexCmd;
				int pos;

				//--------------------START MARK PROCESSING-----------------------//
				if (WLMarks.EndMarks.Count == 0 || (WLMarks.StartMarks.Count > 0 && (WLMarks.StartMarks.Peek() as WLDocumentMark).StartPos < (WLMarks.EndMarks.Peek() as WLDocumentMark).EndPos))
				{
					mark = (WLDocumentMark) WLMarks.StartMarks.Peek();
				
					// A start mark inside [Range.Start, Range.End) is consumed here and one before
					// the paragraph is dropped. One after the paragraph is left for a later
					// paragraph, and control falls through to the end queue.
					if (mark.StartPos < _paragraph.Range.End && mark.StartPos >= _paragraph.Range.Start)
					{
						//Inserting start math mark
						markLatexCmd = mark.GetStartCommand();
						if (markLatexCmd != "")
						{	
							// Example: with Range.Start 100 and StartPos 105, pos is 5, so
							// characters lp through 4 are translated and appended before the
							// command. Positions must not go backwards, since a pos below lp makes
							// Substring throw into the outer handler.
							pos = (int) (mark.StartPos - _paragraph.Range.Start);
							if (pos < 0)
							{
								WLConvertor.Out.WriteLine("%WL: maybe error in inserting start mark: "+markLatexCmd);
								pos = 0;
							}
							else if (pos > origtext.Length)
							{
								WLConvertor.Out.WriteLine("%WL: maybe error in inserting start mark: "+markLatexCmd);
								pos = origtext.Length;
							}

							newtext = origtext.Substring(lp, pos - lp);						
							
							if (leaveParId < 0)
								newtext = SpecialCharsTranslation(newtext);
							else
								newtext = LeaveAsIsTranslation(newtext);
							
							lp = pos;
							s += newtext;
							
							if (leaveParId < 0)
								s += WLCharTranslation.TranslateWLMacros(markLatexCmd);
							
							// A style configured to leave its content as-is turns on verbatim
							// mode, and it disables wrapping for the whole paragraph, even after
							// the mode ends.
							if (mark is WLStyleInstance && LeaveParagraphAsIs((mark as WLStyleInstance).Style.Name) && leaveParId < 0)
							{ 
								leaveParId = mark.Id;
								wrapParagraph = false;
							}
						}
						// A mark with an empty start command is still dequeued, and lp stays where
						// it was.
						WLMarks.StartMarks.Dequeue();
						continue;
					}
					else if (mark.StartPos < _paragraph.Range.Start)
					{
						WLMarks.StartMarks.Dequeue();
						continue;
					}
				}
				//--------------------END MARK PROCESSING-----------------------//				
				if (WLMarks.EndMarks.Count == 0)
					break;	
				mark = (WLDocumentMark) WLMarks.EndMarks.Peek();
				
				// Unlike a start mark, an end mark exactly at Range.End still belongs to this
				// paragraph.
				if (mark.EndPos <= _paragraph.Range.End && mark.EndPos >= _paragraph.Range.Start)
				{
					//Inserting end math mark
					string s2 = mark.GetEndCommand();
					if (s2 != "")
					{	
						int pos2 = (int) (mark.EndPos - _paragraph.Range.Start);
						if (pos2 < 0)
						{
							WLConvertor.Out.WriteLine("%WL: maybe error in inserting end mark: "+s2);
							pos2 = 0;
						}
						else if (pos2 > origtext.Length)
						{
							WLConvertor.Out.WriteLine("%WL: maybe error in inserting end mark: "+s2);
							pos2 = origtext.Length;
						}

						newtext = origtext.Substring(lp, pos2 - lp);
						if (WLConfiguration.IsLatex)
						{
							// In LaTeX, the text closed by an inline equation is kept verbatim
							// instead of being escaped.
							if (leaveParId < 0 && !(mark is WLInlineEquation))
								newtext = SpecialCharsTranslation(newtext);
							else
								newtext = LeaveAsIsTranslation(newtext);
						}
						else
						{
							if (leaveParId < 0)
								newtext = SpecialCharsTranslation(newtext);
							else
								newtext = LeaveAsIsTranslation(newtext);						
						}
						// Verbatim mode ends only at the end mark whose Id was saved; that mark's
						// closing command is then written, because leaveParId is already back to
						// -1.
						if (mark.Id == leaveParId)
							leaveParId = -1;
						
						lp = pos2;
						s += newtext;
						
						if (leaveParId < 0)
							s += WLCharTranslation.TranslateWLMacros(s2);
					}
					WLMarks.EndMarks.Dequeue();
				}
				else if (mark.EndPos < _paragraph.Range.Start)
					WLMarks.EndMarks.Dequeue();
				else
					break;
			}
			if (leaveParId < 0)
				newtext = SpecialCharsTranslation(origtext.Substring(lp, origtext.Length - lp));
			else
				newtext = LeaveAsIsTranslation(origtext.Substring(lp, origtext.Length - lp));
			s += newtext;
				
			//Option check WRAP_PARAGRAPHS
			try {
				// A WRAP_PARAGRAPHS value of 0 or below disables wrapping. A non-numeric value
				// makes Convert throw, which is logged, and the text is then written unwrapped.
				int wrap = System.Convert.ToInt32(WLConfiguration.GetOption("WRAP_PARAGRAPHS"));
				if (wrap > 0 && wrapParagraph)
					WLConvertor.Out.Write(WLCharTranslation.WrapString(s, wrap,WLConvertor.Out.NewLine));
				else
					WLConvertor.Out.Write(s);
			} catch  (Exception)
			{
				WLConvertor.Log.WriteLine("Not a number in WRAP_PARAGRAPHS option");
				WLConvertor.Out.Write(s);
			}
			
			}catch (Exception exc)
			{
				// Any other failure while building the content writes its message and stack trace
				// into the output itself, not into the log.
				WLConvertor.Out.WriteLine(exc.Message);
				WLConvertor.Out.WriteLine(exc.StackTrace);
			}
		}
		
		/**
		 * Implementation of absract base class function.
		 **/
		public override void PrintEnd()
		{
			try
			{
				// Closings are prepended, so the result is indentation end, alignment end, then
				// paragraph end, mirroring the PrintBegin order.
				string s = WLConfiguration.GetTranslationTableItem(_configItem).End;
				string sadd = "";
				string stylename = "";
				
				//PARAGRAPH_ALIGNMENTS option implementation
				try 
				{
					if ((WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes"))
					if ((WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex"))
					{
						if (_partype == WLParagraphType.COMMON_PARAGRAPH)
						{	
							stylename = (_paragraph.Style as Word.Style).NameLocal;
							if (WLStyle.IsHeadingStyle(stylename) < 1)
								sadd = GetAlignmentCommand(_paragraph, _partype).End + sadd;
						}
					}
					else
						sadd = GetAlignmentCommand(_paragraph, _partype).End + sadd;
					
					//PARAGRAPH_INDENTATION option implementation
					if ((WLConfiguration.GetOption("PARAGRAPH_INDENTATION") == "yes")) 
					{
						if ((WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex"))
						{
							if (_partype == WLParagraphType.COMMON_PARAGRAPH)
							{	
								stylename = (_paragraph.Style as Word.Style).NameLocal;
								if (WLStyle.IsHeadingStyle(stylename) < 1)							
									sadd = WLConfiguration.GetTranslationTableItem("PAR_INDENT").End + sadd;
							}
						}
						else
							sadd = WLConfiguration.GetTranslationTableItem("PAR_INDENT").End + sadd;
					}	
				}
				catch (WLErrorException we)
				{
					WLConvertor.Log.WriteLine(we.Message);
				}
				if (!(WLConfiguration.GetOption("IGNORE_EMPTY_PAR") == "yes" && WLCharTranslation.RemoveLowAsciiChars(_paragraph.Range.Text).Trim()==""))
					WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(sadd+s));
			}
			catch (WLErrorException we)
			{
				WLConvertor.Log.WriteLine(we.Message);
			}
		}
		
		/// <summary>
		/// Char 11 is Word's manual line break. Pairs of it are removed outright and single ones
		/// become LINE_BREAK markup, e.g. a, two breaks, b, one break, c yields ab, the LINE_BREAK
		/// text, then c. The LaTeX special-character pass runs before that markup is inserted, so
		/// the markup never goes through it. If LINE_BREAK is missing, the error is logged and the
		/// breaks are left to the later passes.
		/// </summary>
		private string SpecialCharsTranslation(string str)
		{
			string s = new String((char) 11,2);
			str = str.Replace(s, "");
			s = new String((char) 11,1);
			str = WLCharTranslation.TranslateSpecialLatexChars(str);
			try 
			{
				str = str.Replace(s, WLConfiguration.GetTranslationTableItem("LINE_BREAK").Start);
			}
			catch (WLErrorException we) 
			{
				WLConvertor.Log.WriteLine(we.Message);
			}
			str = WLCharTranslation.TranslateSpecialChars(WLCharTranslation.RemoveLowAsciiChars(str));
			return str;
		}
		
		/// <summary>
		/// This is the verbatim path. It strips carriage returns and the other control characters
		/// and turns only char 11 into the writer's NewLine, e.g. x, tab, y, char 11, z becomes xy,
		/// a newline, then z. No escaping is done.
		/// </summary>
		private static string LeaveAsIsTranslation(string str)
		{
			string s = str;
			s = s.Replace('\r'.ToString(), "");
			
			for (int i = 0; i<=31; i++)	
			{
				string s2 = "";
				if (i == 11) //line break
					s2 = WLConvertor.Out.NewLine;
				if (i != 13) //new paragraph (?) 
					s = s.Replace(((char) i).ToString(), s2);
			}
			
			return s;
		}
		
		/// <summary>
		/// Looks up the STYLE# entry for the style name; a missing entry or any other exception
		/// counts as not verbatim.
		/// </summary>
		private static bool LeaveParagraphAsIs(string stylename)
		{
			try
			{
				WLTranslationTableItem it = WLConfiguration.GetTranslationTableItem("STYLE#"+stylename);
				if (it.LeaveContentAsIs)
					return true;
				else
					return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// This counter is public and shared by all instances, and only Init resets it.
		/// </summary>
		public static int countN = 0;
		private Word.Paragraph _paragraph;
		private WLParagraphType _partype;
		/// <summary>
		/// The translation-table key chosen by the constructor; it is empty for an unmatched
		/// paragraph type.
		/// </summary>
		private string _configItem;
	}
}
