/*
 * Loads share entries keyed by numeric Id, each with Way, Condition, Title and Content strings,
 * into a static map that Parse rebuilds and Get reads singly or whole.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class ShareConfig

    {
        public int Id;
        public string Way;
        public string Condition;
        public string Title;
        public string Content;

        private static Dictionary<int, ShareConfig> Dictionary;

        public static readonly string urlKey = "ShareConfig";
        public static void Parse(XmlNode node)
        {

            // Assigned before the loop, so a row that throws leaves only the rows before it in the
            // map.
            Dictionary = new Dictionary<int, ShareConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        ShareConfig item = new ShareConfig();
                        // Id must be an integer string; an empty or missing Id fails here with
                        // FormatException.
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Way = child.GetAttribute("Way");
                        item.Condition = child.GetAttribute("Condition");
                        item.Title = child.GetAttribute("Title");
                        item.Content = child.GetAttribute("Content");
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        public static ShareConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
        /// <summary>
        /// Hands out the map itself, so callers share it and can change it; null before Parse.
        /// </summary>
        public static Dictionary<int, ShareConfig> Get()
        {
            return Dictionary;
        }
    }
}
