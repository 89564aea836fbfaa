/*
 * Keeps the Champin table as a static map from Id to its Content, rebuilt by Parse from each child
 * element of the Config node and read through Get.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class ChampinConfig

    {
        public int Id;
        public string Content;

        private static Dictionary<int, ChampinConfig> Dictionary;

        public static readonly string urlKey = "ChampinConfig";
        public static void Parse(XmlNode node)
        {

            Dictionary = new Dictionary<int, ChampinConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    // Each child is cast to XmlElement, so a comment node inside Config would
                    // throw InvalidCastException during the loop.
                    foreach (XmlElement child in childNodeList)
                    {
                        ChampinConfig item = new ChampinConfig();
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Content = child.GetAttribute("Content");
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        public static ChampinConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;

        }
        /// <summary>
        /// Returns the live map itself, null until Parse runs; changes made by callers are seen by
        /// Get.
        /// </summary>
        public static Dictionary<int, ChampinConfig> Get()
        {
            return Dictionary;
        }
    }
}
