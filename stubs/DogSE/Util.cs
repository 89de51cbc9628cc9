// Stand-in for the DogSE framework (DogSE.Library.Util), written from the project's callers:
// the game's text translation table read from Lang.xml.
using System.Collections.Generic;
using System.Xml.Linq;

namespace DogSE.Library.Util
{
    /// <summary>
    /// Translates the texts written in the code. Lang.xml holds
    /// &lt;Lang&gt;&lt;String Key="text in the code"&gt;translation&lt;/String&gt;&lt;/Lang&gt;.
    /// </summary>
    public static class Lang
    {
        private static Dictionary<string, string> s_texts = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the table with the entries of a Lang.xml text.
        /// </summary>
        public static void InitLangString(string xmlText)
        {
            var texts = new Dictionary<string, string>();
            foreach (var e in XDocument.Parse(xmlText).Root.Elements("String"))
                texts[(string)e.Attribute("Key")] = e.Value;
            s_texts = texts;
        }

        /// <summary>
        /// The translation of key, or key itself when the table has none.
        /// </summary>
        public static string Trans(this string key)
        {
            string text;
            return key != null && s_texts.TryGetValue(key, out text) ? text : key;
        }

        public static string TransFormat(this string key, params object[] args)
        {
            return string.Format(Trans(key), args);
        }
    }
}
