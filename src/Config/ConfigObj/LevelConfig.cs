/*
 * Holds the level table keyed by Id. Each row has a numeric Content plus optional Name and Tips,
 * which keep their field defaults when absent. Lookups parse Content as a count and fall back to
 * fixed strings for unknown ids.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class LevelConfig

    {
        public int Id;
        public string Content;
        public string Name = "735";
        public string Tips = "735";

        private static Dictionary<int, LevelConfig> Dictionary;

        public static readonly string urlKey = "LevelConfig";
        public static void Parse(XmlNode node)
        {

            Dictionary = new Dictionary<int, LevelConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        LevelConfig item = new LevelConfig();
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Content = child.GetAttribute("Content");
                        // HasAttribute distinguishes a missing attribute from an empty one, so
                        // only a missing Name keeps the default.
                        if (child.HasAttribute("Name"))
                        {
                            item.Name = child.GetAttribute("Name");
                        }
                        if (child.HasAttribute("Tips"))
                        {
                            item.Tips = child.GetAttribute("Tips");
                        }
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }

        public static int GetCountByID(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                // Content is parsed on every call; a non-numeric Content throws FormatException
                // here, not during Parse.
                return int.Parse(Dictionary[id].Content);
            }
            return 0;
        }

        public static string GetNameByID(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id].Name;
            }

            // Unknown positive ids get a fixed string; zero or negative ids get an empty string.
            if (id > 0)
                return "1645";
            return string.Empty;
        }

        public static string GetTipsByID(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id].Tips;
            }

            if (id > 0)
                return "1671";
            // Reached for an unknown id of zero or below; it returns the Tips of entry 1 and needs
            // both that entry and a parsed map.
            return Dictionary[1].Tips;
        }

        /// <summary>
        /// Throws NullReferenceException before Parse, because it reads the map without a check.
        /// </summary>
        public static int Count
        {
            get {
                return Dictionary.Count;
            }
        }

        public static Dictionary<int, LevelConfig> Get()
        {
            return Dictionary;
        }
    }
}
