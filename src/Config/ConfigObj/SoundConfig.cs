/*
 * Loads sound entries, Id to resource path, from the node's child elements into a static table and
 * looks them up. Parse always replaces the table, which leaves it empty for a null node. Every
 * child needs an integer Id, and a repeated Id throws. Get(id) returns null before the first Parse
 * or for an unknown Id. Get() returns the live table itself, which is null until Parse runs.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace Config.ConfigObj
{
	public class SoundConfig
	{
		public int Id;					    //ID
		public string Res;					//资源路径
		public static readonly string urlKey = "SoundConfig";
		
		private static Dictionary<int,SoundConfig> Dictionary;
		
		/// <summary>
		/// 从XML中解析出数据并保存到本地
		/// </summary>
		public static void Parse(XmlNode node)
		{ 
			Dictionary = new Dictionary<int,SoundConfig>();
			if (node != null)
			{
				XmlNodeList _xmlNodeList = node.ChildNodes;
				if (_xmlNodeList != null && _xmlNodeList.Count > 0)
				{
					foreach (XmlElement _xmlNode in _xmlNodeList)
					{
						SoundConfig item = new SoundConfig();
						item.Id                = int.Parse(_xmlNode.GetAttribute("Id"));
						item.Res               = _xmlNode.GetAttribute("Res");
				        Dictionary.Add(item.Id, item);
					}
				}
			}
		}
		
		/// <summary>
		/// 根据ID获取音效信息
		/// </summary>
		public static SoundConfig Get(int id)
		{
			if (Dictionary != null && Dictionary.ContainsKey(id))
			{
				return Dictionary[id];
			}
			return null;
		}
		
		/// <summary>
		/// 获取所有音效信息
		/// </summary>
		public static Dictionary<int,SoundConfig> Get()
		{
			return Dictionary;
		}		
	}
}
