// Stand-in for Microsoft Word's automation types (not Word itself): ranges, paragraphs and
// characters over the stand-in's text model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A span [Start, End) of a story. It follows every edit of the story; a range that belongs to an
	/// object (field, bookmark, note, paragraph, …) is removed with it when an edit deletes it whole.
	/// </summary>
	public class Range
	{
		internal Story Story;
		int start, end, version;
		bool dead, removable;

		internal Range(Story story, int start, int end, bool removable = false)
		{
			Story = story;
			this.start = start;
			this.end = end;
			this.removable = removable;
			version = story.Edits.Count;
		}

		void Sync()
		{
			while (version < Story.Edits.Count)
			{
				int[] edit = Story.Edits[version++];
				int s = edit[0], e = edit[1], n = edit[2], delta = n - (e - s);
				if (e > s && s <= start && end <= e && !(start == end && (start == s || start == e)))
				{
					dead |= removable;
					end = end == e ? s + n : s;
					start = s;
					continue;
				}
				start = start <= s ? start : start >= e ? start + delta : s + n;
				end = end > e || end == e && e > s ? end + delta : end > s ? s : end;
			}
		}

		/// <summary>
		/// Whether an edit removed the object this range belongs to.
		/// </summary>
		internal bool Dead
		{
			get
			{
				Sync();
				return dead;
			}
			set
			{
				dead = value;
			}
		}

		/// <summary>
		/// Moves the range to [s, e) of story.
		/// </summary>
		internal void Set(Story story, int s, int e)
		{
			Story = story;
			version = story.Edits.Count;
			start = s;
			end = e;
			dead = false;
		}

		/// <summary>
		/// Start position.
		/// </summary>
		public int Start
		{
			get
			{
				Sync();
				return start;
			}
		}

		/// <summary>
		/// End position (exclusive).
		/// </summary>
		public int End
		{
			get
			{
				Sync();
				return end;
			}
		}

		/// <summary>
		/// The text of the range; setting it replaces the text (`\n` is a paragraph end) and the range
		/// then covers the new text.
		/// </summary>
		public string Text
		{
			get
			{
				Sync();
				return Story.Text.Substring(start, end - start);
			}
			set
			{
				Sync();
				int s = start;
				Story.Replace(s, end, value);
				Set(Story, s, s + value.Length);
			}
		}

		/// <summary>
		/// Deletes the text of the range, or Count characters after a collapsed range.
		/// </summary>
		public int Delete(ref object Unit, ref object Count)
		{
			Sync();
			int s = start, e = end;
			if (s == e)
				e = Math.Min(s + (Count is int ? (int)Count : 1), Story.Length);
			if (s == e)
				return 0;
			Story.Replace(s, e, "");
			Set(Story, s, s);
			return 1;
		}

		/// <summary>
		/// The Count-th character before the range, or null if there is none.
		/// </summary>
		public Range Previous(ref object Unit, ref object Count)
		{
			int s = Start - (Count is int ? (int)Count : 1);
			return s < 0 ? null : new Range(Story, s, s + 1);
		}

		/// <summary>
		/// Selects the range.
		/// </summary>
		public void Select()
		{
			Story.Doc.Sel.Select(Story, Start, End);
		}

		/// <summary>
		/// Replaces the range by what Word's clipboard holds: a picture becomes a shape anchored here.
		/// </summary>
		public void Paste()
		{
			Clip clip = Story.Doc.App.Clip;
			if (clip == null)
				return;
			if (clip.Picture == null)
			{
				Text = clip.Text;
				return;
			}
			Text = "\b";
			Shape shape = new Shape(new Range(Story, Start, Start + 1, true), clip.Picture.Copy());
			Story.Shapes.Add(shape);
		}

		/// <summary>
		/// The style of the paragraph at the start of the range.
		/// </summary>
		public object Style
		{
			get
			{
				ParaFormat para = Format(Start).Para;
				return para != null && para.Style != null ? para.Style : Story.Doc.Styles.Named("Normal");
			}
		}

		/// <summary>
		/// Character formatting of the range.
		/// </summary>
		public Font Font
		{
			get { return new Font(this, null); }
		}

		/// <summary>
		/// Highlight of the range (9999999 when mixed).
		/// </summary>
		public WdColorIndex HighlightColorIndex
		{
			get { return (WdColorIndex)Font.Int(CharFormat.Highlight); }
		}

		/// <summary>
		/// Resolved format of the character at i (the last one at the end of the story).
		/// </summary>
		internal CharFormat Format(int i)
		{
			return Story.Formats[Math.Max(0, Math.Min(i, Story.Length - 1))];
		}

		/// <summary>
		/// The characters of the range.
		/// </summary>
		public Characters Characters
		{
			get { return new Characters(Story, Start, End); }
		}

		/// <summary>
		/// The paragraphs the range touches.
		/// </summary>
		public Paragraphs Paragraphs
		{
			get { return new Paragraphs(Story.Paragraphs(Start, End)); }
		}

		/// <summary>
		/// The paragraphs of the range that are in a list.
		/// </summary>
		public ListParagraphs ListParagraphs
		{
			get { return new ListParagraphs(Story.Paragraphs(Start, End).Where(p => p.Para.ListType != WdListType.wdListNoNumbering)); }
		}

		/// <summary>
		/// List membership of the range's first paragraph.
		/// </summary>
		public ListFormat ListFormat
		{
			get { return new ListFormat(Story.Paragraphs(Start, Start)[0].Para); }
		}

		/// <summary>
		/// The innermost table holding the range, or else the outermost tables inside it.
		/// </summary>
		public Tables Tables
		{
			get
			{
				Table table = Story.Tables.Where(t => t.Place.Start <= Start && Math.Max(End, Start + 1) <= t.Place.End).OrderBy(t => -t.Level).FirstOrDefault();
				if (table != null)
					return new Tables(new Table[] { table });
				return new Tables(Story.Tables.Where(t => t.Level == 1 && t.Place.Start >= Start && t.Place.End <= End));
			}
		}

		/// <summary>
		/// Table cells inside the range in document order (the cell holding a collapsed range).
		/// </summary>
		public Cells Cells
		{
			get
			{
				List<Cell> list = new List<Cell>();
				foreach (Table t in Story.Tables)
					foreach (Cell[] row in t.RowCells)
						list.AddRange(row.Where(c => c != null && c.Place.Start >= Start && c.Place.End <= End));
				if (list.Count == 0 && Story.CellAt(Start, Start) != null)
					list.Add(Story.CellAt(Start, Start));
				return new Cells(list.OrderBy(c => c.Place.Start).ThenBy(c => c.Table.Level));
			}
		}

		/// <summary>
		/// Fields whose result lies inside the range.
		/// </summary>
		public Fields Fields
		{
			get { return new Fields(Story.Fields.Where(f => f.Place.Start >= Start && f.Place.End <= End && !f.Place.Dead)); }
		}

		/// <summary>
		/// Inline pictures inside the range.
		/// </summary>
		public InlineShapes InlineShapes
		{
			get { return new InlineShapes(Story.InlineShapes.Where(s => s.Place.Start >= Start && s.Place.End <= End)); }
		}

		/// <summary>
		/// Shapes anchored inside the range.
		/// </summary>
		public ShapeRange ShapeRange
		{
			get { return new ShapeRange(Story.Shapes.Where(s => s.Place.Start >= Start && s.Place.End <= End)); }
		}

		/// <summary>
		/// Row numbers of the cells at the start and at the end of the range (-1 outside tables).
		/// </summary>
		public object get_Information(WdInformation Type)
		{
			bool last = Type == WdInformation.wdEndOfRangeRowNumber;
			Cell cell = Story.CellAt(Start, End) ?? (last ? Story.CellAt(Math.Max(Start, End - 1), 0) : Story.CellAt(Start, 0));
			if (cell == null)
				return -1;
			return last ? cell.RowIndex + cell.RowSpan - 1 : cell.RowIndex;
		}
	}

	/// <summary>
	/// The selection of a document; Find searches from it and moves it to each match.
	/// </summary>
	public class Selection : Range
	{
		Find find;
		/// <summary>Set by a Select or WholeStory: the next search starts at Start, not at End.</summary>
		internal bool FromStart = true;

		internal Selection(Story story) : base(story, 0, 0)
		{
			find = new Find(this);
		}

		internal void Select(Story story, int s, int e)
		{
			Set(story, s, e);
			FromStart = true;
		}

		/// <summary>
		/// The search settings of the selection.
		/// </summary>
		public Find Find
		{
			get { return find; }
		}

		/// <summary>
		/// A range with the selection's place now.
		/// </summary>
		public Range Range
		{
			get { return new Range(Story, Start, End); }
		}

		/// <summary>
		/// Selects the whole story.
		/// </summary>
		public void WholeStory()
		{
			Select(Story, 0, Story.Length);
		}

		/// <summary>
		/// Copies the selection to Word's clipboard and the system clipboard: a picture (an inline one
		/// inside the selection, or a shape anchored there) as an image, else the text.
		/// </summary>
		public void Copy()
		{
			InlineShape inline = Story.InlineShapes.FirstOrDefault(s => !s.Place.Dead && s.Place.Start >= Start && s.Place.End <= End);
			Shape shape = Story.Shapes.FirstOrDefault(s => !s.Place.Dead && s.Place.Start >= Start && s.Place.End <= End);
			Picture picture = inline != null ? inline.Picture : shape != null ? shape.Picture : null;
			Story.Doc.App.Copy(new Clip(Text, picture));
		}
	}

	/// <summary>
	/// Base of the stand-in's collections: the items present when the collection was asked for, in
	/// document order; items that an edit has removed since are left out.
	/// </summary>
	public abstract class WordCollection<T> : IEnumerable where T : class
	{
		List<T> items;
		Func<T, Range> place;

		internal WordCollection(IEnumerable<T> items, Func<T, Range> place)
		{
			this.items = items.ToList();
			this.place = place;
		}

		internal List<T> Live
		{
			get { return items.Where(i => place == null || !place(i).Dead).ToList(); }
		}

		/// <summary>
		/// Number of items.
		/// </summary>
		public int Count
		{
			get { return Live.Count; }
		}

		/// <summary>
		/// The Index-th item (1-based).
		/// </summary>
		public T Item(int Index)
		{
			return Live[Index - 1];
		}

		/// <summary>
		/// Enumerates the items by index among those present at each step, as Word does: an item
		/// removed meanwhile gives its index to the next one, which is then passed over.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return Live[i];
		}
	}

	/// <summary>
	/// Characters of a range, each as a one-character range.
	/// </summary>
	public class Characters : IEnumerable
	{
		Story story;
		int start, end;

		internal Characters(Story story, int start, int end)
		{
			this.story = story;
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// Number of characters.
		/// </summary>
		public int Count
		{
			get { return end - start; }
		}

		/// <summary>
		/// The Index-th character (1-based).
		/// </summary>
		public Range Item(int Index)
		{
			return new Range(story, start + Index - 1, start + Index);
		}

		/// <summary>
		/// Enumerates the characters.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = start; i < end; i++)
				yield return new Range(story, i, i + 1);
		}
	}

	/// <summary>
	/// A paragraph: its text up to and with its mark, and the properties kept with the mark.
	/// </summary>
	public class Paragraph
	{
		internal Range Place;

		internal Paragraph(Range place)
		{
			Place = place;
		}

		internal ParaFormat Para
		{
			get { return Place.Format(Place.End - 1).Para ?? new ParaFormat(); }
		}

		/// <summary>
		/// The paragraph's text.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}

		/// <summary>
		/// The paragraph's style (a Style).
		/// </summary>
		public object Style
		{
			get { return Para.Style ?? Place.Story.Doc.Styles.Named("Normal"); }
		}

		/// <summary>
		/// Alignment.
		/// </summary>
		public WdParagraphAlignment Alignment
		{
			get { return Para.Alignment; }
		}

		/// <summary>
		/// First line indent in points (negative for a hanging indent).
		/// </summary>
		public float FirstLineIndent
		{
			get { return Para.FirstLineIndent; }
		}

		/// <summary>
		/// Left indent in points.
		/// </summary>
		public float LeftIndent
		{
			get { return Para.LeftIndent; }
		}

		/// <summary>
		/// Right indent in points.
		/// </summary>
		public float RightIndent
		{
			get { return Para.RightIndent; }
		}

		/// <summary>
		/// The Count-th paragraph before this one, or null.
		/// </summary>
		public Paragraph Previous(ref object Count)
		{
			int count = Count is int ? (int)Count : 1;
			Story story = Place.Story;
			int p = Place.Start;
			for (int i = 0; i < count; i++)
			{
				if (p == 0)
					return null;
				p = story.ParagraphStart(p - 1);
			}
			return new Paragraph(new Range(story, p, story.ParagraphEnd(p), true));
		}

		/// <summary>
		/// The Count-th paragraph after this one, or null.
		/// </summary>
		public Paragraph Next(ref object Count)
		{
			int count = Count is int ? (int)Count : 1;
			Story story = Place.Story;
			int p = Place.End;
			for (int i = 1; i < count && p < story.Length; i++)
				p = story.ParagraphEnd(p);
			return p >= story.Length ? null : new Paragraph(new Range(story, p, story.ParagraphEnd(p), true));
		}
	}

	/// <summary>
	/// Paragraphs.
	/// </summary>
	public class Paragraphs : WordCollection<Paragraph>
	{
		internal Paragraphs(IEnumerable<Paragraph> items) : base(items, p => p.Place)
		{
		}
	}

	/// <summary>
	/// Paragraphs that are in a list.
	/// </summary>
	public class ListParagraphs : Paragraphs
	{
		internal ListParagraphs(IEnumerable<Paragraph> items) : base(items)
		{
		}
	}

	/// <summary>
	/// A paragraph's place in a list.
	/// </summary>
	public class ListFormat
	{
		ParaFormat para;

		internal ListFormat(ParaFormat para)
		{
			this.para = para;
		}

		/// <summary>
		/// Kind of list (wdListNoNumbering outside lists).
		/// </summary>
		public WdListType ListType
		{
			get { return para.ListType; }
		}

		/// <summary>
		/// List level, 1-based.
		/// </summary>
		public int ListLevelNumber
		{
			get { return para.ListLevel; }
		}
	}
}
