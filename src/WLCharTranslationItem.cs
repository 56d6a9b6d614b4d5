namespace WordToLatex
{
    /// <summary>
    /// Translation of one character to the output format.
    /// </summary>
    public class WLCharTranslationItem
    {
        /// <summary>
        /// Creates the translation of a character.
        /// </summary>
        /// <param name="character">Character to translate</param>
        /// <param name="translation">Its translation in text</param>
        /// <param name="mathTranslation">Its translation in an equation</param>
        public WLCharTranslationItem(char character, string translation, string mathTranslation)
        {
            Char = character;
            Translation = translation;
            MathTranslation = mathTranslation;
        }

        /// <summary>
        /// Character to translate.
        /// </summary>
        public char Char { get; private set; }

        /// <summary>
        /// Its translation in text; if empty, MathTranslation inside an inline equation is used.
        /// </summary>
        public string Translation { get; private set; }

        /// <summary>
        /// Its translation in an equation.
        /// </summary>
        public string MathTranslation { get; private set; }
    }
}
