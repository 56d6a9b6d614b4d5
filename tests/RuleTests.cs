using System.Collections.Generic;
using Xunit;
using static WordToLatex.Tests.Support;

namespace WordToLatex.Tests
{
	/// <summary>
	/// The conversion's rules, related cases grouped.
	/// </summary>
	public class RuleTests
	{
		const string Tab = "<w:r><w:tab/></w:r>";

		[Fact]
		public void TranslatesReservedAndSpecialCharactersAndRestoresThemInPrivateFields()
		{
			string body = Latex(P(R("a\\b{c}$&#^_%~ “q” – α") + Field(" PRIVATE latex:\\textbackslash hspace\\{1cm\\}\\textbackslash % ")));

			Assert.Equal("a\\textbackslash b\\{c\\}\\$\\&\\#\\^{}\\_\\%\\~{} ``q'' -- $\\alpha$\\hspace{1cm}\\%\n\n", body);
			// a reserved character without a translation stays as it is
			Assert.Equal("a~b\\LaTeX{}\n\n", Latex(P(R("a~b") + Field(" PRIVATE latex:\\LaTeX{} ")), "char:~", ""));
		}

		[Fact]
		public void ConvertsEachOfConsecutiveFields()
		{
			Assert.Equal("\\LaTeX{}\\quad{}\\index{Apple}x\n\n",
				Latex(P(Field(" PRIVATE latex:\\LaTeX{} ") + Field(" PRIVATE latex:\\quad{} ") + Field(" XE \"Apple\" ") + R("x"))));
		}

		[Fact]
		public void NamesCommandsOfStylesOutsideLatinScript()
		{
			List<string> log;
			string docx = Docx(P(R("a"), "<w:pStyle w:val=\"Ya\"/>") + P(R("b"), "<w:pStyle w:val=\"Zhe\"/>"));

			Assert.Contains("\\newcommand{\\styleaecp}[1]{#1}\n\\newcommand{\\styleaebg}[1]{#1}\n\\begin{document}\n\n\\styleaecp{a}\n\n\\styleaebg{b}\n\n",
				Convert(docx, Config("latex", "CREATE_COMMANDS_FOR_STYLES", "yes", "PARAGRAPH_ALIGNMENTS", "no"), out log));
			Assert.Contains("<styleDefinition name=\"Я\">\n        </styleDefinition>\n        <styleDefinition name=\"Ж\">",
				Convert(docx, Config("xml", "CREATE_COMMANDS_FOR_STYLES", "yes"), out log, ".xml"));
		}

		[Fact]
		public void WrapsParagraphs()
		{
			string text = P(R("aaa bbb ccc ddd eee fff"));

			Assert.Equal("aaa bbb\nccc ddd\neee fff\n\n", Latex(text, "WRAP_PARAGRAPHS", "8"));
			Assert.Equal("aaa bbb ccc ddd eee fff\n\n", Latex(text, "WRAP_PARAGRAPHS", "0"));
		}

		/// <summary>
		/// Runs separated by spaces, each "flags:text" (b bold, i italic), or # for an empty bookmark.
		/// </summary>
		[Theory]
		[InlineData("bi:ab b:c", "<b><i>ab</i>c</b>")]
		[InlineData("b:a bi:bc", "<b>a<i>bc</i></b>")]
		[InlineData("bi:ab", "<b><i>ab</i></b>")]
		[InlineData("# b:ab", "\\label{m}<b>ab</b>")]
		[InlineData("b:ab i:c_d", "<b>ab</b><i>c\\_d</i>")]
		public void OrdersMarksAtEqualPositions(string runs, string expected)
		{
			string xml = "";
			foreach (string run in runs.Split(' '))
			{
				string flags = run.Split(':')[0];
				xml += run == "#" ? "<w:bookmarkStart w:id=\"0\" w:name=\"m\"/><w:bookmarkEnd w:id=\"0\"/>"
					: R(run.Substring(flags.Length + 1), (flags.Contains("b") ? "<w:b/>" : "") + (flags.Contains("i") ? "<w:i/>" : ""));
			}

			Assert.Equal(expected + "\n\n", Latex(P(xml), "item:FONT_BOLD", "<b>|</b>", "item:FONT_ITALIC", "<i>|</i>"));
		}

		[Fact]
		public void KeepsVerbatimStylesAsTheyAre()
		{
			string body = Latex(P(R("x \\{y} ") + R("bold", "<w:b/>") + "<w:r><w:br/></w:r>" + R("a line too long to wrap"), "<w:pStyle w:val=\"Code\"/>") +
				P(R("after {x}")), "WRAP_PARAGRAPHS", "10");

			Assert.Equal("\\begin{verbatim}\nx \\{y} bold\na line too long to wrap\n\\end{verbatim}\n\nafter\n\\{x\\}\n\n", body);
		}

		[Fact]
		public void AlignsAndIndentsParagraphs()
		{
			string body = Latex(P(R("c"), "<w:jc w:val=\"center\"/>") + P(R("r"), "<w:jc w:val=\"right\"/>") + P(R("l")) +
				P(R("j"), "<w:jc w:val=\"both\"/>") + P(R("h"), "<w:pStyle w:val=\"Heading1\"/><w:jc w:val=\"center\"/>") +
				P(R("i"), "<w:ind w:left=\"730\" w:right=\"200\" w:firstLine=\"370\"/>"), "PARAGRAPH_ALIGNMENTS", "yes", "PARAGRAPH_INDENTATION", "yes");

			Assert.Equal("\\begin{center}{\\leftskip=0pt\\rightskip=0pt\\parindent=0pt{}c\\par}\\end{center}\n\n" +
				"\\begin{flushright}{\\leftskip=0pt\\rightskip=0pt\\parindent=0pt{}r\\par}\\end{flushright}\n\n" +
				"\\begin{flushleft}{\\leftskip=0pt\\rightskip=0pt\\parindent=0pt{}l\\par}\\end{flushleft}\n\n" +
				"{\\leftskip=0pt\\rightskip=0pt\\parindent=0pt{}j\\par}\n\n\\section{h}\n\n" +
				"\\begin{flushleft}{\\leftskip=36pt\\rightskip=10pt\\parindent=18pt{}i\\par}\\end{flushleft}\n\n", body);
		}

		[Fact]
		public void MarksFontSizesByThresholds()
		{
			string runs = "";
			foreach (string size in "5 6 8 10 12 13 36 40".Split(' '))
				runs += R(size, "<w:sz w:val=\"" + int.Parse(size) * 2 + "\"/>");

			// Normal's 12 points replace DEFAULT_FONT_SIZE 10 (AUTO_DETECT_DEFAULT_FONT_SIZE yes)
			Assert.Equal("{\\tiny 5}{\\tiny 6}{\\scriptsize 8}{\\footnotesize 10}12{\\large 13}{\\Huge 36}40\n\n",
				Latex(P(runs), "DEFAULT_FONT_SIZE", "10"));
		}

		[Fact]
		public void WritesColours()
		{
			string body = Latex(P(R("red", "<w:color w:val=\"FF0000\"/>") + R(" x ") + R("blue", "<w:color w:val=\"0080FF\"/>") +
				R(" y ", "<w:color w:val=\"auto\"/>") + R("hl", "<w:highlight w:val=\"darkBlue\"/>") + R(" z")));

			Assert.Equal("\\textcolor[HTML]{FF0000}{red} x \\textcolor[HTML]{0080FF}{blue} y \\colorbox[HTML]{000080}{hl} z\n\n", body);
		}

		/// <summary>
		/// Rows separated by /, cells by |; a cell's text may end with + (spans 2 columns),
		/// ^ (starts a vertical merge), ~ (continues one), _ (bottom border) or * (shaded).
		/// </summary>
		[Theory]
		[InlineData(true, "a|b/c|d", "no", "{|p{58pt}|p{58pt}|}\n\\hline\na\\endgraf{}\n & b\\endgraf{}\n \\\\\n\\hline\nc\\endgraf{}\n & d\\endgraf{}\n \\\\\n\\hline\n")]
		[InlineData(false, "a_|b/c|d", "no", "{p{58pt}p{58pt}}\na\\endgraf{}\n & b\\endgraf{}\n \\\\\n\\cline{1-1} \nc\\endgraf{}\n & d\\endgraf{}\n \\\\\n")]
		[InlineData(true, "ab+/c^|d/~|e", "no", "{|p{58pt}|p{58pt}|}\n\\hline\n\\multicolumn{2}{|l|}{ab\\endgraf{}\n} \\\\\n\\hline\n" +
			"\\multirow{2}{*}{c\\endgraf{}\n} & d\\endgraf{}\n \\\\\n\\cline{2-2} \n & e\\endgraf{}\n \\\\\n\\hline\n")]
		[InlineData(true, "a*|b", "yes", "{|p{58pt}|p{58pt}|}\n\\hline\n\\multicolumn{1}{|l|}{\\cellcolor[HTML]{FFCC00}a\\endgraf{}\n} & " +
			"\\multicolumn{1}{|l|}{b\\endgraf{}\n} \\\\\n\\hline\n")]
		public void WritesTableSpansAndBorders(bool borders, string rows, string colorTable, string expected)
		{
			string xml = "<w:tbl>" + (borders ? "<w:tblPr><w:tblBorders><w:top w:val=\"single\"/><w:left w:val=\"single\"/><w:bottom w:val=\"single\"/>" +
				"<w:right w:val=\"single\"/><w:insideH w:val=\"single\"/><w:insideV w:val=\"single\"/></w:tblBorders></w:tblPr>" : "") +
				"<w:tblGrid><w:gridCol w:w=\"1440\"/><w:gridCol w:w=\"1440\"/></w:tblGrid>";
			foreach (string row in rows.Split('/'))
			{
				xml += "<w:tr>";
				foreach (string cell in row.Split('|'))
				{
					string text = cell.TrimEnd('+', '^', '~', '_', '*');
					string mark = cell.Substring(text.Length);
					xml += "<w:tc><w:tcPr>" + (mark == "+" ? "<w:gridSpan w:val=\"2\"/>" : mark == "^" ? "<w:vMerge w:val=\"restart\"/>" : mark == "~" ? "<w:vMerge/>" :
						mark == "_" ? "<w:tcBorders><w:bottom w:val=\"single\"/></w:tcBorders>" : mark == "*" ? "<w:shd w:fill=\"FFCC00\"/>" : "") + "</w:tcPr>" + P(R(text)) + "</w:tc>";
				}
				xml += "</w:tr>";
			}

			Assert.Equal("\\begin{tabular}" + expected + "\\end{tabular}\n\nx\n\n", Latex(xml + "</w:tbl>" + P(R("x")), "COLOR_TABLE", colorTable));
		}

		[Fact]
		public void OpensAndClosesLists()
		{
			string bullet = "<w:numPr><w:ilvl w:val=\"0\"/><w:numId w:val=\"1\"/></w:numPr>";
			string body = Latex(P(R("b1"), bullet) + P(R("n1"), "<w:numPr><w:ilvl w:val=\"1\"/><w:numId w:val=\"2\"/></w:numPr>") + P(R("b2"), bullet) +
				P(R("n2"), "<w:numPr><w:ilvl w:val=\"0\"/><w:numId w:val=\"2\"/></w:numPr>") + P(R("text")));

			Assert.Equal("\\begin{itemize}\n\\item b1\n\\begin{enumerate}\n\\item n1\n\\end{enumerate}\n\\item b2\n\\end{itemize}\n" +
				"\\begin{enumerate}\n\\item n2\n\\end{enumerate}\ntext\n\n", body);
		}

		[Fact]
		public void NumbersEquationsAndTheirReferences()
		{
			string body = Latex(P(Field(" EQ \\[ E=mc^2 \\] ", "E") + Tab + R("(1)")) + P(R("see (1) above")));

			Assert.Equal("\\begin{equation} E=mc^2 \\label{eq1}\n\\end{equation}\nsee \\eqref{eq1}\\iffalse{}(1)\\fi{} above\n\n", body);
		}

		[Fact]
		public void WritesCitations()
		{
			Assert.Equal("As \\cite{Knuth84}\\iffalse{}[Knuth84]\\fi{} says [a b]\n\n", Latex(P(R("As [Knuth84] says [a b]"))));
		}

		[Fact]
		public void WritesEndnotesAsBibliography()
		{
			string text = P(R("Known") + "<w:r><w:endnoteReference w:id=\"1\"/></w:r>" + R("."));

			Assert.Equal("Known\\cite{1}.\n\n\\begin{thebibliography}{99}\n\\bibitem{1} D. Knuth, TeX\n\\end{thebibliography}\n", Latex(text, "ENDNOTES_TO_BIBLIO", "yes"));
			Assert.Equal("Known\\footnote{D. Knuth, TeX}.\n\n", Latex(text, "ENDNOTES_TO_BIBLIO", "no", "item:ENDNOTE_REFERENCE", "\\footnote{#CONTENT}"));
		}

		[Fact]
		public void FailsOnMissingInput()
		{
			string console;
			Assert.Equal(1, Main(out console, "/nonexistent/in.docx", NewFolder() + "/out.tex", Config("latex")));
			Assert.StartsWith("Fatal error: Can't open Word document (", console);
		}

		[Fact]
		public void FailsOnMissingConfiguration()
		{
			string console;
			Assert.Equal(1, Main(out console, Docx(P(R("x"))), NewFolder() + "/out.tex", "/nonexistent/config.xml"));
			Assert.StartsWith("Fatal error: Invalid configuration file /nonexistent/config.xml: ", console);
		}

		[Fact]
		public void LogsMissingOption()
		{
			List<string> log;
			Convert(Docx(P(R("x"))), Config("latex", "COLOR_TEXT", null), out log);
			Assert.Contains("Error: Option COLOR_TEXT is missing in the configuration", log);
		}

		[Fact]
		public void LogsMissingItemAndGoesOn()
		{
			List<string> log;
			string output = Convert(Docx(P(R("x", "<w:b/>"))), Config("latex", "PARAGRAPH_ALIGNMENTS", "no", "item:FONT_BOLD", null), out log);
			Assert.Contains("Translation table item FONT_BOLD is missing in the configuration", log);
			Assert.EndsWith("\\begin{document}\n\nx\n\n\n\\end{document}\n", output);
		}

		[Theory]
		[InlineData("NEW_LINE", "x", "Unknown value in NEW_LINE option")]
		[InlineData("IMAGE_FORMAT", "gif", "Unknown value in IMAGE_FORMAT option")]
		[InlineData("WRAP_PARAGRAPHS", "x", "Not a number in WRAP_PARAGRAPHS option")]
		[InlineData("PRINTER_NAME", "", "Printer couldn't be selected. Probably bad name (or no name) specified.")]
		public void LogsBadOptionValues(string option, string value, string line)
		{
			List<string> log;
			string output = Convert(Docx(P(R("x") + Picture)), Config("latex", option, value), out log);
			Assert.Contains(line, log);
			Assert.EndsWith("\\end{document}\n", output);
		}
	}
}
