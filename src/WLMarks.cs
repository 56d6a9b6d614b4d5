using System;
using System.Collections;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
    /// <summary>
    /// Class for managing marks of Word document (where are tabulators,
    /// positions of text (little bit compliceted), and so.
    /// In document as Range of text.
    /// </summary>
    internal class WLMarks
    {
        // counter for Ids
        private static int _counter = 0;

        /// <summary>
        /// starting marks
        /// </summary>
        private static Queue _startMarks = null;

        /// <summary>
        /// ending marks
        /// </summary>
        private static Queue _endMarks = null;

        /// <summary>
        /// starting marks for sort etc.
        /// </summary>
        private static ArrayList _startMarksAux = null;

        /// <summary>
        /// ending marks for sort etc.
        /// </summary>
        private static ArrayList _endMarksAux = null;

        private WLMarks()
        {
        }

        /// <summary>
        /// Initializes supporting data structures.
        /// </summary>
        public static void Init()
        {
            _startMarksAux = new ArrayList();
            _endMarksAux = new ArrayList();
            _startMarks = new Queue();
            _endMarks = new Queue();
            _counter = 0;
        }

        /// <summary>
        /// Managment function. Warning: order is important. If you want
        /// to change it please note that in Types class are constants
        /// corresponding to output positions of the types of marks.
        /// </summary>
        public static void LoadAllMarks()
        {
            //////////// tabs before loading others
            WLTab.GetTabs();
          
            WLPageBreak.GetPageBreaks();

            if (WLConfiguration.GetOption("MULTICOLUMN") == "yes")
                WLMulticolumn.GetMulticolumns();

            //////////// order is important note above
            ////////////
            
            WLFootnote.GetFootnotes();
            WLEndnote.GetEndnotes();
            
            WLStyle.GetStyles();

            WLBookmark.GetBookmarks();

            if (WLConfiguration.GetOption("RECOGNIZE_NUMBERED_EQ_REF") ==
                "yes")
                WLEquation.GetNumberedEquationsReferences();

            if (WLConfiguration.GetOption("RECOGNIZE_BIBLIO_REF") ==
                    "yes")
                WLCitation.GetCitations();
            
            // character atttributes
            
            WLFonts.GetFontStyles();
            WLFonts.GetFontSizes();

            if (WLConfiguration.GetOption("COLOR_TEXT") ==
                "yes")
                 WLColorText.GetColors();

            if (WLConfiguration.GetOption("COLOR_BG") ==
                "yes")
              
                WLColorBackground.GetColorBackgrounds();
            
            // sort and loading into queues
            WLMarks.WLCompareStartMarks compStartMarks =
                    new WLCompareStartMarks();
            WLCompareEndMarks compEndMarks =
                    new WLCompareEndMarks();

            _startMarksAux.Sort(compStartMarks);
            
            foreach (WLDocumentMark p in _startMarksAux)
                _startMarks.Enqueue(p);

            _endMarksAux.Sort(compEndMarks);
            
            foreach (WLDocumentMark p in _endMarksAux)
                _endMarks.Enqueue(p);
            
            _endMarksAux.Clear();
            _startMarksAux.Clear();
        }


        /// <summary>
        /// Adds starting mark to the start queue.
        /// </summary>
        /// <param name="mark">WLDocumentMark structure</param>
        public static void AddStartMark(WLDocumentMark mark)
        {
            mark.Id = ++_counter;
            _startMarksAux.Add(mark);
        }

        /// <summary>
        /// Adds ending mark to the end queue.
        /// </summary>
        /// <param name="mark">WLDocumentMark structure</param>
        public static void AddEndMark(WLDocumentMark mark)
        {
            mark.Id = ++_counter;
            _endMarksAux.Add(mark);
        }

        /// <summary>
        /// Adds starting and ending mark.
        /// </summary>
        /// <param name="mark">WLDocumentMark strusture</param>
        public static void AddStartAndEndMark(WLDocumentMark mark)
        {
            mark.Id = ++_counter;
            _startMarksAux.Add(mark);
            _endMarksAux.Add(mark);
        }

        /// <summary>
        /// Getter for room between start and end.
        /// </summary>
        public static Queue StartMarks
        {
            get
            {
                return _startMarks;
            }
        }
        
        /// <summary>
        /// Getter for room between end.
        /// </summary>
        public static Queue EndMarks
        {
            get
            {
                return _endMarks;
            }
        }
        
        /// <summary>
        /// Compares marks where Start must be before End.
        /// </summary>
        private class WLCompareStartMarks : IComparer
        {
            public int Compare(object x, object y)  
            {
                if ((x as WLDocumentMark).StartPos < (y as WLDocumentMark).StartPos)
                {
                    return -1;
                }
                else if ((x as WLDocumentMark).StartPos == (y as WLDocumentMark).StartPos)
                {
                    if ((x as WLDocumentMark).EndPos == (y as WLDocumentMark).EndPos)
                    {
                        if ((x as WLDocumentMark).Id < (y as WLDocumentMark).Id)
                            return -1;
                        else if ((x as WLDocumentMark).Id > (y as WLDocumentMark).Id)
                            return 1;
                        else
                            return 0;
                    }
                    else if ((x as WLDocumentMark).StartPos == (x as WLDocumentMark).EndPos)  // x==0
                    {
                        return -1;
                    }
                    else if ((y as WLDocumentMark).StartPos == (y as WLDocumentMark).EndPos)  // y==0
                    {
                        return 1;
                    }
                    else if ((x as WLDocumentMark).EndPos > (y as WLDocumentMark).EndPos)
                    {
                        return -1;
                    }
                    else  // x>y
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Compares marks where End must be before Start.
        /// </summary>
        private class WLCompareEndMarks : IComparer
        {
            public int Compare(object x, object y)
            {
                if ((x as WLDocumentMark).EndPos < (y as WLDocumentMark).EndPos)
                {
                    return -1;
                }
                else if ((x as WLDocumentMark).EndPos == (y as WLDocumentMark).EndPos)
                {
                    if ((x as WLDocumentMark).StartPos == (y as WLDocumentMark).StartPos)
                    {
                        if ((x as WLDocumentMark).Id < (y as WLDocumentMark).Id)
                            return 1;
                        else if ((x as WLDocumentMark).Id > (y as WLDocumentMark).Id)
                            return -1;
                        else
                            return 0;
                    }
                    else if ((x as WLDocumentMark).StartPos == (x as WLDocumentMark).EndPos)  // x==0
                    {
                        return 1;
                    }
                    else if ((y as WLDocumentMark).StartPos == (y as WLDocumentMark).EndPos)  // y==0
                    {
                        return -1;
                    }
                    else if ((x as WLDocumentMark).StartPos > (y as WLDocumentMark).StartPos)
                    {
                        return -1;
                    }
                    else  // x>y
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
        }
    }
}
