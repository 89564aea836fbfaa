/*
 * Stores name rows keyed by their Type attribute, each with two name keys, in a static map that
 * Parse rebuilds from the Config node's children.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class NameConfig

    {
        public string Type;
        public string NameKey1;
        public string NameKey2;

        private static Dictionary<string, NameConfig> Dictionary;

        public static readonly string urlKey = "NameConfig";
        public static void Parse(XmlNode node)
        {

            Dictionary = new Dictionary<string, NameConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        NameConfig item = new NameConfig();
                        item.Type = child.GetAttribute("Type");
                        item.NameKey1 = child.GetAttribute("NameKey1");
                        item.NameKey2 = child.GetAttribute("NameKey2");
                        // A repeated or missing Type throws, since missing attributes all read as
                        // the empty string and collide on the second such row.
                        Dictionary.Add(item.Type, item);
                    }
                }
            }
        }
        /// <summary>
        /// Null before Parse or for an unknown type; a null type throws once the map exists.
        /// </summary>
        public static NameConfig Get(string type)
        {
            if (Dictionary != null && Dictionary.ContainsKey(type))
            {
                return Dictionary[type];
            }
            return null;
        }
        public static Dictionary<string, NameConfig> Get()
        {
            return Dictionary;
        }
    }
}
