/*
 * Adds and removes a Word command bar with one button that runs the WordToLatex macro, and copies
 * or deletes the Word-to-Latex.dot template in Word's STARTUP folder. Install and Uninstall both
 * call Init first, which reads the install path from the registry, starts Word through COM and
 * checks its version. They then use the running Word to change command bars and read its folder,
 * quit it through Destroy, and only after that touch the template file. Errors are printed to the
 * console rather than passed on to the caller.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.IO;
using Office = Microsoft.Office.Core;

using Microsoft.Win32;
using System.Threading;
using System.Reflection;

namespace WordToLatex
{
    /// <summary>
    /// Installation of Word-to-Latex to menu
    /// </summary>
    public class WLInstall
    {
        //template name
        private static string TEMPLATE_NAME = "Word-to-Latex.dot";
        //menu name
        private static string BAR_NAME = "Word-to-LaTeX";
        //function description
        private static string BAR_DESC = "Word-to-LaTeX conversion";
        //called function
        private static string VBA_FNC_NAME = "WordToLatex";

        //word application pointer
        private static Word.ApplicationClass _wordAppClass = null;
        /// <summary>
        /// Set by Init and used by every other method. It is null when Word could not be started,
        /// which Destroy checks.
        /// </summary>
        private static Word.Application _wordApp = null;

        //instalation path
        private static string _installPath = @"c:\Program Files\Word-to-Latex\";


        //init
        private static void Init()
        {
            try
            {
                // INSTALL_PATH is read from Software\Word-to-Latex under HKEY_LOCAL_MACHINE,
                // defaulting to an empty string. A backslash is appended unless the path already
                // ends in a slash of either kind, so file names can be joined to it directly.
                RegistryKey rk = Registry.LocalMachine;
                rk = rk.OpenSubKey(@"Software\Word-to-Latex");
                _installPath = rk.GetValue("INSTALL_PATH", "").ToString();

                if (!_installPath.EndsWith(@"\") && !_installPath.EndsWith("/"))
                {
                    _installPath += @"\";
                }

                _wordAppClass = new Word.ApplicationClass();
                _wordApp = _wordAppClass.Application;


                // The version string is split on commas and dots, and its first part must have at
                // least two characters. "10.0" gives "10" and passes, while "9.0" gives "9" and is
                // rejected.
                char[] chars = new char[] { ',', '.' };
                string[] strings = _wordApp.Version.Split(chars);

                if(strings.Length <=1 || strings[0].Trim().Length <= 1){
                        throw new WLFatalErrorException("Too old Word version: " + _wordApp.Version + ". At least version 10.0 (2002) is required.");
                    }
            }catch(WLFatalErrorException ex){
                    // The version error is passed on unchanged. Any other failure clears _wordApp
                    // and is wrapped in a fatal error carrying the original message.
                    throw ex;
            }catch (Exception ex)
            {
                _wordApp = null;
                throw new WLFatalErrorException("Can't start Microsoft Word: " + ex.Message);
            }
        }

        //destroy
        private static void Destroy()
        {
            object missing = System.Reflection.Missing.Value;
            object saveChanges = Word.WdSaveOptions.wdSaveChanges;

            // Any exception while quitting is ignored, for example when an earlier call has
            // already quit Word.
            try
            {
                if (_wordApp != null)
                {
                    // Word is asked to save changes as it quits. The thread then waits two seconds
                    // before the caller goes on to the template file.
                    _wordApp.Application.Quit(ref saveChanges, ref missing, ref missing);
                    Thread.Sleep(2000);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Install Word-to-Latex
        /// </summary>
        public static void Install()
        {
            object missing = System.Reflection.Missing.Value;

            object title = BAR_NAME;

            object type = Microsoft.Office.Core.MsoControlType.msoControlButton;

            try
            {
                Console.WriteLine("Installing menu to Word");

                Init();

                // Word's program folder must be read here, before Destroy quits Word.
                string startup_path = _wordApp.Path;

                //add bar
                Office.CommandBar newBar = _wordApp.CommandBars.Add(title, missing, missing, missing);
                newBar.Visible = true;

                //add butotn
                Office.CommandBarButton button = (Office.CommandBarButton)newBar.Controls.Add(type, missing, missing, missing, missing);
                button.Caption = BAR_DESC;
                // OnAction names the macro the button runs when clicked.
                button.OnAction = VBA_FNC_NAME;

                //set image
                button.FaceId = 2648;


                // Word is quit before the template is copied. The finally block calls Destroy
                // again.
                Destroy();

                //copy template to startup folder
                try
                {
                    // Overwrites any existing copy in Word's STARTUP subfolder. A copy failure is
                    // only printed and does not undo the menu change.
                    File.Copy(_installPath + TEMPLATE_NAME, startup_path + @"\STARTUP\" + TEMPLATE_NAME, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                Destroy();
            }
        }

        /// <summary>
        /// Uninstall Word-to-Latex menu from Word
        /// </summary>
        public static void Uninstall()
        {
            try
            {
                Console.WriteLine("Uninstalling menu from Word");

                Init();

                // Every command bar with this name is deleted, so bars left behind by repeated
                // installs are all removed.
                foreach (Office.CommandBar menu in _wordApp.CommandBars)
                {
                    if (menu.Name == BAR_NAME)
                    {
                        menu.Delete();
                    }
                }

                string startup_path = _wordApp.Path;

                Destroy();

                //remove template from startup folder
                try
                {
                    // The delete is tried even when no bar was found; a failure is only printed.
                    File.Delete(startup_path + @"\STARTUP\" + TEMPLATE_NAME);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                Destroy();
            }
        }
    }
}
