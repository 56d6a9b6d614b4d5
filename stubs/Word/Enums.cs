// Stand-in for Microsoft Word's automation types (not Word itself): the enumerations the converter
// uses, with Word's own names and numeric values.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Field types (Word's values); the stand-in tells them from the first word of the field code.
	/// </summary>
	public enum WdFieldType
	{
		wdFieldEmpty = -1, wdFieldRef = 3, wdFieldIndexEntry = 4, wdFieldIndex = 8, wdFieldSequence = 12,
		wdFieldTOC = 13, wdFieldPageRef = 37, wdFieldFormula = 49, wdFieldLink = 56, wdFieldSymbol = 57,
		wdFieldEmbed = 58, wdFieldNoteRef = 72, wdFieldPrivate = 77, wdFieldHyperlink = 88, wdFieldShape = 95
	}

	/// <summary>
	/// Colours as 0x00BBGGRR.
	/// </summary>
	public enum WdColor
	{
		wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorWhite = 16777215, wdColorRed = 255,
		wdColorBrightGreen = 65280, wdColorBlue = 16711680, wdColorYellow = 65535, wdColorPink = 16711935,
		wdColorTurquoise = 16776960, wdColorDarkRed = 128, wdColorGreen = 32768, wdColorDarkBlue = 8388608,
		wdColorDarkYellow = 32896, wdColorViolet = 8388736, wdColorTeal = 8421376, wdColorGray50 = 8421504,
		wdColorGray25 = 12632256
	}

	/// <summary>
	/// Highlight colours.
	/// </summary>
	public enum WdColorIndex
	{
		wdNoHighlight = 0, wdAuto = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4, wdPink = 5,
		wdRed = 6, wdYellow = 7, wdWhite = 8, wdDarkBlue = 9, wdTeal = 10, wdGreen = 11, wdViolet = 12,
		wdDarkRed = 13, wdDarkYellow = 14, wdGray50 = 15, wdGray25 = 16
	}

	/// <summary>
	/// Underline kinds.
	/// </summary>
	public enum WdUnderline
	{
		wdUnderlineNone = 0, wdUnderlineSingle = 1, wdUnderlineWords = 2, wdUnderlineDouble = 3,
		wdUnderlineDotted = 4, wdUnderlineThick = 6, wdUnderlineWavy = 11
	}

	/// <summary>
	/// Paragraph alignment.
	/// </summary>
	public enum WdParagraphAlignment
	{
		wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3
	}

	/// <summary>
	/// Table alignment.
	/// </summary>
	public enum WdRowAlignment
	{
		wdAlignRowLeft = 0, wdAlignRowCenter = 1, wdAlignRowRight = 2
	}

	/// <summary>
	/// Border line styles.
	/// </summary>
	public enum WdLineStyle
	{
		wdLineStyleNone = 0, wdLineStyleSingle = 1, wdLineStyleDot = 2, wdLineStyleDashSmallGap = 3,
		wdLineStyleDashLargeGap = 4, wdLineStyleDashDot = 5, wdLineStyleDashDotDot = 6, wdLineStyleDouble = 7
	}

	/// <summary>
	/// Edges of a cell or of text.
	/// </summary>
	public enum WdBorderType
	{
		wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4
	}

	/// <summary>
	/// Built-in styles.
	/// </summary>
	public enum WdBuiltinStyle
	{
		wdStyleNormal = -1, wdStyleHeading1 = -2, wdStyleHeading2 = -3, wdStyleHeading3 = -4, wdStyleHeading4 = -5,
		wdStyleHeading5 = -6, wdStyleHeading6 = -7, wdStyleHeading7 = -8, wdStyleHeading8 = -9, wdStyleHeading9 = -10
	}

	/// <summary>
	/// Kinds of list a paragraph belongs to.
	/// </summary>
	public enum WdListType
	{
		wdListNoNumbering = 0, wdListListNumOnly = 1, wdListBullet = 2, wdListSimpleNumbering = 3,
		wdListOutlineNumbering = 4, wdListMixedNumbering = 5, wdListPictureBullet = 6
	}

	/// <summary>
	/// Units of Range.Delete and Range.Previous.
	/// </summary>
	public enum WdUnits
	{
		wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4
	}

	/// <summary>
	/// What Find does at the end of the document.
	/// </summary>
	public enum WdFindWrap
	{
		wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2
	}

	/// <summary>
	/// Saving on Close and Quit.
	/// </summary>
	public enum WdSaveOptions
	{
		wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2
	}

	/// <summary>
	/// Selection.get_Information questions.
	/// </summary>
	public enum WdInformation
	{
		wdStartOfRangeRowNumber = 13, wdEndOfRangeRowNumber = 14
	}

	/// <summary>
	/// Word's dialogs.
	/// </summary>
	public enum WdWordDialog
	{
		wdDialogInsertSymbol = 162
	}

	/// <summary>
	/// Numbering of notes.
	/// </summary>
	public enum WdNoteNumberStyle
	{
		wdNoteNumberStyleArabic = 0, wdNoteNumberStyleUppercaseRoman = 1, wdNoteNumberStyleLowercaseRoman = 2,
		wdNoteNumberStyleUppercaseLetter = 3, wdNoteNumberStyleLowercaseLetter = 4
	}

	/// <summary>
	/// Paper sizes.
	/// </summary>
	public enum WdPaperSize
	{
		wdPaperLetter = 2, wdPaperA4 = 7
	}

	/// <summary>
	/// What a shape's Left is measured from.
	/// </summary>
	public enum WdRelativeHorizontalPosition
	{
		wdRelativeHorizontalPositionMargin = 0, wdRelativeHorizontalPositionPage = 1,
		wdRelativeHorizontalPositionColumn = 2, wdRelativeHorizontalPositionCharacter = 3
	}

	/// <summary>
	/// What a shape's Top is measured from.
	/// </summary>
	public enum WdRelativeVerticalPosition
	{
		wdRelativeVerticalPositionMargin = 0, wdRelativeVerticalPositionPage = 1,
		wdRelativeVerticalPositionParagraph = 2, wdRelativeVerticalPositionLine = 3
	}
}
