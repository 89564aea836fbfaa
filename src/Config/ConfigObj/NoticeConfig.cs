/*
 * Parses an XML string directly into an ordered list of Text attributes, one per child of the root
 * Config element, and returns them by position.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class NoticeConfig
    {

        private static List<string> TextList;


        public static void Parse(string xml)
        {
            // Cleared before loading, so malformed XML that makes LoadXml throw leaves an empty
            // list.
            TextList = new List<string>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);
            XmlNode node = xmlDoc.SelectSingleNode("Config");

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        TextList.Add(child.GetAttribute("Text"));
                    }
                }
            }
        }


        public static string GetText(int id)
        {
            // An id at or past the end returns an empty string; for example, id 3 with three
            // texts.
            if (TextList != null && id < TextList.Count)
            {
                return TextList[id];
            }
            return string.Empty;
        }
    }
}
