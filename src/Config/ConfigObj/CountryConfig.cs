/*
 * Builds a static map of countries keyed by Id, each with a name and an Icon attribute, from the
 * Config node's children; Get reads single entries or the whole map.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class CountryConfig

    {
        public int Id;
        public string name;
        public string Icon;

        private static Dictionary<int, CountryConfig> Dictionary;

        public static readonly string urlKey = "CountryConfig";
        public static void Parse(XmlNode node)
        {

            // Reassigned before the loop, so a failing row still leaves earlier rows readable.
            Dictionary = new Dictionary<int, CountryConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        CountryConfig item = new CountryConfig();
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        // The attribute is read as lowercase "name", matching the field; a row
                        // written with "Name" gets an empty string.
                        item.name = child.GetAttribute("name");
                        item.Icon = child.GetAttribute("Icon");
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when Parse has not run or the id is absent.
        /// </summary>
        public static CountryConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;
        }
        public static Dictionary<int, CountryConfig> Get()
        {
            return Dictionary;
        }
    }
}
