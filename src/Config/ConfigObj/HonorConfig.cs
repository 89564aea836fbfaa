/*
 * Reads two tables from one Config node. Children of each Honor element go into HonorDictionary
 * and children of each Circle element into CircleDictionary, both keyed by Id; child elements with
 * other names are ignored. Lookups return the name, the icon or the whole entry, falling back to
 * an empty string or null. HeartConfig is a plain data holder with four integer fields that
 * nothing in this file fills.
 */
using System.Collections.Generic;
using System.Xml;

namespace Config.ConfigObj
{
    public class HonorConfig

    {
        public int Id;
        public string Icon;
        public string Name;         //荣誉名
        public string Descript = string.Empty;
        private static Dictionary<int, HonorConfig> HonorDictionary;
        private static Dictionary<int, HonorConfig> CircleDictionary;

        public static readonly string urlKey = "HonorConfig";
        public static void Parse(XmlNode node)
        {

            // Both maps are replaced together, so a reparse with only Honor groups leaves
            // CircleDictionary empty.
            HonorDictionary = new Dictionary<int, HonorConfig>();
            CircleDictionary = new Dictionary<int, HonorConfig>();

            if (node != null)
            {
                XmlNodeList childNodeList = node.ChildNodes;
                if (childNodeList != null && childNodeList.Count > 0)
                {
                    foreach (XmlElement child in childNodeList)
                    {

                        // Several Honor groups are allowed; all of them feed one map, so ids must
                        // be unique across the groups.
                        if (child.Name == "Honor")
                        {
                            // Each entry is cast to XmlElement, so a comment inside a group
                            // throws.
                            foreach (XmlElement entry in child.ChildNodes)
                            {
                                HonorConfig item = new HonorConfig();
                                item.Id = int.Parse(entry.GetAttribute("Id"));
                                item.Name = entry.GetAttribute("Name");
                                item.Icon = entry.GetAttribute("Icon");

                                if (child.GetAttribute("Name") != null)
                                {
                                    item.Name = entry.GetAttribute("Name");
                                }
                                HonorDictionary.Add(item.Id, item);
                            }
                        }

                        if (child.Name == "Circle")
                        {
                            foreach (XmlElement entry in child.ChildNodes)
                            {
                                HonorConfig item = new HonorConfig();
                                item.Id = int.Parse(entry.GetAttribute("Id"));
                                item.Name = entry.GetAttribute("Name");
                                item.Icon = entry.GetAttribute("Icon");
                                // Only Circle entries read Descript; Honor entries keep the
                                // empty-string initializer.
                                item.Descript = entry.GetAttribute("Descript");
                                if (child.GetAttribute("Name") != null)
                                {
                                    item.Name = entry.GetAttribute("Name");
                                }
                                CircleDictionary.Add(item.Id, item);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns an empty string, not null, for an unknown id or before Parse.
        /// </summary>
        public static string GetHonorDicNameByID(int id)
        {
            if (HonorDictionary != null && HonorDictionary.ContainsKey(id))
            {
                return HonorDictionary[id].Name;
            }
            return string.Empty;
        }

        public static string GetHonorIconByID(int id)
        {
            if (HonorDictionary != null && HonorDictionary.ContainsKey(id))
            {
                return HonorDictionary[id].Icon;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the lookups, the count properties read the map directly and throw
        /// NullReferenceException before Parse has run.
        /// </summary>
        public static int HonorDicCount
        {
            get { return HonorDictionary.Count; }
        }

        public static Dictionary<int, HonorConfig> GetHonorDic()
        {
            return HonorDictionary;
        }

        /// <summary>
        /// Returns the whole entry, including Descript, or null when it is absent.
        /// </summary>
        public static HonorConfig GetCircleConfigByID(int id)
        {
            if (CircleDictionary != null && CircleDictionary.ContainsKey(id))
            {
                return CircleDictionary[id];
            }
            return null;
        }

        public static string GetCircleIconByID(int id)
        {
            if (CircleDictionary != null && CircleDictionary.ContainsKey(id))
            {
                return CircleDictionary[id].Icon;
            }
            return string.Empty;
        }

        public static int CircleDicCount
        {
            get { return CircleDictionary.Count; }
        }

        /// <summary>
        /// Both Get*Dic methods hand back the live map, so a caller's edits change later lookups.
        /// </summary>
        public static Dictionary<int, HonorConfig> GetCircleDic()
        {
            return CircleDictionary;
        }
    }
    public class HeartConfig
    {
        public int min;
        public int max;
        public int mulcoe;
        public int extnum;
    }
}
