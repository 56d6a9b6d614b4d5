// Stand-in for Microsoft Word's automation types (not Word itself): fonts, styles, borders, shading.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Character formatting of a range (a value mixed over the range reads as 9999999, a name as ""),
	/// of a style, or the criteria of a Find (unset reads as 9999999).
	/// </summary>
	public class Font
	{
		const int Undefined = 9999999;
		Range range;
		CharFormat format;

		internal Font(Range range, CharFormat format)
		{
			this.range = range;
			this.format = format;
		}

		/// <summary>
		/// Value i over the range, or of the format; null when mixed or unset.
		/// </summary>
		internal object Value(int i)
		{
			if (range == null)
				return format.Values[i];
			int s = range.Start, e = Math.Max(range.End, s + 1);
			object value = range.Format(s).Values[i];
			for (int k = s + 1; k < e && k < range.Story.Length; k++)
				if (!Equals(range.Story.Formats[k].Values[i], value))
					return null;
			return value;
		}

		internal int Int(int i)
		{
			object value = Value(i);
			return value == null ? Undefined : value is bool ? ((bool)value ? -1 : 0) : (int)value;
		}

		internal void Set(int i, object value)
		{
			if (range == null)
			{
				format.Values[i] = value;
				return;
			}
			Dictionary<CharFormat, CharFormat> changed = new Dictionary<CharFormat, CharFormat>();
			for (int k = range.Start; k < range.End; k++)
			{
				CharFormat old = range.Story.Formats[k], now;
				if (!changed.TryGetValue(old, out now))
				{
					now = old.Clone();
					now.Values[i] = value;
					changed[old] = now;
				}
				range.Story.Formats[k] = now;
			}
		}

		void SetFlag(int i, int value)
		{
			Set(i, value == Undefined ? null : (object)(value != 0));
		}

		/// <summary>
		/// Bold: -1 true, 0 false.
		/// </summary>
		public int Bold
		{
			get { return Int(CharFormat.Bold); }
			set { SetFlag(CharFormat.Bold, value); }
		}

		/// <summary>
		/// Italic: -1 true, 0 false.
		/// </summary>
		public int Italic
		{
			get { return Int(CharFormat.Italic); }
			set { SetFlag(CharFormat.Italic, value); }
		}

		/// <summary>
		/// Small capitals: -1 true, 0 false.
		/// </summary>
		public int SmallCaps
		{
			get { return Int(CharFormat.SmallCaps); }
			set { SetFlag(CharFormat.SmallCaps, value); }
		}

		/// <summary>
		/// All capitals: -1 true, 0 false.
		/// </summary>
		public int AllCaps
		{
			get { return Int(CharFormat.AllCaps); }
			set { SetFlag(CharFormat.AllCaps, value); }
		}

		/// <summary>
		/// Struck through: -1 true, 0 false.
		/// </summary>
		public int StrikeThrough
		{
			get { return Int(CharFormat.Strike); }
			set { SetFlag(CharFormat.Strike, value); }
		}

		/// <summary>
		/// Hidden text: -1 true, 0 false.
		/// </summary>
		public int Hidden
		{
			get { return Int(CharFormat.Hidden); }
			set { SetFlag(CharFormat.Hidden, value); }
		}

		/// <summary>
		/// Superscript: -1 true, 0 false.
		/// </summary>
		public int Superscript
		{
			get { return Int(CharFormat.Superscript); }
			set { SetFlag(CharFormat.Superscript, value); }
		}

		/// <summary>
		/// Subscript: -1 true, 0 false.
		/// </summary>
		public int Subscript
		{
			get { return Int(CharFormat.Subscript); }
			set { SetFlag(CharFormat.Subscript, value); }
		}

		/// <summary>
		/// Underline kind.
		/// </summary>
		public WdUnderline Underline
		{
			get { return (WdUnderline)Int(CharFormat.Underline); }
			set { Set(CharFormat.Underline, (int)value == Undefined ? null : (object)(int)value); }
		}

		/// <summary>
		/// Font name ("" when mixed or unset).
		/// </summary>
		public string Name
		{
			get { return (string)Value(CharFormat.Name) ?? ""; }
			set { Set(CharFormat.Name, value); }
		}

		/// <summary>
		/// Size in points.
		/// </summary>
		public float Size
		{
			get { object size = Value(CharFormat.Size); return size == null ? Undefined : (float)size; }
			set { Set(CharFormat.Size, value == Undefined ? null : (object)value); }
		}

		/// <summary>
		/// Colour of the text.
		/// </summary>
		public WdColor Color
		{
			get { return (WdColor)Int(CharFormat.Color); }
			set { Set(CharFormat.Color, (int)value); }
		}

		/// <summary>
		/// Shading behind the text.
		/// </summary>
		public Shading Shading
		{
			get { return new Shading((WdColor)Int(CharFormat.Shading)); }
		}

		/// <summary>
		/// Border around the text.
		/// </summary>
		public Borders Borders
		{
			get
			{
				int color = Int(CharFormat.Border);
				bool enabled = color != CharFormat.NoBorder && color != Undefined;
				Border border = new Border(enabled ? WdLineStyle.wdLineStyleSingle : WdLineStyle.wdLineStyleNone,
					enabled ? (WdColor)color : WdColor.wdColorAutomatic);
				return new Borders(enabled ? -1 : 0, border, border, border, border);
			}
		}
	}

	/// <summary>
	/// Shading.
	/// </summary>
	public class Shading
	{
		internal Shading(WdColor color)
		{
			BackgroundPatternColor = color;
		}

		/// <summary>
		/// Background colour (wdColorAutomatic for none).
		/// </summary>
		public WdColor BackgroundPatternColor { get; set; }
	}

	/// <summary>
	/// The four borders of a cell or of text.
	/// </summary>
	public class Borders
	{
		Border[] edges;

		/// <summary>
		/// Borders top, left, bottom, right.
		/// </summary>
		internal Borders(int enable, params Border[] edges)
		{
			Enable = enable;
			this.edges = edges;
		}

		/// <summary>
		/// -1 when there is a border.
		/// </summary>
		public int Enable { get; set; }

		/// <summary>
		/// The border of an edge.
		/// </summary>
		public Border Item(WdBorderType Index)
		{
			return edges[-1 - (int)Index];
		}
	}

	/// <summary>
	/// One border.
	/// </summary>
	public class Border
	{
		internal Border(WdLineStyle lineStyle, WdColor color)
		{
			LineStyle = lineStyle;
			Color = color;
		}

		/// <summary>
		/// Line style (wdLineStyleNone for none).
		/// </summary>
		public WdLineStyle LineStyle { get; set; }

		/// <summary>
		/// Colour.
		/// </summary>
		public WdColor Color { get; set; }
	}

	/// <summary>
	/// A style of the document.
	/// </summary>
	public class Style
	{
		internal string Id;
		internal XElement Element;
		internal Style BasedOn;
		/// <summary>Run properties of the style with those it is based on (unset where none says).</summary>
		internal CharFormat Run;
		internal CharFormat Resolved;

		internal Style(string name, bool builtIn)
		{
			NameLocal = name;
			BuiltIn = builtIn;
		}

		/// <summary>
		/// Name as Word shows it.
		/// </summary>
		public string NameLocal { get; private set; }

		/// <summary>
		/// Whether Word defines the style.
		/// </summary>
		public bool BuiltIn { get; private set; }

		/// <summary>
		/// The style's character formatting.
		/// </summary>
		public Font Font
		{
			get { return new Font(null, Resolved); }
		}

		/// <summary>
		/// The nearest element `name` in the properties (pPr, tblPr, …) of `group` along the style's chain.
		/// </summary>
		internal XElement Find(string group, string name)
		{
			for (Style s = this; s != null; s = s.BasedOn)
			{
				XElement found = s.Element == null ? null : s.Element.Element(DocxReader.W + group);
				found = found == null ? null : found.Element(DocxReader.W + name);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>
	/// The styles of a document.
	/// </summary>
	public class Styles
	{
		internal Dictionary<string, Style> ByName = new Dictionary<string, Style>();
		internal CharFormat Defaults = new CharFormat();

		/// <summary>
		/// The style with that name, creating a built-in one Word always has (Normal, Heading 1–9).
		/// </summary>
		internal Style Named(string name)
		{
			Style style;
			if (!ByName.TryGetValue(name, out style))
			{
				if (name != "Normal" && !name.StartsWith("Heading "))
					throw new ArgumentException("The requested style does not exist: " + name);
				style = ByName[name] = new Style(name, true);
				style.Run = new CharFormat();
				style.Resolved = Defaults.Filled();
			}
			return style;
		}

		/// <summary>
		/// A style by name, as a Style, or as a WdBuiltinStyle.
		/// </summary>
		public Style Item(ref object Index)
		{
			if (Index is Style)
				return (Style)Index;
			if (Index is string)
				return Named((string)Index);
			int builtIn = Convert.ToInt32(Index);
			return Named(builtIn == -1 ? "Normal" : "Heading " + (-1 - builtIn));
		}
	}
}
