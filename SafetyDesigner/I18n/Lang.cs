using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace SafetyDesigner.I18n
{
    /// <summary>
    /// Interface texts. A key is the English text itself. Lang.xml beside the program gives each
    /// key its Chinese text (attribute Cn) and, where the English text is not the key, its English
    /// text (attribute En). A key the file lacks shows as itself in both languages.
    /// </summary>
    public static class Lang
    {
        private static readonly XmlDocument Texts = new XmlDocument();

        private static Dictionary<string, string> current;

        static Lang()
        {
            Texts.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang.xml"));
            // The program starts in the system's interface language when it is Chinese, else in
            // English.
            SetCurrentCulture(CultureInfo.CurrentUICulture.Name);
        }

        public static string ToI18N(this string key)
        {
            return key != null && current.TryGetValue(key, out var text) ? text : key;
        }

        /// <summary>
        /// A Chinese culture name ("zh-CN") selects Chinese; any other name selects English.
        /// </summary>
        public static void SetCurrentCulture(string culture)
        {
            var attr = culture.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? "Cn" : "En";
            var texts = new Dictionary<string, string>();
            foreach (XmlElement item in Texts.GetElementsByTagName("Item"))
            {
                if (item.HasAttribute(attr)) texts[item.GetAttribute("Key")] = item.GetAttribute(attr);
            }
            current = texts;
        }
    }
}
