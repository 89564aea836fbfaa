/*
 * Loads city names into a static map keyed by Id from the children of the Config node; Get(int)
 * looks one up and Get() exposes the whole map.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class CityConfig

    {
        public int Id;
        public string Name;

        private static Dictionary<int, CityConfig> Dictionary;

        public static readonly string urlKey = "CityConfig";
        public static void Parse(XmlNode node)
        {

            // A fresh map on each call, so entries from an earlier Parse never survive.
            Dictionary = new Dictionary<int, CityConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        CityConfig item = new CityConfig();
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Name = child.GetAttribute("Name");
                        // A duplicate Id throws ArgumentException here, and the map keeps only the
                        // rows added before it.
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for unknown ids.
        /// </summary>
        public static CityConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
        public static Dictionary<int, CityConfig> Get()
        {
            return Dictionary;
        }
    }
}
