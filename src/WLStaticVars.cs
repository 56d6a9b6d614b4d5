namespace WordToLatex
{
  /// <summary>
  /// Типы абзацев при конвертировании в латехе
  /// </summary>
	internal enum WLParagraphType
	{
		COMMON_PARAGRAPH,
		TABLE_PARAGRAPH,
		LIST_PARAGRAPH
	}

  /// <summary>
  /// Типы шрифтов
  /// </summary>
	internal enum WLFontStyleType
	{
		BOLD, ITALIC, SMALLCAPS, SUBSCRIPT, SUPERSCRIPT, COURIER, SANS_SERIF, HIDDEN, UNDERLINE,
		DOUBLE_UNDERLINE, WAVE_UNDERLINE, UPPERCASE, STRIKE,
		FONT_SIZE1, FONT_SIZE2, FONT_SIZE3, FONT_SIZE4, FONT_SIZE5, FONT_SIZE6, FONT_SIZE7,
		FONT_SIZE8, FONT_SIZE9, FONT_SIZE10
	}

  /// <summary>
  /// Типы ссылок
  /// </summary>
	internal enum WLCrossReferenceType
	{
		COMMON_REFERENCE, PAGE_REFERENCE
	}
}
