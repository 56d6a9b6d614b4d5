using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;
using static WordToLatex.Tests.Support;

namespace WordToLatex.Tests
{
	/// <summary>
	/// One test a job of the program.
	/// </summary>
	public class JobTests
	{
		const string Heading = "<w:pStyle w:val=\"Heading1\"/>";

		[Fact]
		public void ConvertsToLatex()
		{
			List<string> log;
			string tex = Convert(Docx(P(R("Title"), Heading) + P(R("Some ") + R("bold", "<w:b/>") + R(" text."))), Config("latex"), out log);

			Assert.StartsWith("\\documentclass[12pt,a4paper]{article}\n", tex);
			Assert.EndsWith("\\makeindex\n\\begin{document}\n\n\\section{Title}\n\n\\begin{flushleft}Some \\textbf{bold} text.\\end{flushleft}\n\n\n\\end{document}\n", tex);
		}

		[Fact]
		public void ConvertsToXml()
		{
			List<string> log;
			string xml = Convert(Docx(P(R("Some ") + R("bold", "<w:b/>") + R(" x < y & é"))), Config("xml"), out log, ".xml");

			Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<document>\n    <styles>\n    </styles>\n    <body>\n        <p>\n" +
				"            <align type=\"left\">Some <b>bold</b> x &lt; y &amp; é</align>\n        </p>\n    </body>\n</document>", xml);
		}

		[Fact]
		public void ConvertsEquations()
		{
			string body = Latex(P(R("Let ") + Field(" EQ $x^2$ ", "x2") + R(" be.")) + P(Field(" EQ \\[ y=1 \\] ", "y")), "item:EQUATION_INLINE", "\\(|\\)");

			Assert.Equal("Let \\(x^2\\) be.\n\n\\[ y=1 \\]\n", body);
		}

		/// <summary>
		/// Converts a paragraph holding a picture; returns the output and the .eps beside it.
		/// </summary>
		static string ConvertPicture(out string eps, params string[] nameValues)
		{
			List<string> log;
			string docx = Docx(P(R("A ") + Picture + R(" B")));
			string output = Convert(docx, Config("latex", nameValues), out log);
			eps = File.ReadAllText(Path.Combine(Path.GetDirectoryName(docx), "img0.eps"));
			return output;
		}

		[Fact]
		public void ConvertsImagesToEps()
		{
			string eps;
			string output = ConvertPicture(out eps, "PARAGRAPH_ALIGNMENTS", "no");

			Assert.Contains("\n\\begin{document}\n\nA \\includegraphics[width=60pt]{img0.eps} B\n\n\n", output);
			Assert.StartsWith("%!PS-Adobe-3.0 EPSF-3.0\n%%BoundingBox: 72 740 132 770\n", eps);
			Assert.Single(eps.Split('\n'), line => line.StartsWith("%%BoundingBox"));
		}

		[Fact]
		public void ExtractsOnlyImages()
		{
			string eps;
			Assert.Equal("", ConvertPicture(out eps, "ONLY_IMAGES", "yes"));
			Assert.StartsWith("%!PS-Adobe-3.0 EPSF-3.0\n%%BoundingBox: 72 740 132 770\n", eps);
		}

		/// <summary>
		/// Converts with option EQUATIONS as given; without it, the conversion fails and writes nothing.
		/// </summary>
		[Theory]
		[InlineData("convert", "\\begin{document}\n\nSome \\textbf{bold}\n\n\n\\end{document}\n")]
		[InlineData(null, "")]
		public void ConvertsFromRunningWord(string equations, string end)
		{
			string docx = Docx(P(R("Some ") + R("bold", "<w:b/>")));
			string output = Path.Combine(Path.GetDirectoryName(docx), "out.tex");
			Microsoft.Office.Interop.Word.ApplicationClass word = new Microsoft.Office.Interop.Word.ApplicationClass();
			WLConvertor.Log = new ListLog();
			WLConvertor.Init(docx, output, Config("latex", "PARAGRAPH_ALIGNMENTS", "no", "EQUATIONS", equations), Folder);
			WLConvertor.WordApp = word;

			WLConvertor.ConvertFromWord();

			Assert.EndsWith(end, File.ReadAllText(output));
			Assert.Equal(0, word.Documents.Count);
			Assert.True(word.ScreenUpdating);
		}

		/// <summary>
		/// Runs install or uninstall with INSTALL_PATH on a folder holding the template and the
		/// stand-in Word in another folder holding the given bars; returns that Word folder.
		/// </summary>
		static string RunMenuCommand(string command, string bars, out string console)
		{
			string install = NewFolder(), word = NewFolder();
			File.WriteAllText(Path.Combine(install, "Word-to-Latex.dot"), "template");
			File.WriteAllText(Path.Combine(word, "CommandBars.txt"), bars);
			Directory.CreateDirectory(Path.Combine(word, "STARTUP"));
			File.WriteAllText(Path.Combine(word, "STARTUP", "Word-to-Latex.dot"), "old");
			string oldWord = Environment.GetEnvironmentVariable("WORD_STANDIN_PATH");
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Word-to-Latex");
			object oldPath = key.GetValue("INSTALL_PATH");
			try
			{
				Environment.SetEnvironmentVariable("WORD_STANDIN_PATH", word);
				key.SetValue("INSTALL_PATH", install);
				Assert.Equal(0, Main(out console, command));
				return word;
			}
			finally
			{
				Environment.SetEnvironmentVariable("WORD_STANDIN_PATH", oldWord);
				if (oldPath == null)
					Registry.LocalMachine.DeleteSubKeyTree(@"Software\Word-to-Latex");
				else
					key.SetValue("INSTALL_PATH", oldPath);
			}
		}

		[Fact]
		public void Installs()
		{
			string console;
			string word = RunMenuCommand("install", "bar\tOther\tTrue\n", out console);

			Assert.Equal("Installing menu to Word\n", console);
			Assert.Equal("template", File.ReadAllText(Path.Combine(word, "STARTUP", "Word-to-Latex.dot")));
			Assert.Equal("bar\tOther\tTrue\nbar\tWord-to-LaTeX\tTrue\nbutton\tWord-to-LaTeX conversion\tWordToLatex\t2648\n",
				File.ReadAllText(Path.Combine(word, "CommandBars.txt")));
		}

		[Fact]
		public void Uninstalls()
		{
			string console;
			string word = RunMenuCommand("uninstall", "bar\tOther\tTrue\nbar\tWord-to-LaTeX\tTrue\nbutton\tWord-to-LaTeX conversion\tWordToLatex\t2648\n", out console);

			Assert.Equal("Uninstalling menu from Word\n", console);
			Assert.False(File.Exists(Path.Combine(word, "STARTUP", "Word-to-Latex.dot")));
			Assert.Equal("bar\tOther\tTrue\n", File.ReadAllText(Path.Combine(word, "CommandBars.txt")));
		}
	}
}
