namespace SoftwareUpdateTool
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using MyCommonFunction;

    /// <summary>
    /// The texts of the user interface, from Strings.ini in the tool folder: one section per UI
    /// language (e.g. [en], [de-DE]), English when the current language has none.
    /// </summary>
    internal class Locale
    {
        private const string STRINGS_FILE = "Strings.ini";
        private const string DEFAULT_LANGUAGE = "en";

        private readonly Dictionary<string, string> texts;

        private Locale(Dictionary<string, string> texts)
        {
            this.texts = texts;
        }

        public static Locale CreateLocale(string toolPath)
        {
            string file = Path.Combine(Path.GetDirectoryName(toolPath), STRINGS_FILE);
            CultureInfo culture = CultureInfo.CurrentUICulture;
            foreach (string language in new string[] { culture.Name, culture.TwoLetterISOLanguageName })
            {
                Dictionary<string, string> texts = Common.ReadIniSection(language, file);
                if (texts.Count > 0)
                {
                    return new Locale(texts);
                }
            }
            return new Locale(Common.ReadIniSection(DEFAULT_LANGUAGE, file));
        }

        /// <summary>
        /// An unknown key is returned as it is.
        /// </summary>
        public string LoadText(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// The texts of the ';'-separated keys, one per line.
        /// </summary>
        public string LoadCombinedText(string keys)
        {
            return string.Join(Environment.NewLine, LoadTexts(keys));
        }

        /// <summary>
        /// The texts of the ';'-separated keys as numbered steps: "1. ...", "2. ...".
        /// </summary>
        public string LoadCombinedTextWithCatalogue(string keys)
        {
            string[] lines = LoadTexts(keys);
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = string.Format("{0}. {1}", i + 1, lines[i]);
            }
            return string.Join(Environment.NewLine, lines);
        }

        private string[] LoadTexts(string keys)
        {
            return Array.ConvertAll(keys.Split(';'), LoadText);
        }
    }
}
