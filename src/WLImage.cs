using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
	/// <summary>
	/// A picture saved to a file, written as the IMAGE item (#NAME = file name, #WIDTH =
	/// width in points), inside the IMAGE_CAPTION item (#TITLE) when it has a caption.
	/// </summary>
	internal class WLImage : WLDocumentMark
	{
		#region Attributes
		private string _name;
		private int _width;
		private string _caption;
		#endregion

		#region Operations
		/// <summary>
		/// Creates the mark of a saved picture.
		/// </summary>
		/// <param name="imageName">file name of the saved picture</param>
		/// <param name="position">place of the picture</param>
		/// <param name="width">width in points</param>
		/// <param name="caption">caption, or null</param>
		public WLImage(string imageName, int position, int width, string caption)
		{
			_name = imageName;
			_width = width;
			_caption = caption;
			this.StartPos = this.EndPos = position;
		}

		/// <summary>
		/// Saves every picture left in the document (inline and floating) and adds an image
		/// mark at its place. The pictures stay: their control character is dropped later.
		/// </summary>
		public static void ProcessImages()
		{
			WLConvertor.Log.WriteLine("Converting images");
			foreach (Word.InlineShape shape in WLConvertor.Doc.InlineShapes)
			{
				string imageName = WLProcessFields.FieldImg(shape);
				if (imageName != null)
					WLMarks.AddStartMark(new WLImage(imageName, shape.Range.Start, (int)shape.Width, GetCaption(shape.AlternativeText)));
			}
			foreach (Word.Shape shape in WLConvertor.Doc.Shapes)
			{
				string imageName = WLProcessFields.FieldImg(shape);
				if (imageName != null)
					WLMarks.AddStartMark(new WLImage(imageName, shape.Anchor.Start, (int)shape.Width, GetCaption(shape.AlternativeText)));
			}
		}

		/// <summary>
		/// The caption that WLProcessFields.FieldSequence left in an alternative text, or null.
		/// </summary>
		private static string GetCaption(string alternativeText)
		{
			if (alternativeText == null)
				return null;
			alternativeText = alternativeText.Replace("@WL-SHAPEOK", "");
			int index = alternativeText.IndexOf("@WL-CAPTION:");
			if (index < 0)
				return null;
			return alternativeText.Substring(index + "@WL-CAPTION:".Length).Trim();
		}

		/// <summary>
		/// Writes epsFile from the printed tempEpsFile with its bounding box cut to the
		/// picture, which was printed at the top-left margin of an A4 page (595 x 842
		/// points, 72 point margins). Every other line is copied as it is.
		/// </summary>
		/// <param name="tempEpsFile">printed file</param>
		/// <param name="epsFile">file to write</param>
		/// <param name="width">width of the picture in points</param>
		/// <param name="height">height of the picture in points</param>
		public static void EditBoundingBox(string tempEpsFile, string epsFile, int width, int height)
		{
			Encoding latin1 = Encoding.GetEncoding(28591);
			string text = File.ReadAllText(tempEpsFile, latin1);
			string box = "%%BoundingBox: 72 " + (842 - 72 - height) + " " + (72 + width) + " " + (842 - 72);
			text = Regex.Replace(text, "^%%BoundingBox:[^\r\n]*", box, RegexOptions.Multiline);
			File.WriteAllText(epsFile, text, latin1);
		}

		public override string GetStartCommand()
		{
			string result = "";
			try
			{
				WLTranslationTableItem image = WLConfiguration.GetTranslationTableItem("IMAGE");
				result = (image.Start + image.End).Replace("#NAME", _name).Replace("#WIDTH", _width.ToString());
				if (_caption != null)
				{
					WLTranslationTableItem caption = WLConfiguration.GetTranslationTableItem("IMAGE_CAPTION");
					string title = WLCharTranslation.TranslateSpecialChars(WLCharTranslation.TranslateSpecialLatexChars(_caption));
					result = caption.Start.Replace("#TITLE", title) + result + caption.End.Replace("#TITLE", title);
				}
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
			return result;
		}

		public override string GetEndCommand()
		{
			return "";
		}
		#endregion
	}
}
