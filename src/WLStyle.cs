/*
 * Turns Word paragraph styles into LaTeX start and end strings and places them as marks around the
 * paragraphs that use them. GetStyles walks all paragraphs, builds one WLStyle per style name and
 * adds a WLStyleInstance mark for each styled paragraph. The WLStyle constructor translates the
 * style once, using a configured style entry, a heading entry, or font size and font attributes.
 * When CREATE_COMMANDS_FOR_STYLES is yes, each translation is also written into a shared list of
 * definitions exposed by LatexCommands, and the style's own strings become a call to that
 * definition. The Init methods reset the static counter and the definition list.
 */
using Word = Microsoft.Office.Interop.Word;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace WordToLatex
{
    /// <summary>
    /// Mark for one paragraph; its commands come from the shared WLStyle, so every paragraph of a
    /// style emits the same strings.
    /// </summary>
    class WLStyleInstance : WLDocumentMark
    {
        /// <summary>
        /// Counts instances created since Init.
        /// </summary>
        public static int _counter = 0;
        WLStyle _wlStyle;

        public static void Init()
        {
            _counter=0;
        }

        public WLStyleInstance(WLStyle style)
        {
            _counter++;
            _wlStyle=style;
        }

        public override string GetStartCommand() 
        {
            return _wlStyle.StartString;
        }
    	public override string GetEndCommand()
        {
            return _wlStyle.EndString;
        }
        public WLStyle Style
        {
            get
            {
                return _wlStyle;
            }
        }
    }

    /// <summary>
    /// Translation of one Word style, made once per style name; _startString opens it and
    /// _endString closes it.
    /// </summary>
    class WLStyle
    {
        Word.Style _style;
        string _name;
        /// <summary>
        /// Accumulates the definition commands of all styles across instances; Init clears it.
        /// </summary>
        static string _latexDefinitionCommands = "";

        public static void Init()
        {
            _latexDefinitionCommands = "";
        }

        string _startString = "";
        string _endString = "";

        public WLStyle(Word.Style style)
        {
            _style = style;
            _name = _style.NameLocal;
            TranslateStyle();
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// A non-heading style with its own STYLE#name entry uses that entry; when that lookup
        /// throws, or the style is a heading, translation falls through to the heading entry and,
        /// failing that, to font size and font attributes.
        /// </summary>
        void TranslateStyle()
        {
            bool translationEnabled=true;
            try
            {
                if (IsHeadingStyle(_style.NameLocal)==0)
                {
                    _startString=WLConfiguration.GetTranslationTableItem("STYLE#"+_name).Start;
                    _endString = WLConfiguration.GetTranslationTableItem("STYLE#" + _name).End;
                    MakeLatexCommand();
                    return;
                }
            }
            catch(WLErrorException)
            {
                translationEnabled = true;
            } 
            if (translationEnabled)
                if (!TranslateHeading())
                {
                    TranslateFontSize();
                    TranslateFontStyle();
                    MakeLatexCommand();
                }
        }        

        /// <summary>
        /// Returns true once the HEADINGn entry for the style's level is added; a heading with no
        /// such entry, or a non-heading style, returns false so the caller translates the font
        /// instead.
        /// </summary>
        bool TranslateHeading()
        {
            int headingLevel = IsHeadingStyle(_style.NameLocal);
            if (headingLevel > 0)
            {
                try
                {
                    _startString += WLConfiguration.GetTranslationTableItem("HEADING" + headingLevel).Start;
                    _endString = WLConfiguration.GetTranslationTableItem("HEADING" + headingLevel).End + _endString;
                    return true;
                }
                catch (WLErrorException)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Runs only when CREATE_COMMANDS_FOR_STYLES is yes; a missing option or table entry is
        /// logged here.
        /// </summary>
        void MakeLatexCommand()
        {
            try
            {
                if (WLConfiguration.GetOption("CREATE_COMMANDS_FOR_STYLES") == "yes")
                {
                    string tmpName = "";
                    // STYLE_DEFINITION is a template whose #NAME is replaced by the generated
                    // command name.
                    string startString = WLConfiguration.GetTranslationTableItem("STYLE_DEFINITION").Start;
                    string endString = WLConfiguration.GetTranslationTableItem("STYLE_DEFINITION").End;
                    if (WLConfiguration.IsLatex)
                    {
                        // a letter outside a-z and A-Z is spelled by its code, hex digits 0-F as letters a-p
                        string tmpUtf8Name = Regex.Replace(_name, @"[\p{L}-[a-zA-Z]]", m => new string(Array.ConvertAll(((int)m.Value[0]).ToString("X4").ToCharArray(), c => (char)('a' + Convert.ToInt32(c.ToString(), 16)))));
                        // Example for the encoding above: é is U+00E9, hex 00E9, giving aaoj;
                        // digits 1 to 9 are then spelled out because the filter below keeps only
                        // ASCII letters, so Quote 2 becomes styleQuoteTwo.
                        tmpUtf8Name = tmpUtf8Name.Replace("1", "One").Replace("2", "Two").Replace("3", "Three").Replace("4", "Four").Replace("5", "Five").Replace("6", "Six").Replace("7", "Seven").Replace("8", "Eight").Replace("9", "Nine");
                        // Verbatim styles get no definition and keep their direct start and end
                        // strings.
                        if (_startString.Trim().StartsWith("\\verb") || _startString.Trim().StartsWith("\\begin{verbatim}"))
                        {
                            return;
                        }
                        tmpName = "style" + Regex.Replace(tmpUtf8Name, "[^a-zA-Z]", "");

                        // In LaTeX mode the definition wraps the style's strings around #1, the
                        // command's argument; the other mode puts start and end strings directly
                        // together.
                        _latexDefinitionCommands += startString.Replace("#NAME", tmpName) + _startString + "#1" + _endString + endString + WLConvertor.Out.NewLine;
                    }
                    else
                    {
                        string tmpUtf8Name = _name;
                        // Outside LaTeX mode the name keeps letters of any script and digits and
                        // drops everything else.
                        tmpName = Regex.Replace(tmpUtf8Name, @"[^\p{L}0-9]", "");
                        _latexDefinitionCommands += startString.Replace("#NAME", tmpName) + _startString + _endString + endString + WLConvertor.Out.NewLine;
                    }
                    // The style now emits the STYLE template with #NAME filled in instead of its
                    // own commands.
                    _startString = WLConfiguration.GetTranslationTableItem("STYLE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("STYLE").End;
                    _startString = _startString.Replace("#NAME", tmpName);

                }
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }

        void TranslateFontStyle()
        {
            try
            {
                Word.Font font = _style.Font;
                if (font.Bold == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_BOLD").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_BOLD").End + _endString;
                }
                if (font.Italic == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_ITALIC").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_ITALIC").End + _endString;
                }
                if (font.SmallCaps == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_SMALLCAPS").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_SMALLCAPS").End + _endString;
                }
                if (font.Subscript == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_SUBSCRIPT").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_SUBSCRIPT").End + _endString;
                }
                if (font.Superscript == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_SUPERSCRIPT").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_SUPERSCRIPT").End + _endString;
                }
                
                // Only the first matching Courier family adds its command; sans-serif matching is
                // done only when SANS_SERIF is yes.
                foreach (string fontName in WLFontFamilies.CourierFonts)
                {
                    if (font.Name == fontName)
                    {
                        _startString += WLConfiguration.GetTranslationTableItem("FONT_COURIER").Start;
                        _endString = WLConfiguration.GetTranslationTableItem("FONT_COURIER").End + _endString;
                        break;
                    }
                }
                if (WLConfiguration.GetOption("SANS_SERIF") == "yes")
                {
                    foreach (string fontName in WLFontFamilies.SansSerifFonts)
                    {
                        if (font.Name == fontName)
                        {
                            _startString += WLConfiguration.GetTranslationTableItem("FONT_SANS_SERIF").Start;
                            _endString = WLConfiguration.GetTranslationTableItem("FONT_SANS_SERIF").End + _endString;
                            break;
                        }
                    }
                }
                if (font.AllCaps == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_UPPERCASE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_UPPERCASE").End + _endString;
                }
                // Only single, double and wavy underlines map to commands; other underline kinds
                // add nothing.
                if (font.Underline == Word.WdUnderline.wdUnderlineSingle)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_UNDERLINE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_UNDERLINE").End + _endString;
                }
                if (font.Underline == Word.WdUnderline.wdUnderlineDouble)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_DOUBLE_UNDERLINE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_DOUBLE_UNDERLINE").End + _endString;
                }
                if (font.Underline == Word.WdUnderline.wdUnderlineWavy)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_WAVE_UNDERLINE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_WAVE_UNDERLINE").End + _endString;
                }
                if (font.StrikeThrough == -1)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("FONT_STRIKE").Start;
                    _endString = WLConfiguration.GetTranslationTableItem("FONT_STRIKE").End + _endString;
                }
                bool borderWritten = false;
                // Background shading other than automatic or white: with an enabled border both
                // colors go into one COLOR_BG_AND_BORDER entry, the border color taken from the
                // top border; if that fails in any way, including a missing entry, COLOR_BG is
                // used instead.
                if (font.Shading.BackgroundPatternColor != Word.WdColor.wdColorAutomatic && 
                    font.Shading.BackgroundPatternColor != Word.WdColor.wdColorWhite)
                {
                    try
                    {
                        if (font.Borders.Enable == -1)
                        {
                            _startString += WLConfiguration.GetTranslationTableItem("COLOR_BG_AND_BORDER").Start.Replace("#COLOR", WLRGB.GetHTMLColor((int)font.Shading.BackgroundPatternColor)).Replace("#BORDER_COLOR", WLRGB.GetHTMLColor((int)font.Borders.Item(Word.WdBorderType.wdBorderTop).Color));
                            _endString = WLConfiguration.GetTranslationTableItem("COLOR_BG_AND_BORDER").End + _endString;
                            borderWritten = true;
                        }
                    }
                    catch (System.Exception)
                    {
                        borderWritten = false;
                    }
                    
                    if (!borderWritten)
                    {
                        _startString += WLConfiguration.GetTranslationTableItem("COLOR_BG").Start.Replace("#COLOR", WLRGB.GetHTMLColor((int)font.Shading.BackgroundPatternColor));
                        _endString = WLConfiguration.GetTranslationTableItem("COLOR_BG").End + _endString;
                    }
                }
                else
                {
                    try
                    {
                        // Without shading, an enabled border in a color other than automatic or
                        // black gives COLOR_BORDER, otherwise plain BORDER; an error here adds
                        // nothing.
                        if (font.Borders.Enable == -1)
                        {
                            if (font.Borders.Item(Word.WdBorderType.wdBorderTop).Color != Word.WdColor.wdColorAutomatic &&
                                font.Borders.Item(Word.WdBorderType.wdBorderTop).Color != Word.WdColor.wdColorBlack)
                            {
                                _startString += WLConfiguration.GetTranslationTableItem("COLOR_BORDER").Start.Replace("#BORDER_COLOR", WLRGB.GetHTMLColor((int)font.Borders.Item(Word.WdBorderType.wdBorderTop).Color));
                                _endString = WLConfiguration.GetTranslationTableItem("COLOR_BORDER").End + _endString;
                                borderWritten = true;
                            }
                            else
                            {
                                _startString += WLConfiguration.GetTranslationTableItem("BORDER").Start;
                                _endString = WLConfiguration.GetTranslationTableItem("BORDER").End + _endString;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        borderWritten = false;
                    }

                }
                // Text in automatic or black color gets no color command.
                if (font.Color != Word.WdColor.wdColorAutomatic && font.Color != Word.WdColor.wdColorBlack)
                {
                    _startString += WLConfiguration.GetTranslationTableItem("COLOR_TEXT").Start.Replace("#COLOR", WLRGB.GetHTMLColor((int)font.Color));
                    _endString = WLConfiguration.GetTranslationTableItem("COLOR_TEXT").End + _endString;
                }
            }
            catch (WLErrorException e)
            {
                // A missing translation entry stops the remaining attributes; whatever was added
                // before stays in the strings.
                WLConvertor.Log.WriteLine(e.Message);
            }
        }
        void TranslateFontSize()
        {
            // If DEFAULT_FONT_SIZE is missing or not a number, the default stays 0.
            int defaultFontSize = 0;
            try
            {
                defaultFontSize = Convert.ToInt32(WLConfiguration.GetOption("DEFAULT_FONT_SIZE"));
            }
            catch (System.Exception)
            {
            }
            // Sizes are truncated to whole points before comparing.
            if ((int)_style.Font.Size == defaultFontSize)
                return;
            try
            {
                // FONT_SIZE1 to FONT_SIZE10 are upper bounds tried in order, so they must ascend;
                // with FONT_SIZE1 at 8 and FONT_SIZE2 at 10, a 9.5 pt style truncates to 9 and
                // takes FONT_SIZE2. A missing or bad option ends the search with a log entry.
                for (int i = 1; i <= 10; i++)
                {
                    if ((int)_style.Font.Size <=
                        Convert.ToInt32(WLConfiguration.GetOption("FONT_SIZE" + i)))
                    {
                        _startString += WLConfiguration.GetTranslationTableItem("FONT_SIZE" + i).Start;
                        _endString = WLConfiguration.GetTranslationTableItem("FONT_SIZE" + i).End + _endString;
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Returns 1 to 9 when the name equals the local name of built-in Heading 1 to 9 in the
        /// current document, and 0 otherwise; comparing local names follows the document's
        /// language.
        /// </summary>
        public static int IsHeadingStyle(string styleName)
        {
            object[] builtinHeadingStyles = 
		    {
			    Word.WdBuiltinStyle.wdStyleHeading1,
			    Word.WdBuiltinStyle.wdStyleHeading2,
			    Word.WdBuiltinStyle.wdStyleHeading3,
			    Word.WdBuiltinStyle.wdStyleHeading4,
			    Word.WdBuiltinStyle.wdStyleHeading5,
			    Word.WdBuiltinStyle.wdStyleHeading6,
			    Word.WdBuiltinStyle.wdStyleHeading7,
			    Word.WdBuiltinStyle.wdStyleHeading8,
			    Word.WdBuiltinStyle.wdStyleHeading9
		    };
            for (int i=0; i<builtinHeadingStyles.Length; i++)
            {
                object whatHeading=builtinHeadingStyles[i];
                if (styleName==WLConvertor.Doc.Styles.Item(ref whatHeading).NameLocal)
                    return i+1;
            }
            return 0;
        }

        /// <summary>
        /// Adds a style mark over each paragraph whose style is not Normal, from its start
        /// to just before its paragraph mark; one WLStyle is made for each style name.
        /// </summary>
        public static void GetStyles()
        {
            WLConvertor.Log.WriteLine("Converting styles");
            System.Collections.Hashtable styles = new System.Collections.Hashtable();
            object normal = Word.WdBuiltinStyle.wdStyleNormal;
            string normalName = WLConvertor.Doc.Styles.Item(ref normal).NameLocal;
            foreach (Word.Paragraph paragraph in WLConvertor.Doc.Paragraphs)
            {
                Word.Style style = (Word.Style)paragraph.Style;
                // Normal paragraphs and paragraphs holding only their mark are skipped; with Start
                // 100 and End 101, End - 1 is 100, so no mark is made.
                if (style.NameLocal == normalName || paragraph.Range.End - 1 <= paragraph.Range.Start)
                    continue;
                // Styles are cached by local name, so each style is translated and defined only
                // once.
                WLStyle wlStyle = (WLStyle)styles[style.NameLocal];
                if (wlStyle == null)
                {
                    wlStyle = new WLStyle(style);
                    styles[style.NameLocal] = wlStyle;
                }
                WLStyleInstance instance = new WLStyleInstance(wlStyle);
                instance.StartPos = paragraph.Range.Start;
                // End - 1 keeps the paragraph mark outside the styled span.
                instance.EndPos = paragraph.Range.End - 1;
                WLMarks.AddStartAndEndMark(instance);
            }
        }

        /// <summary>
        /// Definitions of all styles translated since Init, in the order they were made.
        /// </summary>
        public static string LatexCommands
        {
            get
            {
                return _latexDefinitionCommands;
            }
        }

        public string StartString
        {
            get
            {
                return _startString;
            }
        }
        public string EndString
        {
            get
            {
                return _endString;
            }
        }
    }
}
