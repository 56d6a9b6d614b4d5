/*
 * Converts one Word table in three calls that follow construction. The constructor reads an
 * optional caption from the table ID, measures column widths and precomputes three grids:
 * placeholders for cells covered by vertical merges, per-cell column data, and horizontal border
 * runs, where border row 0 is the top edge and row i+1 the bottom edge of table row i. PrintBegin
 * writes the opening, the LaTeX column specification and the top rule. PrintContent walks the
 * top-level cells in Word's selection order, fills merge placeholders and closes each row with its
 * rules. PrintEnd writes the closing and the caption.
 */
using System;
using System.Text;
using Word=Microsoft.Office.Interop.Word;

namespace WordToLatex
{
/**
 * Represents a single Word table, converted to (La)TeX format.
 * Table is converted in quite wierd way. This class is almost entirely facing problems surrounding, and storing needed informations
 * about table that shall be known when a table is converted to (La)TeX. It uses many private functions and variables to do so.
 * Other functions are implementation of abstract base class functions with same names.
 **/
internal class WLTable : WLDocumentPart
	{
		/**
		 * Constructor.
		 * PARAMETERS:
		 * 	@table - Word table to be converted
		 * 
		 * Apart from setting up data members, this constructor also detects any errors. Check IsOk property to know if any error
		 * were detected.
		 **/
		public WLTable(Word.Table table)
		{
			//PRVI RED BORDERA JE NULTI RED TABLICE!
			_table = table;
			if (_table.ID != null)
				if (_table.ID.StartsWith("@WL-CAPTION:"))
				{
					// A table ID that starts with the @WL-CAPTION: marker supplies the caption:
					// the text after the marker, trimmed.
					this._title = this._table.ID.Replace("@WL-CAPTION:", "").Trim();
				}
			// A width failure clears _ok and returns before the grids exist, so IsOk must be
			// checked before any Print call.
			_colswidth = this.GetColsWidth(); //colswidth
			if (!_ok)
				return;	
			
			// These are row-major grids. _border has one extra row because it stores the line
			// above row 0 as well as the line below every row.
			_rowspan = new int[_table.Rows.Count, _table.Columns.Count];//prvi indeks - redak, drugi stupac
			_colspan = new WLCellColspan[_table.Rows.Count, _table.Columns.Count];
			_border = new int[_table.Rows.Count+1, _table.Columns.Count];
			
			for (int i = 0; i < _table.Rows.Count; i++)
				for (int j = 0; j < _table.Columns.Count; j++)
					_rowspan[i,j] = 0;			
			// The colspan entries need objects; the int grids are already zero, so their loops
			// only restate the default.
			for (int i = 0; i < _table.Rows.Count; i++)
				for (int j = 0; j < _table.Columns.Count; j++)
					_colspan[i,j] = new WLCellColspan();
			for (int i = 0; i < _table.Rows.Count+1; i++)
				for (int j = 0; j < _table.Columns.Count; j++)
					_border[i,j] = 0;
				
			InitBordersAndSpans();
		}
		
		/**
		 * Detects values for colspan, rowspan and horizontal borders and stores that data in private class member boder[,], 
		 * rowspan[,] and colspan[,] that are here to be used by other functions. Horizontal borders shall be recorded as LaTeX
		 * command \cline{x-y} that denotes a horizontal line from column x to column y. That's why here array in border[,] 
		 * is initialized in a wierd manner - representing horizontal lines ('borders') <==> '|' in LaTeX, then rows are searched
		 * for blocks of '|' denoting a line in LaTeX.
		 **/
		private void InitBordersAndSpans()
		{
			this._table.Select();
			int prevcell = 0;	//colidx of a previously detected cell 
			int prevrow = 1;	//rowidx of a previously processed cell
			int b = 1;			//border is set if border.line_style != 0 { border = '|' } else { border = -1 }
			// first counts the extra grid columns taken by merged cells already seen in row 1,
			// which shifts later cells right. E.g. if cell 1 spans 2 columns, it marks columns 0
			// and 1, first becomes 1, and Word's cell 2 starts at column 2.
			int first = 0;
			
			//initializing border[] for first row of the table
			for (int j = 0; j < _table.Columns.Count; j++)
			{
				// Missing cells and indexes past the last column throw and are skipped.
				try
				{
					Word.Cell c = this._table.Cell(1, j+1);
					if (c.Borders.Item(Word.WdBorderType.wdBorderTop).LineStyle != Word.WdLineStyle.wdLineStyleNone)
						b = 1;
					else
						b = -1;
						
					// A width above 1000 is treated as unreadable: the table is marked not OK and
					// processing stops.
					if (c.Width > 1000)
					{
						WLConvertor.Log.WriteLine("Error, Cell("+c.RowIndex+","+c.ColumnIndex+").Width = "+c.Width);
						this._ok = false;
						return;
					}
					
					WLTableCell tc = new WLTableCell(c, this._colswidth, this._colspan);
					int colspan = tc.GetColspan();
					for (int i = 0; i < colspan; i++)
						_border[0,j+i+first] = b;
					first += colspan - 1;
				}
				catch (Exception)
				{
				}
			}
			
			//initializing other arrays
			this._table.Select();
			// The second pass visits every top-level cell, skipping nested tables, and records
			// merge placeholders and bottom borders.
			foreach (Word.Cell c in WLConvertor.WordApp.Selection.Cells)
			{
				if (c.NestingLevel == 1)
				{
					if (c.Width > 1000)
					{
						WLConvertor.Log.WriteLine("Error:\t Cell("+c.RowIndex+","+c.ColumnIndex+").Width = "+c.Width);
						this._ok = false;
						return;
					}
					WLTableCell tc = new WLTableCell(c, this._colswidth, this._colspan);
					int rspan;				
					if ((rspan = tc.GetRowspan()) > 1)
					{
						// Marks the covered rows below a vertically merged cell with 1, so that
						// PrintContent emits an empty cell there. E.g. RowIndex 2 with rowspan 3
						// marks zero-based rows 2 and 3, i.e. Word rows 3 and 4. Out-of-range
						// writes are ignored.
						for (int i = c.RowIndex ; i < c.RowIndex+ rspan -1; i++)
						{
							try 
							{
								_rowspan[i, c.ColumnIndex-1] = 1;
							}
							catch (Exception)
							{
							}
						}
					}
					int colspan = tc.GetColspan();
					
					if (prevrow < c.RowIndex)
						prevcell = c.ColumnIndex - 1;
					else if (c.ColumnIndex-1 > prevcell)
						prevcell = c.ColumnIndex-1;
					
					// A mismatch only prints a console message. The column actually used is the
					// Colidx stored in _colspan, read after WLTableCell has been built over that
					// array.
					if (prevcell != _colspan[c.RowIndex-1, c.ColumnIndex-1].Colidx)
						System.Console.Write("colidx != array.colidx");
					prevcell = _colspan[c.RowIndex-1, c.ColumnIndex-1].Colidx;
	
					// Border rows fill from top to bottom as cells are visited, so the first
					// border row still at zero in this column is the one just below the cell
					// above.
					int row = GetRowIndex(prevcell);
					if (c.Borders.Item(Word.WdBorderType.wdBorderBottom).LineStyle != Word.WdLineStyle.wdLineStyleNone)
						b = 1;
					else
						b = -1;
					
					colspan = tc.GetColspan();
					// Border rows inside a vertical merge get -1 so that no line crosses the
					// merged cell; only the last one takes the cell's bottom border. E.g. a cell
					// at column 2 with rowspan 2 and border row 1 sets _border[1,2] to -1 and
					// _border[2,2] to b.
					for (int i = 0; i < tc.GetRowspan(); i++)
						for (int j = 0; j < colspan; j++)
						{
							if (i != tc.GetRowspan()-1)
							{
								try
								{
									_border[i+row,j+prevcell] = -1;
								}
								catch (Exception)
								{
								}
							}
							else
							{
								try
								{
									_border[i+row, j+prevcell] = b;
								}
								catch (Exception)
								{
								}
							}
						}
					prevrow = c.RowIndex;
					prevcell += colspan;
				}
			}
			
			// Rewrites each border row from 1/-1 flags into run lengths, stored at each run's
			// first column, with zero elsewhere. E.g. 1,1,-1,1 becomes 2,0,0,1, which is later
			// printed as \cline{1-2} \cline{4-4}.
			int firstb = -1;
			int width = 0;
			//converting border[,]
			for (int i = 0; i < _table.Rows.Count+1; i++)
			{
				for (int j = 0; j < _table.Columns.Count; j++)
				{
					if (firstb == -1 && _border[i,j] == 1)
					{
						firstb = j;
						width++;
					}
					else if (firstb != -1 && _border[i,j] == -1)
					{
						_border[i,firstb] = width;
						firstb = -1;
						width = 0;
					}
					else if (firstb != -1 && _border[i,j] == 1)
						width++;
					_border[i,j] = 0;	//**
				}
				
				// A run still open at the end of the row is closed here.
				if (firstb != -1)
				{
					_border[i,firstb] = width;
				}
				firstb = -1;
				width = 0;
			}
		}
		
		//finds rowidx for column colidx and border[]  (border[rowidx,colidx] == 0)
		private int GetRowIndex(int colidx)
		{
			for (int i = 0; i < _table.Rows.Count+1; i++)
			{
				if (_border[i, colidx] == 0)
					return i;
			}
			// If every border row in the column is already set, the last border row is returned.
			return _table.Rows.Count;
		}
		
		/**
		 * Implementation of abstract class function.
		 **/
		public override void PrintBegin()
		{
			try
			{
				string s = "";
				// Without a caption, #TITLE is replaced by empty text.
				if (_title != null) s = _title;
				string decoding = WLConfiguration.GetTranslationTableItem("TABLE").Start.Replace("#TITLE", s);
				
				if (_title != null)
				{
					// The container opening is written only for captioned tables; PrintEnd closes
					// it after the caption.
					WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_CONTAINER").Start));
					decoding = decoding.Replace("#TITLE", _title);
				}
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(decoding));
				if (WLConfiguration.GetOption("OUTPUT_FORMAT")=="latex")
				{
					WLConvertor.Out.Write("{");
					int cols = _table.Columns.Count;
					int row = 0;
					//find first row that has >= cell as the table has
					bool ok = true;
					// Cell throws for a position where Word has no cell, so this finds the first
					// 1-based row with a cell in every column; row stays 0 if there is none.
					for (int i = 0; i < _table.Rows.Count; i++)
					{
						for (int j = 0; j < _table.Columns.Count; j++)
						{
							try
							{
								_table.Cell(i+1, j+1);
							}
							catch (Exception)
							{
								ok = false;
								break;
							}
						}
						if (ok)
						{
							row = i+1;
							break;
						}
						else 
						{
							ok = true;
						}
					}
					// Each column gets a p column of its measured width, truncated, less 14
					// points, e.g. 72.5 gives p{58pt}. The left rule follows that row's left
					// border, or is always drawn when row is 0.
					for (int i = 0; i < cols; i++)
					{
						string border = "";
						if (row == 0)
							border = "|";
						if (row > 0 && _table.Cell(row, i+1).Borders.Item(Word.WdBorderType.wdBorderLeft).LineStyle != Word.WdLineStyle.wdLineStyleNone)
							border = "|";
						WLConvertor.Out.Write(border+"p{"+((int)_colswidth[i]-14)+"pt}");
					}
					// The closing rule is drawn by default and dropped only when the chosen row's
					// last cell has no right border.
					string s2 = "|}";
					if (row > 0 && _table.Cell(row, cols).Borders.Item(Word.WdBorderType.wdBorderRight).LineStyle != Word.WdLineStyle.wdLineStyleNone)
						s2 = "|}";
					else if (row > 0)
						s2 = "}";
					WLConvertor.Out.WriteLine(s2);
					// Border row 0 holds the table's top edge.
					HorizontalBorders(0);
				}			
			}
			catch (WLErrorException we)
			{
				WLConvertor.Log.WriteLine(we.Message);
			}
		}
		
		/**
		 * Implementation of abstract base class function.
		 **/
		public override void PrintContent()
		{
			_table.Select();
				
			foreach (Word.Cell c in WLConvertor.WordApp.Selection.Cells)
			{	
				if (c.NestingLevel == 1)
				{
					WLTableCell tc = new WLTableCell(c, this._colswidth, this._colspan);							
					//start row							
					if (c.ColumnIndex == 1 || !this._rowStarted)
					{
						WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_ROW").Start));
						_rowStarted = true;
					}
					
					// Placeholders to the left of this cell are filled before it and set to -1 so
					// that each is written once. Column 0 gets no TABLE_CELL text, and outside
					// LaTeX no placeholder gets any. #WIDTH takes this cell's width, not the
					// covered column's.
					for (int i = 0; i < c.ColumnIndex-1; i++)
					{
						if (_rowspan[c.RowIndex-1, i] == 1)
						{
							if (i != 0)
								if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex")
									WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_CELL").Start.Replace("#WIDTH", ((int) c.Width).ToString())));
							_rowspan[c.RowIndex-1,i] = -1;
						}
					}
					tc.Convert();
					// Placeholders directly to the right are filled after the cell, stopping at
					// the first column that is not one.
					for (int i = c.ColumnIndex; i < _table.Columns.Count; i++)
					{
						if (_rowspan[c.RowIndex-1, i] != 1)
							break;
						if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex")
							WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_CELL").Start.Replace("#WIDTH", ((int) c.Width).ToString())));
						_rowspan[c.RowIndex-1, i] = -1;
					}
					bool ok = false;
					// The cell ends its row when Word has no cell at any later column of that row.
					// For a cell in the last column, the lookup past the table throws, so ok
					// becomes true.
					for (int i = c.ColumnIndex; i <= _table.Columns.Count; i++)
					{
						try
						{
							_table.Cell(c.RowIndex, i+1);
							ok = false;
							break;
						}
						catch (Exception)
						{
							ok = true;
						}							
					}
					if (ok)
					{
						WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_ROW").End));
						// Border row RowIndex is the line below this row, because border row 0 is
						// the top edge.
						HorizontalBorders(c.RowIndex);					
						this._rowStarted = false;
					}
				}
			}
		}
		
		/**
		 * Implementation of abstract base class function.
		 **/
		public override void PrintEnd()
		{
			// The caption comes after the table closing, inside the container.
			WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE").End));
			if (_title != null)
			{
				string s = WLConfiguration.GetTranslationTableItem("TABLE_TITLE").Start;
				s = s.Replace("#TITLE", _title);
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(s));	

				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLConfiguration.GetTranslationTableItem("TABLE_CONTAINER").End));
			}
		}
		
		//detects a width of each column of a table
		private double[] GetColsWidth()
		{
			// Takes the first top-level cell found in the last column, whose width gives that
			// column's width. Every other column takes the width of the nearest cell at or above
			// that row; positions with no cell throw and are skipped.
			int cols = _table.Columns.Count;
			double[] colswidth = new double[cols];
			
			_table.Select();
			foreach (Word.Cell c in WLConvertor.WordApp.Selection.Cells)
			{
				if (c.ColumnIndex == cols && c.NestingLevel == 1)
				{
					colswidth[cols-1] = c.Width;
					for (int j = 0; j < cols-1; j++)
						for (int i = c.RowIndex; i > 0; i--)
							try
							{
								double n = _table.Cell(i, j+1).Width;
								colswidth[j] = n;										
								break;
							}
							catch (Exception)
							{
							}
					break;
				}
			}
			// Any width left at zero marks the table not OK; that includes all of them when no
			// last-column cell is found.
			for (int i = 0; i < cols; i++)
			{
				if (colswidth[i] <= 0)
				{
					this._ok = false;
					WLConvertor.Log.WriteLine("Error: \t Can't detect table columns width - tabletoo messy.");
					break;
				}
			}
		
			return colswidth;
		}
		
		//outputs LaTeX horizontal borders for table row rowidx
		private void HorizontalBorders(int rowidx)
		{
			bool b = false;
			bool mode = true;
			int cols = _table.Columns.Count;
			// XML output gets no rule lines at all.
			if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml")
				mode = false;
			// A run that starts at column 0 and spans every column becomes a single \hline.
			// Otherwise each run prints \cline from its first to its last 1-based column, e.g.
			// width 2 at index 0 gives \cline{1-2}. A newline ends the line only if something was
			// written.
			if (_border[rowidx, 0] == cols && mode)
			{
				WLConvertor.Out.WriteLine("\\hline");
			}
			else 
			{
				for (int i = 0; i < cols; i++)
					if (_border[rowidx,i] > 0 && mode)
					{
						WLConvertor.Out.Write("\\cline{"+(i+1)+"-"+(i+_border[rowidx,i])+"} ");
						b = true;
					}
				if (b && mode) 
				{
					
					WLConvertor.Out.WriteLine();
				}									
			}	
		}
		
		/**
		 * IsOk propery indicates wheter there were any errors in converting tables.
		 **/
		public bool IsOk {
			get { return _ok; }
		}
				
		string _title = null;
		/// <summary>
		/// Cleared by the constructor's width and cell checks, and never set back to true.
		/// </summary>
		private bool _ok = true;
		private Word.Table _table;
		
		/// <summary>
		/// Placeholders for cells covered by a vertical merge: 1 means pending, -1 means written, 0
		/// means none.
		/// </summary>
		private int[,] _rowspan;
		private WLCellColspan[,] _colspan;
		/// <summary>
		/// After construction, each entry is the length of a horizontal rule starting at that
		/// column, or 0.
		/// </summary>
		private int[,] _border;
		private double[] _colswidth;
		
		/// <summary>
		/// Carries across cells in PrintContent whether a row is currently open.
		/// </summary>
		private bool _rowStarted = false;
	}
}
