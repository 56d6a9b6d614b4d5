/*
 * Wraps the MathType API in mt5.dll to turn an equation on the clipboard into text on the
 * clipboard. Init reads the TDL translator file name from the configuration, starts the API and
 * sets that translator. Convert then runs a clipboard-to-clipboard transform and reads the
 * resulting text back. Terminate shuts the API down again.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WordToLatex.MathType
{
    public class WLMathType
    {
        [DllImport("mt5.dll")]
        static extern private int MTXFormEqn(int src, int srcFmt, string srcData, int srcDataLen,
                                             int dst, int dstFmt, string dstData, int dstDataLen,
                                             string dstPath, WLMathTypeMTAPI_DIMS dims);
        [DllImport("mt5.dll")]
        static extern private int MTXFormSetTranslator(int options, string transName);
        [DllImport("mt5.dll")]
        static extern private int MTInitAPI(int options, int timeout);
        [DllImport("mt5.dll")]
        static extern private int MTTermAPI();
        [DllImport("mt5.dll")]
        static extern private int MTEquationOnClipboard();

        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private WLMathType() { }

        public static string Convert()
        {
            // Source and destination are both the clipboard, with text as the destination format,
            // so the equation the caller placed on the clipboard is replaced by its translation.
            MTXFormEqn((int)DataSrcDst.mtxfmCLIPBOARD, 0, "", 0, (int)DataSrcDst.mtxfmCLIPBOARD, (int)DataFormat.mtxfmTEXT, "", 0, "", new WLMathTypeMTAPI_DIMS());
            IDataObject data = Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Text))
            {
                return (string)data.GetData(DataFormats.Text);
            }
            // An empty string comes back when the clipboard holds no text after the transform.
            return "";
        }

        /// <summary>
        /// Each step's exception is rethrown as WLFatalErrorException; a failed option lookup keeps
        /// its own message, and the later two steps add the EQUATIONS or TDL_FILENAME setting to
        /// theirs.
        /// </summary>
        public static void Init()
        {
            string tdlTranslatorFileName;

            try
            {
                tdlTranslatorFileName = WLConfiguration.GetOption("TDL_FILENAME");
            }
            catch (System.Exception e)
            {
                throw new WLFatalErrorException(e.Message);
            }
            try
            {
                MTInitAPI((int)InitApiEnum.mtinitLAUNCH_NOW, -1);
            }
            catch (System.Exception)
            {
                throw new WLFatalErrorException("Can't init MathType. Your equation conversion setting is: " + WLConfiguration.GetOption("EQUATIONS"));
            }
            try
            {
                // Called after MTInitAPI, so the API is already running when the translator file
                // is set.
                MTXFormSetTranslator((int)SetTranslatorEnum.mtxfmTRANSL_INC_NONE, tdlTranslatorFileName);
            }
            catch (System.Exception)
            {
                throw new WLFatalErrorException("Can't set TDL file: " + WLConfiguration.GetOption("TDL_FILENAME"));
            }
        }

        public static void Terminate()
        {
            MTTermAPI();
        }
    }
}
