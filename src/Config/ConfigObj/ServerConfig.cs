/*
 * Keeps server entries keyed by Key, each with res, download, upload and login attribute strings,
 * in a static map that Parse refills from the Config node's children and Get reads.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class ServerConfig

    {
        public string Key;
        public string res;
        public string download;
        public string upload;
        public string login;

        private static Dictionary<string, ServerConfig> Dictionary;

        public static readonly string urlKey = "ServerConfig";
        public static void Parse(XmlNode node)
        {

            // Replaced before rows are read, so entries from a previous Parse are dropped even if
            // this one fails midway.
            Dictionary = new Dictionary<string, ServerConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {
                        ServerConfig item = new ServerConfig();
                        item.Key = child.GetAttribute("Key");
                        item.res = child.GetAttribute("res");
                        item.download = child.GetAttribute("download");
                        item.upload = child.GetAttribute("upload");
                        item.login = child.GetAttribute("login");
                        // Two rows with the same Key, or two rows without one, make Add throw
                        // ArgumentException.
                        Dictionary.Add(item.Key, item);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for an unknown key or before Parse.
        /// </summary>
        public static ServerConfig Get(string key)
        {
            if (Dictionary != null && Dictionary.ContainsKey(key))
            {
                return Dictionary[key];
            }
            return null;
        }
        public static Dictionary<string, ServerConfig> Get()
        {
            return Dictionary;
        }
    }
}
