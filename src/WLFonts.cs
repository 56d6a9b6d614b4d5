/*
 * Turns Word character formatting into start and end marks for the LaTeX output by running Word's
 * Find with format criteria over the whole document. GetFontStyles and GetFontSizes set one
 * criterion at a time on the selection's shared Find object and pass a callback to FindFontStyle,
 * which walks every match and hands each non-empty range and its Word style to that callback. Most
 * callbacks compare the style's own formatting with the searched property and make a mark only
 * when the formatting was applied directly rather than taken from the style. Each mark is a
 * WLFontStyle, or a WLInlineEquation for italics that look like math, and is registered with
 * WLMarks. WLFontStyle reads its opening and closing strings from the translation table when it is
 * built. Init resets the progress counter that all searches share.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;

namespace WordToLatex
{
    /// <summary>
    /// Class finding fonts
    /// </summary>
    class WLFonts
    {
        /// <summary>
        /// Size currently being searched by GetFontSizes. It is kept static because the
        /// ProcessFunction callback receives only the range and the style, so ProcessFontSize reads
        /// the searched size from here.
        /// </summary>
        private static int _fontSizeToFind;
        /// <summary>
        /// Callback run by FindFontStyle for each non-empty match, with the matched range and the
        /// Word style applied to it.
        /// </summary>
        private delegate void ProcessFunction(Word.Range range, Word.Style style);
        /// <summary>
        /// Running count of matches across all searches since the last Init, used only to log
        /// progress every 100 matches.
        /// </summary>
        private static int _counter = 0;

        /// <summary>
        /// Init font style
        /// </summary>
        public static void Init()
        {
            // Resets the shared match counter so progress numbers start from zero for a new run.
            _counter = 0;
        }

        /// <summary>
        /// Finding font styles and creating font style marks
        /// </summary>
        public static void GetFontStyles()
        {
            //bold
            WLConvertor.Log.WriteLine("Converting font styles.");
            // Each search clears the previous format criteria first. Without this the criteria
            // would add up, and Find would look for text that is, for example, bold and italic at
            // the same time.
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            // Word's COM interface uses -1 for true, so this searches for bold text. The same
            // convention is used for the other boolean font properties below.
            WLConvertor.WordApp.Selection.Find.Font.Bold = -1;
            FindFontStyle(ProcessFontStyleBold);

            //italic
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Italic = -1;
            FindFontStyle(ProcessFontStyleItalic);

            //subscript
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Subscript = -1;
            FindFontStyle(ProcessFontStyleSubscript);

            //superscript
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Superscript = -1;
            FindFontStyle(ProcessFontStyleSuperscript);

            //smallcaps
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.SmallCaps = -1;
            FindFontStyle(ProcessFontStyleSmallCaps);

            //hidden
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Hidden = -1;
            FindFontStyle(ProcessFontStyleHidden);

            //uppercase
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.AllCaps = -1;
            FindFontStyle(ProcessFontStyleUpperCase);

            //underline
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            // Underline takes a WdUnderline value rather than a boolean, so single, double and
            // wavy underline are three separate searches, each matching only its own kind.
            WLConvertor.WordApp.Selection.Find.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            FindFontStyle(ProcessFontStyleUnderline);

            //double underline
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Underline = Word.WdUnderline.wdUnderlineDouble;
            FindFontStyle(ProcessFontStyleDoubleUnderline);

            //wave underline
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.Underline = Word.WdUnderline.wdUnderlineWavy;
            FindFontStyle(ProcessFontStyleWavyUnderline);

            //strike
            WLConvertor.WordApp.Selection.Find.ClearFormatting();
            WLConvertor.WordApp.Selection.Find.Font.StrikeThrough = -1;
            FindFontStyle(ProcessFontStyleStrike);
                       
            //courier
            foreach (string fontname in WLFontFamilies.CourierFonts)
            {
                // Find matches a single Font.Name at a time, so there is one search per listed
                // font. Hits for any of these names all get the same COURIER mark.
                WLConvertor.WordApp.Selection.Find.ClearFormatting();
                WLConvertor.WordApp.Selection.Find.Font.Name = fontname;
                FindFontStyle(ProcessFontFamilyCourier);
            }

            //san serif
            if (WLConfiguration.GetOption("SANS_SERIF") == "yes")
            {
                // Runs only when the SANS_SERIF option is exactly "yes"; with any other value
                // sans-serif text gets no mark. As with Courier, each listed font name is searched
                // separately.
                foreach (string fontname in WLFontFamilies.SansSerifFonts)
                {
                    WLConvertor.WordApp.Selection.Find.ClearFormatting();
                    WLConvertor.WordApp.Selection.Find.Font.Name = fontname;
                    FindFontStyle(ProcessFontFamilySansSerif);
                }
            }

        }

        /// <summary>
        /// Finding font size and creating font size marks.
        /// </summary>
        public static void GetFontSizes()
        {
            // A missing option, or a value that Convert.ToInt32 cannot parse, throws. The
            // exception is caught below and logged, and the size search stops at that point.
            try
            {
                string defFontSize = WLConfiguration.GetOption("DEFAULT_FONT_SIZE");
                int defFontSizeVal = Convert.ToInt32(defFontSize);

                // Criteria are cleared only once. Inside the loop only Font.Size changes, and each
                // new size replaces the previous one.
                WLConvertor.WordApp.Selection.Find.ClearFormatting();

                // Searches every whole point size from 1 up to the FONT_SIZE10 option, skipping
                // DEFAULT_FONT_SIZE so body text gets no size marks. Example: with FONT_SIZE10 at
                // 30 and the default at 12, sizes 1 to 11 and 13 to 30 are searched, 29 searches
                // in all. Fractional sizes such as 10.5 are never searched.
                for (int i = 1; i <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE10")); i++)
                {
                    if (i != defFontSizeVal)
                    {
                        // Stored before the search so that ProcessFontSize can compare the style's
                        // size with the size being looked for.
                        _fontSizeToFind = i;
                        WLConvertor.WordApp.Selection.Find.Font.Size = i;
                        FindFontStyle(ProcessFontSize);
                    }
                }
            }catch(Exception ex)
            {
                // Errors are only logged. Marks already added for smaller sizes are kept.
                WLConvertor.Log.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Finding simple font styles
        /// </summary>
        /// <param name="func">Function called when the style found</param>
        private static void FindFontStyle(ProcessFunction func)
        {
            // Execute has fifteen optional parameters. Missing.Value leaves each one at its
            // default, so the criteria already set on the Find object are the ones used.
            object missing = System.Reflection.Missing.Value;

            // Selecting the whole story starts each search at the beginning of the main text. Find
            // then moves the selection onto each match in turn.
            WLConvertor.WordApp.Selection.WholeStory();
            WLConvertor.WordApp.Selection.Find.Format = true;
            // Empty search text combined with Format = true makes Find match on formatting alone.
            WLConvertor.WordApp.Selection.Find.Text = "";
            WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
            // wdFindStop ends the search at the end of the document instead of wrapping to the
            // start. Found then turns false after the last match, which ends the loop below.
            WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
            WLConvertor.WordApp.Selection.Find.Forward = true;
            WLConvertor.WordApp.Selection.Find.Execute(ref missing, ref missing, ref missing, ref missing,
                                                       ref missing, ref missing, ref missing, ref missing,
                                                       ref missing, ref missing, ref missing, ref missing,
                                                       ref missing, ref missing, ref missing);

            // Each pass handles the match the selection now covers, then runs Find again from that
            // point.
            while (WLConvertor.WordApp.Selection.Find.Found)
            {
                _counter++;

                // The range is kept so the next match can be compared with this one at the end of
                // the loop.
                Word.Range range = WLConvertor.WordApp.Selection.Range;

                // Progress is logged on every hundredth match counted since Init (at 100, 200, 300
                // and so on), together with the character position of the match.
                if (_counter % 100 == 0)
                    WLConvertor.Log.WriteLine("\t font style: " + _counter + ", position: " + range.Start);

                try
                {
                    // Range.Style comes back as an object. Passing it to Styles.Item gives the
                    // Style whose own font settings the callbacks compare with the found
                    // formatting.
                    object styleName = WLConvertor.WordApp.Selection.Range.Style;
                    Word.Style style = WLConvertor.Doc.Styles.Item(ref styleName);

                    // Matches made only of characters 0x00 to 0x1F, such as a lone paragraph mark,
                    // are skipped so that no empty marks are created.
                    if (WLCharTranslation.RemoveLowAsciiChars(range.Text) != "")
                    {
                        func(range, style);
                    }
                }
                catch (Exception e)
                {
                    // A failure on one match is logged, and the search goes on with the next
                    // match.
                    WLConvertor.Log.WriteLine(e.Message);
                }

                WLConvertor.WordApp.Selection.Find.Execute(ref missing, ref missing, ref missing, ref missing,
                                                          ref missing, ref missing, ref missing, ref missing,
                                                          ref missing, ref missing, ref missing, ref missing,
                                                          ref missing, ref missing, ref missing);

                // If Find leaves the selection on exactly the same start and end as before, it has
                // not moved. The method then returns instead of handling the same range again and
                // again.
                if (WLConvertor.WordApp.Selection.Range.Start == range.Start && WLConvertor.WordApp.Selection.Range.End == range.End)
                    return;


            }
        }

        /// <summary>
        /// Event function triggered when the bold style was found
        /// </summary>
        private static void ProcessFontStyleBold(Word.Range range, Word.Style style)
        {
            // Bold only creates a mark when it differs from the style's own bold. Text in a style
            // that is bold by definition gets no mark here.
            if (style.Font.Bold != -1)
            {
                // The mark spans the found range, using Word's character positions for its start
                // and end.
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.BOLD, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
                return;
            }
            
        }

        /// <summary>
        /// Event function triggered when the italic style was found
        /// </summary>
        private static void ProcessFontStyleItalic(Word.Range range, Word.Style style)
        {
            // Same rule as bold: italic taken from the style gives no mark.
            if (style.Font.Italic != -1)
            {
                WLDocumentMark mark;
                
                // Control characters are removed and the text is trimmed before the math test, so
                // a trailing paragraph mark or spaces do not affect IsEquation.
                string rngText = WLCharTranslation.RemoveLowAsciiChars(range.Text).Trim();

                // When AUTO_RECOGNIZE_MATH is "yes", italic text that IsEquation accepts becomes
                // an inline equation mark instead of an italic mark. The option is read again for
                // every italic match.
                if (WLConfiguration.GetOption("AUTO_RECOGNIZE_MATH") == "yes" 
                    && WLInlineEquation.IsEquation(rngText))
                {
                    mark = new WLInlineEquation(range.Start, range.End);
                }
                else
                {
                    mark = new WLFontStyle(WLFontStyleType.ITALIC, range.Start, range.End);
                }
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the subscript style was found
        /// </summary>
        private static void ProcessFontStyleSubscript(Word.Range range, Word.Style style)
        {
            // Subscript follows the bold rule: a mark is made only when the style itself is not
            // subscript.
            if (style.Font.Subscript != -1)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.SUBSCRIPT, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the superscript style was found
        /// </summary>
        private static void ProcessFontStyleSuperscript(Word.Range range, Word.Style style)
        {
            // Superscript follows the bold rule: a mark is made only when the style itself is not
            // superscript.
            if (style.Font.Superscript != -1)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.SUPERSCRIPT, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the small caps style was found
        /// </summary>
        private static void ProcessFontStyleSmallCaps(Word.Range range, Word.Style style)
        {
            // Small caps follow the bold rule: the style's own small caps setting suppresses the
            // mark.
            if (style.Font.SmallCaps != -1)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.SMALLCAPS, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the hidden style was found
        /// </summary>
        private static void ProcessFontStyleHidden(Word.Range range, Word.Style style)
        {
            // No comparison with the style here. Every non-empty hidden match gets a HIDDEN mark,
            // whether the hidden property comes from the style or was applied directly.
            WLFontStyle mark = new WLFontStyle(WLFontStyleType.HIDDEN, range.Start, range.End);
            WLMarks.AddStartAndEndMark(mark);
        }

        /// <summary>
        /// Event function triggered when the courier style was found
        /// </summary>
        private static void ProcessFontFamilyCourier(Word.Range range, Word.Style style)
        {
            // If a custom style's font is one of the listed Courier fonts, the font comes from the
            // style and no mark is made. Built-in styles always get a COURIER mark, so a built-in
            // style set to Courier New still produces one, as does a custom style with some other
            // font.
            if (!style.BuiltIn)
            {
                foreach (string fontname in WLFontFamilies.CourierFonts)
                {
                    if (style.Font.Name == fontname)
                    {
                        return;
                    }
                }
            }
            
            WLFontStyle mark = new WLFontStyle(WLFontStyleType.COURIER, range.Start, range.End);
            WLMarks.AddStartAndEndMark(mark);
        }

        /// <summary>
        /// Event function triggered when the sans-serif style was found
        /// </summary>
        private static void ProcessFontFamilySansSerif(Word.Range range, Word.Style style)
        {
            // Same test as for Courier. A custom style whose font is a listed sans-serif font
            // suppresses the mark, while built-in styles always get one.
            if (!style.BuiltIn)
            {
                foreach (string fontname in WLFontFamilies.SansSerifFonts)
                {
                    if (style.Font.Name == fontname)
                    {
                        return;
                    }
                }
            }
            
            WLFontStyle mark = new WLFontStyle(WLFontStyleType.SANS_SERIF, range.Start, range.End);
            WLMarks.AddStartAndEndMark(mark);
        }

        /// <summary>
        /// Event function triggered when the upper case style was found
        /// </summary>
        private static void ProcessFontStyleUpperCase(Word.Range range, Word.Style style)
        {
            // All-caps follows the bold rule: the style's own AllCaps setting suppresses the mark.
            if (style.Font.AllCaps != -1)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.UPPERCASE, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the underline style was found
        /// </summary>
        private static void ProcessFontStyleUnderline(Word.Range range, Word.Style style)
        {
            // Only a style that itself has single underline suppresses the mark. A style with no
            // underline, or with another underline kind, still lets the mark through.
            if (style.Font.Underline != Word.WdUnderline.wdUnderlineSingle)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.UNDERLINE, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the double underline style was found
        /// </summary>
        private static void ProcessFontStyleDoubleUnderline(Word.Range range, Word.Style style)
        {
            // Only a style that itself has double underline suppresses this mark.
            if (style.Font.Underline != Word.WdUnderline.wdUnderlineDouble)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.DOUBLE_UNDERLINE, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the wave underline style was found
        /// </summary>
        private static void ProcessFontStyleWavyUnderline(Word.Range range, Word.Style style)
        {
            // Only a style that itself has wavy underline suppresses this mark.
            if (style.Font.Underline != Word.WdUnderline.wdUnderlineWavy)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.WAVE_UNDERLINE, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
            
        }

        /// <summary>
        /// Event function triggered when the strike style was found
        /// </summary>
        private static void ProcessFontStyleStrike(Word.Range range, Word.Style style)
        {
            // Strikethrough follows the bold rule: the style's own strikethrough suppresses the
            // mark.
            if (style.Font.StrikeThrough != -1)
            {
                WLFontStyle mark = new WLFontStyle(WLFontStyleType.STRIKE, range.Start, range.End);
                WLMarks.AddStartAndEndMark(mark);
            }
        }

        /// <summary>
        /// Detect font size and create mark
        /// </summary>
        /// <param name="range">Range which size should have been find</param>
        /// <param name="style">Document style</param>
        private static void ProcessFontSize(Word.Range range, Word.Style style)
        {

            // Font.Size is a float, and the cast truncates it: a style at 10.5 pt counts as 10 and
            // does not match a search for 11. A mark is made only when the style's size differs
            // from the searched size.
            if ((int)style.Font.Size != _fontSizeToFind)
            {
                // Fallback type, kept when none of the thresholds below is reached.
                WLFontStyleType type = WLFontStyleType.FONT_SIZE5;

                try
                {
                    // FONT_SIZE1 to FONT_SIZE10 are upper bounds checked in order. The first one
                    // the size does not exceed picks the bucket, so the values need to rise.
                    // Example: with FONT_SIZE1 = 6, FONT_SIZE2 = 8 and FONT_SIZE3 = 10, size 7
                    // fails the first test and passes the second, giving FONT_SIZE2.
                    if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE1")))
                    {
                        type = WLFontStyleType.FONT_SIZE1;
                    }
                    else
                        if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE2")))
                        {
                            type = WLFontStyleType.FONT_SIZE2;
                        }
                        else
                            if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE3")))
                            {
                                type = WLFontStyleType.FONT_SIZE3;
                            }
                            else
                                if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE4")))
                                {
                                    type = WLFontStyleType.FONT_SIZE4;
                                }
                                else
                                    if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE5")))
                                    {
                                        type = WLFontStyleType.FONT_SIZE5;
                                    }
                                    else
                                        if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE6")))
                                        {
                                            type = WLFontStyleType.FONT_SIZE6;
                                        }
                                        else
                                            if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE7")))
                                            {
                                                type = WLFontStyleType.FONT_SIZE7;
                                            }
                                            else
                                                if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE8")))
                                                {
                                                    type = WLFontStyleType.FONT_SIZE8;
                                                }
                                                else
                                                    if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE9")))
                                                    {
                                                        type = WLFontStyleType.FONT_SIZE9;
                                                    }
                                                    else
                                                        if (_fontSizeToFind <= Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE10")))
                                                        {
                                                            type = WLFontStyleType.FONT_SIZE10;
                                                        }

                    WLFontStyle mark = new WLFontStyle(type, range.Start, range.End);
                    WLMarks.AddStartAndEndMark(mark);
                }
                catch (Exception ex)
                {
                    // A missing or non-numeric threshold is logged, and no mark is added for this
                    // range.
                    WLConvertor.Log.WriteLine(ex.Message);
                }                
            }
        }
    }


    /// <summary>
    /// Font style mark class, indicates font style start and end
    /// </summary>
    class WLFontStyle : WLDocumentMark
    {
        /// <summary>
        /// Opening and closing strings from the translation table. They stay empty if the lookup
        /// fails or the type has no entry.
        /// </summary>
        private string _start = "";
        private string _end = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the font style</param>
        /// <param name="start">String new beginning position</param>
        /// <param name="end">String new end position</param>
        public WLFontStyle(WLFontStyleType type, int start, int end)
        {
            // Positions are stored before the lookup, so the mark keeps its range even if the
            // command strings cannot be found.
            this.StartPos = start;
            this.EndPos = end;

            try
            {
                // Each type maps to a translation table key, such as BOLD to FONT_BOLD. The Start
                // and End of that entry become the commands returned for the beginning and the end
                // of the range.
                switch (type)
                {
                    case WLFontStyleType.BOLD:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_BOLD").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_BOLD").End;
                        break;

                    case WLFontStyleType.ITALIC:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_ITALIC").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_ITALIC").End;
                        break;

                    case WLFontStyleType.SUBSCRIPT:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SUBSCRIPT").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SUBSCRIPT").End;
                        break;

                    case WLFontStyleType.SUPERSCRIPT:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SUPERSCRIPT").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SUPERSCRIPT").End;
                        break;

                    case WLFontStyleType.SMALLCAPS:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SMALLCAPS").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SMALLCAPS").End;
                        break;

                    case WLFontStyleType.HIDDEN:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_HIDDEN").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_HIDDEN").End;
                        break;

                    case WLFontStyleType.UPPERCASE:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_UPPERCASE").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_UPPERCASE").End;
                        break;

                    case WLFontStyleType.UNDERLINE:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_UNDERLINE").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_UNDERLINE").End;
                        break;

                    case WLFontStyleType.DOUBLE_UNDERLINE:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_DOUBLE_UNDERLINE").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_DOUBLE_UNDERLINE").End;
                        break;

                    case WLFontStyleType.WAVE_UNDERLINE:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_WAVE_UNDERLINE").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_WAVE_UNDERLINE").End;
                        break;

                    case WLFontStyleType.STRIKE:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_STRIKE").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_STRIKE").End;
                        break;

                    case WLFontStyleType.SANS_SERIF:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SANS_SERIF").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SANS_SERIF").End;
                        break;

                    case WLFontStyleType.COURIER:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_COURIER").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_COURIER").End;
                        break;

                    case WLFontStyleType.FONT_SIZE1:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE1").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE1").End;
                        break;

                    case WLFontStyleType.FONT_SIZE2:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE2").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE2").End;
                        break;

                    case WLFontStyleType.FONT_SIZE3:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE3").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE3").End;
                        break;

                    case WLFontStyleType.FONT_SIZE4:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE4").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE4").End;
                        break;

                    case WLFontStyleType.FONT_SIZE5:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE5").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE5").End;
                        break;

                    case WLFontStyleType.FONT_SIZE6:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE6").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE6").End;
                        break;

                    case WLFontStyleType.FONT_SIZE7:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE7").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE7").End;
                        break;

                    case WLFontStyleType.FONT_SIZE8:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE8").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE8").End;
                        break;

                    case WLFontStyleType.FONT_SIZE9:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE9").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE9").End;
                        break;

                    case WLFontStyleType.FONT_SIZE10:
                        this._start = WLConfiguration.GetTranslationTableItem("FONT_SIZE10").Start;
                        this._end = WLConfiguration.GetTranslationTableItem("FONT_SIZE10").End;
                        break;

                    // Any other type gets empty commands.
                    default:
                        this._start = "";
                        this._end = "";
                        break;
                }
            }
            catch (WLErrorException ex)
            {
                // Only WLErrorException from the lookup is caught. It is logged, and whatever
                // strings were set before the failure are kept.
                WLConvertor.Log.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Get string which indicates font style beginning
        /// </summary>
        /// <returns>String to insert</returns>
        public override string GetStartCommand()
        {
            // Returns the opening string chosen in the constructor; it is empty if the lookup
            // failed.
            return this._start;
        }

        /// <summary>
        /// Get string which indicates font style end
        /// </summary>
        /// <returns>String to insert</returns>
        public override string GetEndCommand()
        {
            // Returns the closing string chosen in the constructor; it is empty if the lookup
            // failed.
            return this._end;
        }
    }

    /// <summary>
    /// Font families configuration
    /// </summary>
    class WLFontFamilies
    {
        /// <summary>
        /// Names searched by GetFontStyles and also compared with == against a custom style's font
        /// name in ProcessFontFamilyCourier, so spelling and case must match Word's names.
        /// </summary>
        public static string[] CourierFonts = new string[] {  "Courier",
                                                        "Courier New",
                                                        "Lucida Console"        
                                                     };

        /// <summary>
        /// Names used the same way for sans-serif text, but searched only when SANS_SERIF is "yes".
        /// </summary>
        public static string[] SansSerifFonts = new string[] {  "Arial",
                                                            "Arial CE",
                                                            "Arial Black",
                                                            "Verdana",
                                                            "Tahoma"        
                                                         };
    }

}
