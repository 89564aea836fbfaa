/*
 * Loads the localization table, where each child of the Config node is one row with a Key and one
 * text per supported language. Rows are stored in a static map keyed by Key. Unlike the other
 * tables, a repeated Key is ignored rather than thrown on, so the first row with a given Key wins.
 * Get(key) returns the row or null, and Get() returns the live map.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class LanguageConfig

    {
        #region 参数


        public static readonly string urlKey = "LanguageConfig";

        /// <summary>
        /// These are auto-properties rather than fields, but they are filled the same way: one
        /// attribute per property, with the same name.
        /// </summary>
        public string Key
        {
            get;
            set;
        }
        public string Chinese
        {
            get;
            set;
        }
        public string TChinese
        {
            get;
            set;
        }
        public string English
        {
            get;
            set;
        }
        public string French
        {
            get;
            set;
        }
        public string German
        {
            get;
            set;
        }
        public string Japanese
        {
            get;
            set;
        }
        public string Korean
        {
            get;
            set;
        }
        public string Italian
        {
            get;
            set;
        }
        public string Russian
        {
            get;
            set;
        }
        public string Arabic
        {
            get;
            set;
        }
        public string Portuguese
        {
            get;
            set;
        }
        public string Thai
        {
            get;
            set;
        }
        public string Turkish
        {
            get;
            set;
        }
        public string Spanish
        {
            get;
            set;
        }
        public string Indonesian
        {
            get;
            set;
        }
        public string Vietnamese
        {
            get;
            set;
        }
        /// <summary>
        /// Static and shared by all instances; null until Parse first runs.
        /// </summary>
        private static Dictionary<string, LanguageConfig> Dictionary;
        #endregion
        public static void Parse(XmlNode node)
        {

            // Reset on each call, so a reparse drops keys that are absent from the new XML.
            Dictionary = new Dictionary<string, LanguageConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        LanguageConfig item = new LanguageConfig();
                        item.Key = child.GetAttribute("Key");
                        // A language column missing from a row yields an empty string, not null,
                        // so callers cannot tell a missing translation from an empty one.
                        item.Chinese = child.GetAttribute("Chinese");
                        item.TChinese = child.GetAttribute("TChinese");
                        item.English = child.GetAttribute("English");
                        item.French = child.GetAttribute("French");
                        item.German = child.GetAttribute("German");
                        item.Japanese = child.GetAttribute("Japanese");
                        item.Korean = child.GetAttribute("Korean");
                        item.Italian = child.GetAttribute("Italian");
                        item.Russian = child.GetAttribute("Russian");
                        item.Arabic = child.GetAttribute("Arabic");
                        item.Portuguese = child.GetAttribute("Portuguese");
                        item.Thai = child.GetAttribute("Thai");
                        item.Turkish = child.GetAttribute("Turkish");
                        item.Spanish = child.GetAttribute("Spanish");
                        item.Indonesian = child.GetAttribute("Indonesian");
                        item.Vietnamese = child.GetAttribute("Vietnamese");

                        // Example: two rows with Key "ok" keep only the first, and a row lacking
                        // Key is stored once under the empty string.
                        if (!Dictionary.ContainsKey(item.Key))
                        {
                            Dictionary.Add(item.Key, item);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A null key throws from ContainsKey after Parse; before Parse, the null map
        /// short-circuits to return null.
        /// </summary>
        public static LanguageConfig Get(string key)
        {
            if (Dictionary != null && Dictionary.ContainsKey(key))
            {
                return Dictionary[key];
            }
            return null;
        }
        public static Dictionary<string, LanguageConfig> Get()
        {
            return Dictionary;
        }
    }
}
