/*
 * Converts each field of the Word document into a conversion mark, an exported image or plain text
 * before the document is translated. ProcessAllFields removes comments, tags every inline shape,
 * handles SEQ caption fields first and then sends the remaining fields through ProcessField to one
 * handler per field type. Handlers read the field, take its start position from the Word
 * selection, register a mark through WLMarks and then delete or unlink the field. Images are
 * copied through the clipboard and written next to the output file, as PNG or printed to EPS
 * through the helper print document, and _imgCounter numbers these files until Init resets it.
 */
using Word = Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using Graphics = System.Drawing;
using Clipboard = System.Windows.Forms.Clipboard;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Reflection;
using WordToLatex;

namespace WordToLatex
{
    class WLProcessFields
    {
        /// <summary>
        /// Shared by the PNG and EPS exporters, so image files are numbered in one sequence (img0,
        /// img1, ...) until Init resets it.
        /// </summary>
        static private int _imgCounter = 0;

        public static void Init()
        {
            _imgCounter = 0;
        }

        /// <summary>
        /// Dispatches on the field type; symbol fields and any type without a handler are deleted,
        /// which drops their text from the document.
        /// </summary>
        public static void ProcessField(Word.Field field)
        {
            switch (field.Type)
            {
                case Word.WdFieldType.wdFieldFormula:
                    {
                        FieldFormula(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldEmbed:
                    {
                        FieldEmbed(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldIndexEntry:
                    {
                        FieldIndexEntry(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldIndex:
                    {
                        FieldIndex(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldTOC:
                    {
                        FieldTOC(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldLink:
                    {
                        FieldLink(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldPageRef:
                    {
                        FieldRef(WLCrossReferenceType.PAGE_REFERENCE, field);
                        return;
                    }
                case Word.WdFieldType.wdFieldRef:
                    {
                        FieldRef(WLCrossReferenceType.COMMON_REFERENCE, field);
                        return;
                    }
                case Word.WdFieldType.wdFieldNoteRef:
                    {
                        FieldNoteRef(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldSequence:
                    {
                        FieldSequence(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldShape:
                    {
                        FieldShape(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldPrivate:
                    {
                        FieldPrivate(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldHyperlink:
                    {
                        FieldHyperlink(field);
                        return;
                    }
                case Word.WdFieldType.wdFieldSymbol:
                    {
                        field.Delete();
                        return;
                    }
                default:
                    {
                        field.Delete();
                        return;
                    }
            }
        }

        public static void ProcessAllFields()
        {
            // clean comments
            WLConvertor.Log.WriteLine("Converting document fields.");
            // Comments are deleted so they add nothing to the converted text.
            foreach (Word.Comment comment in WLConvertor.Doc.Comments)
            {
                comment.Delete();
            }
            // clean InlineShape errors
            foreach (Word.InlineShape inlineShape in WLConvertor.Doc.InlineShapes)
            {
                // Every inline shape starts with this marker; FieldSequence appends caption text
                // after it and FieldEmbed strips it again, so a caption then sits at the start of
                // the alternative text.
                inlineShape.AlternativeText = "@WL-SHAPEOK";
            }
            // now translate fields with sequence; a field deleted or unlinked leaves the
            // collection and the next one takes its index
            Word.Fields fields = WLConvertor.Doc.Fields;
            // SEQ fields go first so captions are attached to their tables and shapes before the
            // second pass deletes the embed fields that hold those shapes.
            for (int i = 1; i <= fields.Count; )
            {
                int count = fields.Count;
                Word.Field field = fields.Item(i);
                if (field.Type == Word.WdFieldType.wdFieldSequence)
                    ProcessField(field);
                // Example: if field 3 is deleted, Count drops from 10 to 9 and the old field 4
                // becomes item 3, so i stays at 3; i moves on only when Count is unchanged.
                if (fields.Count == count)
                    i++;
            }

            // Second pass sends every remaining field through ProcessField with the same index
            // rule.
            fields = WLConvertor.Doc.Fields;
            for (int i = 1; i <= fields.Count; )
            {
                int count = fields.Count;
                ProcessField(fields.Item(i));
                if (fields.Count == count)
                    i++;
            }
        }

        //---------------------------------------------------------------------
        // STYLE "Caption"?
        public static void FieldSequence(Word.Field field)
        {
            field.Select();
			object rangeStart = WLConvertor.WordApp.Selection.Range.End;
			WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Select();
			object rangeEnd = WLConvertor.WordApp.Selection.Range.End;
			// Caption text runs from the end of the SEQ field to the end of its paragraph, that is
			// the words after the number, trimmed.
			string captionString = WLConvertor.Doc.Range(ref rangeStart,ref rangeEnd).Text.Trim();
            object count = 1;
			// The captioned object is looked for in the paragraph just before the caption; with no
			// such paragraph the SEQ field is simply deleted.
			Word.Paragraph prevParagraph = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Previous(ref count);
			if (prevParagraph == null)
			{
			    field.Delete();
			    return;
			}
            prevParagraph.Range.Select();
            bool objectFound = false;


            int shapesCount = 0;
            try
            {
                // ShapeRange access is wrapped because it can throw; a failure counts as no
                // floating shapes.
                shapesCount = WLConvertor.WordApp.Selection.ShapeRange.Count;
            }
            catch (System.Exception)
            {
                
            }

			// Checked in order: a table, an embedded object field, an inline shape, then a
			// floating shape; only the first match gets the caption.
			if (WLConvertor.WordApp.Selection.Tables.Count != 0)
            {
                // Tables carry the caption in their ID with special characters translated; the
                // other objects get the raw text appended to their alternative text.
                WLConvertor.WordApp.Selection.Tables.Item(1).ID = "@WL-CAPTION: "+WLCharTranslation.TranslateSpecialChars(captionString);
				objectFound = true;
			}
			else if (WLConvertor.WordApp.Selection.Fields.Count != 0 && WLConvertor.WordApp.Selection.Fields.Item(1).Type == Word.WdFieldType.wdFieldEmbed)
			{
				Word.InlineShape inlineShape = WLConvertor.WordApp.Selection.Fields.Item(1).InlineShape;
				inlineShape.AlternativeText += "@WL-CAPTION: "+captionString;
				objectFound = true;
			}
            else if (WLConvertor.WordApp.Selection.InlineShapes.Count != 0)
            {
                Word.InlineShape inlineShape = WLConvertor.WordApp.Selection.InlineShapes.Item(1);
				inlineShape.AlternativeText += "@WL-CAPTION: "+captionString;
				objectFound = true;
            }
            else if (shapesCount != 0)
            {
                // count still holds 1 here, so the first shape of the range is taken.
                Word.Shape shape = WLConvertor.WordApp.Selection.ShapeRange.Item(ref count);
                shape.AlternativeText += "@WL-CAPTION: " + captionString;
                objectFound = true;
            }
			if(objectFound)
			{
				field.Select();
				object unit = Word.WdUnits.wdCharacter;
				rangeStart = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.Start;
				// End - 1 keeps the paragraph mark, so the caption paragraph is emptied rather
				// than merged with the next one; the SEQ field is removed along with the caption
				// text.
				rangeEnd = WLConvertor.WordApp.Selection.Paragraphs.Item(1).Range.End - 1;
				WLConvertor.Doc.Range(ref rangeStart, ref rangeEnd).Delete(ref unit, ref count);
			}
			else
			{
				// With no captioned object the caption words stay in the document and only the
				// number field is removed.
				field.Delete();
			}
		}

        //---------------------------------------------------------------------
        // FIELD "Equation" or "OLE Object" or other OLE templates and protected in LaTeX conversion objects
        public static void FieldEmbed(Word.Field field)
        {
            string codeText = field.Code.Text;
            // Embed fields whose code mentions Equation follow the EQUATIONS option: convert makes
            // an equation mark, toimages unlinks the field so its result stays in the text, and
            // any other value deletes it.
            if (Regex.Match(codeText.Trim(), "Equation", RegexOptions.IgnoreCase).Success)
            {
                if (WLConfiguration.GetOption("EQUATIONS") == "convert")
                {
                    WLEquation equation = new WLEquation(field);
                    WLMarks.AddStartMark(equation);
                }
                else if (WLConfiguration.GetOption("EQUATIONS") == "toimages")
                {
                    field.Unlink();
                }
                else
                {
                    field.Delete();
                }
            }
            else
            {
                // Any other embedded object is exported as an image; the file name is null when
                // the export fails.
                string imageName = FieldImg(field.InlineShape);
                if (imageName != null)
                {
                    field.Select();
                    int position = WLConvertor.WordApp.Selection.Start;
                    string caption = null;

                    try
                    {
                        // The marker set by ProcessAllFields is removed so a caption appended by
                        // FieldSequence is found by the StartsWith test below.
                        field.InlineShape.AlternativeText = field.InlineShape.AlternativeText.Replace("@WL-SHAPEOK", "");
                    }
                    catch (System.Exception)
                    {
                        
                        
                    }

                    if (field.InlineShape.AlternativeText != null && field.InlineShape.AlternativeText.StartsWith("@WL-CAPTION:"))
                    {
                        caption = field.InlineShape.AlternativeText.Replace("@WL-CAPTION:", "").Trim();
                    }
                    // Width is the shape width in points, truncated to an integer.
                    WLImage image = new WLImage(imageName, position, (int)field.InlineShape.Width, caption);
                    WLMarks.AddStartMark(image);
                }
                // The field is deleted whether or not an image was written; the mark already holds
                // its position.
                field.Delete();
            }
        }

        //---------------------------------------------------------------------
        public static void FieldFormula(Word.Field field)
        {
            // Only the convert setting keeps the formula, as an equation mark; both other settings
            // delete it.
            if (WLConfiguration.GetOption("EQUATIONS") == "convert")
            {
                WLEquation equation = new WLEquation(field);
                WLMarks.AddStartMark(equation);
            }
            else if (WLConfiguration.GetOption("EQUATIONS") == "toimages")
            {
                field.Delete();
            }
            else
            {
                field.Delete();
            }
        }

        //---------------------------------------------------------------------
        // FIELD "XE" - Index Entry
        public static void FieldIndexEntry(Word.Field field)
        {
            // Index entry, index and TOC handlers share one pattern: the mark object is built from
            // the field while it still exists, then the field is deleted.
            WLIndexEntry indexEntry =new WLIndexEntry(field);
            WLMarks.AddStartMark(indexEntry);
            field.Delete();
        }

        //---------------------------------------------------------------------
        // FIELD "Index"

        public static void FieldIndex(Word.Field field)
        {
            WLIndex index = new WLIndex(field);
            WLMarks.AddStartMark(index);
            field.Delete();
        }

        //---------------------------------------------------------------------
        // FIELD "TOC"
        public static void FieldTOC(Word.Field field)
        {
            WLTOC toc = new WLTOC(field);
            WLMarks.AddStartMark(toc);
            field.Delete();
        }

        //---------------------------------------------------------------------
        // obtain img from InlineShape
        public static string FieldImg(Word.InlineShape shape)
        {
            // Returns the image file name in the output directory, or null when there is no shape,
            // the copy fails or IMAGE_FORMAT is neither bitmap nor eps.
            if (shape == null)
            {
                return null;
            }
            string imageFormat = "";
            try
            {
                // A failed lookup is only logged; imageFormat stays empty and ends in the
                // unknown-value branch.
                imageFormat = WLConfiguration.GetOption("IMAGE_FORMAT");
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
            }
            shape.Select();
            try
            {
                // Both exporters read the image from the clipboard, so this copy must succeed
                // before either runs.
                WLConvertor.WordApp.Selection.Copy();
            }
            catch (System.Exception e)
            {
                WLConvertor.Log.WriteLine(e.Message);
                return null;
            }

            switch (imageFormat)
            {
                case "bitmap":
                    {
                        return FieldImgBitmap(shape);
                    }
                case "eps":
                    {
                        return FieldImgEPS((int)shape.Width, (int)shape.Height);
                    }
            }
            WLConvertor.Log.WriteLine("Unknown value in IMAGE_FORMAT option");
            return null;
        }

        //---------------------------------------------------------------------
        // obtain img from Shape
        //works ONLY with eps!
        public static string FieldImg(Word.Shape shape)
        {
            object replace = true;
            // replace = true makes this shape the whole selection before it is copied.
            shape.Select(ref replace);
            WLConvertor.WordApp.Selection.Copy();
            try
            {
                // Floating shapes have only the EPS path; any other IMAGE_FORMAT, or a failed
                // lookup, yields null.
                if (WLConfiguration.GetOption("IMAGE_FORMAT") != "eps")
                {
                    WLConvertor.Log.WriteLine("Shape can be converted only to eps. Set IMAGE_FORMAT to \"eps\" and use eps2tif");
                    return null;
                }
            }
            catch (WLErrorException e)
            {
                WLConvertor.Log.WriteLine(e.Message);
                return null;
            }
            return FieldImgEPS((int)shape.Width, (int)shape.Height);
        }

        //===========================================================================
        //obtain bitmap image
        public static string FieldImgBitmap(Word.InlineShape shape)
        {
            // Reads the bitmap that the preceding copy put on the clipboard; with no bitmap
            // present the result is null.
            IDataObject data = Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Bitmap))
            {
                System.Drawing.Bitmap bmp =
                    (System.Drawing.Bitmap)data.GetData(DataFormats.Bitmap);               
                    // The counter is used and then incremented, so right after Init the first file
                    // is img0.png.
                    string imgName = "img" + _imgCounter++ + ".png";
                    string dirName = Path.GetDirectoryName(WLConvertor.OuputFilename);
                    // Saved as PNG in the directory of the output file.
                    bmp.Save(dirName + "\\" + imgName, ImageFormat.Png);
                    bmp.Dispose();
                    return imgName;
            }
            return null;
        }

        //---------------------------------------------------------------------
        //works fine for cut and paste shapes!
        public static string FieldImgEPS(int width, int height)
        {
            string dirName = Path.GetDirectoryName(WLConvertor.OuputFilename);
            string workDir = Environment.CurrentDirectory;

            Object oMissing = System.Reflection.Missing.Value;
            Object oTrue = true;
            Object oFalse = false;
            Object indexOne = 1;
            Object oUnit = Word.WdUnits.wdCharacter;
            // _imgCounter+++ parses as _imgCounter++ followed by +, giving for example
            // img2.eps.temp and leaving the counter at 3.
            Object oFileName = dirName+"/img"+_imgCounter+++".eps.temp";
            oFileName = Path.GetFullPath(oFileName.ToString());
            WLConvertor.PrintDoc.Activate();
			WLConvertor.WordApp.Selection.WholeStory();
			// The helper print document is emptied and the clipboard content pasted into it, so it
			// holds only this image.
			WLConvertor.WordApp.Selection.Delete(ref oUnit, ref indexOne);
            WLConvertor.PrintDoc.Content.Paste();
            if (WLConvertor.PrintDoc.Shapes.Count > 0)
            {
                // A floating shape is moved to the top-left corner of the margin so the printed
                // page starts at the image; EditBoundingBox then trims the output to width and
                // height.
                WLConvertor.PrintDoc.Shapes.Item(ref indexOne).Select(ref oTrue);
                WLConvertor.WordApp.Selection.ShapeRange.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;
                WLConvertor.WordApp.Selection.ShapeRange.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin;
                WLConvertor.WordApp.Selection.ShapeRange.Left = 0;
                WLConvertor.WordApp.Selection.ShapeRange.Top = 0;
            }
            // Prints the helper document to the temporary file: the first argument turns
            // background printing off so the file is complete before it is read, and PrintToFile
            // is true.
            WLConvertor.PrintDoc.PrintOut(ref oFalse, oMissing, oMissing, ref oFileName, oMissing,
            oMissing, oMissing, oMissing, oMissing, oMissing,
            ref oTrue, oMissing, oMissing, oMissing, oMissing,
            oMissing, oMissing, oMissing);
            // Writes the final file without the .temp suffix, with a bounding box from the shape's
            // width and height in points.
            WLImage.EditBoundingBox(oFileName.ToString(), oFileName.ToString().Replace(".temp", ""), width, height);

            // The main document is activated again because the following Selection-based code
            // works on the active document.
            WLConvertor.Doc.Activate();
            File.Delete(oFileName.ToString());

            // Returns only the file name, for example img2.eps.
            return Path.GetFileName(oFileName.ToString()).Replace(".temp","");
        }

        //---------------------------------------------------------------------
        public static void FieldShape(Word.Field field)
        {
            // Unlink replaces the field with its current result, keeping that text or picture;
            // FieldLink does the same.
            field.Unlink();
        }
        //---------------------------------------------------------------------
        public static void FieldLink(Word.Field field)
        {
            field.Unlink();
        }
        //---------------------------------------------------------------------
        // Protected latex commands                 
        public static void FieldPrivate(Word.Field field)
        {
            // Code text and position are read before the field is deleted; the field is removed
            // even when it holds no LaTeX.
            string s = field.Code.Text;
            field.Select();
            int position = WLConvertor.WordApp.Selection.Start;
            field.Delete();
            s = s.Replace("PRIVATE", "").Trim();
            if (!Regex.Match(s, "^latex:", RegexOptions.IgnoreCase).Success)
            {
                return;
            }
            // After the prefix test, Remove(0, 6) drops the six characters of latex:, so PRIVATE
            // LaTeX:\newpage becomes \newpage.
            s = s.Remove(0, 6);
            s = WLCharTranslation.UnTranslateSpecialLatexChars(s);
            // Line breaks in the field code are carriage returns; they become the output writer's
            // newline.
            s = s.Replace("\r", WLConvertor.Out.NewLine);
            WLLatexCommand latexCommand = new WLLatexCommand(s, position);
            WLMarks.AddStartMark(latexCommand);
        }

        //---------------------------------------------------------------------
        public static void FieldRef(WLCrossReferenceType type, Word.Field field)
        {
            // REF and PAGEREF differ only in the keyword stripped from the code and the reference
            // type passed on.
            string fieldName = "";
            switch (type)
            {
                case WLCrossReferenceType.COMMON_REFERENCE:
                    {
                        fieldName = "REF";
                        break;
                    }
                case WLCrossReferenceType.PAGE_REFERENCE:
                    {
                        fieldName = "PAGEREF";
                        break;
                    }
            }
            field.Select();
            int position = WLConvertor.WordApp.Selection.Start;
            string codeText;
            // If the code text cannot be read, the method returns with the field still in place;
            // ProcessAllFields then moves on because the field count did not change.
            try
            {
                codeText = field.Code.Text;
            }
            catch (System.Exception)
            {
                return;
            }

            field.Delete();
            if (codeText != null)
            {
                // Example: the code REF chapter1 \h becomes chapter1 \h, and the name is then cut
                // at the first space to chapter1.
                codeText = codeText.Replace(fieldName, "").Trim();
            }
            else
            {
                return;
            }
            // Names starting with _Ref produce no mark, and the field text is already gone.
            if (codeText.StartsWith("_Ref"))
            {
                return;
            }
            int end;
            int space = codeText.IndexOf(' ');
            if (space != -1)
            {
                end = space;
            }
            else
            {
                end = codeText.Length;
            }
            string referenced = codeText.Substring(0, end);
            WLCrossReference crossReference = new WLCrossReference(type, referenced, position);
            WLMarks.AddStartMark(crossReference);
        }
        //---------------------------------------------------------------------
        public static void FieldHyperlink(Word.Field field)
        {
            field.Select();
            string hyperlinkString =  field.Code.Text.Trim();
            // Quotes and the keyword are removed, so HYPERLINK "target" gives target.
            string link = hyperlinkString.Replace("\"", "").Replace("HYPERLINK", "").Trim();
            // The mark spans the displayed result: it starts at the field and ends result-length
            // characters later, matching the text that Unlink leaves behind.
            int resultLength = field.Result.Text.Length;
            int position = WLConvertor.WordApp.Selection.Start;
            WLHyperlink s = new WLHyperlink(link, position, position + resultLength);
            WLMarks.AddStartAndEndMark(s);
            field.Unlink();
        }
        //---------------------------------------------------------------------
        // Reference to footnote
        public static void FieldNoteRef(Word.Field field)
        {
            // Update refreshes the result so the mark gets the current footnote number text.
            field.Update();
            string content = field.Result.Text.Trim();
            field.Select();
            int position = WLConvertor.WordApp.Selection.Start;
            field.Delete();
            WLMarks.AddStartMark(new WLNoteReference(content, position));
        }
    }
}
