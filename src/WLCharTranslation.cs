using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;

namespace WordToLatex
{
    /// <summary>
    /// Translates special characters
    /// </summary>
    class WLCharTranslation
    {

        /// <summary>
        /// Translate special chars in one string
        /// </summary>
        /// <param name="str">String to be translated</param>
        /// <returns>Translated string</returns>
        public static string TranslateSpecialChars(string str)
        {
            ArrayList chars = WLConfiguration.SpecialChars;
            IEnumerator charsEnumerator = chars.GetEnumerator();
            string eq_start="";
            string eq_end="";

            try
            {
                eq_start = WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").Start;
                eq_end = WLConfiguration.GetTranslationTableItem("EQUATION_INLINE").End;
            }
            catch (WLErrorException ex)
            {
                WLConvertor.Log.WriteLine(ex.Message);
            }

            while (charsEnumerator.MoveNext())
            {
                WLCharTranslationItem item = (WLCharTranslationItem)charsEnumerator.Current;

                char ch = item.Char;
                string translation = item.Translation;
                if (translation == "")
                {
                    translation = eq_start +  item.MathTranslation + eq_end;
                }

                if (translation != "")
                {
                    str = str.Replace(ch.ToString(), translation);
                }
            }

            try
            {
                if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml")
                {
                    for (int i = 0x80; i < 300 * 40; i++)
                    {
                        string s = Convert.ToString(i, 16);
                        str = str.Replace(((char)i).ToString(), "&#x" + s + ";");
                    }
                }
            }
            catch (WLErrorException)
            {
            }

            str = TranslateWLMacros(str);

            return str;
        }

        /// <summary>
        /// Translate Word-to-LaTeX macros in one string
        /// </summary>
        /// <param name="str">String to be translated</param>
        /// <returns>Translated string</returns>
        public static string TranslateWLMacros(string str)
        {
            str = str.Replace(@"@WL-VERT", "|");
            str = str.Replace(@"@WL-NL", WLConvertor.Out.NewLine);
            str = str.Replace(@"@WL-TAB", "\t");

            return str;
        }

        /// <summary>
        /// Removes characters from 0x00 to 0x1F from a given string
        /// </summary>
        /// <param name="str">String to remove characters from</param>
        /// <returns>The same string without problematic characters</returns>
        public static string RemoveLowAsciiChars(string str)
        {
            string ret = str;
            for (int i = 0; i <= 31; i++)
                ret = ret.Replace(((char)i).ToString(), "");
            return ret;
        }

        /// <summary>
        /// Translate Latex commands back to special chars
        /// </summary>
        /// <param name="str">String to untranslate</param>
        /// <returns>Untranslated string</returns>
        public static string UnTranslateSpecialLatexChars(string str)
        {
            ArrayList chars = WLConfiguration.SpecialLatexChars;

            for (int i = chars.Count-1; i >= 0; i--)
            {
                WLCharTranslationItem item = (WLCharTranslationItem)chars[i];

                char ch = item.Char;
                string translation = item.Translation;
                if (translation != "")
                    str = str.Replace(translation, ch.ToString());
            }

            return str;
        }

        /// <summary>
        /// Translate characters in string to characters apropriate for the LaTeX
        /// </summary>
        /// <param name="str">String to translate</param>
        /// <returns>Translated string</returns>
        public static string TranslateSpecialLatexChars(string str)
        {
            ArrayList chars = WLConfiguration.SpecialLatexChars;
            IEnumerator charsEnumerator = chars.GetEnumerator();

            while (charsEnumerator.MoveNext())
            {
                WLCharTranslationItem item = (WLCharTranslationItem)charsEnumerator.Current;

                if (item.Translation != "")
                {
                    str = str.Replace(item.Char.ToString(), item.Translation);
                }
            }

            return str;
        }

        /// <summary>
        /// Translate characters in a string to their math-mode equivalents
        /// </summary>
        /// <param name="str">String to translate</param>
        /// <returns>Translated string</returns>
        public static string TranslateMathChars(string str)
        {
            ArrayList chars = WLConfiguration.SpecialChars;
            IEnumerator charsEnumerator = chars.GetEnumerator();

            while (charsEnumerator.MoveNext())
            {
                WLCharTranslationItem item = (WLCharTranslationItem)charsEnumerator.Current;

                if (item.MathTranslation != "")
                {
                    str = str.Replace(item.Char.ToString(), item.MathTranslation);
                }
            }

            return str;
        }

        /// <summary>
        /// Insert separators in given string so the resulting string would have desired maximum width
        /// </summary>
        /// <param name="str">String to be separated</param>
        /// <param name="separator">Separator to insert</param>
        /// <returns>Modified string</returns>
        public static string WrapString( string str, int maxwidth, string separator)
        {
            //split into lines
            string[] lines = Regex.Split(str, separator);
            string separated = "";
            bool first = true;

            //wrap each line
            for (int x = 0; x < lines.Length; x++)
            {
                if (!first)
                    separated += separator;

                separated += WrapLine(lines[x], maxwidth, separator);
                first = false;
            }

            return separated;
        }

        /// <summary>
        /// Insert separators in given line so the resulting string would have desired maximum width
        /// </summary>
        /// <param name="str">String to be separated</param>
        /// <param name="separator">Separator to insert</param>
        /// <returns>Modified string</returns>
        private static string WrapLine(string str, int maxwidth, string separator)
        {
            //split line into words
            string[] words = str.Split(' ');
            StringBuilder leftString = new StringBuilder();
            StringBuilder workingString = new StringBuilder();
            int x;

            for (x = 0; x < words.Length; x++)
            {
                //parse whole string
                if (workingString.Length + words[x].Length <= maxwidth) 
                {
                    //if the string don't have right size, add words
                    workingString.Append(' ');
                    workingString.Append(words[x]);
                }
                else
                {
                    //if the string has right size, add it to left string
                    leftString.Append(workingString);
                    leftString.Append(separator);
                    workingString = new StringBuilder(words[x]);
                }
            }
            //append last part
            leftString.Append(workingString);
            //make sure there are no leading or trailing whitespaces
            return leftString.ToString().Trim();
        }
    }
}
