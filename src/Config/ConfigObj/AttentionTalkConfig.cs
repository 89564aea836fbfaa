/*
 * Holds the AttentionTalk table as a static id-to-entry map, filled by Parse from the Config
 * node's child elements, each of which gives Id and Content attributes.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class AttentionTalkConfig

    {
        public int Id;
        public string Content;

        private static Dictionary<int, AttentionTalkConfig> Dictionary;

        public static readonly string urlKey = "AttentionTalkConfig";
        public static void Parse(XmlNode node)
        {

            // Replaced on each Parse, so a reparse drops old entries; a null node leaves the map
            // empty.
            Dictionary = new Dictionary<int, AttentionTalkConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        AttentionTalkConfig item = new AttentionTalkConfig();
                        // GetAttribute yields an empty string for a missing Id, which int.Parse
                        // rejects; a repeated Id makes Add throw.
                        item.Id = int.Parse(child.GetAttribute("Id"));
                        item.Content = child.GetAttribute("Content");
                        Dictionary.Add(item.Id, item);
                    }
                }
            }
        }
        /// <summary>
        /// Null before any Parse or for an unknown id.
        /// </summary>
        public static AttentionTalkConfig Get(int id)
        {
            if (Dictionary != null && Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            return null;

        }
        public static Dictionary<int, AttentionTalkConfig> Get()
        {
            return Dictionary;
        }
    }
}
