/*
 * Loads trend entries, Id to Content text, from the node's child elements into a static table and
 * looks them up. Parse always replaces the table, which leaves it empty for a null node. Every
 * child needs an integer Id, and a repeated Id throws. Get(id) returns null before the first Parse
 * or for an unknown Id. Get() returns the live table, which is null until Parse runs.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace Config.ConfigObj
{
	public class TrendsConfig
	{
		public int Id;					    //ID
		public string Content;				//趋势字符
		public static readonly string urlKey = "TrendsConfig";
		
		private static Dictionary<int,TrendsConfig> Dictionary;
		
		/// <summary>
		/// 从XML中解析出数据并保存到本地
		/// </summary>
		public static void Parse(XmlNode node)
		{ 
			Dictionary = new Dictionary<int,TrendsConfig>();
			if (node != null)
			{
				XmlNodeList _xmlNodeList = node.ChildNodes;
				if (_xmlNodeList != null && _xmlNodeList.Count > 0)
				{
					foreach (XmlElement _xmlNode in _xmlNodeList)
					{
						TrendsConfig item = new TrendsConfig();
						item.Id                = int.Parse(_xmlNode.GetAttribute("Id"));
						item.Content               = _xmlNode.GetAttribute("Content");
				        Dictionary.Add(item.Id, item);
					}
				}
			}
		}
		
		/// <summary>
		/// 根据ID获取趋势信息
		/// </summary>
		public static TrendsConfig Get(int id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id];
			}
			return null;
		}
		
		/// <summary>
		/// 获取所有趋势信息
		/// </summary>
		public static Dictionary<int,TrendsConfig> Get()
		{
			return Dictionary;
		}		
	}
}
