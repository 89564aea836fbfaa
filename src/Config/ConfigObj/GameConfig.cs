/*
 * Keeps name-to-value game settings in a static map, read from the Name and Key attributes of each
 * child of the Config node.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class GameConfig

    {
        public string Name;
        public string Config;

        private static Dictionary<string, GameConfig> Dictionary;

        public static readonly string urlKey = "GameConfig";
        public static void Parse(XmlNode node)
        {

            Dictionary = new Dictionary<string, GameConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        GameConfig item = new GameConfig();
                        item.Name = child.GetAttribute("Name");
                        // The Key attribute lands in the Config field, not in a field named Key.
                        item.Config = child.GetAttribute("Key");
                        // Rows lacking Name all key on the empty string, so a second such row
                        // throws.
                        Dictionary.Add(item.Name, item);
                    }
                }
            }
        }
        /// <summary>
        /// A null name makes ContainsKey throw ArgumentNullException once the map exists.
        /// </summary>
        public static GameConfig Get(string name)
        {
            if (Dictionary != null && Dictionary.ContainsKey(name))
            {
                return Dictionary[name];
            }
            return null;
        }
        public static Dictionary<string, GameConfig> Get()
        {
            return Dictionary;
        }
    }
}
