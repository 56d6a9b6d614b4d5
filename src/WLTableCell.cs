/*
 * Converts one Word table cell into output text driven by translation items. The opening step
 * writes the cell, multi-column, alignment and multi-row openings, the content step converts the
 * cell's paragraphs, and the closing step writes the matching endings in reverse order. Column
 * spans are not read from Word. They are worked out by fitting the cell width against the column
 * widths, and the results are stored in a shared WLCellColspan grid so later cells can find where
 * their left neighbour ended. Row spans come from selecting the cell in Word.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
    /// <summary>
    /// Print class for cells.
    /// </summary>
    internal class WLTableCell : WLDocumentPart
    {
        /// <summary>
        /// Specific cell
        /// </summary>
        private Word.Cell _cell;

        /// <summary>
        /// Array for widths of cells 
        /// </summary>
        private double[] _colswidth;

        /// <summary>
        /// Array for colspans of cells
        /// </summary>
        private WLCellColspan[,] _colspan;

        /// <summary>
        /// Creates new instance for printing cells.
        /// </summary>
        /// <param name="cell">cell of the table</param>
        /// <param name="colswidth">width of columns for calculating </param>
        /// <param name="colspan">spans of cells</param>
        public WLTableCell(Word.Cell cell, double[] colswidth, WLCellColspan[,] colspan)
        {
            _colswidth = colswidth;
            _cell = cell;
            // GetColspan both reads and writes the colspan grid. Every entry it touches must
            // already hold a WLCellColspan object, and a Colspan of 0 marks an entry that has not
            // been computed yet.
            _colspan = colspan;
        }

        /// <summary>
        /// Prints beginning of cell.
        /// </summary>
        public override void PrintBegin()
        {
            try
            {
                WLTranslationTableItem table_item =
                    WLConfiguration.GetTranslationTableItem("TABLE_CELL");

                string begin = table_item.Start.Replace(
                    "#WIDTH", ((int)_cell.Width).ToString());

                // In LaTeX output, the first cell of each row gets no cell-start text. In XML
                // output, the plain cell start is written only for a one-column cell with
                // COLOR_TABLE not yes, because other cells are opened by the TABLE_MULTICOLUMN
                // text below. Other formats get no plain cell start.
                if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "latex")
                {
                    if (_cell.ColumnIndex != 1)
                        WLConvertor.Out.Write(WLCharTranslation.
                            TranslateWLMacros(begin));
                }

                else if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml" &&
                        GetColspan() <= 1 &&
                        WLConfiguration.GetOption("COLOR_TABLE") != "yes")
                    WLConvertor.Out.Write(WLCharTranslation.
                        TranslateWLMacros(begin));
                
                string[] stringArray;

                if (GetColspan() > 1 || WLConfiguration.GetOption("COLOR_TABLE") == "yes")
                {
                    // GetBorderAlignColorString fills the slots as left border, right border,
                    // alignment letter and colour. Slots it skips stay null, and String.Replace
                    // with a null value removes the placeholder, so a cell without a left border
                    // simply loses #LEFT_BORDER.
                    stringArray = new string[4];

                    this.GetBorderAlignColorString(stringArray);

                    table_item =
                        WLConfiguration.GetTranslationTableItem("TABLE_MULTICOLUMN");

                    begin = table_item.Start.Replace(
                        "#WIDTH", ((int)_cell.Width).ToString());
                    begin = begin.Replace("#COLS", GetColspan().ToString());
                    begin = begin.Replace("#LEFT_BORDER", stringArray[0]);
                    begin = begin.Replace("#RIGHT_BORDER", stringArray[1]);
                    begin = begin.Replace("#ALIGN", stringArray[2]);

                    // When COLOR_TABLE is off, #COLOR is removed even from shaded cells.
                    if (WLConfiguration.GetOption("COLOR_TABLE") == "yes")
                        begin = begin.Replace("#COLOR", stringArray[3]);
                    else
                        begin = begin.Replace("#COLOR", "");
                    
                    WLConvertor.Out.Write(WLCharTranslation.
                        TranslateWLMacros(begin));
                }

                if (WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes" &&
                    WLConfiguration.IsLatex)
                {
                    begin = WLParagraph.GetAlignmentCommand(
                        _cell.Range.Paragraphs.Item(1), WLParagraphType.TABLE_PARAGRAPH).Start;

                    // The width drops by 14 for each spanned column. A 100.7-point cell spanning 2
                    // columns gives 100 - 28 = 72.
                    begin = begin.Replace(
                        "#WIDTH", (((int)_cell.Width) - 14 * GetColspan()).ToString());

                    WLConvertor.Out.Write(WLCharTranslation.
                            TranslateWLMacros(begin));
                }


                // GetRowspan selects the cell in Word on every call, so this check and the one in
                // PrintEnd both move the application's selection.
                if (GetRowspan() > 1)
                {
                    table_item =
                        WLConfiguration.GetTranslationTableItem("TABLE_MULTIROW");

                    begin = table_item.Start;
                    begin = begin.Replace("#ROWS", GetRowspan().ToString());
                    WLConvertor.Out.Write(WLCharTranslation.
                        TranslateWLMacros(begin));
                }
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Prints inside of cell.
        /// </summary>
        public override void PrintContent()
        {

            foreach (Word.Paragraph cell_paragraph in _cell.Range.Paragraphs)
            {

                object inc = 1;
                
                int nestLvl = cell_paragraph.Range.Tables.Item(1).NestingLevel;
                cell_paragraph.Previous(ref inc);
                // A paragraph is converted only when its first table's nesting level is no deeper
                // than the cell's own. Paragraphs of more deeply nested tables are left out here.
                if (_cell.NestingLevel >= nestLvl)
                {
                    if (cell_paragraph.Range.ListParagraphs.Count > 0)
                    {
                        WLListParagraph p =
                            new WLListParagraph(cell_paragraph);
                        p.Convert();
                    }
                    else
                    {
                        // Non-list paragraphs use TABLE_PARAGRAPH rather than the common type used
                        // outside tables.
                        WLParagraph p =
                            new WLParagraph(cell_paragraph, WLParagraphType.TABLE_PARAGRAPH);
                        p.Convert();
                    }
                }
            }
        }

        /// <summary>
        /// Prints ending of cell.
        /// </summary>
        public override void PrintEnd()
        {
            string read = "";
            // Endings are written in the reverse order of PrintBegin's openings: multirow,
            // alignment, multicolumn, then the plain cell end.
            try
            {
                //multirow cell, must be cell 1.1 or 1.2 or 1.3 so non cell0.0
                //problem with unsorted cells, then we have to change processing to .Cells.Item(index of cell in the row)
                if (GetRowspan() > 1)
                {
                    WLTranslationTableItem end =
                        WLConfiguration.GetTranslationTableItem("TABLE_MULTIROW");

                    read = end.End;
                    WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(read));
                }

                if (WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes" &&
                    WLConfiguration.IsLatex)
                {
                    read = WLParagraph.GetAlignmentCommand(
                        _cell.Range.Paragraphs.Item(1), WLParagraphType.TABLE_PARAGRAPH).End;

                    WLConvertor.Out.Write(WLCharTranslation.
                            TranslateWLMacros(read));
                }

                if (GetColspan() > 1 || WLConfiguration.GetOption("COLOR_TABLE") == "yes")
                {
                    WLTranslationTableItem end =
                        WLConfiguration.GetTranslationTableItem("TABLE_MULTICOLUMN");
                    
                    read = end.End;
                    
                    WLConvertor.Out.Write(WLCharTranslation.
                        TranslateWLMacros(read));
                }


                WLTranslationTableItem cell_end =
                    WLConfiguration.GetTranslationTableItem("TABLE_CELL");
                        
                read = cell_end.End;
                

                // The XML condition matches PrintBegin's, so an XML cell gets the plain end only
                // if it got the plain start. Every other format writes the end, including for the
                // first cell of a LaTeX row, which got no start.
                if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml")
                {
                    if (GetColspan() <= 1 &&
                        WLConfiguration.GetOption("COLOR_TABLE") != "yes")
                        WLConvertor.Out.Write(WLCharTranslation.
                            TranslateWLMacros(read));
                }
                else // latex
                    WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(read));
                        
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Fills ret in place and needs at least four slots. Only slots whose condition holds are
        /// written.
        /// </summary>
        private void GetBorderAlignColorString(string[] ret)
        {

            string color = "";

            // If TABLE_CELL_COLOR is missing, the error is logged and the template stays empty, so
            // a shaded cell gets an empty colour string.
            try
            {
                color =
                    WLConfiguration.GetTranslationTableItem("TABLE_CELL_COLOR").Start;
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }

            if (_cell.Borders.Item(Word.WdBorderType.wdBorderLeft).LineStyle 
                != Word.WdLineStyle.wdLineStyleNone)
                ret[0]="|";

            // Automatic and white shading leave ret[3] untouched. Any other colour replaces #COLOR
            // in the template with WLRGB.GetHTMLColor of the shading value.
            if (_cell.Shading.BackgroundPatternColor != Word.WdColor.wdColorAutomatic &&
                _cell.Shading.BackgroundPatternColor != Word.WdColor.wdColorWhite)
                ret[3] = color.Replace("#COLOR", WLRGB.GetHTMLColor((int)_cell.Shading.BackgroundPatternColor));

            // Only the cell's first paragraph decides the letter. Justified and other alignments
            // fall back to l.
            switch (_cell.Range.Paragraphs.Item(1).Alignment)
            {
                case Word.WdParagraphAlignment.wdAlignParagraphLeft:
                    ret[2] = "l";
                    break;
                case Word.WdParagraphAlignment.wdAlignParagraphRight:
                    ret[2] = "r";
                    break;
                case Word.WdParagraphAlignment.wdAlignParagraphCenter:
                    ret[2] = "c";
                    break;
                default:
                    ret[2] = "l";
                    break;
            }



            if (_cell.Borders.Item(Word.WdBorderType.wdBorderRight).LineStyle
                != Word.WdLineStyle.wdLineStyleNone)
                ret[1] = "|";

            return;
        }

        /// <summary>
        /// Gives number of cells the cell spans.
        /// </summary>
        /// <returns>number of spanned cells</returns>
        public int GetColspan()
        {
            int retVal;

            // A positive stored Colspan is a cached result, so the calls from PrintBegin and
            // PrintEnd compute the span only once.
            if ((retVal =
                    _colspan[_cell.RowIndex - 1, _cell.ColumnIndex - 1].Colspan) > 0)
                return retVal; 
            
            // lefmost cell idx in range (0 - widths.Length)
            int startCellIdx = 0;
            // Both indexes are 0-based positions in the column widths, and a cell in column 1
            // always starts at index 0.
            int endCellIdx = 0;

            // if we are not at the first column its time to master global array of spans
            if (_cell.ColumnIndex != 1)
            {
                int j;

                // Walks up from the current row in the column to the left and takes the nearest
                // row whose span is known. The cell starts right after that neighbour, at Colidx +
                // Colspan; a neighbour with Colidx 0 and Colspan 2 gives start index 2.
                for (j = _cell.RowIndex - 1; j >= 0; j--)
                    if (_colspan[j,_cell.ColumnIndex - 2].Colspan > 0)
                    {

                        endCellIdx = startCellIdx =
                            _colspan[j, _cell.ColumnIndex - 2].Colidx +
                                _colspan[j, _cell.ColumnIndex - 2].Colspan;
                        break;
                    }
            }

            // normally cant happen
            if (startCellIdx >= _colswidth.Length)
                startCellIdx = _colswidth.Length - 1;

            // setting first value for adding
            double sum = _colswidth[startCellIdx];

            // goodle-fitting width
            while ((_cell.Width) > (sum + 0.1))
            {    
                // Keeps adding column widths while the cell is wider than the sum plus 0.1 points.
                // Example: widths {50, 30, 20}, start 1 and a 50-point cell give a sum of 30.
                // Since 50 > 30.1, index 2 is added and the sum becomes 50, which stops the loop;
                // the span is 2 - 1 + 1 = 2 with Colidx 1.
                endCellIdx++;

                if (endCellIdx >= _colswidth.Length)
                {
                    // Running out of columns clamps the end to the last column, so the span cannot
                    // reach past the last column width.
                    endCellIdx = _colswidth.Length - 1;
                    break; // then exit
                }

                sum += _colswidth[endCellIdx];
            }

            // adding span to main array
            // lets hope .Cell sorting is nice, otherwise some exception in this
            // very line of the code
            _colspan[_cell.RowIndex - 1, _cell.ColumnIndex - 1].Colspan =
                endCellIdx - startCellIdx + 1;
            // adding index of first spanned cell
            _colspan[_cell.RowIndex - 1, _cell.ColumnIndex - 1].Colidx =
                startCellIdx;

            // colspan is endCellIdx - startCellIdx + 1
            return endCellIdx - startCellIdx + 1;

        }


        public int GetRowspan()
        {
            _cell.Select();

            // A cell covering rows 3 to 4 gives 4 - 3 + 1 = 2, and an ordinary cell gives 1.
            return (int)WLConvertor.WordApp.Selection.get_Information(
                Word.WdInformation.wdEndOfRangeRowNumber) -
                (int)WLConvertor.WordApp.Selection.get_Information(
                Word.WdInformation.wdStartOfRangeRowNumber) + 1;
                
        }
    }



    /// <summary>
    /// Span record for one grid position. The default constructor yields 0 and 0, which GetColspan
    /// treats as not yet computed.
    /// </summary>
    internal class WLCellColspan
    {
        private int _colspan;
        private int _colidx;

        public WLCellColspan() : this(0, 0) {}

        public WLCellColspan(int colspan, int colidx)
        {
            _colspan = colspan;
            _colidx = colidx;
        }

        public int Colspan
        {
            get
            {
                return _colspan;
            }
            set
            {
                _colspan = value;
            }
        }

        /// <summary>
        /// The 0-based index of the first column the cell covers, set together with Colspan.
        /// </summary>
        public int Colidx
        {
            get
            {
                return _colidx;
            }
            set
            {
                _colidx = value;
            }
        }
    }

}
