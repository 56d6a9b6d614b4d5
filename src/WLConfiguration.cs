using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace WordToLatex
{
    /// <summary>
    /// Configuration of the conversion, read from an XML file: options,
    /// translation table and character translations.
    /// </summary>
    public static class WLConfiguration
    {
        /// <summary>
        /// Name of the schema file of configurations.
        /// </summary>
        private const string SchemaFileName = "WordToLatex.xsd";

        /// <summary>
        /// Option values by name.
        /// </summary>
        private static Hashtable _options = new Hashtable();

        /// <summary>
        /// Translation table items (WLTranslationTableItem) by name.
        /// </summary>
        private static Hashtable _translationTable = new Hashtable();

        /// <summary>
        /// Characters reserved by the output format (WLCharTranslationItem).
        /// </summary>
        private static ArrayList _specialLatexChars = new ArrayList();

        /// <summary>
        /// Other characters to translate (WLCharTranslationItem).
        /// </summary>
        private static ArrayList _specialChars = new ArrayList();

        /// <summary>
        /// Reads a configuration, replacing the one read before. It is validated
        /// against WordToLatex.xsd in schemaDir; without that schema it is read
        /// unchecked and a WLErrorException follows.
        /// </summary>
        /// <param name="optionsFile">Configuration file</param>
        /// <param name="schemaDir">Directory of the schema file</param>
        public static void Load(string optionsFile, string schemaDir)
        {
            string schemaFile = Path.Combine(schemaDir, SchemaFileName);
            bool schemaFound = File.Exists(schemaFile);
            XmlDocument document = new XmlDocument();

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                if (schemaFound)
                {
                    settings.ValidationType = ValidationType.Schema;
                    settings.Schemas.Add(null, schemaFile);
                }
                using (XmlReader reader = XmlReader.Create(optionsFile, settings))
                {
                    document.Load(reader);
                }
            }
            catch (Exception e)
            {
                throw new WLFatalErrorException("Invalid configuration file " + optionsFile + ": " + e.Message);
            }

            _options = new Hashtable();
            _translationTable = new Hashtable();
            _specialLatexChars = ReadChars(document, "/configuration/specialLatexChars/char");
            _specialChars = ReadChars(document, "/configuration/specialChars/char");

            foreach (XmlElement option in document.SelectNodes("/configuration/options/option"))
            {
                _options[option.GetAttribute("name")] = option.GetAttribute("value");
            }

            foreach (XmlElement item in document.SelectNodes("/configuration/translationTable/item"))
            {
                WLTranslationTableItem tableItem =
                    new WLTranslationTableItem(item.GetAttribute("start"), item.GetAttribute("end"));
                tableItem.LeaveContentAsIs = item.HasAttribute("leaveContentAsIs") &&
                    XmlConvert.ToBoolean(item.GetAttribute("leaveContentAsIs"));
                _translationTable[item.GetAttribute("name")] = tableItem;
            }

            if (!schemaFound)
                throw new WLErrorException("Schema " + schemaFile + " not found, configuration " +
                    optionsFile + " was read unchecked");
        }

        /// <summary>
        /// Reads character translations in the file's order.
        /// </summary>
        /// <param name="document">Configuration</param>
        /// <param name="path">XPath of the char elements</param>
        /// <returns>List of WLCharTranslationItem</returns>
        private static ArrayList ReadChars(XmlDocument document, string path)
        {
            ArrayList chars = new ArrayList();
            foreach (XmlElement element in document.SelectNodes(path))
            {
                chars.Add(new WLCharTranslationItem(element.GetAttribute("char")[0],
                    element.GetAttribute("translation"), element.GetAttribute("mathTranslation")));
            }
            return chars;
        }

        /// <summary>
        /// Value of an option; WLErrorException if the configuration lacks it.
        /// </summary>
        /// <param name="name">Name of the option</param>
        /// <returns>Its value</returns>
        public static string GetOption(string name)
        {
            string value = (string)_options[name];
            if (value == null)
                throw new WLErrorException("Option " + name + " is missing in the configuration");
            return value;
        }

        /// <summary>
        /// Sets option DEFAULT_FONT_SIZE.
        /// </summary>
        /// <param name="size">Size in points</param>
        public static void SetDefaultFontSize(int size)
        {
            _options["DEFAULT_FONT_SIZE"] = size.ToString();
        }

        /// <summary>
        /// Item of the translation table; WLErrorException if the configuration lacks it.
        /// </summary>
        /// <param name="name">Name of the item</param>
        /// <returns>The item</returns>
        public static WLTranslationTableItem GetTranslationTableItem(string name)
        {
            WLTranslationTableItem item = (WLTranslationTableItem)_translationTable[name];
            if (item == null)
                throw new WLErrorException("Translation table item " + name + " is missing in the configuration");
            return item;
        }

        /// <summary>
        /// True if the output is LaTeX (OUTPUT_FORMAT latex).
        /// </summary>
        public static bool IsLatex
        {
            get
            {
                return GetOption("OUTPUT_FORMAT") == "latex";
            }
        }

        /// <summary>
        /// Characters reserved by the output format (WLCharTranslationItem), in the file's order.
        /// </summary>
        public static ArrayList SpecialLatexChars
        {
            get
            {
                return _specialLatexChars;
            }
        }

        /// <summary>
        /// Other characters to translate (WLCharTranslationItem), in the file's order.
        /// </summary>
        public static ArrayList SpecialChars
        {
            get
            {
                return _specialChars;
            }
        }
    }
}
