/*
 * Turns each Word bookmark into a mark that spans the bookmark's range. GetBookmarks walks the
 * open document's bookmarks and registers each one with WLMarks. The start and end commands later
 * wrap that span using the BOOKMARK_LABEL translation item.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLBookmark.
	/// </summary>
	internal class WLBookmark:WLDocumentMark
	{
		#region attributes
		private string _name;
		#endregion
		#region operations
		public WLBookmark(string name, int startpos, int endpos)
		{
			_name = name;
			this.StartPos = startpos;
			this.EndPos = endpos;
		}
		
		public static void GetBookmarks()
		{
			// Reads WLConvertor.Doc, so the document must already be open when this runs.
			WLConvertor.Log.WriteLine("Converting bookmarks");
			foreach(Word.Bookmark bookmark in WLConvertor.Doc.Bookmarks)
			{
				WLBookmark newBookmark = new WLBookmark(bookmark.Name, bookmark.Start, bookmark.End);
				WLMarks.AddStartAndEndMark(newBookmark);
			}
		}
		
		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				// The bookmark name fills #NAME. If the translation item is missing, the error is
				// logged and an empty string is returned.
				result = WLConfiguration.GetTranslationTableItem("BOOKMARK_LABEL").Start.Replace("#NAME", _name);			
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public override string GetEndCommand()
		{
			string result = "";
			try
			{
				result = WLConfiguration.GetTranslationTableItem("BOOKMARK_LABEL").End;
			}
			catch (WLErrorException e) 
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		#endregion

	}
}
