namespace WordToLatex
{
    /// <summary>
    /// Item of the translation table: what is written before (Start)
    /// and after (End) a part of the document.
    /// </summary>
    public class WLTranslationTableItem
    {
        /// <summary>
        /// Creates an item whose content is translated.
        /// </summary>
        /// <param name="start">Text written before the part</param>
        /// <param name="end">Text written after the part</param>
        public WLTranslationTableItem(string start, string end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Text written before the part.
        /// </summary>
        public string Start { get; private set; }

        /// <summary>
        /// Text written after the part.
        /// </summary>
        public string End { get; private set; }

        /// <summary>
        /// True if the content of the part (a style) is written as it is, untranslated.
        /// </summary>
        public bool LeaveContentAsIs { get; set; }
    }
}
