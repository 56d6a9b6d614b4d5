// Stand-in for Microsoft Word's automation types (not Word itself): the application, its documents,
// dialogs and clipboard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Word's application interface, which gives the application itself.
	/// </summary>
	public abstract class _Application
	{
		/// <summary>
		/// The application itself.
		/// </summary>
		public Application Application
		{
			get { return (Application)this; }
		}
	}

	/// <summary>
	/// The application: open documents, the active one and its selection, the menu and the clipboard.
	/// </summary>
	public class Application : _Application
	{
		internal List<Document> Open = new List<Document>();
		internal Document Active;
		/// <summary>What Word's own clipboard holds.</summary>
		internal Clip Clip;
		string path, printer = "PostScript";
		CommandBars commandBars;

		/// <summary>
		/// Starts the stand-in: its folder (WORD_STANDIN_PATH, default $HOME/.word-standin) with a
		/// STARTUP subfolder, and the command bars kept there.
		/// </summary>
		internal Application()
		{
			path = Environment.GetEnvironmentVariable("WORD_STANDIN_PATH");
			if (string.IsNullOrEmpty(path))
				path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".word-standin");
			Directory.CreateDirectory(System.IO.Path.Combine(path, "STARTUP"));
			commandBars = CommandBars.Load(System.IO.Path.Combine(path, "CommandBars.txt"));
			Documents = new Documents(this);
			Dialogs = new Dialogs(this);
		}

		/// <summary>
		/// Version of Word that the stand-in answers as.
		/// </summary>
		public string Version
		{
			get { return "11.0"; }
		}

		/// <summary>
		/// Open documents.
		/// </summary>
		public Documents Documents { get; private set; }

		/// <summary>
		/// Dialogs.
		/// </summary>
		public Dialogs Dialogs { get; private set; }

		/// <summary>
		/// The selection of the active document.
		/// </summary>
		public Selection Selection
		{
			get
			{
				if (Active == null)
					throw new COMException("This command is not available because no document is open.");
				return Active.Sel;
			}
		}

		/// <summary>
		/// Whether the screen is redrawn (kept only).
		/// </summary>
		public bool ScreenUpdating { get; set; }

		/// <summary>
		/// Printer name; an empty name throws.
		/// </summary>
		public string ActivePrinter
		{
			get { return printer; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new COMException("There is a printer error.");
				printer = value;
			}
		}

		/// <summary>
		/// The stand-in's folder (with its STARTUP subfolder).
		/// </summary>
		public string Path
		{
			get { return path; }
		}

		/// <summary>
		/// Menus and toolbars.
		/// </summary>
		public CommandBars CommandBars
		{
			get { return commandBars; }
		}

		/// <summary>
		/// Closes every document; with wdSaveChanges the command bars are saved first.
		/// </summary>
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			if (SaveChanges is WdSaveOptions && (WdSaveOptions)SaveChanges == WdSaveOptions.wdSaveChanges)
				commandBars.Save(System.IO.Path.Combine(path, "CommandBars.txt"));
			Open.Clear();
			Active = null;
		}

		/// <summary>
		/// Puts clip on Word's clipboard and on the system clipboard (a picture as an image if it can be
		/// decoded, else the text), from an STA thread.
		/// </summary>
		internal void Copy(Clip clip)
		{
			Clip = clip;
			Exception error = null;
			ThreadStart put = delegate
			{
				try
				{
					Image image = null;
					try
					{
						if (clip.Picture != null && clip.Picture.Data != null)
							image = Image.FromStream(new MemoryStream(clip.Picture.Data));
					}
					catch (Exception)
					{
					}
					if (image != null)
						Clipboard.SetImage(image);
					else if (clip.Picture == null && clip.Text.Length > 0)
						Clipboard.SetText(clip.Text);
					else if (clip.Picture == null)
						Clipboard.SetDataObject(new DataObject(DataFormats.Text, "")); // empty, but there as on Windows
				}
				catch (Exception e)
				{
					error = e;
				}
			};
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
				put();
			else
			{
				Thread thread = new Thread(put);
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
				thread.Join();
			}
			if (error != null)
				throw error;
		}
	}

	/// <summary>
	/// The application as created with new.
	/// </summary>
	public class ApplicationClass : Application
	{
		/// <summary>
		/// Starts the stand-in.
		/// </summary>
		public ApplicationClass()
		{
		}
	}

	/// <summary>
	/// What was copied: text, or a picture.
	/// </summary>
	internal class Clip
	{
		internal string Text;
		internal Picture Picture;

		internal Clip(string text, Picture picture)
		{
			Text = text;
			Picture = picture;
		}
	}

	/// <summary>
	/// The open documents.
	/// </summary>
	public class Documents
	{
		Application application;

		internal Documents(Application application)
		{
			this.application = application;
		}

		/// <summary>
		/// Number of open documents.
		/// </summary>
		public int Count
		{
			get { return application.Open.Count; }
		}

		/// <summary>
		/// Opens a WordprocessingML package (a .docx, whatever its name). It becomes active unless
		/// Visible is false and another document is active.
		/// </summary>
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
		{
			return Opened(DocxReader.Read(application, (string)FileName), Visible);
		}

		/// <summary>
		/// Adds a new empty document. It becomes active unless Visible is false and another document is active.
		/// </summary>
		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			return Opened(new Document(application), Visible);
		}

		Document Opened(Document document, object visible)
		{
			application.Open.Add(document);
			if (application.Active == null || !(visible is bool) || (bool)visible)
				application.Active = document;
			return document;
		}
	}

	/// <summary>
	/// Word's dialogs.
	/// </summary>
	public class Dialogs
	{
		Application application;

		internal Dialogs(Application application)
		{
			this.application = application;
		}

		/// <summary>
		/// A dialog showing the selection's first character.
		/// </summary>
		public Dialog Item(WdWordDialog Index)
		{
			Selection selection = application.Selection;
			int i = selection.Start;
			return new Dialog(selection.Format(i).Values[CharFormat.Name] as string,
				i < selection.Story.Length ? selection.Story.Text[i] : '\0');
		}
	}

	/// <summary>
	/// The Insert Symbol dialog's values for a character.
	/// </summary>
	public class Dialog
	{
		internal Dialog(string font, char character)
		{
			Font = font;
			CharNum = (short)character;
		}

		/// <summary>
		/// Font name of the character.
		/// </summary>
		public string Font { get; private set; }

		/// <summary>
		/// The character's code as a signed 16-bit number (U+F061 gives -3999).
		/// </summary>
		public int CharNum { get; private set; }
	}
}
