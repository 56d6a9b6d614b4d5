/*
 * Replaces characters that Word stores in the 0xF020–0xF0FF range in the Symbol font with ordinary
 * Unicode characters. A static table maps each Symbol code to its Unicode code point.
 * SymbolToUnicode uses Word's wildcard Find to select each matching character in turn and reads
 * its font and code from the Insert Symbol dialog. It rewrites the character only when the font is
 * Symbol and the code is in the table, then restores the font of the paragraph style.
 * WLConvertor.WordApp and WLConvertor.Doc must be set before the call.
 */
namespace WordToLatex
{
	using System;
	using System.Collections;

  using Word = Microsoft.Office.Interop.Word;

  /// <summary>
  /// Обработчик шрифтов символов
  /// Символы из шрифта Symbol конвертирует в шрифт TimesNewRoman, с перекодировкой
  /// в таблицу символов Unicode.
  /// </summary>
	internal class WLSymbolFont
	{
		/// <summary>
		/// Keys and values are boxed ints, so lookups must use an int key; the Hashtable indexer
		/// returns null for a missing key, which is how unmapped codes are skipped.
		/// </summary>
		private static Hashtable _symbolFont;

    /// <summary>
    /// Заменить все символы (текст с шрифтом Symbol) латинскими, с шрифтом TimesNewRoman
    /// </summary>
    public static void SymbolToUnicode()
    {
      object missingObj = System.Reflection.Missing.Value;
      WLConvertor.WordApp.Selection.Find.ClearFormatting();
      // With MatchWildcards on, this is a character class that matches any single character from
      // U+F020 to U+F0FF.
      WLConvertor.WordApp.Selection.Find.Text = @"[" + '\uF020' + "-" + '\uF0FF' + @"]";
      WLConvertor.WordApp.Selection.Find.Replacement.ClearFormatting();
      WLConvertor.WordApp.Selection.Find.Replacement.Text = "";
      WLConvertor.WordApp.Selection.Find.Format = false;
      WLConvertor.WordApp.Selection.Find.MatchWildcards = true;
      WLConvertor.WordApp.Selection.Find.Forward = true;
      // wdFindStop stops the search at the end of the document instead of wrapping, so the loop
      // ends once Found becomes false.
      WLConvertor.WordApp.Selection.Find.Wrap = Word.WdFindWrap.wdFindStop;
      // Selecting the whole content makes the first Execute search from the start of the document.
      WLConvertor.Doc.Content.Select();
      WLConvertor.WordApp.Selection.Find.Execute(ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj);
      while (WLConvertor.WordApp.Selection.Find.Found)
      {
        Word.Range range = WLConvertor.WordApp.Selection.Range;
        // The dialog is used only to read the Font and CharNum properties for the selected
        // character, through late-bound reflection calls.
        object dlgObj = WLConvertor.WordApp.Dialogs.Item(Word.WdWordDialog.wdDialogInsertSymbol);
        System.Type dlgType = dlgObj.GetType();
        String fontName = dlgType.InvokeMember("Font", System.Reflection.BindingFlags.GetProperty, null, dlgObj, new object[] { }).ToString();
        int charNum = Convert.ToInt32(dlgType.InvokeMember("CharNum", System.Reflection.BindingFlags.GetProperty, null, dlgObj, new object[] { }).ToString());
        // The table's keys run from 34 to 254, so a character is replaced only if CharNum plus
        // 4096 lands on a key; for example, -3998 becomes 98.
        charNum += 4096;

        if (fontName == "Symbol" && _symbolFont[charNum] != null)
        {
          // Есть такой символ в таблице соответствия
          range.Characters.Item(1).Text = Convert.ToChar(_symbolFont[charNum]).ToString();
          // If the new text still has the Symbol font, the character takes the font of its
          // paragraph style so the Unicode code point is not shown with Symbol glyphs.
          if (range.Font.Name == "Symbol")
          {
            object o = range.Style;
            Word.Style style = WLConvertor.Doc.Styles.Item(ref o);
						WLConvertor.Log.WriteLine(style.Font.Name);
						range.Characters.Item(1).Font.Name = style.Font.Name;
          }
        }
        // Searches onward from the current selection for the next match.
        WLConvertor.WordApp.Selection.Find.Execute(ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj, ref missingObj);
        // If the selection did not move, the search found the same character again; breaking here
        // stops an endless loop.
        if (WLConvertor.WordApp.Selection.Range.Start == range.Start && WLConvertor.WordApp.Selection.Range.End == range.End)
          break;
      }
    }

		/// <summary>
		/// Статический конструктор данного класса. Необходим для инициализации hash-таблицы,
		/// где хранится соответствие: старый код символа (старый - из шрифта Symbol) - новый код символа (из
		/// шрифта TimesNewRoman с перекодировкой).      
		/// </summary>
		static WLSymbolFont()
		{
			// The initial capacity of 250 is above the number of entries added below, so the table
			// does not need to grow while it is filled.
			_symbolFont = new Hashtable(250);
			// Hashtable.Add throws on a duplicate key. Any exception stops filling and is only
			// logged, so entries added before the failure stay and the later ones are missing.
			try
			{
				// Each key is a Symbol font code from 34 to 254, in ascending order; each value is
				// the Unicode code point written in its place.
				_symbolFont.Add(34, 8704);
				_symbolFont.Add(36, 8707);
				_symbolFont.Add(39, 8715);
				_symbolFont.Add(42, 8727);
				_symbolFont.Add(45, 8722);
				_symbolFont.Add(64, 8773);
				_symbolFont.Add(65, 913);
				_symbolFont.Add(66, 914);
				_symbolFont.Add(67, 935);
				_symbolFont.Add(68, 916);
				_symbolFont.Add(69, 917);
				_symbolFont.Add(70, 934);
				_symbolFont.Add(71, 915);
				_symbolFont.Add(72, 919);
				_symbolFont.Add(73, 921);
				_symbolFont.Add(74, 977);
				_symbolFont.Add(75, 922);
				_symbolFont.Add(76, 923);
				_symbolFont.Add(77, 924);
				_symbolFont.Add(78, 925);
				_symbolFont.Add(79, 927);
				_symbolFont.Add(80, 928);
				_symbolFont.Add(81, 920);
				_symbolFont.Add(82, 929);
				_symbolFont.Add(83, 931);
				_symbolFont.Add(84, 932);
				_symbolFont.Add(85, 933);
				_symbolFont.Add(86, 962);
				_symbolFont.Add(87, 937);
				_symbolFont.Add(88, 926);
				_symbolFont.Add(89, 936);
				_symbolFont.Add(90, 918);
				_symbolFont.Add(92, 8756);
				_symbolFont.Add(94, 8869);
				_symbolFont.Add(96, 63717);
				_symbolFont.Add(97, 945);
				_symbolFont.Add(98, 946);
				_symbolFont.Add(99, 967);
				_symbolFont.Add(100, 948);
				_symbolFont.Add(101, 949);
				_symbolFont.Add(102, 966);
				_symbolFont.Add(103, 947);
				_symbolFont.Add(104, 951);
				_symbolFont.Add(105, 953);
				_symbolFont.Add(106, 981);
				_symbolFont.Add(107, 954);
				_symbolFont.Add(108, 955);
				_symbolFont.Add(109, 956);
				_symbolFont.Add(110, 957);
				_symbolFont.Add(111, 959);
				_symbolFont.Add(112, 960);
				_symbolFont.Add(113, 952);
				_symbolFont.Add(114, 961);
				_symbolFont.Add(115, 963);
				_symbolFont.Add(116, 964);
				_symbolFont.Add(117, 965);
				_symbolFont.Add(118, 982);
				_symbolFont.Add(119, 969);
				_symbolFont.Add(120, 958);
				_symbolFont.Add(121, 968);
				_symbolFont.Add(122, 950);
				_symbolFont.Add(126, 8764);
				_symbolFont.Add(160, 8364);
				_symbolFont.Add(161, 978);
				_symbolFont.Add(162, 8242);
				_symbolFont.Add(163, 8804);
				_symbolFont.Add(164, 8260);
				_symbolFont.Add(165, 8734);
				_symbolFont.Add(166, 402);
				_symbolFont.Add(167, 9827);
				_symbolFont.Add(168, 9830);
				_symbolFont.Add(169, 9829);
				_symbolFont.Add(170, 9824);
				_symbolFont.Add(171, 8596);
				_symbolFont.Add(172, 8592);
				_symbolFont.Add(173, 8593);
				_symbolFont.Add(174, 8594);
				_symbolFont.Add(175, 8595);
				_symbolFont.Add(178, 8243);
				_symbolFont.Add(179, 8805);
				_symbolFont.Add(180, 215);
				_symbolFont.Add(181, 8733);
				_symbolFont.Add(182, 8706);
				_symbolFont.Add(183, 8226);
				_symbolFont.Add(184, 247);
				_symbolFont.Add(185, 8800);
				_symbolFont.Add(186, 8801);
				_symbolFont.Add(187, 8776);
				_symbolFont.Add(188, 8230);
				_symbolFont.Add(189, 63718);
				_symbolFont.Add(190, 63719);
				_symbolFont.Add(191, 8629);
				_symbolFont.Add(192, 8501);
				_symbolFont.Add(193, 8465);
				_symbolFont.Add(194, 8476);
				_symbolFont.Add(195, 8472);
				_symbolFont.Add(196, 8855);
				_symbolFont.Add(197, 8853);
				_symbolFont.Add(198, 8709);
				_symbolFont.Add(199, 8745);
				_symbolFont.Add(200, 8746);
				_symbolFont.Add(201, 8835);
				_symbolFont.Add(202, 8839);
				_symbolFont.Add(203, 8836);
				_symbolFont.Add(204, 8834);
				_symbolFont.Add(205, 8838);
				_symbolFont.Add(206, 8712);
				_symbolFont.Add(207, 8713);
				_symbolFont.Add(208, 8736);
				_symbolFont.Add(209, 8711);
				_symbolFont.Add(210, 63194);
				_symbolFont.Add(211, 63193);
				_symbolFont.Add(212, 63195);
				_symbolFont.Add(213, 8719);
				_symbolFont.Add(214, 8730);
				_symbolFont.Add(215, 8901);
				_symbolFont.Add(216, 172);
				_symbolFont.Add(217, 8743);
				_symbolFont.Add(218, 8744);
				_symbolFont.Add(219, 8660);
				_symbolFont.Add(220, 8656);
				_symbolFont.Add(221, 8657);
				_symbolFont.Add(222, 8658);
				_symbolFont.Add(223, 8659);
				_symbolFont.Add(224, 9674);
				_symbolFont.Add(225, 9001);
				_symbolFont.Add(226, 63720);
				_symbolFont.Add(227, 63721);
				_symbolFont.Add(228, 63722);
				_symbolFont.Add(229, 8721);
				_symbolFont.Add(230, 63723);
				_symbolFont.Add(231, 63724);
				_symbolFont.Add(232, 63725);
				_symbolFont.Add(233, 63726);
				_symbolFont.Add(234, 63727);
				_symbolFont.Add(235, 63728);
				_symbolFont.Add(236, 63729);
				_symbolFont.Add(237, 63730);
				_symbolFont.Add(238, 63731);
				_symbolFont.Add(239, 63732);
				_symbolFont.Add(241, 9002);
				_symbolFont.Add(242, 8747);
				_symbolFont.Add(243, 8992);
				_symbolFont.Add(244, 63733);
				_symbolFont.Add(245, 8993);
				_symbolFont.Add(246, 63734);
				_symbolFont.Add(247, 63735);
				_symbolFont.Add(248, 63736);
				_symbolFont.Add(249, 63737);
				_symbolFont.Add(250, 63738);
				_symbolFont.Add(251, 63739);
				_symbolFont.Add(252, 63740);
				_symbolFont.Add(253, 63741);
				_symbolFont.Add(254, 63742);
			}
			catch (Exception ex)
			{
				WLConvertor.Log.WriteLine(ex.Message);
			}
		}
	}
}
