using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Word = Microsoft.Office.Interop.Word;

namespace WordToLatex
{
    /// <summary>
    /// Main class for converting.
    /// </summary>
    public class WLConvertor
    {
        /// <summary>
        /// Word document.
        /// </summary>
        private static Word.Document _document = null;

        /// <summary>
        /// Word Application.
        /// </summary>
        private static Word.ApplicationClass _wordAppClass = null;

        /// <summary>
        /// Word Application.
        /// </summary>
        private static Word.Application _wordApp = null;

        /// <summary>
        /// Output file as file stream.
        /// </summary>
        private static FileStream _outputFS = null;

        /// <summary>
        /// Output stream.
        /// </summary>
        private static StreamWriter _output = null;

        /// <summary>
        /// Input file name.
        /// </summary>
        private static Object _inputFile = null;

        /// <summary>
        /// Output file name.
        /// </summary>
        private static String _outputFile = null;

        /// <summary>
        /// Command line option file.
        /// </summary>
        private static String _optionsFile = null;

        /// <summary>
        /// Printing document.
        /// </summary>
        private static Word.Document _printDoc = null;

        /// <summary>
        /// Logger.
        /// </summary>
        private static ILog _log = null;

        /// <summary>
        /// true if ctrl+break was done
        /// </summary>
        private static bool _breaked = false;

        /// <summary>
        /// Static initializing for correct struct processing.
        /// </summary>
        private WLConvertor()
        {
        }

        /// <summary>
        /// Initialization of conversion. Must be invoked before
        /// Convert and ConvertFromWord.
        /// </summary>
        /// <param name="inputFile">File name of Word 2000 file.</param>
        /// <param name="outputFile">File name of output file.</param>
        /// <param name="optionsFile">File name of option file.</param>
        /// <param name="schemaDir">Dir in which schema files are tried to be looked for</param>
        public static void Init(string inputFile, string outputFile,
            string optionsFile, string schemaDir)
        {
            _inputFile = inputFile;
            _outputFile = outputFile;
            _optionsFile = optionsFile;

            try
            {
                WLConfiguration.Load(optionsFile, schemaDir);
            }
            catch(WLErrorException e)
            {
                Log.WriteLine(e.Message);
            }
            catch (WLFatalErrorException e)
            {
                throw e;
            }

            _breaked = false;

            WLMarks.Init();
            WLEquation.Init();
            WLProcessFields.Init();
            WLStyle.Init();
            WLFonts.Init();
            WLParagraph.Init();
            WLStyleInstance.Init();
        }

        public static bool Breaked
        {
            get
            {
                return _breaked;
            }
            set
            {
                _breaked = value;
            }
        }

        /// <summary>
        /// Getter for logger.
        /// <summary>
        public static ILog Log
        {
            get
            {
                return _log;
            }
            set
            {
                _log = value;
            }
        }

        /// <summary>
        /// Getter for output stream.
        /// <summary>
        public static StreamWriter Out
        {
            get
            {
                return _output;
            }
            set
            {
                _output = value;
            }
        }

        /// <summary>
        /// Getter for _document.
        /// <summary>
        public static Word.Document Doc
        {
            get
            {
                return _document;
            }
            set
            {
                _document = value;
            }
        }
        
        /// <summary>
        /// Getter for _wordApp.
        /// <summary>
        public static Word.Application WordApp
        {
            get
            {
                return _wordApp;
            }
            set
            {
                _wordApp = value;
            }
        }

        /// <summary>
        /// Getter for _printDoc.
        /// <summary>
        public static Word.Document PrintDoc
        {
            get
            {
                return _printDoc;
            }
        }

        /// <summary>
        /// Getter for output filename
        /// </summary>
        public static String OuputFilename
        {
            get
            {
                return _outputFile;
            }
            set
            {
                _outputFile = value;
            }
        }

        /// <summary>
        /// Automatic conversion of output to one choosed by user.
        /// Here is litle of magic (exceptions and exeptions, error handling...).
        /// Init must be invoked.
        /// </summary>
        public static void Convert()
        {
            object readOnly = false;
            object visible = false;

            Object missing = System.Reflection.Missing.Value;

            try
            {

                _wordAppClass = new Word.ApplicationClass();

                _wordApp = _wordAppClass.Application;

                string[] verTokens =
                    _wordApp.Version.Split(",.".ToCharArray());
                
                if (verTokens.Length <= 1 || verTokens[0].Trim().Length <= 1)
                {
                    throw new WLFatalErrorException(
                        "Too old Word version: " + _wordApp.Version +
                        ". At least version 10.0 (2002) is required.");
                }
                
            }
            catch (WLFatalErrorException e)
            {
                Quit();
                throw e;
            }
            catch (Exception)
            {
                _wordApp = null;
                _document = null;
                _output = null;
                throw new WLFatalErrorException("Can't start Microsoft Word");
            }

            try
            {
                // crating output file
                _outputFS = new FileStream(_outputFile, FileMode.Create);
                _output = new StreamWriter(_outputFS);
            }
            catch (WLErrorException e)
            {
                Log.WriteLine(e.Message);
            }
            catch (Exception)
            {
                Quit();
                throw new WLFatalErrorException("Can't create output file");
            }

                
            // here again Word overcomes because of its refusal to open
            // special characters in file name and keeping user's lock
            // on open file.
            // BTW propper messages for overcome this error is something
            // like Byzantine
            // this i solved by copying to TEMP dir
            object Name;
            try
            {
                string temp = null;
                temp = Environment.GetEnvironmentVariable("TEMP");
                if (temp == null)
                    temp = Environment.GetEnvironmentVariable("TMP");
                if (temp == null)
                    temp = "c:/";
                Name = temp + "/temp_word_to_latex.doc";


                System.IO.File.Copy(_inputFile as string, Name as string, true);

                _document = _wordApp.Documents.Open(
                                ref Name,
                                ref missing,
                                ref readOnly,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref missing,
                                ref visible,
                                ref missing,
                                ref missing,
                                ref missing);
            }
            catch (Exception e)
            {
                Quit();
                throw new WLFatalErrorException("Can\'t open Word document (" + e.Message + ")");
            }

            _document.Activate();

            try
            {
                try
                {
                    ConvertInner();
                }
                catch (WLErrorException e)
                {
                    Log.WriteLine("Error: " + e.Message);
                }
                catch(WLFatalErrorException e)
                {
                    Log.WriteLine("Fatal error: " + e.Message);
                }
                catch(Exception e)
                {
                    if (!_breaked)
                        Log.WriteLine("Unknown error: " + e.Message);
                }
            }
            finally
            {
                Quit();

                // deleting temporary file copy
                try
                {
                    System.IO.File.Delete(Name.ToString());
                }
                catch(Exception)
                {}
            }
        }

        /// <summary>
        /// Somehow more complex conversion, because user have opened Word,
        /// no problem with exceptions, but we have close softly all opened
        /// files - we have to avoid memory leak.
        /// </summary>
        public static void ConvertFromWord()
        {
            object inputFile = "";
            object missing = System.Reflection.Missing.Value;
            object readOnly = false;
            object visible = false;

            try
            {
                try // not really try, only for closing in finally
                {
                    try
                    {
                        // creating output file
                        _outputFS = new FileStream(_outputFile, FileMode.Create);
                        _output = new StreamWriter(_outputFS);
                    }
                    catch (Exception)
                    {
                        throw new WLFatalErrorException("Can't create output file");
                    }

                    try
                    {
                        string temp = null;
                        temp = Environment.GetEnvironmentVariable("TEMP");
                        if (temp == null)
                            temp = Environment.GetEnvironmentVariable("TMP");
                        if (temp == null)
                            temp = "c:/";
                        inputFile = temp + "/temp_word_to_latex.doc";
                        System.IO.File.Copy(_inputFile as string, inputFile as string, true);
                        Doc = WordApp.Documents.Open(
                                        ref inputFile,
                                        ref missing,
                                        ref readOnly,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref missing,
                                        ref visible,
                                        ref missing,
                                        ref missing,
                                        ref missing);
                    }
                    catch (Exception e)
                    {
                        throw new WLFatalErrorException("Can't open temporary Word document, try to delete it (" + e.Message + ")");
                    }

                    WordApp.ScreenUpdating = false;
                    ConvertInner();
                }
                catch (WLErrorException e)
                {
                    Log.WriteLine("Error: " + e.Message);
                }
                catch (WLFatalErrorException e)
                {
                    Log.WriteLine("Fatal error: " + e.Message);
                }
                catch (Exception e)
                {
                    Log.WriteLine("Unknown error: " + e.Message);
                }
            }
            finally
            {
                object nothing = System.Reflection.Missing.Value;
                object save = Word.WdSaveOptions.wdDoNotSaveChanges;

                try
                {
                    WordApp.ScreenUpdating = true;
                }
                catch (Exception){ };

                try
                {
                    PrintDoc.Close(ref save, ref nothing, ref nothing);
                }
                catch (Exception){ };

                // closing in Word 
                try
                {
                    Doc.Close(ref save, ref nothing, ref nothing);
                }
                catch (Exception){ };

                try
                {
                    Out.Close();
                }
                catch (Exception){ };

                try
                {
                    if (inputFile.ToString() != "")
                        System.IO.File.Delete(inputFile.ToString());
                }
                catch (Exception){ };

                // making XML outuput readable (Word makes it even unparsable...) :(
                try
                {
                    if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml")
                        XmlBeautify(_outputFile);
                }
                catch (Exception){}
            }
        }

        /// <summary>
        /// Closes all opened files and Word.
        /// Should be invoked all time.
        /// </summary>
        public static void Quit()
        {
            Object nothing = System.Reflection.Missing.Value;
            object save = Word.WdSaveOptions.wdDoNotSaveChanges;

            try
            {
                if (_output != null)
                    _output.Close();
            }
            catch (Exception)
            { }

            try
            {
                if (_document != null)
                {
                    _document.Close(ref save, ref nothing, ref nothing);

                    // making XML outuput readable (Word makes it even unparsable...) :(
                    if (WLConfiguration.GetOption("OUTPUT_FORMAT") == "xml" &&
                        !Breaked) // (output) file might by deleted by error handling
                        XmlBeautify(_outputFile);
                }
            }
            catch (Exception)
            { }

            try
            {
                if (_wordApp != null)
                    _wordApp.Application.Quit(ref save,
                        ref nothing, ref nothing);
            }
            catch (Exception)
            { }

            _output = null;
            _document = null;
            _wordApp = null;
        }

        private static void XmlBeautify(string file)
        {
            /*          * copy the file to temp.xml
          * create an XmlTextWriter which writes to the file
 (The true beauty is added with Formatting = Indented)
          * create an XmlDocument object
          * call its Load() method passing the name of the input file
          * call its WriteTo(XmlWriter) method passing the above
          XmlTextWriter instance.
            */
            XmlTextWriter xtw = null;
            string tempFile = ".\\temp.xml";
            
            try
            {
                System.IO.File.Copy(file, tempFile, true);
                xtw = new XmlTextWriter(tempFile, System.Text.Encoding.UTF8);
                

                xtw.Formatting = Formatting.Indented;
                xtw.Indentation = 4;

                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                doc.WriteTo(xtw);
                xtw.Close();
                System.IO.File.Copy(tempFile, file, true);
            }
            catch (Exception e)
            {

                if (xtw != null)
                    xtw.Close();

                Log.WriteLine("Error: probably bad formed output XML. (" + e.Message + ")");
            }
            finally
            {
                System.IO.File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Top level controlling of Word and LaTeX synchronization.
        /// Converting behaviour is controlled by options of the configuration.
        /// </summary>
        private static void ConvertInner()
        {
            Log.WriteLine(new String('-', 80));
            Log.WriteLine(DateTime.Now.ToString());
            Log.WriteLine("Word version: \t\t" + _wordApp.Version);
            Log.WriteLine("Input filename: \t" + _inputFile);
            Log.WriteLine("Output filename: \t" + _outputFile);
            Log.WriteLine("Config filename: \t" + _optionsFile);
            Log.WriteLine(new String('-', 80));
            
            try
            {
                if (WLConfiguration.GetOption("EQUATIONS") == "convert")
                {
                    WordToLatex.MathType.WLMathType.Init();
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            // default font size autodetection
            string auto_detect_font_size =
                WLConfiguration.GetOption("AUTO_DETECT_DEFAULT_FONT_SIZE");
            if (auto_detect_font_size == "yes")
            {
                try
                {
                    object o = Word.WdBuiltinStyle.wdStyleNormal;

                    int def_size = (int)Doc.Styles.Item(ref o).Font.Size;

                    WLConfiguration.SetDefaultFontSize(def_size);
                }
                catch (Exception) { }
            }

            //////////////// setting of newline
            switch (WLConfiguration.GetOption("NEW_LINE").ToLower())
            {
                case "crlf":
                    _output.NewLine = "\r\n";
                    break;
                case "cr":
                    _output.NewLine = "\r";
                    break;
                case "lf":
                    _output.NewLine = "\n";
                    break;
                default:
                    Log.WriteLine("Unknown value in NEW_LINE option");
                    break;
            }

            //////////////// preparing to printing
            
            // exc. continue with current printer
            try
            {
                if (WLConfiguration.GetOption("IMAGE_FORMAT") == "eps")
                    PrepareForPrinting();
            }
            catch (WLErrorException e)
            {
                Log.WriteLine(e.Message);
            }

            _document.Endnotes.NumberStyle = Word.WdNoteNumberStyle.wdNoteNumberStyleArabic;

            //////////////////////////////////////// preprocessing  /////

            // managing Euro and Ecu fonts
            // which cannot   be   processed Word
            WLSymbolFont.SymbolToUnicode();

            // preparing and processing fields
            WLProcessFields.ProcessAllFields();

            // processing images and working as image filter
            WLImage.ProcessImages();

            //////////////////////////////////////// preprocessing /////
        
            /////////////////////////////////////// main conversion /////
            if (WLConfiguration.GetOption("ONLY_IMAGES") != "yes")
            {
                // loading of positions and types of marks
                WLMarks.LoadAllMarks();

                Log.WriteLine(new String('-', 80));
                Log.WriteLine("Converting document content (story).");

                WLDocumentPreamble doc = new WLDocumentPreamble();
                doc.Convert();

                WLDocumentBody b = new WLDocumentBody();
                b.Convert();
            }
            
            /////////////////////////////////////// main conversion /////

            //////////////////////////////////////// postprocessing  /////


            /////////// equations postprocessing
                if (WLConfiguration.GetOption("EQUATIONS") == 
                    "convert")
                {
                    // printing with MATHTYPE if needed
                    WordToLatex.MathType.WLMathType.Terminate();
                }


                //////////////////////////////////////// pstprocessing  /////

            Log.WriteLine(new String('-', 80));
            Log.WriteLine(DateTime.Now.ToString());
        }

        /// <summary>
        /// Preparing word application for printing document into eps
        /// (preferred printer have to be eps printer)
        /// </summary>
        private static void PrepareForPrinting()
        {
            // setting current printer as active for can be switched later for given eps printer
            try
            {
                WordApp.ActivePrinter = WLConfiguration.GetOption("PRINTER_NAME");
            }
            catch (Exception)
            {
                Log.WriteLine("Printer couldn't be selected. Probably bad name (or no name) specified.");
            }

            // adding document for printing instead of actual
            // for printing documents during image extract - 
            // but we don't want to print it actually
            // so setting of default documet size and margins
            Object missing = System.Reflection.Missing.Value;
            Object visible = false;
            _printDoc = _wordApp.Documents.Add(
                ref missing, ref missing, ref missing, ref visible);

            _printDoc.PageSetup.PaperSize = Word.WdPaperSize.wdPaperA4;
            _printDoc.PageSetup.TopMargin = 72.0f;
            _printDoc.PageSetup.BottomMargin = 72.0f;
            _printDoc.PageSetup.LeftMargin = 72.0f;
            _printDoc.PageSetup.RightMargin = 72.0f;
        }
    }
}
