/*
 * Writes the body of the converted document. The opening and closing text come from the
 * DOCUMENT_BODY translation item. The content step walks the paragraphs of WLConvertor.Doc in
 * order and hands each one to a table, list or paragraph converter that writes to WLConvertor.Out.
 * A table is converted as a whole from its first top-level paragraph, and options decide whether
 * it gets alignment wrappers and whether endnotes become a bibliography afterwards.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
    internal class WLDocumentBody : WLDocumentPart
    {
        /// <summary>
        /// max. number of itemize | enumerate levels which can be handled
        /// </summary>
        public const int MAXLEVEL = 200;

        /// <summary>
        /// Writing stack for table of contents and registers
        /// </summary>
        public static WLListParagraph.ListType[] inList;

        static WLDocumentBody()
        {
            // Runs once, before the class is first used, so every slot from index 0 to 199 starts
            // as NOLIST.
            inList = new WLListParagraph.ListType[MAXLEVEL];

            for (int i = 0; i < MAXLEVEL; i++)
                inList[i] = WLListParagraph.ListType.NOLIST;
        }

        public override void PrintBegin()
        {
            // A missing DOCUMENT_BODY item raises WLErrorException, which is only logged, so the
            // body content is still written without its opening text.
            try
            {
                String startS =
                    WLConfiguration.GetTranslationTableItem("DOCUMENT_BODY").Start;

                WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(startS));
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }
        
        /// <summary>
        /// Cycle of processing paragraphs
        /// </summary>
        public override void PrintContent()
        {
             foreach (Word.Paragraph p
                        in WLConvertor.Doc.Paragraphs)
              {

                  // Table paragraphs are never converted one by one here. One paragraph hands its
                  // whole table to WLTable, and the table's other paragraphs produce nothing in
                  // this loop.
                  if (p.Range.Tables.Count != 0)
                  {
                      // for nested tables originated paragraphs outside
                      // tables
                      object inc = 1;
                      Word.Paragraph prev = p.Previous(ref inc);
                          // Because && binds tighter than ||, this reads: the paragraph is at
                          // position 0, or the previous paragraph is outside any table, or it
                          // belongs to a different top-level table; and the paragraph's own table
                          // is top-level. Example: in a table with paragraphs p1 and p2 that
                          // follows body text, p1 passes. p2 is skipped because its previous
                          // paragraph has the same table start. Paragraphs of nested tables always
                          // fail.
                          if ((p.Range.Start == 0 ||
                            prev.Range.Tables.Count == 0 ||
                    p.Range.Tables.Item(1).Range.Start !=
                    prev.Range.Tables.Item(1).Range.Start &&   // in order to EA and FI not to be printed more than once
                    prev.Range.Tables.Item(1).NestingLevel == 1) &&
                      p.Range.Tables.Item(1).NestingLevel == 1
                      )  // skips tables in tables

                      {
                          Word.Table t =
                              p.Range.Tables.Item(1);

                          WLTable p_table = new WLTable(t);

                          // When IsOk is false, nothing is written for this table.
                          if (p_table.IsOk)
                          {
                              try
                              {
                                  WLTranslationTableItem alignItem = null;
                                  WLTranslationTableItem paragraphItem =
                                      WLConfiguration.GetTranslationTableItem("PARAGRAPH");

                                  // Centered rows use ALIGN_CENTER and right-aligned rows use
                                  // ALIGN_RIGHT. Every other value, including left, falls back to
                                  // ALIGN_LEFT.
                                  switch (t.Rows.Alignment)
                                  {
                                      case Word.WdRowAlignment.wdAlignRowCenter:
                                          alignItem =
                                              WLConfiguration.GetTranslationTableItem("ALIGN_CENTER");
                                          break;
                                      case Word.WdRowAlignment.wdAlignRowRight:
                                          alignItem =
                                              WLConfiguration.GetTranslationTableItem("ALIGN_RIGHT");
                                          break;
                                      default:
                                          alignItem =
                                              WLConfiguration.GetTranslationTableItem("ALIGN_LEFT");
                                          break;
                                  }
                                  if (WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes")
                                      WLConvertor.Out.
                                          Write(WLCharTranslation.TranslateWLMacros(paragraphItem.Start +
                                          alignItem.Start));

                                  p_table.Convert();

                                  // The closing text is written in reverse order of the opening,
                                  // alignment end before paragraph end, so the two wrappers nest.
                                  if (WLConfiguration.GetOption("PARAGRAPH_ALIGNMENTS") == "yes")
                                      WLConvertor.Out.
                                          Write(WLCharTranslation.TranslateWLMacros(alignItem.End + paragraphItem.End));
                              }
                              catch (WLErrorException e)
                              {
                                  // A missing translation item affects only this table, and the
                                  // loop goes on with the next paragraph.
                                  WLConvertor.Log.WriteLine(e.Message);
                              }
                          }
                      }
                  }
                  else if (WLStyle.IsHeadingStyle(((Word.Style)p.Style).NameLocal) > 0)
                  {
                      // The heading check comes before the list check, so a numbered heading is
                      // converted as a common paragraph and not as a list item.
                      WLParagraph para =
                                new WLParagraph(p, WLParagraphType.COMMON_PARAGRAPH);
                      para.Convert();
                  }
                  else if (p.Range.ListParagraphs.Count > 0)
                  {
                      WLListParagraph list = new WLListParagraph(p);
                      list.Convert();
                  }
                  else
                  {
                      WLParagraph paragraph =
                          new WLParagraph(p, WLParagraphType.COMMON_PARAGRAPH);
                      paragraph.Convert();
                  }

              }

            // Runs once, after every paragraph has been visited, and only when ENDNOTES_TO_BIBLIO
            // is exactly yes.
            if (WLConfiguration.GetOption("ENDNOTES_TO_BIBLIO") == "yes")
                WLEndnote.ConvertAllToBiblio();

        }

        public override void PrintEnd()
        {
            // Mirrors PrintBegin with the End text of DOCUMENT_BODY. A missing item is logged, not
            // rethrown.
            try
            {
                String endS =
                    WLConfiguration.GetTranslationTableItem("DOCUMENT_BODY").End;

                WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(endS));
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
        }
    }
}
