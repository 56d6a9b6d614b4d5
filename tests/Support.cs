using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordToLatex.Tests
{
	/// <summary>
	/// Builds test documents, configurations and runs conversions.
	/// </summary>
	internal static class Support
	{
		/// <summary>
		/// Folder of the test assembly, with the shipped configurations beside it.
		/// </summary>
		public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Temporary folder of the tests' files, emptied once a run.
		/// </summary>
		static readonly string Root = Path.Combine(Path.GetTempPath(), "wl-tests");

		static Support()
		{
			if (Directory.Exists(Root))
				Directory.Delete(Root, true);
		}

		const string Namespaces = "xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" " +
			"xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
			"xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" " +
			"xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
			"xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"";

		/// <summary>
		/// Styles: Normal (12 pt), Heading 1, Code, Я and Ж.
		/// </summary>
		const string Styles = "<w:styles " + Namespaces + "><w:docDefaults><w:rPrDefault><w:rPr><w:rFonts w:ascii=\"Times New Roman\"/><w:sz w:val=\"24\"/></w:rPr></w:rPrDefault></w:docDefaults>" +
			"<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/></w:style>" +
			"<w:style w:type=\"paragraph\" w:styleId=\"Heading1\"><w:name w:val=\"heading 1\"/><w:basedOn w:val=\"Normal\"/><w:rPr><w:b/><w:sz w:val=\"32\"/></w:rPr></w:style>" +
			"<w:style w:type=\"paragraph\" w:customStyle=\"1\" w:styleId=\"Code\"><w:name w:val=\"Code\"/><w:basedOn w:val=\"Normal\"/></w:style>" +
			"<w:style w:type=\"paragraph\" w:customStyle=\"1\" w:styleId=\"Ya\"><w:name w:val=\"Я\"/></w:style>" +
			"<w:style w:type=\"paragraph\" w:customStyle=\"1\" w:styleId=\"Zhe\"><w:name w:val=\"Ж\"/></w:style></w:styles>";

		/// <summary>
		/// Numbering: numId 1 bullets, numId 2 numbers (two levels each).
		/// </summary>
		const string Numbering = "<w:numbering " + Namespaces + ">" +
			"<w:abstractNum w:abstractNumId=\"0\"><w:lvl w:ilvl=\"0\"><w:numFmt w:val=\"bullet\"/></w:lvl><w:lvl w:ilvl=\"1\"><w:numFmt w:val=\"bullet\"/></w:lvl></w:abstractNum>" +
			"<w:abstractNum w:abstractNumId=\"1\"><w:lvl w:ilvl=\"0\"><w:numFmt w:val=\"decimal\"/></w:lvl><w:lvl w:ilvl=\"1\"><w:numFmt w:val=\"decimal\"/></w:lvl></w:abstractNum>" +
			"<w:num w:numId=\"1\"><w:abstractNumId w:val=\"0\"/></w:num><w:num w:numId=\"2\"><w:abstractNumId w:val=\"1\"/></w:num></w:numbering>";

		/// <summary>
		/// A paragraph of runs (raw WordprocessingML) with paragraph properties.
		/// </summary>
		public static string P(string runs, string pPr = "")
		{
			return "<w:p>" + (pPr == "" ? "" : "<w:pPr>" + pPr + "</w:pPr>") + runs + "</w:p>";
		}

		/// <summary>
		/// A run of text with run properties.
		/// </summary>
		public static string R(string text, string rPr = "")
		{
			return "<w:r>" + (rPr == "" ? "" : "<w:rPr>" + rPr + "</w:rPr>") + "<w:t xml:space=\"preserve\">" + System.Security.SecurityElement.Escape(text) + "</w:t></w:r>";
		}

		/// <summary>
		/// A complex field with its code and result.
		/// </summary>
		public static string Field(string code, string result = "")
		{
			return "<w:r><w:fldChar w:fldCharType=\"begin\"/></w:r><w:r><w:instrText xml:space=\"preserve\">" + code +
				"</w:instrText></w:r><w:r><w:fldChar w:fldCharType=\"separate\"/></w:r>" + R(result) +
				"<w:r><w:fldChar w:fldCharType=\"end\"/></w:r>";
		}

		/// <summary>
		/// An inline picture (a red 60 x 30 pixel PNG shown 60 x 30 points).
		/// </summary>
		public const string Picture = "<w:r><w:drawing><wp:inline><wp:extent cx=\"762000\" cy=\"381000\"/><wp:docPr id=\"1\" name=\"p\"/>" +
			"<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:blipFill>" +
			"<a:blip r:embed=\"img\"/></pic:blipFill></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r>";

		/// <summary>
		/// Writes a .docx of the body's blocks, with endnote 1 if the body refers to it and the
		/// picture's image if the body shows Picture; returns its path.
		/// </summary>
		public static string Docx(string body)
		{
			string path = Path.Combine(NewFolder(), "in.docx");
			using (WordprocessingDocument package = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
			{
				MainDocumentPart main = package.AddMainDocumentPart();
				Feed(main, "<w:document " + Namespaces + "><w:body>" + body + "</w:body></w:document>");
				Feed(main.AddNewPart<StyleDefinitionsPart>(), Styles);
				Feed(main.AddNewPart<NumberingDefinitionsPart>(), Numbering);
				if (body.Contains("endnoteReference"))
					Feed(main.AddNewPart<EndnotesPart>(), "<w:endnotes " + Namespaces + "><w:endnote w:id=\"1\">" + P(R("D. Knuth, TeX")) + "</w:endnote></w:endnotes>");
				if (body.Contains("r:embed=\"img\""))
				{
					using (Bitmap bitmap = new Bitmap(60, 30))
					using (MemoryStream png = new MemoryStream())
					{
						using (Graphics g = Graphics.FromImage(bitmap))
							g.Clear(Color.Red);
						bitmap.Save(png, ImageFormat.Png);
						png.Position = 0;
						main.AddImagePart(ImagePartType.Png, "img").FeedData(png);
					}
				}
			}
			return path;
		}

		static void Feed(OpenXmlPart part, string xml)
		{
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
				part.FeedData(stream);
		}

		/// <summary>
		/// A new empty temporary folder.
		/// </summary>
		public static string NewFolder()
		{
			string folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// A copy of a shipped configuration (latex or xml) with options set; "item:NAME" sets an
		/// item's "start|end", "char:C" the translation of reserved character C, a null value removes
		/// the option or item.
		/// </summary>
		public static string Config(string format, params string[] nameValues)
		{
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(Folder, format + "-config.xml"));
			for (int i = 0; i < nameValues.Length; i += 2)
			{
				bool item = nameValues[i].StartsWith("item:");
				string name = item ? nameValues[i].Substring(5) : nameValues[i];
				XmlElement e = (XmlElement)config.SelectSingleNode(item ? "//item[@name='" + name + "']" : "//option[@name='" + name + "']");
				string[] value = nameValues[i + 1] == null ? null : nameValues[i + 1].Split('|');
				if (name.StartsWith("char:"))
					((XmlElement)config.SelectSingleNode("//specialLatexChars/char[@char='" + name.Substring(5) + "']")).SetAttribute("translation", value[0]);
				else if (value == null)
					e.ParentNode.RemoveChild(e);
				else if (!item)
					e.SetAttribute("value", value[0]);
				else
				{
					e.SetAttribute("start", value[0]);
					e.SetAttribute("end", value.Length > 1 ? value[1] : "");
				}
			}
			string path = Path.Combine(NewFolder(), "config.xml");
			config.Save(path);
			return path;
		}

		/// <summary>
		/// Log that collects lines.
		/// </summary>
		public class ListLog : ILog
		{
			public List<string> Lines = new List<string>();

			public void WriteLine(string line)
			{
				Lines.Add(line);
			}
		}

		/// <summary>
		/// Converts a document with a configuration; returns the output text and fills log.
		/// </summary>
		public static string Convert(string docx, string config, out List<string> log, string extension = ".tex")
		{
			ListLog listLog = new ListLog();
			WLConvertor.Log = listLog;
			string output = Path.Combine(Path.GetDirectoryName(docx), "out" + extension);
			WLConvertor.Init(docx, output, config, Folder);
			WLConvertor.Convert();
			log = listLog.Lines;
			return File.ReadAllText(output);
		}

		/// <summary>
		/// The document body (between \begin{document} and \end{document}) of the body's blocks
		/// converted with the LaTeX configuration, without alignments and wrapping unless nameValues
		/// set them.
		/// </summary>
		public static string Latex(string body, params string[] nameValues)
		{
			List<string> log;
			List<string> options = new List<string> { "PARAGRAPH_ALIGNMENTS", "no", "WRAP_PARAGRAPHS", "0" };
			options.AddRange(nameValues);
			string latex = Convert(Docx(body), Config("latex", options.ToArray()), out log);
			int start = latex.IndexOf("\\begin{document}\n\n") + 18;
			return latex.Substring(start, latex.IndexOf("\n\\end{document}") - start);
		}

		/// <summary>
		/// Runs the program's Main with arguments; returns its exit code and what it printed.
		/// </summary>
		public static int Main(out string console, params string[] args)
		{
			TextWriter old = Console.Out;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				MethodInfo main = typeof(WLProgram).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
				return (int)main.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(old);
				console = writer.ToString();
			}
		}
	}
}
