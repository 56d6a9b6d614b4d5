// Stand-in for Microsoft Word's automation types (not Word itself): pictures, shapes, sections, page setup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A picture: its image bytes, size in points and alternative text.
	/// </summary>
	internal class Picture
	{
		internal byte[] Data;
		internal float Width, Height;
		internal string AlternativeText = "";

		internal Picture Copy()
		{
			return (Picture)MemberwiseClone();
		}
	}

	/// <summary>
	/// A picture placed at one character of the story: what inline and floating pictures share.
	/// </summary>
	public abstract class PlacedPicture
	{
		internal Range Place;
		internal Picture Picture;

		internal PlacedPicture(Range place, Picture picture)
		{
			Place = place;
			Picture = picture;
		}

		/// <summary>
		/// Width in points.
		/// </summary>
		public float Width
		{
			get { return Picture.Width; }
			set { Picture.Width = value; }
		}

		/// <summary>
		/// Height in points.
		/// </summary>
		public float Height
		{
			get { return Picture.Height; }
			set { Picture.Height = value; }
		}

		/// <summary>
		/// Alternative text.
		/// </summary>
		public string AlternativeText
		{
			get { return Picture.AlternativeText; }
			set { Picture.AlternativeText = value; }
		}
	}

	/// <summary>
	/// A picture in the text, one character of the story.
	/// </summary>
	public class InlineShape : PlacedPicture
	{
		internal InlineShape(Range place, Picture picture) : base(place, picture)
		{
		}

		/// <summary>
		/// The picture's character.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}

		/// <summary>
		/// Selects the picture.
		/// </summary>
		public void Select()
		{
			Place.Select();
		}
	}

	/// <summary>
	/// Inline pictures in document order.
	/// </summary>
	public class InlineShapes : WordCollection<InlineShape>
	{
		internal InlineShapes(IEnumerable<InlineShape> items) : base(items.OrderBy(s => s.Place.Start), s => s.Place)
		{
		}
	}

	/// <summary>
	/// A floating picture, anchored at one character of the story.
	/// </summary>
	public class Shape : PlacedPicture
	{
		internal Shape(Range place, Picture picture) : base(place, picture)
		{
		}

		/// <summary>
		/// The anchor's character.
		/// </summary>
		public Range Anchor
		{
			get { return Place; }
		}

		/// <summary>
		/// Distance in points from what RelativeHorizontalPosition names.
		/// </summary>
		public float Left { get; set; }

		/// <summary>
		/// Distance in points from what RelativeVerticalPosition names.
		/// </summary>
		public float Top { get; set; }

		/// <summary>
		/// What Left is measured from.
		/// </summary>
		public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

		/// <summary>
		/// What Top is measured from.
		/// </summary>
		public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; }

		/// <summary>
		/// Selects the shape (its anchor).
		/// </summary>
		public void Select(ref object Replace)
		{
			Place.Select();
		}
	}

	/// <summary>
	/// Shapes in document order.
	/// </summary>
	public class Shapes : WordCollection<Shape>
	{
		internal Shapes(IEnumerable<Shape> items) : base(items.OrderBy(s => s.Place.Start), s => s.Place)
		{
		}

		/// <summary>
		/// The Index-th shape (1-based).
		/// </summary>
		public Shape Item(ref object Index)
		{
			return Item(Convert.ToInt32(Index));
		}
	}

	/// <summary>
	/// Selected shapes; setting a position sets it for each.
	/// </summary>
	public class ShapeRange : Shapes
	{
		internal ShapeRange(IEnumerable<Shape> items) : base(items)
		{
		}

		/// <summary>
		/// What Left is measured from.
		/// </summary>
		public WdRelativeHorizontalPosition RelativeHorizontalPosition
		{
			get { return Item(1).RelativeHorizontalPosition; }
			set { Live.ForEach(s => s.RelativeHorizontalPosition = value); }
		}

		/// <summary>
		/// What Top is measured from.
		/// </summary>
		public WdRelativeVerticalPosition RelativeVerticalPosition
		{
			get { return Item(1).RelativeVerticalPosition; }
			set { Live.ForEach(s => s.RelativeVerticalPosition = value); }
		}

		/// <summary>
		/// Distance from the left.
		/// </summary>
		public float Left
		{
			get { return Item(1).Left; }
			set { Live.ForEach(s => s.Left = value); }
		}

		/// <summary>
		/// Distance from the top.
		/// </summary>
		public float Top
		{
			get { return Item(1).Top; }
			set { Live.ForEach(s => s.Top = value); }
		}
	}

	/// <summary>
	/// Page size and margins in points, and text columns.
	/// </summary>
	public class PageSetup
	{
		WdPaperSize paperSize = WdPaperSize.wdPaperA4;

		internal PageSetup()
		{
			PageWidth = 595;
			PageHeight = 842;
			TopMargin = BottomMargin = LeftMargin = RightMargin = 72;
			TextColumns = new TextColumns();
		}

		/// <summary>
		/// Paper size; setting it sets PageWidth and PageHeight.
		/// </summary>
		public WdPaperSize PaperSize
		{
			get { return paperSize; }
			set
			{
				paperSize = value;
				PageWidth = value == WdPaperSize.wdPaperA4 ? 595 : 612;
				PageHeight = value == WdPaperSize.wdPaperA4 ? 842 : 792;
			}
		}

		/// <summary>
		/// Page width.
		/// </summary>
		public float PageWidth { get; set; }

		/// <summary>
		/// Page height.
		/// </summary>
		public float PageHeight { get; set; }

		/// <summary>
		/// Top margin.
		/// </summary>
		public float TopMargin { get; set; }

		/// <summary>
		/// Bottom margin.
		/// </summary>
		public float BottomMargin { get; set; }

		/// <summary>
		/// Left margin.
		/// </summary>
		public float LeftMargin { get; set; }

		/// <summary>
		/// Right margin.
		/// </summary>
		public float RightMargin { get; set; }

		/// <summary>
		/// Text columns.
		/// </summary>
		public TextColumns TextColumns { get; private set; }
	}

	/// <summary>
	/// Text columns of a section.
	/// </summary>
	public class TextColumns
	{
		internal TextColumns()
		{
			Count = 1;
		}

		/// <summary>
		/// Number of columns.
		/// </summary>
		public int Count { get; set; }
	}

	/// <summary>
	/// A section of the document.
	/// </summary>
	public class Section
	{
		internal Range Place;

		internal Section(Range place, PageSetup pageSetup)
		{
			Place = place;
			PageSetup = pageSetup;
		}

		/// <summary>
		/// The section's text.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}

		/// <summary>
		/// Page setup of the section.
		/// </summary>
		public PageSetup PageSetup { get; private set; }
	}

	/// <summary>
	/// Sections in document order.
	/// </summary>
	public class Sections : WordCollection<Section>
	{
		internal Sections(IEnumerable<Section> items) : base(items, null)
		{
		}
	}
}
