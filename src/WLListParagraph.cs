using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// A paragraph that is an item of a bulleted or numbered list. Around its items it
	/// opens and closes the list environments (LIST_BULLET, LIST_NUMBER), nested by list
	/// level, keeping the list open at each level in WLDocumentBody.inList.
	/// </summary>
	internal class WLListParagraph : WLParagraph
	{
		/// <summary>
		/// Kind of the list open at a level.
		/// </summary>
		public enum ListType
		{
			NOLIST,
			BULLET,
			NUMBER
		}

		#region Attributes
		private Word.Paragraph _item;
		#endregion

		#region Operations
		/// <summary>
		/// Creates the list item of a Word paragraph.
		/// </summary>
		/// <param name="par">paragraph in a list</param>
		public WLListParagraph(Word.Paragraph par) : base(par, WLParagraphType.LIST_PARAGRAPH)
		{
			_item = par;
		}

		/// <summary>
		/// Closes deeper lists and a list of the other kind at this level, opens the list
		/// of this item if it is not open, writes the item and, after the last item of the
		/// list, closes every open list.
		/// </summary>
		public override void Convert()
		{
			int level = _item.Range.ListFormat.ListLevelNumber;
			ListType type = GetListType(_item);

			for (int i = WLDocumentBody.MAXLEVEL - 1; i >= level; i--)
				CloseList(i);

			if (WLDocumentBody.inList[level - 1] != type)
			{
				CloseList(level - 1);
				Write(type, true);
				WLDocumentBody.inList[level - 1] = type;
			}

			base.Convert();

			if (IsLastItem())
				for (int i = WLDocumentBody.MAXLEVEL - 1; i >= 0; i--)
					CloseList(i);
		}

		/// <summary>
		/// Kind of the list a paragraph belongs to: bullets or numbers.
		/// </summary>
		private static ListType GetListType(Word.Paragraph par)
		{
			switch (par.Range.ListFormat.ListType)
			{
				case Word.WdListType.wdListBullet:
				case Word.WdListType.wdListPictureBullet:
					return ListType.BULLET;
				default:
					return ListType.NUMBER;
			}
		}

		/// <summary>
		/// True if no item of the list follows: this paragraph ends a table cell, or the
		/// next paragraph is missing, is no list item, is a heading (written as a common
		/// paragraph) or lies on the other side of a table boundary.
		/// </summary>
		private bool IsLastItem()
		{
			if (_item.Range.Text.EndsWith(((char)7).ToString()))
				return true;

			object count = 1;
			Word.Paragraph next = _item.Next(ref count);

			return next == null ||
				next.Range.ListParagraphs.Count == 0 ||
				next.Range.Tables.Count != _item.Range.Tables.Count ||
				WLStyle.IsHeadingStyle(((Word.Style)next.Style).NameLocal) > 0;
		}

		/// <summary>
		/// Closes the list open at a level (index = level - 1), if any.
		/// </summary>
		private static void CloseList(int index)
		{
			if (WLDocumentBody.inList[index] == ListType.NOLIST)
				return;
			Write(WLDocumentBody.inList[index], false);
			WLDocumentBody.inList[index] = ListType.NOLIST;
		}

		/// <summary>
		/// Writes the start or the end of the item of a list kind.
		/// </summary>
		private static void Write(ListType type, bool start)
		{
			try
			{
				WLTranslationTableItem item = WLConfiguration.GetTranslationTableItem(
					type == ListType.BULLET ? "LIST_BULLET" : "LIST_NUMBER");
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(start ? item.Start : item.End));
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
		}
		#endregion
	}
}
