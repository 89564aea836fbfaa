/*
 * Maps icon Ids to Key strings in a static dictionary built by Parse from the Config node's
 * children; Get returns one entry or the whole map.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class IconConfig

    {
        public int Id;
        public string Key;
        private static Dictionary<int, IconConfig> Dictionary;

        public static readonly string urlKey = "IconConfig";
        public static void Parse(XmlNode node)
        {
            // Set first, so even a null node leaves an empty map instead of null.
            Dictionary = new Dictionary<int, IconConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        IconConfig item = new IconConfig();
                        // An Id attribute that is missing or non-numeric makes int.Parse throw
                        // FormatException, stopping the table at that row.
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Key = child.GetAttribute("Key");
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        public static IconConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
        public static Dictionary<int, IconConfig> Get()
        {
            return Dictionary;
        }
    }
}
