// Stand-in for Microsoft Word's automation types (not Word itself): tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A table: rows of cells over a grid of columns; each row ends with an end-of-row mark `\r\a`.
	/// </summary>
	public class Table
	{
		internal Range Place;
		/// <summary>Cells of each row by their place; null where a vertical merge covers the place.</summary>
		internal List<Cell[]> RowCells = new List<Cell[]>();
		internal float[] Grid;
		internal int Level;
		internal WdRowAlignment Alignment;

		/// <summary>
		/// Identifier (null until set).
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// 1 for a table in the text, 2 for a table in a cell of that, and so on.
		/// </summary>
		public int NestingLevel
		{
			get { return Level; }
		}

		/// <summary>
		/// The table's text.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}

		/// <summary>
		/// Rows.
		/// </summary>
		public Rows Rows
		{
			get { return new Rows(this); }
		}

		/// <summary>
		/// Grid columns.
		/// </summary>
		public Columns Columns
		{
			get { return new Columns(Grid.Length); }
		}

		/// <summary>
		/// The cell at a row and at its place in that row; throws where there is no cell.
		/// </summary>
		public Cell Cell(int Row, int Column)
		{
			if (Row < 1 || Row > RowCells.Count || Column < 1 || Column > RowCells[Row - 1].Length || RowCells[Row - 1][Column - 1] == null)
				throw new COMException("The requested member of the collection does not exist.");
			return RowCells[Row - 1][Column - 1];
		}

		/// <summary>
		/// Selects the table; Selection.Cells are then its cells.
		/// </summary>
		public void Select()
		{
			Place.Select();
		}
	}

	/// <summary>
	/// Tables.
	/// </summary>
	public class Tables : WordCollection<Table>
	{
		internal Tables(IEnumerable<Table> items) : base(items, null)
		{
		}
	}

	/// <summary>
	/// The rows of a table.
	/// </summary>
	public class Rows
	{
		Table table;

		internal Rows(Table table)
		{
			this.table = table;
		}

		/// <summary>
		/// Number of rows.
		/// </summary>
		public int Count
		{
			get { return table.RowCells.Count; }
		}

		/// <summary>
		/// Alignment of the table.
		/// </summary>
		public WdRowAlignment Alignment
		{
			get { return table.Alignment; }
			set { table.Alignment = value; }
		}
	}

	/// <summary>
	/// The grid columns of a table.
	/// </summary>
	public class Columns
	{
		internal Columns(int count)
		{
			Count = count;
		}

		/// <summary>
		/// Number of grid columns.
		/// </summary>
		public int Count { get; private set; }
	}

	/// <summary>
	/// A table cell; its text ends with `\r\a`.
	/// </summary>
	public class Cell
	{
		internal Range Place;
		internal Table Table;
		internal int GridColumn, GridSpan = 1, RowSpan = 1;
		internal Border[] Edges;
		internal WdColor Background = WdColor.wdColorAutomatic;

		/// <summary>
		/// Row (1-based); a vertically merged cell is in its first row.
		/// </summary>
		public int RowIndex { get; internal set; }

		/// <summary>
		/// Place in its row (1-based), counting places that a vertical merge covers.
		/// </summary>
		public int ColumnIndex { get; internal set; }

		/// <summary>
		/// Width in points: the sum of its grid columns.
		/// </summary>
		public float Width
		{
			get
			{
				float width = 0;
				for (int i = GridColumn; i < GridColumn + GridSpan && i < Table.Grid.Length; i++)
					width += Table.Grid[i];
				return width;
			}
		}

		/// <summary>
		/// Nesting level of its table.
		/// </summary>
		public int NestingLevel
		{
			get { return Table.Level; }
		}

		/// <summary>
		/// Borders of the cell.
		/// </summary>
		public Borders Borders
		{
			get { return new Borders(Edges.Any(e => e.LineStyle != WdLineStyle.wdLineStyleNone) ? -1 : 0, Edges); }
		}

		/// <summary>
		/// Shading of the cell.
		/// </summary>
		public Shading Shading
		{
			get { return new Shading(Background); }
		}

		/// <summary>
		/// The cell's text.
		/// </summary>
		public Range Range
		{
			get { return Place; }
		}

		/// <summary>
		/// Selects the cell.
		/// </summary>
		public void Select()
		{
			Place.Select();
		}
	}

	/// <summary>
	/// Cells, row by row.
	/// </summary>
	public class Cells : WordCollection<Cell>
	{
		internal Cells(IEnumerable<Cell> items) : base(items, null)
		{
		}
	}
}
