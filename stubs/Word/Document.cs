// Stand-in for Microsoft Word's automation types (not Word itself): a document.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// An open document: its main story, styles, selection and page setup.
	/// </summary>
	public class Document
	{
		internal Application App;
		internal Story Main;
		internal Selection Sel;
		internal Styles StyleTable = new Styles();
		internal PageSetup Setup = new PageSetup();
		internal WdNoteNumberStyle EndnoteNumberStyle = WdNoteNumberStyle.wdNoteNumberStyleLowercaseRoman;

		/// <summary>
		/// A new empty document: one paragraph of style Normal.
		/// </summary>
		internal Document(Application app)
		{
			App = app;
			Main = new Story(this);
			Sel = new Selection(Main);
			Main.Text = "\r";
			Main.Formats.Add(StyleTable.Named("Normal").Resolved.Clone());
			Main.Formats[0].Para = new ParaFormat { Style = StyleTable.Named("Normal") };
			Main.Sections.Add(new Section(new Range(Main, 0, 1), Setup));
		}

		/// <summary>
		/// Makes this the active document (the one whose selection Application.Selection is).
		/// </summary>
		public void Activate()
		{
			App.Active = this;
		}

		/// <summary>
		/// Closes the document (the stand-in saves nothing).
		/// </summary>
		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			App.Open.Remove(this);
			if (App.Active == this)
				App.Active = App.Open.LastOrDefault();
		}

		/// <summary>
		/// Paragraphs of the main story.
		/// </summary>
		public Paragraphs Paragraphs
		{
			get { return new Paragraphs(Main.Paragraphs(0, Main.Length)); }
		}

		/// <summary>
		/// Styles.
		/// </summary>
		public Styles Styles
		{
			get { return StyleTable; }
		}

		/// <summary>
		/// Bookmarks.
		/// </summary>
		public Bookmarks Bookmarks
		{
			get { return new Bookmarks(Main.Bookmarks); }
		}

		/// <summary>
		/// Footnotes.
		/// </summary>
		public Footnotes Footnotes
		{
			get { return new Footnotes(Main.Notes.Where(n => !(n is Endnote))); }
		}

		/// <summary>
		/// Endnotes.
		/// </summary>
		public Endnotes Endnotes
		{
			get { return new Endnotes(this, Main.Notes.OfType<Endnote>()); }
		}

		/// <summary>
		/// Fields of the main story.
		/// </summary>
		public Fields Fields
		{
			get { return new Fields(Main.Fields); }
		}

		/// <summary>
		/// Comments.
		/// </summary>
		public Comments Comments
		{
			get { return new Comments(Main.Comments); }
		}

		/// <summary>
		/// Inline pictures.
		/// </summary>
		public InlineShapes InlineShapes
		{
			get { return new InlineShapes(Main.InlineShapes); }
		}

		/// <summary>
		/// Floating pictures.
		/// </summary>
		public Shapes Shapes
		{
			get { return new Shapes(Main.Shapes); }
		}

		/// <summary>
		/// Tables of the main story (not those nested in cells).
		/// </summary>
		public Tables Tables
		{
			get { return new Tables(Main.Tables.Where(t => t.Level == 1)); }
		}

		/// <summary>
		/// Sections.
		/// </summary>
		public Sections Sections
		{
			get { return new Sections(Main.Sections); }
		}

		/// <summary>
		/// Characters of the main story.
		/// </summary>
		public Characters Characters
		{
			get { return new Characters(Main, 0, Main.Length); }
		}

		/// <summary>
		/// The main story.
		/// </summary>
		public Range Content
		{
			get { return new Range(Main, 0, Main.Length); }
		}

		/// <summary>
		/// A range of the main story (a missing Start is 0, a missing End the end).
		/// </summary>
		public Range Range(ref object Start, ref object End)
		{
			return new Range(Main, Start is int ? (int)Start : 0, End is int ? (int)End : Main.Length);
		}

		/// <summary>
		/// Page setup (of the first section).
		/// </summary>
		public PageSetup PageSetup
		{
			get { return Setup; }
		}

		/// <summary>
		/// Printing to a file (PrintToFile true, OutputFileName given) writes an EPS file: the page's
		/// bounding box and, for each shape, a frame at its place and size. Nothing else is rendered.
		/// </summary>
		public void PrintOut(ref object Background, object Append, object Range, ref object OutputFileName, object From,
			object To, object Item, object Copies, object Pages, object PageType, ref object PrintToFile, object Collate,
			object FileName, object ActivePrinterMacGX, object ManualDuplexPrint, object PrintZoomColumn,
			object PrintZoomRow, object PrintZoomPaperWidth)
		{
			if (!(PrintToFile is bool) || !(bool)PrintToFile || !(OutputFileName is string))
				return;
			StringBuilder eps = new StringBuilder();
			eps.Append("%!PS-Adobe-3.0 EPSF-3.0\n%%BoundingBox: 0 0 " + (int)Math.Round(Setup.PageWidth) + " " + (int)Math.Round(Setup.PageHeight) + "\n");
			eps.Append("%%Creator: Word stand-in\n%%Pages: 1\n%%EndComments\n");
			int n = 0;
			foreach (Shape shape in Shapes)
			{
				float left = shape.Left + (shape.RelativeHorizontalPosition == WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage ? 0 : Setup.LeftMargin);
				float top = shape.Top + (shape.RelativeVerticalPosition == WdRelativeVerticalPosition.wdRelativeVerticalPositionPage ? 0 : Setup.TopMargin);
				string place = F(left) + " " + F(Setup.PageHeight - top - shape.Height) + " " + F(shape.Width) + " " + F(shape.Height);
				eps.Append("% shape " + ++n + ": x y width height\n" + place + " rectstroke\n");
			}
			eps.Append("showpage\n%%EOF\n");
			File.WriteAllText((string)OutputFileName, eps.ToString());
		}

		static string F(float value)
		{
			return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
