// Stand-in for Microsoft Word's automation types (not Word itself): fields, bookmarks, notes, comments.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A field: its code, and its result, which is its place in the story.
	/// </summary>
	public class Field
	{
		internal Range Place;
		internal string CodeText;
		/// <summary>Place of the field's beginning among the beginnings of the fields.</summary>
		internal int Order;

		internal Field(Range place, string code, int order)
		{
			Place = place;
			CodeText = code;
			Order = order;
		}

		/// <summary>
		/// The type, from the first word of the code.
		/// </summary>
		public WdFieldType Type
		{
			get
			{
				switch (Word(0).ToUpperInvariant())
				{
					case "EQ": return WdFieldType.wdFieldFormula;
					case "EMBED": return WdFieldType.wdFieldEmbed;
					case "XE": return WdFieldType.wdFieldIndexEntry;
					case "INDEX": return WdFieldType.wdFieldIndex;
					case "TOC": return WdFieldType.wdFieldTOC;
					case "LINK": return WdFieldType.wdFieldLink;
					case "PAGEREF": return WdFieldType.wdFieldPageRef;
					case "REF": return WdFieldType.wdFieldRef;
					case "NOTEREF": return WdFieldType.wdFieldNoteRef;
					case "SEQ": return WdFieldType.wdFieldSequence;
					case "SHAPE": return WdFieldType.wdFieldShape;
					case "PRIVATE": return WdFieldType.wdFieldPrivate;
					case "HYPERLINK": return WdFieldType.wdFieldHyperlink;
					case "SYMBOL": return WdFieldType.wdFieldSymbol;
					default: return WdFieldType.wdFieldEmpty;
				}
			}
		}

		/// <summary>
		/// Word i of the code ("" if there is none).
		/// </summary>
		string Word(int i)
		{
			string[] words = CodeText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			return i < words.Length ? words[i] : "";
		}

		/// <summary>
		/// The field code.
		/// </summary>
		public Range Code
		{
			get { return Story.Of(Place.Story.Doc, CodeText); }
		}

		/// <summary>
		/// The field result.
		/// </summary>
		public Range Result
		{
			get { return Place; }
		}

		/// <summary>
		/// The picture in the result (an EMBED field's object), or null.
		/// </summary>
		public InlineShape InlineShape
		{
			get { return Place.Story.InlineShapes.FirstOrDefault(s => !s.Place.Dead && s.Place.Start >= Place.Start && s.Place.End <= Place.End); }
		}

		/// <summary>
		/// Selects the result.
		/// </summary>
		public void Select()
		{
			Place.Select();
		}

		/// <summary>
		/// Deletes the field, code and result.
		/// </summary>
		public void Delete()
		{
			Place.Text = "";
			Place.Dead = true;
		}

		/// <summary>
		/// Replaces the field by its result as plain text.
		/// </summary>
		public void Unlink()
		{
			Place.Dead = true;
		}

		/// <summary>
		/// Recomputes a NOTEREF result (the number of the note in the bookmark) or a REF result (the
		/// bookmark's text); other fields keep their result.
		/// </summary>
		public void Update()
		{
			WdFieldType type = Type;
			Bookmark bookmark = Place.Story.Bookmarks.FirstOrDefault(b => !b.Place.Dead && b.Name == Word(1));
			if (bookmark == null || type != WdFieldType.wdFieldRef && type != WdFieldType.wdFieldNoteRef)
				return;
			string result = bookmark.Place.Text;
			if (type == WdFieldType.wdFieldNoteRef)
			{
				Footnote note = Place.Story.Notes.FirstOrDefault(n => !n.Place.Dead && n.Place.Start >= bookmark.Start && n.Place.Start <= bookmark.End);
				if (note == null)
					return;
				result = note.Number();
			}
			Place.Text = result;
		}

		/// <summary>
		/// Copies the field: an equation (EQ, EMBED Equation…) as the text of its code after its first
		/// word (after the ProgID for EMBED), a picture as an image, else the result text.
		/// </summary>
		public void Copy()
		{
			string code = CodeText.Trim();
			Application app = Place.Story.Doc.App;
			if (Type == WdFieldType.wdFieldFormula)
				app.Copy(new Clip(Regex.Match(code, @"^\S+\s*(.*)$", RegexOptions.Singleline).Groups[1].Value.Trim(), null));
			else if (Type == WdFieldType.wdFieldEmbed && Word(1).StartsWith("Equation", StringComparison.OrdinalIgnoreCase))
				app.Copy(new Clip(Regex.Match(code, @"^\S+\s+\S+\s*(.*)$", RegexOptions.Singleline).Groups[1].Value.Trim(), null));
			else
				app.Copy(new Clip(Place.Text, InlineShape != null ? InlineShape.Picture : null));
		}
	}

	/// <summary>
	/// Fields in document order (an outer field before those inside it).
	/// </summary>
	public class Fields : WordCollection<Field>
	{
		internal Fields(IEnumerable<Field> items)
			: base(items.OrderBy(f => f.Place.Start).ThenBy(f => f.Order), f => f.Place)
		{
		}
	}

	/// <summary>
	/// A bookmark.
	/// </summary>
	public class Bookmark
	{
		internal Range Place;

		internal Bookmark(string name, Range place)
		{
			Name = name;
			Place = place;
		}

		/// <summary>
		/// Name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Start position.
		/// </summary>
		public int Start
		{
			get { return Place.Start; }
		}

		/// <summary>
		/// End position.
		/// </summary>
		public int End
		{
			get { return Place.End; }
		}

		/// <summary>
		/// The bookmarked text.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}
	}

	/// <summary>
	/// Bookmarks in document order.
	/// </summary>
	public class Bookmarks : WordCollection<Bookmark>
	{
		internal Bookmarks(IEnumerable<Bookmark> items) : base(items.OrderBy(b => b.Start), b => b.Place)
		{
		}
	}

	/// <summary>
	/// A footnote: its reference mark in the story and its own text.
	/// </summary>
	public class Footnote
	{
		internal Range Place;
		internal Story Own;

		internal Footnote(Range place, Story own)
		{
			Place = place;
			Own = own;
		}

		/// <summary>
		/// Number of the note among the notes of its kind (1-based).
		/// </summary>
		public int Index
		{
			get { return Place.Story.Notes.Where(n => n.GetType() == GetType() && !n.Place.Dead && n.Place.Start < Place.Start).Count() + 1; }
		}

		/// <summary>
		/// The index as the notes of this kind are numbered.
		/// </summary>
		internal string Number()
		{
			int index = Index;
			WdNoteNumberStyle style = this is Endnote ? Place.Story.Doc.EndnoteNumberStyle : WdNoteNumberStyle.wdNoteNumberStyleArabic;
			if (style == WdNoteNumberStyle.wdNoteNumberStyleUppercaseLetter || style == WdNoteNumberStyle.wdNoteNumberStyleLowercaseLetter)
			{
				string letter = new string((char)('A' + (index - 1) % 26), (index - 1) / 26 + 1);
				return style == WdNoteNumberStyle.wdNoteNumberStyleLowercaseLetter ? letter.ToLowerInvariant() : letter;
			}
			if (style != WdNoteNumberStyle.wdNoteNumberStyleUppercaseRoman && style != WdNoteNumberStyle.wdNoteNumberStyleLowercaseRoman)
				return index.ToString();
			string roman = "";
			int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			string[] digits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
			for (int i = 0; i < values.Length; i++)
				for (; index >= values[i]; index -= values[i])
					roman += digits[i];
			return style == WdNoteNumberStyle.wdNoteNumberStyleLowercaseRoman ? roman.ToLowerInvariant() : roman;
		}

		/// <summary>
		/// The reference mark in the document.
		/// </summary>
		public Range Reference
		{
			get { return Place; }
		}

		/// <summary>
		/// The note's text (without its last paragraph mark).
		/// </summary>
		public Range Range
		{
			get { return new Range(Own, 0, Math.Max(0, Own.Length - 1)); }
		}
	}

	/// <summary>
	/// An endnote.
	/// </summary>
	public class Endnote : Footnote
	{
		internal Endnote(Range place, Story own) : base(place, own)
		{
		}
	}

	/// <summary>
	/// Footnotes in document order.
	/// </summary>
	public class Footnotes : WordCollection<Footnote>
	{
		internal Footnotes(IEnumerable<Footnote> items) : base(items.OrderBy(n => n.Place.Start), n => n.Place)
		{
		}
	}

	/// <summary>
	/// Endnotes in document order.
	/// </summary>
	public class Endnotes : WordCollection<Endnote>
	{
		Document document;

		internal Endnotes(Document document, IEnumerable<Endnote> items) : base(items.OrderBy(n => n.Place.Start), n => n.Place)
		{
			this.document = document;
		}

		/// <summary>
		/// How endnotes are numbered.
		/// </summary>
		public WdNoteNumberStyle NumberStyle
		{
			get { return document.EndnoteNumberStyle; }
			set { document.EndnoteNumberStyle = value; }
		}
	}

	/// <summary>
	/// A comment, placed in the story as its reference mark.
	/// </summary>
	public class Comment
	{
		internal Range Place;

		internal Comment(Range place)
		{
			Place = place;
		}

		/// <summary>
		/// Deletes the comment and its mark.
		/// </summary>
		public void Delete()
		{
			Place.Text = "";
			Place.Dead = true;
		}
	}

	/// <summary>
	/// Comments in document order.
	/// </summary>
	public class Comments : WordCollection<Comment>
	{
		internal Comments(IEnumerable<Comment> items) : base(items.OrderBy(c => c.Place.Start), c => c.Place)
		{
		}
	}
}
