// Stand-in for Microsoft Word's automation types (not Word itself): reads a WordprocessingML
// package into the stand-in's text model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Reads a .docx: styles, numbering, the body with its tables, fields, bookmarks, notes, comments,
	/// pictures and sections, and the notes' own texts.
	/// </summary>
	internal class DocxReader
	{
		internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
		static readonly XNamespace V = "urn:schemas-microsoft-com:vml";
		static readonly XNamespace O = "urn:schemas-microsoft-com:office:office";
		static readonly string[] Highlights = { "none", "black", "blue", "cyan", "green", "magenta", "red", "yellow", "white",
			"darkBlue", "darkCyan", "darkGreen", "darkMagenta", "darkRed", "darkYellow", "darkGray", "lightGray" };

		Document doc;
		Styles styles;
		Dictionary<string, Style> byId = new Dictionary<string, Style>();
		Style defaultStyle;
		Dictionary<string, XElement> abstractByNum = new Dictionary<string, XElement>();
		string minorFont, majorFont;
		OpenXmlPart part;
		Story story;
		StringBuilder text;
		List<CharFormat> formats;
		/// <summary>Complex fields begun and not ended: their code, where their result starts (-1 while in the
		/// code) and their place in the order fields begin.</summary>
		Stack<KeyValuePair<StringBuilder, int[]>> open = new Stack<KeyValuePair<StringBuilder, int[]>>();
		Dictionary<string, KeyValuePair<string, int>> marks = new Dictionary<string, KeyValuePair<string, int>>();
		List<KeyValuePair<Footnote, string>> notes = new List<KeyValuePair<Footnote, string>>();
		int sectionStart, fieldsBegun;

		/// <summary>
		/// Opens the package at path and reads it into a new document.
		/// </summary>
		internal static Document Read(Application app, string path)
		{
			using (WordprocessingDocument package = WordprocessingDocument.Open(path, false))
				return new DocxReader(app, package.MainDocumentPart).doc;
		}

		DocxReader(Application app, MainDocumentPart main)
		{
			doc = new Document(app);
			styles = doc.StyleTable;
			XElement theme = Load(main.ThemePart);
			if (theme != null)
			{
				minorFont = theme.Descendants(A + "minorFont").Elements(A + "latin").Select(e => Attr(e, "typeface")).FirstOrDefault();
				majorFont = theme.Descendants(A + "majorFont").Elements(A + "latin").Select(e => Attr(e, "typeface")).FirstOrDefault();
			}
			ReadStyles(Load(main.StyleDefinitionsPart));
			XElement numbering = Load(main.NumberingDefinitionsPart);
			if (numbering != null)
				foreach (XElement num in numbering.Elements(W + "num"))
				{
					string id = Attr(num.Element(W + "abstractNumId"), "val");
					XElement abstractNum = numbering.Elements(W + "abstractNum").FirstOrDefault(a => Attr(a, "abstractNumId") == id);
					if (abstractNum != null)
						abstractByNum[Attr(num, "numId")] = abstractNum;
				}
			Story body = ReadStory(Load(main).Element(W + "body"), main, new Story(doc));
			if (sectionStart < body.Length || body.Sections.Count == 0)
				Section(null);
			doc.Main = body;
			doc.Sel = new Selection(body);
			doc.Setup = body.Sections[0].PageSetup;
			XElement footnotes = Load(main.FootnotesPart), endnotes = Load(main.EndnotesPart);
			foreach (KeyValuePair<Footnote, string> note in notes.ToList())
			{
				bool end = note.Key is Endnote;
				XElement notesRoot = end ? endnotes : footnotes;
				XElement own = notesRoot == null ? null : notesRoot.Elements().FirstOrDefault(e => Attr(e, "id") == note.Value);
				note.Key.Own = ReadStory(own, end ? (OpenXmlPart)main.EndnotesPart : main.FootnotesPart, new Story(doc));
			}
		}

		static XElement Load(OpenXmlPart part)
		{
			if (part == null)
				return null;
			using (Stream stream = part.GetStream())
				return XDocument.Load(stream).Root;
		}

		/// <summary>
		/// An attribute in Word's namespace or in none.
		/// </summary>
		static string Attr(XElement e, string name)
		{
			if (e == null)
				return null;
			XAttribute a = e.Attribute(W + name) ?? e.Attribute(name);
			return a == null ? null : a.Value;
		}

		static float Number(string value)
		{
			return value == null ? 0 : float.Parse(value, CultureInfo.InvariantCulture);
		}

		static int Bgr(string hex)
		{
			if (hex == null || hex == "auto")
				return (int)WdColor.wdColorAutomatic;
			int rgb = Convert.ToInt32(hex, 16);
			return (rgb & 0xFF) << 16 | rgb & 0xFF00 | rgb >> 16 & 0xFF;
		}

		Style StyleOf(XElement reference)
		{
			Style style;
			return byId.TryGetValue(Attr(reference, "val") ?? "", out style) ? style : null;
		}

		void ReadStyles(XElement root)
		{
			if (root == null)
				return;
			XElement defaults = root.Element(W + "docDefaults");
			styles.Defaults = ParseRun(defaults == null ? null : defaults.Descendants(W + "rPr").FirstOrDefault());
			foreach (XElement e in root.Elements(W + "style"))
			{
				string name = Attr(e.Element(W + "name"), "val") ?? Attr(e, "styleId") ?? "";
				bool custom = Attr(e, "customStyle") == "1" || Attr(e, "customStyle") == "true";
				if (!custom && name.Length > 0 && char.IsLower(name[0]))
					name = name.StartsWith("toc ") ? "TOC" + name.Substring(3) : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name);
				Style style = new Style(name, !custom);
				style.Id = Attr(e, "styleId") ?? name;
				style.Element = e;
				byId[style.Id] = style;
				if (Attr(e, "type") == "paragraph" || !styles.ByName.ContainsKey(name))
					styles.ByName[name] = style;
				if (Attr(e, "type") == "paragraph" && (Attr(e, "default") == "1" || Attr(e, "default") == "true"))
					defaultStyle = style;
			}
			foreach (Style style in byId.Values)
				style.BasedOn = StyleOf(style.Element.Element(W + "basedOn"));
			foreach (Style style in byId.Values)
				style.Resolved = styles.Defaults.Over(RunOf(style, 0)).Filled();
		}

		CharFormat RunOf(Style style, int depth)
		{
			if (style.Run == null)
			{
				CharFormat basedOn = style.BasedOn != null && depth < 20 ? RunOf(style.BasedOn, depth + 1) : new CharFormat();
				style.Run = basedOn.Over(ParseRun(style.Element.Element(W + "rPr")));
			}
			return style.Run;
		}

		/// <summary>
		/// Run properties as given (unset where rPr says nothing).
		/// </summary>
		CharFormat ParseRun(XElement rPr)
		{
			CharFormat f = new CharFormat();
			if (rPr == null)
				return f;
			string[] flags = { "b", "i", "smallCaps", "caps", "strike", "vanish" };
			int[] slots = { CharFormat.Bold, CharFormat.Italic, CharFormat.SmallCaps, CharFormat.AllCaps, CharFormat.Strike, CharFormat.Hidden };
			for (int i = 0; i < flags.Length; i++)
			{
				XElement flag = rPr.Element(W + flags[i]);
				if (flag != null)
					f.Values[slots[i]] = Attr(flag, "val") != "0" && Attr(flag, "val") != "false" && Attr(flag, "val") != "off";
			}
			XElement e = rPr.Element(W + "u");
			if (e != null)
			{
				// Underline kinds missing from this list, such as dash or dotDash, read as single
				// in this stub, while Word reports their own WdUnderline value (wdUnderlineDash
				// and so on).
				string[] kinds = { "none", "single", "words", "double", "dotted", "", "thick", "", "", "", "", "wave" };
				int kind = Array.IndexOf(kinds, Attr(e, "val"));
				f.Values[CharFormat.Underline] = kind < 0 ? (int)WdUnderline.wdUnderlineSingle : kind;
			}
			e = rPr.Element(W + "vertAlign");
			if (e != null)
			{
				f.Values[CharFormat.Superscript] = Attr(e, "val") == "superscript";
				f.Values[CharFormat.Subscript] = Attr(e, "val") == "subscript";
			}
			e = rPr.Element(W + "rFonts");
			if (e != null)
			{
				string theme = Attr(e, "asciiTheme") ?? Attr(e, "hAnsiTheme");
				string name = Attr(e, "ascii") ?? Attr(e, "hAnsi") ?? (theme == null ? null : theme.StartsWith("major") ? majorFont : minorFont);
				if (name != null)
					f.Values[CharFormat.Name] = name;
			}
			if ((e = rPr.Element(W + "sz")) != null)
				f.Values[CharFormat.Size] = Number(Attr(e, "val")) / 2;
			if ((e = rPr.Element(W + "color")) != null)
				f.Values[CharFormat.Color] = Bgr(Attr(e, "val"));
			if ((e = rPr.Element(W + "highlight")) != null)
				f.Values[CharFormat.Highlight] = Math.Max(0, Array.IndexOf(Highlights, Attr(e, "val")));
			if ((e = rPr.Element(W + "shd")) != null)
				f.Values[CharFormat.Shading] = Bgr(Attr(e, "fill"));
			if ((e = rPr.Element(W + "bdr")) != null)
				f.Values[CharFormat.Border] = Attr(e, "val") == "none" || Attr(e, "val") == "nil" ? CharFormat.NoBorder : Bgr(Attr(e, "color"));
			return f;
		}

		/// <summary>
		/// The resolved format of a run of a paragraph whose style gives paragraphRun.
		/// </summary>
		CharFormat RunFormat(CharFormat paragraphRun, XElement rPr, ParaFormat para)
		{
			Style characterStyle = rPr == null ? null : StyleOf(rPr.Element(W + "rStyle"));
			CharFormat f = paragraphRun.Over(characterStyle == null ? null : RunOf(characterStyle, 0)).Over(ParseRun(rPr)).Filled();
			f.Para = para;
			return f;
		}

		/// <summary>
		/// Paragraph properties from pPr over those of the style.
		/// </summary>
		ParaFormat ParaOf(XElement pPr, Style style)
		{
			ParaFormat para = new ParaFormat { Style = style };
			Func<string, XElement> property = name =>
				(pPr == null ? null : pPr.Element(W + name)) ?? (style == null ? null : style.Find("pPr", name));
			switch (Attr(property("jc"), "val"))
			{
				case "center": para.Alignment = WdParagraphAlignment.wdAlignParagraphCenter; break;
				case "right": case "end": para.Alignment = WdParagraphAlignment.wdAlignParagraphRight; break;
				// A paragraph justified with distribute reads as wdAlignParagraphJustify in this
				// stub, while Word reports wdAlignParagraphDistribute for it.
				case "both": case "distribute": para.Alignment = WdParagraphAlignment.wdAlignParagraphJustify; break;
			}
			XElement indent = property("ind");
			if (indent != null)
			{
				para.LeftIndent = Number(Attr(indent, "left") ?? Attr(indent, "start")) / 20;
				para.RightIndent = Number(Attr(indent, "right") ?? Attr(indent, "end")) / 20;
				para.FirstLineIndent = (Number(Attr(indent, "firstLine")) - Number(Attr(indent, "hanging"))) / 20;
			}
			XElement numPr = property("numPr"), abstractNum;
			string numId = numPr == null ? null : Attr(numPr.Element(W + "numId"), "val");
			if (numId != null && abstractByNum.TryGetValue(numId, out abstractNum))
			{
				string level = Attr(numPr.Element(W + "ilvl"), "val") ?? "0";
				XElement lvl = abstractNum.Elements(W + "lvl").FirstOrDefault(l => Attr(l, "ilvl") == level);
				para.ListType = Attr(lvl == null ? null : lvl.Element(W + "numFmt"), "val") == "bullet" ? WdListType.wdListBullet
					: Attr(abstractNum.Element(W + "multiLevelType"), "val") == "multilevel" ? WdListType.wdListOutlineNumbering
					: WdListType.wdListSimpleNumbering;
				para.ListLevel = int.Parse(level) + 1;
			}
			return para;
		}

		/// <summary>
		/// Reads the blocks of container into story.
		/// </summary>
		Story ReadStory(XElement container, OpenXmlPart part, Story target)
		{
			this.part = part;
			story = target;
			text = new StringBuilder();
			formats = new List<CharFormat>();
			open.Clear();
			marks.Clear();
			sectionStart = 0;
			if (container != null)
				Blocks(container, 0);
			if (text.Length == 0)
				Add("\r", Plain());
			story.Text = text.ToString();
			story.Formats = formats;
			return story;
		}

		/// <summary>
		/// Format of an empty paragraph of the default style.
		/// </summary>
		CharFormat Plain()
		{
			return RunFormat(styles.Defaults.Over(defaultStyle == null ? null : RunOf(defaultStyle, 0)), null, ParaOf(null, defaultStyle));
		}

		void Add(string s, CharFormat format)
		{
			text.Append(s);
			formats.AddRange(Enumerable.Repeat(format, s.Length));
		}

		void Blocks(XElement parent, int level)
		{
			foreach (XElement e in parent.Elements())
				switch (e.Name.LocalName)
				{
					case "p": Paragraph(e); break;
					case "tbl": Table(e, level + 1); break;
					case "sdt": if (e.Element(W + "sdtContent") != null) Blocks(e.Element(W + "sdtContent"), level); break;
					case "customXml": Blocks(e, level); break;
					case "bookmarkStart": case "bookmarkEnd": Mark(e); break;
					case "sectPr": Section(e); break;
				}
		}

		void Section(XElement sectPr)
		{
			PageSetup setup = new PageSetup();
			if (sectPr != null)
			{
				XElement size = sectPr.Element(W + "pgSz"), margins = sectPr.Element(W + "pgMar"), columns = sectPr.Element(W + "cols");
				if (size != null)
				{
					setup.PageWidth = Number(Attr(size, "w")) / 20;
					setup.PageHeight = Number(Attr(size, "h")) / 20;
				}
				if (margins != null)
				{
					setup.TopMargin = Number(Attr(margins, "top")) / 20;
					setup.BottomMargin = Number(Attr(margins, "bottom")) / 20;
					setup.LeftMargin = Number(Attr(margins, "left")) / 20;
					setup.RightMargin = Number(Attr(margins, "right")) / 20;
				}
				if (Attr(columns, "num") != null)
					setup.TextColumns.Count = int.Parse(Attr(columns, "num"));
			}
			story.Sections.Add(new Section(new Range(story, sectionStart, text.Length), setup));
			sectionStart = text.Length;
		}

		void Paragraph(XElement p)
		{
			XElement pPr = p.Element(W + "pPr");
			Style style = (pPr == null ? null : StyleOf(pPr.Element(W + "pStyle"))) ?? defaultStyle;
			ParaFormat para = ParaOf(pPr, style);
			CharFormat paragraphRun = styles.Defaults.Over(style == null ? null : RunOf(style, 0));
			Inline(p, para, paragraphRun);
			Add("\r", RunFormat(paragraphRun, pPr == null ? null : pPr.Element(W + "rPr"), para));
			if (pPr != null && pPr.Element(W + "sectPr") != null)
				Section(pPr.Element(W + "sectPr"));
		}

		void Table(XElement tbl, int level)
		{
			Table table = new Table { Level = level };
			XElement tblPr = tbl.Element(W + "tblPr");
			Style style = tblPr == null ? null : StyleOf(tblPr.Element(W + "tblStyle"));
			Func<string, XElement> property = name =>
				(tblPr == null ? null : tblPr.Element(W + name)) ?? (style == null ? null : style.Find("tblPr", name));
			XElement grid = tbl.Element(W + "tblGrid");
			table.Grid = grid == null ? new float[0] : grid.Elements(W + "gridCol").Select(g => Number(Attr(g, "w")) / 20).ToArray();
			string align = Attr(property("jc"), "val");
			table.Alignment = align == "center" ? WdRowAlignment.wdAlignRowCenter
				: align == "right" || align == "end" ? WdRowAlignment.wdAlignRowRight : WdRowAlignment.wdAlignRowLeft;
			int start = text.Length;
			Dictionary<Cell, XElement> properties = new Dictionary<Cell, XElement>();
			foreach (XElement tr in tbl.Elements(W + "tr"))
			{
				XElement trPr = tr.Element(W + "trPr");
				int column = (int)Number(Attr(trPr == null ? null : trPr.Element(W + "gridBefore"), "val"));
				List<Cell> row = new List<Cell>();
				foreach (XElement tc in tr.Elements(W + "tc"))
				{
					XElement tcPr = tc.Element(W + "tcPr");
					XElement merge = tcPr == null ? null : tcPr.Element(W + "vMerge");
					int span = Math.Max(1, (int)Number(Attr(tcPr == null ? null : tcPr.Element(W + "gridSpan"), "val")));
					if (merge != null && Attr(merge, "val") != "restart")
					{
						for (int k = table.RowCells.Count - 1; k >= 0; k--)
						{
							Cell above = table.RowCells[k].FirstOrDefault(c => c != null && c.GridColumn == column);
							if (above != null)
							{
								above.RowSpan++;
								break;
							}
						}
						row.Add(null);
					}
					else
					{
						Cell cell = new Cell { Table = table, RowIndex = table.RowCells.Count + 1, ColumnIndex = row.Count + 1, GridColumn = column, GridSpan = span };
						int cellStart = text.Length;
						Blocks(tc, level);
						if (text.Length == cellStart || text[text.Length - 1] != '\r')
							Add("\r", Plain());
						Add("\a", formats[formats.Count - 1]);
						cell.Place = new Range(story, cellStart, text.Length);
						XElement shading = tcPr == null ? null : tcPr.Element(W + "shd");
						cell.Background = (WdColor)Bgr(Attr(shading, "fill"));
						properties[cell] = tcPr;
						row.Add(cell);
					}
					column += span;
				}
				table.RowCells.Add(row.ToArray());
				if (formats.Count > start)
					Add("\r\a", formats[formats.Count - 1]);
			}
			XElement tableBorders = property("tblBorders");
			foreach (KeyValuePair<Cell, XElement> pair in properties)
			{
				Cell c = pair.Key;
				XElement cellBorders = pair.Value == null ? null : pair.Value.Element(W + "tcBorders");
				c.Edges = new Border[]
				{
					Edge(cellBorders, tableBorders, "top", "top", c.RowIndex == 1 ? "top" : "insideH"),
					Edge(cellBorders, tableBorders, "left", "start", c.GridColumn == 0 ? "left" : "insideV"),
					Edge(cellBorders, tableBorders, "bottom", "bottom", c.RowIndex + c.RowSpan - 1 == table.RowCells.Count ? "bottom" : "insideH"),
					Edge(cellBorders, tableBorders, "right", "end", c.GridColumn + c.GridSpan >= table.Grid.Length ? "right" : "insideV")
				};
			}
			table.Place = new Range(story, start, text.Length);
			story.Tables.Add(table);
		}

		/// <summary>
		/// The border of a cell edge: the cell's own, else the table's for that place.
		/// </summary>
		static Border Edge(XElement cellBorders, XElement tableBorders, string name, string otherName, string tableName)
		{
			XElement e = cellBorders == null ? null : cellBorders.Element(W + name) ?? cellBorders.Element(W + otherName);
			if (e == null && tableBorders != null)
				e = tableBorders.Element(W + tableName) ?? tableBorders.Element(W + (tableName == "left" ? "start" : tableName == "right" ? "end" : tableName));
			string value = Attr(e, "val");
			WdLineStyle line = value == null || value == "none" || value == "nil" ? WdLineStyle.wdLineStyleNone
				: value == "double" ? WdLineStyle.wdLineStyleDouble
				: value == "dotted" ? WdLineStyle.wdLineStyleDot
				: value == "dashed" ? WdLineStyle.wdLineStyleDashLargeGap
				: value == "dashSmallGap" ? WdLineStyle.wdLineStyleDashSmallGap : WdLineStyle.wdLineStyleSingle;
			return new Border(line, (WdColor)Bgr(Attr(e, "color")));
		}

		void Inline(XElement parent, ParaFormat para, CharFormat paragraphRun)
		{
			foreach (XElement e in parent.Elements())
			{
				int start = text.Length;
				switch (e.Name.LocalName)
				{
					case "r":
						XElement rPr = e.Element(W + "rPr");
						RunContent(e.Elements(), RunFormat(paragraphRun, rPr, para));
						break;
					case "hyperlink":
						int order = ++fieldsBegun;
						Inline(e, para, paragraphRun);
						string id = e.Attribute(R + "id") == null ? null : e.Attribute(R + "id").Value;
						string target = part.HyperlinkRelationships.Where(h => h.Id == id).Select(h => h.Uri.OriginalString).FirstOrDefault();
						if (target != null)
							AddField("HYPERLINK \"" + target + "\"", start, order);
						else if (Attr(e, "anchor") != null)
							AddField("HYPERLINK \\l \"" + Attr(e, "anchor") + "\"", start, order);
						break;
					case "fldSimple":
						order = ++fieldsBegun;
						Inline(e, para, paragraphRun);
						AddField(Attr(e, "instr"), start, order, RunFormat(paragraphRun, null, para));
						break;
					case "bookmarkStart": case "bookmarkEnd":
						Mark(e);
						break;
					// Tracked insertions are read as plain text, and w:del has no case, so deleted
					// text is dropped and no revision is kept; Word keeps both as revisions of the
					// document.
					case "ins": case "smartTag": case "customXml": case "sdtContent":
						Inline(e, para, paragraphRun);
						break;
					case "sdt":
						if (e.Element(W + "sdtContent") != null)
							Inline(e.Element(W + "sdtContent"), para, paragraphRun);
						break;
				}
			}
		}

		void AddField(string code, int start, int order, CharFormat f = null)
		{
			// Word draws an EQ field's formula even where the file keeps no result: one object character
			if (f != null && start == text.Length && System.Text.RegularExpressions.Regex.IsMatch(code ?? "", @"^\s*EQ\s"))
				Add("\u0001", f);
			story.Fields.Add(new Field(new Range(story, start, text.Length, true), code ?? "", order));
		}

		void Mark(XElement e)
		{
			string id = Attr(e, "id") ?? "";
			KeyValuePair<string, int> mark;
			// Only _GoBack is dropped here; with ShowHidden off, Word's Bookmarks collection
			// leaves out every bookmark whose name starts with an underscore, such as _Toc ones,
			// which this stub keeps.
			if (e.Name.LocalName == "bookmarkStart")
				marks[id] = new KeyValuePair<string, int>(Attr(e, "name"), text.Length);
			else if (marks.TryGetValue(id, out mark) && mark.Key != "_GoBack")
				story.Bookmarks.Add(new Bookmark(mark.Key, new Range(story, mark.Value, text.Length, true)));
		}

		void RunContent(IEnumerable<XElement> children, CharFormat f)
		{
			foreach (XElement c in children)
			{
				bool inCode = open.Count > 0 && open.Peek().Value[0] < 0;
				int at = text.Length;
				switch (c.Name.LocalName)
				{
					case "t":
						if (!inCode)
							Add(c.Value, f);
						break;
					case "tab":
						if (!inCode)
							Add("\t", f);
						break;
					case "br":
						Add(Attr(c, "type") == "page" ? "\f" : Attr(c, "type") == "column" ? "\u000e" : "\v", f);
						break;
					case "cr":
						Add("\v", f);
						break;
					case "noBreakHyphen":
						Add("\u001e", f);
						break;
					case "softHyphen":
						Add("\u001f", f);
						break;
					case "sym":
						CharFormat symbol = f.Clone();
						symbol.Values[CharFormat.Name] = Attr(c, "font");
						Add(((char)Convert.ToInt32(Attr(c, "char"), 16)).ToString(), symbol);
						break;
					case "fldChar":
						string type = Attr(c, "fldCharType");
						if (type == "begin")
							open.Push(new KeyValuePair<StringBuilder, int[]>(new StringBuilder(), new int[] { -1, ++fieldsBegun }));
						else if (type == "separate" && open.Count > 0)
							open.Peek().Value[0] = at;
						else if (type == "end" && open.Count > 0)
						{
							KeyValuePair<StringBuilder, int[]> field = open.Pop();
							AddField(field.Key.ToString(), field.Value[0] < 0 ? at : field.Value[0], field.Value[1], f);
						}
						break;
					case "instrText":
						if (inCode)
							open.Peek().Key.Append(c.Value);
						break;
					case "footnoteReference": case "endnoteReference":
						Add("\u0002", f);
						Range reference = new Range(story, at, at + 1, true);
						Footnote note = c.Name.LocalName == "endnoteReference" ? new Endnote(reference, null) : new Footnote(reference, null);
						story.Notes.Add(note);
						notes.Add(new KeyValuePair<Footnote, string>(note, Attr(c, "id")));
						break;
					case "commentReference":
						Add("\u0005", f);
						story.Comments.Add(new Comment(new Range(story, at, at + 1, true)));
						break;
					case "drawing":
						Drawing(c, f);
						break;
					case "object": case "pict":
						Embedded(c, f);
						break;
					case "AlternateContent":
						if (c.Elements().Any())
							RunContent(c.Elements().First().Elements(), f);
						break;
				}
			}
		}

		/// <summary>
		/// The bytes of the part that relationship id names, or null.
		/// </summary>
		byte[] Bytes(XAttribute id)
		{
			OpenXmlPart target = id == null ? null : part.Parts.Where(p => p.RelationshipId == id.Value).Select(p => p.OpenXmlPart).FirstOrDefault();
			if (target == null)
				return null;
			using (Stream stream = target.GetStream())
			using (MemoryStream copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}

		/// <summary>
		/// A DrawingML picture: inline, or anchored (a shape).
		/// </summary>
		void Drawing(XElement drawing, CharFormat f)
		{
			XElement d = drawing.Elements().FirstOrDefault();
			if (d == null)
				return;
			Picture picture = new Picture();
			XElement extent = d.Element(WP + "extent");
			picture.Width = Number(Attr(extent, "cx")) / 12700;
			picture.Height = Number(Attr(extent, "cy")) / 12700;
			picture.AlternativeText = Attr(d.Element(WP + "docPr"), "descr") ?? "";
			XElement blip = d.Descendants(A + "blip").FirstOrDefault();
			picture.Data = Bytes(blip == null ? null : blip.Attribute(R + "embed"));
			int at = text.Length;
			if (d.Name.LocalName == "inline")
			{
				Add("\u0001", f);
				story.InlineShapes.Add(new InlineShape(new Range(story, at, at + 1, true), picture));
				return;
			}
			Add("\b", f);
			Shape shape = new Shape(new Range(story, at, at + 1, true), picture);
			XElement horizontal = d.Element(WP + "positionH"), vertical = d.Element(WP + "positionV");
			string from = Attr(horizontal, "relativeFrom");
			shape.RelativeHorizontalPosition = from == "page" ? WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage
				: from == "column" ? WdRelativeHorizontalPosition.wdRelativeHorizontalPositionColumn
				: from == "character" ? WdRelativeHorizontalPosition.wdRelativeHorizontalPositionCharacter
				: WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;
			from = Attr(vertical, "relativeFrom");
			shape.RelativeVerticalPosition = from == "page" ? WdRelativeVerticalPosition.wdRelativeVerticalPositionPage
				: from == "paragraph" ? WdRelativeVerticalPosition.wdRelativeVerticalPositionParagraph
				: from == "line" ? WdRelativeVerticalPosition.wdRelativeVerticalPositionLine
				: WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin;
			shape.Left = horizontal == null || horizontal.Element(WP + "posOffset") == null ? 0 : Number(horizontal.Element(WP + "posOffset").Value) / 12700;
			shape.Top = vertical == null || vertical.Element(WP + "posOffset") == null ? 0 : Number(vertical.Element(WP + "posOffset").Value) / 12700;
			story.Shapes.Add(shape);
		}

		/// <summary>
		/// A VML picture (w:pict) or an embedded object (w:object): an inline picture; an object not
		/// inside a field's result is an EMBED field of its own.
		/// </summary>
		void Embedded(XElement e, CharFormat f)
		{
			XElement data = e.Descendants(V + "imagedata").FirstOrDefault(), shape = e.Descendants(V + "shape").FirstOrDefault();
			bool ole = e.Name.LocalName == "object";
			if (data == null && !ole)
				return;
			Picture picture = new Picture();
			string style = Attr(shape, "style");
			picture.Width = Length(style, "width") ?? Number(Attr(e, "dxaOrig")) / 20;
			picture.Height = Length(style, "height") ?? Number(Attr(e, "dyaOrig")) / 20;
			picture.AlternativeText = Attr(shape, "alt") ?? "";
			picture.Data = Bytes(data == null ? null : data.Attribute(R + "id"));
			int at = text.Length;
			Add("\u0001", f);
			story.InlineShapes.Add(new InlineShape(new Range(story, at, at + 1, true), picture));
			if (ole && !(open.Count > 0 && open.Peek().Value[0] >= 0))
				AddField("EMBED " + Attr(e.Element(O + "OLEObject"), "ProgID"), at, ++fieldsBegun);
		}

		/// <summary>
		/// A length of a VML style in points, or null.
		/// </summary>
		static float? Length(string style, string name)
		{
			Match m = Regex.Match(style ?? "", "(^|;)\\s*" + name + "\\s*:\\s*([-\\d.]+)\\s*(pt|in|px|cm|mm)?");
			if (!m.Success)
				return null;
			float value = Number(m.Groups[2].Value);
			switch (m.Groups[3].Value)
			{
				case "in": return value * 72;
				case "px": return value * 0.75f;
				case "cm": return value * 72 / 2.54f;
				case "mm": return value * 72 / 25.4f;
				default: return value;
			}
		}
	}
}
