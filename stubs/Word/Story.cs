// Stand-in for Microsoft Word's automation types (not Word itself): the text model behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// One story (the main text, or a note's text): its characters, the resolved formatting of each
	/// character, the objects placed in it and the list of edits, which every stored position replays.
	/// </summary>
	internal class Story
	{
		internal Document Doc;
		internal string Text = "";
		internal List<CharFormat> Formats = new List<CharFormat>();
		/// <summary>Each edit as {start, end, length of the new text}.</summary>
		internal List<int[]> Edits = new List<int[]>();
		internal List<Field> Fields = new List<Field>();
		internal List<Bookmark> Bookmarks = new List<Bookmark>();
		internal List<Footnote> Notes = new List<Footnote>();
		internal List<Comment> Comments = new List<Comment>();
		internal List<InlineShape> InlineShapes = new List<InlineShape>();
		internal List<Shape> Shapes = new List<Shape>();
		internal List<Table> Tables = new List<Table>();
		internal List<Section> Sections = new List<Section>();

		internal Story(Document doc)
		{
			Doc = doc;
		}

		/// <summary>
		/// A range over a story of its own holding text (a field's code).
		/// </summary>
		internal static Range Of(Document doc, string text)
		{
			Story story = new Story(doc);
			story.Text = text;
			story.Formats.AddRange(Enumerable.Repeat(new CharFormat().Filled(), text.Length));
			return new Range(story, 0, text.Length);
		}

		internal int Length
		{
			get { return Text.Length; }
		}

		/// <summary>
		/// Replaces [s, e) by text (a `\n` is a paragraph end); the new characters take the format of the
		/// text they replace, or of the text they follow in its paragraph. The final paragraph mark stays
		/// unless replaced by one.
		/// </summary>
		internal void Replace(int s, int e, string text)
		{
			text = text.Replace('\n', '\r');
			if (e == Length && e > s && !text.EndsWith("\r"))
				e--;
			CharFormat format = Formats[s < e || s == 0 || Text[s - 1] == '\r' || Text[s - 1] == '\a' ? Math.Min(s, Length - 1) : s - 1];
			Text = Text.Substring(0, s) + text + Text.Substring(e);
			Formats.RemoveRange(s, e - s);
			Formats.InsertRange(s, Enumerable.Repeat(format, text.Length));
			Edits.Add(new int[] { s, e, text.Length });
		}

		/// <summary>
		/// Whether a paragraph ends just before position i (after `\r`, or after `\r\a` in a cell).
		/// </summary>
		internal bool ParagraphBreak(int i)
		{
			if (i <= 0 || i >= Length)
				return i >= Length;
			return Text[i - 1] == '\a' && i > 1 && Text[i - 2] == '\r' || Text[i - 1] == '\r' && Text[i] != '\a';
		}

		/// <summary>
		/// Start of the paragraph that holds position i.
		/// </summary>
		internal int ParagraphStart(int i)
		{
			i = Math.Min(i, Length - 1);
			while (i > 0 && !ParagraphBreak(i))
				i--;
			return Math.Max(i, 0);
		}

		/// <summary>
		/// End (after its mark) of the paragraph that holds position i.
		/// </summary>
		internal int ParagraphEnd(int i)
		{
			i++;
			while (i < Length && !ParagraphBreak(i))
				i++;
			return Math.Min(i, Length);
		}

		/// <summary>
		/// The paragraphs that [s, e) touches (at least the one holding s).
		/// </summary>
		internal List<Paragraph> Paragraphs(int s, int e)
		{
			List<Paragraph> list = new List<Paragraph>();
			if (Length == 0)
				return list;
			int p = ParagraphStart(s);
			do
			{
				int q = ParagraphEnd(p);
				list.Add(new Paragraph(new Range(this, p, q, true)));
				p = q;
			}
			while (p < e && p < Length);
			return list;
		}

		/// <summary>
		/// The innermost table cell that holds all of [s, e) (position s if the span is empty), or null.
		/// </summary>
		internal Cell CellAt(int s, int e)
		{
			Cell found = null;
			foreach (Table t in Tables)
				foreach (Cell[] row in t.RowCells)
					foreach (Cell c in row)
						if (c != null && c.Place.Start <= s && Math.Max(e, s + 1) <= c.Place.End && (found == null || c.Table.Level > found.Table.Level))
							found = c;
			return found;
		}
	}

	/// <summary>
	/// Run properties; a null value is unset (not given at this level, or no Find criterion).
	/// </summary>
	internal class CharFormat
	{
		internal const int Bold = 0, Italic = 1, SmallCaps = 2, AllCaps = 3, Strike = 4, Hidden = 5, Superscript = 6,
			Subscript = 7, Underline = 8, Name = 9, Size = 10, Color = 11, Highlight = 12, Shading = 13, Border = 14;
		/// <summary>Border value meaning no border.</summary>
		internal const int NoBorder = int.MinValue;
		static readonly object[] Defaults = { false, false, false, false, false, false, false, false, 0,
			"Times New Roman", 10f, (int)WdColor.wdColorAutomatic, 0, (int)WdColor.wdColorAutomatic, NoBorder };

		internal object[] Values = new object[15];
		/// <summary>Properties of the paragraph the character belongs to.</summary>
		internal ParaFormat Para;

		internal CharFormat Clone()
		{
			CharFormat c = new CharFormat();
			c.Values = (object[])Values.Clone();
			c.Para = Para;
			return c;
		}

		/// <summary>
		/// A copy with the values set in top laid over these.
		/// </summary>
		internal CharFormat Over(CharFormat top)
		{
			CharFormat c = Clone();
			if (top != null)
				for (int i = 0; i < Values.Length; i++)
					if (top.Values[i] != null)
						c.Values[i] = top.Values[i];
			return c;
		}

		/// <summary>
		/// A copy with every unset value given Word's default.
		/// </summary>
		internal CharFormat Filled()
		{
			CharFormat c = Clone();
			for (int i = 0; i < Values.Length; i++)
				if (c.Values[i] == null)
					c.Values[i] = Defaults[i];
			return c;
		}

		/// <summary>
		/// Whether every criterion set in criteria holds here.
		/// </summary>
		internal bool Matches(CharFormat criteria)
		{
			for (int i = 0; i < Values.Length; i++)
				if (criteria.Values[i] != null && !criteria.Values[i].Equals(Values[i]))
					return false;
			return true;
		}
	}

	/// <summary>
	/// Resolved paragraph properties, shared by the characters of a paragraph.
	/// </summary>
	internal class ParaFormat
	{
		internal Style Style;
		internal WdParagraphAlignment Alignment;
		internal float FirstLineIndent, LeftIndent, RightIndent;
		internal WdListType ListType;
		internal int ListLevel = 1;
	}
}
