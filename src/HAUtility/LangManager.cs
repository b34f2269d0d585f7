/*
 * Loads a language's id-to-text table from an XML file into memory and answers lookups from it,
 * falling back to the default language's file. The static constructor loads the default before any
 * lookup, and SetLanguage swaps the whole table later. TransLanguage serves caption ids and
 * ERROR_CODE values alike from the one table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using HAUtility.Configuration;

namespace HAUtility.LangLib
{
    /// <summary>
    /// Caption ids. The number in each name is the id in the language table.
    /// </summary>
    public static class ID_LABEL
    {
        public const int LABEL_000 = 0;
        public const int LABEL_001 = 1;
        public const int LABEL_002 = 2;
        public const int LABEL_004 = 4;
        public const int LABEL_008 = 8;
        public const int LABEL_018 = 18;
        public const int LABEL_019 = 19;
        public const int LABEL_020 = 20;
        public const int LABEL_022 = 22;
        public const int LABEL_023 = 23;
        public const int LABEL_034 = 34;
        public const int LABEL_053 = 53;
        public const int LABEL_054 = 54;
        public const int LABEL_055 = 55;
        public const int LABEL_056 = 56;
        public const int LABEL_058 = 58;
        public const int LABEL_059 = 59;
        public const int LABEL_060 = 60;
        public const int LABEL_061 = 61;
        public const int LABEL_062 = 62;
    }

    /// <summary>
    /// Button caption ids, numbered in the same table as ID_LABEL, so no value here equals a label
    /// id.
    /// </summary>
    public static class ID_BUTTON
    {
        public const int BUTTON_003 = 3;
        public const int BUTTON_005 = 5;
        public const int BUTTON_006 = 6;
        public const int BUTTON_007 = 7;
        public const int BUTTON_029 = 29;
        public const int BUTTON_030 = 30;
        public const int BUTTON_031 = 31;
        public const int BUTTON_057 = 57;
        public const int BUTTON_063 = 63;
        public const int BUTTON_064 = 64;
        public const int BUTTON_065 = 65;
    }

    /// <summary>
    /// Each language is one table, Language\NAME.xml beside the program, that maps ids and error
    /// code values to texts. A language without a table falls back to the default language.
    /// </summary>
    public static class LangManager
    {
        private static string currentLanguage = DefaultServerConfig.LANGUAGE;
        /// <summary>
        /// SetLanguage replaces this table whole; it is never edited in place.
        /// </summary>
        private static Dictionary<int, string> table;

        static LangManager()
        {
            SetLanguage(DefaultServerConfig.LANGUAGE);
        }

        public static void SetLanguage(string language)
        {
            // Only a missing file falls back. If a file exists but holds a duplicate id or a Text
            // element without an id, the load throws, and the previous table and language stay in
            // place.
            if (!File.Exists(TablePath(language)))
            {
                language = DefaultServerConfig.LANGUAGE;
            }
            table = XElement.Load(TablePath(language)).Elements("Text")
                .ToDictionary(text => (int)text.Attribute("id"), text => text.Value);
            currentLanguage = language;
        }

        public static string TransLanguage(int id)
        {
            string text;
            // An id missing from the table comes back as its number, so 57 shows as "57".
            return table.TryGetValue(id, out text) ? text : id.ToString();
        }

        public static string GetCurrentLanguage()
        {
            return currentLanguage;
        }

        private static string TablePath(string language)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", language + ".xml");
        }
    }
}
