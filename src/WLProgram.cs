using System;
using System.IO;
using System.Reflection;

namespace WordToLatex
{
    /// <summary>
    /// Start of the program from the command line.
    /// </summary>
    public class WLProgram
    {
        /// <summary>
        /// Converts a document, or installs or uninstalls the menu in Word.
        /// </summary>
        /// <param name="args">input document, output file and configuration file;
        /// or install; or uninstall</param>
        /// <returns>0 when done, 1 on a fatal error or wrong arguments</returns>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "install")
            {
                WLInstall.Install();
                return 0;
            }
            if (args.Length == 1 && args[0] == "uninstall")
            {
                WLInstall.Uninstall();
                return 0;
            }
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: WordToLatex <input document> <output file> <configuration file> | install | uninstall");
                return 1;
            }

            // ctrl+c stops the conversion and closes Word
            Console.CancelKeyPress += delegate
            {
                WLConvertor.Breaked = true;
                WLConvertor.Quit();
            };

            try
            {
                WLConvertor.Log = new ConsoleLog();
                WLConvertor.Init(args[0], args[1], args[2],
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                WLConvertor.Convert();
            }
            catch (WLFatalErrorException e)
            {
                Console.WriteLine("Fatal error: " + e.Message);
                return 1;
            }
            return 0;
        }
    }
}
