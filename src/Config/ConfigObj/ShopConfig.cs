/*
 * Loads the shop table from an XML node into static lookups and answers queries on it. Parse walks
 * the node's children: HeartCount rows become heart bands, and BallEquipment rows become
 * ShopConfig items filed by Id and by EquipType. Once every row is in, items of type 6 are also
 * grouped by Id / 10 and Id % 10. Items of types 6 and 7 then get BaseFormula, their recipe
 * flattened to raw materials by getEquipBaseFormula. That pass must run after the table is
 * complete because it looks up other items by Id. getEquip and getDicByType return fresh empty
 * objects rather than null for unknown keys.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace Config.ConfigObj
{
	/// <summary>
	/// Each instance is one BallEquipment row; the static members hold the whole parsed table and
	/// are shared by every caller.
	/// </summary>
	public class ShopConfig
	{
		/// <summary>
		/// Heart bands, rebuilt on every Parse; the first match wins.
		/// </summary>
		private static List<HeartConfig> HeartList = new List<HeartConfig>();
		public static readonly string urlKey = "ShopConfig";
        public int Id;					    //ID
		public string Icon = "B00";			//图标
        public string Name = string.Empty;  //名字
		/// <summary>
		/// Parse always overwrites Money, so 99999 remains only on instances built elsewhere, such
		/// as getEquip's fallback for an unknown Id; MoneyType keeps 2 whenever its attribute is
		/// missing or empty.
		/// </summary>
		public int Money = 99999;			//货币总值
		public int MoneyType = 2;			//货币类型 1 铜钱 2 金币
		public int UseTime;					//使用时间（小时）
		public bool CanPresent = false;		//是否可赠送
		public int EquipType;				//装备类型
        public Vector3 Position = Vector3.zero; //台阶位置
        public int RMoney;                  //充值金额
        public int RMoneyType;              //充值类型
        public int PurchaseNum = 1;         //充值得到数量
        public int PurchaseTimes;           //最多充值次数
        public string Tips = string.Empty;  //Tips

        /// <summary>
        /// Filled only for items of EquipType 6 and 7, after all rows are read, mapping
        /// raw-material Id to total count; it stays empty for other types.
        /// </summary>
        public Dictionary<int, int> BaseFormula = new Dictionary<int, int>();     //原材料
		/// <summary>
		/// Direct recipe from the ComposeItem attribute, item Id to count; when it is empty,
		/// getEquipBaseFormula treats the item as a raw material.
		/// </summary>
		public Dictionary<int, int> Formula = new Dictionary<int, int>();		  //合成材料公式
        /// <summary>
        /// Read from the ElementaryNum attribute; it stays 0 when that attribute is absent.
        /// </summary>
        public int BaseFormulaNum;

        public int UseTimesByDay;           //每日可以使用的次数
		
		/// <summary>
		/// Every BallEquipment item by Id; Add throws on a repeated Id, so Ids must be unique
		/// across the whole table.
		/// </summary>
		public static Dictionary<int, ShopConfig> EquipmentDictionary       = new Dictionary<int, ShopConfig>();

        /// <summary>
        /// Keyed by EquipType and then by Id.
        /// </summary>
        public static Dictionary<int, Dictionary<int, ShopConfig>> EquipTypeDictionary = new Dictionary<int, Dictionary<int, ShopConfig>>();

		/// <summary>
		/// Holds only type-6 items, keyed by Id / 10 and then Id % 10; for Id 1234 that is
		/// [123][4].
		/// </summary>
		public static Dictionary<int, Dictionary<int, ShopConfig>> EquipLevelDic  = new Dictionary<int, Dictionary<int, ShopConfig>>();
		
        /// <summary>
        /// 从XML中解析出数据并保存到本地
        /// </summary>
        public static void Parse(XmlNode node)
        { 
            // When node is null nothing is cleared or read, but the type 6 and 7 passes below
            // still run on whatever tables are already loaded.
            if (node != null)
            {
                // Every table is rebuilt here, so a second Parse replaces the first.
                EquipmentDictionary		= new Dictionary<int, ShopConfig>();
                EquipTypeDictionary		= new Dictionary<int, Dictionary<int, ShopConfig>>();
                EquipLevelDic			= new Dictionary<int, Dictionary<int, ShopConfig>>();
                HeartList				= new List<HeartConfig>();

                XmlNodeList _xmlNodeList = node.ChildNodes;
                if (_xmlNodeList != null && _xmlNodeList.Count > 0)
                {
                    // The foreach casts each child to XmlElement, so every child must be an
                    // element.
                    foreach (XmlElement _xmlNode in _xmlNodeList)
                    {
                        if (_xmlNode.Name == "HeartCount")
                        {
                            // Each row needs integer min, max, mulcoe and extnum attributes, and
                            // int.Parse throws on a missing or non-numeric one. Rows keep file
                            // order, which decides the winner when bands overlap.
                            foreach (XmlElement _xmlElement in _xmlNode.ChildNodes)
                            {
                                HeartConfig item = new HeartConfig();
                                item.min = int.Parse(_xmlElement.GetAttribute("min"));
                                item.max = int.Parse(_xmlElement.GetAttribute("max"));
                                item.mulcoe = int.Parse(_xmlElement.GetAttribute("mulcoe"));
                                item.extnum = int.Parse(_xmlElement.GetAttribute("extnum"));
                                HeartList.Add(item);
                            }
                        }
                        else if (_xmlNode.Name == "BallEquipment")
                        {
                            XmlNodeList _equipNodeList = _xmlNode.ChildNodes;
                            if (_equipNodeList != null)
                            {
                                foreach (XmlElement _xmlElement in _equipNodeList)
                                {
                                    ShopConfig item = new ShopConfig();
                                    // Id and Money are required, and int.Parse throws when either
                                    // is missing. The other attributes are optional and leave the
                                    // field's initial value when missing or empty.
                                    item.Id         = int.Parse(_xmlElement.GetAttribute("Id"));
                                    item.Icon       = _xmlElement.GetAttribute("Icon");
                                    item.Name       = _xmlElement.GetAttribute("Name");
                                    item.Money      = int.Parse(_xmlElement.GetAttribute("Money"));
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("MoneyType")))
                                    {
                                        item.MoneyType  = int.Parse(_xmlElement.GetAttribute("MoneyType"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("UseTime")))
                                    {
                                        item.UseTime    = int.Parse(_xmlElement.GetAttribute("UseTime"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("CanPresent")))
                                    {
                                        // Any non-zero value, such as 2, counts as true.
                                        item.CanPresent = int.Parse(_xmlElement.GetAttribute("CanPresent")) == 0 ? false : true;
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("Position")))
                                    {
                                        item.Position = QQMath.String2Vector3(_xmlElement.GetAttribute("Position"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("EquipType")))
                                    {
                                        item.EquipType = int.Parse(_xmlElement.GetAttribute("EquipType"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("RMoney")))
                                    {
                                        item.RMoney = int.Parse(_xmlElement.GetAttribute("RMoney"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("RMoneyType")))
                                    {
                                        item.RMoneyType = int.Parse(_xmlElement.GetAttribute("RMoneyType"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("PurchaseTimes")))
                                    {
                                        item.PurchaseTimes = int.Parse(_xmlElement.GetAttribute("PurchaseTimes"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("PurchaseNum")))
                                    {
                                        item.PurchaseNum = int.Parse(_xmlElement.GetAttribute("PurchaseNum"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("ComposeItem")))
                                    {
                                        item.Formula = getFormula(_xmlElement.GetAttribute("ComposeItem"));
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("Tips")))
                                    {
                                        item.Tips    = _xmlElement.GetAttribute("Tips");
                                    }
                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("ElementaryNum")))
                                    {
                                        item.BaseFormulaNum = int.Parse(_xmlElement.GetAttribute("ElementaryNum"));
                                    }

                                    if (!string.IsNullOrEmpty(_xmlElement.GetAttribute("UseTimesByDay")))
                                    {
                                        item.UseTimesByDay = int.Parse(_xmlElement.GetAttribute("UseTimesByDay"));
                                    }
                                   
                                    EquipmentDictionary.Add(item.Id, item);
                                    if (!EquipTypeDictionary.ContainsKey(item.EquipType))
                                    {
                                        EquipTypeDictionary.Add(item.EquipType, new Dictionary<int, ShopConfig>());
                                    }
                                    // Items with no EquipType attribute are filed under type 0.
                                    EquipTypeDictionary[item.EquipType].Add(item.Id,item);
                                }
                            }
                        }
                    }
                }
            }


            /* -------------- 优化装备和做底座的物品所需原材料 ----------- */
            Dictionary<int, ShopConfig> DecorateList = getDicByType(6);

            foreach (ShopConfig item in DecorateList.Values)
            {
                // Splits the Id into a base Id and its last digit: Id 1234 gives 123 and 4.
                int EquipmentId = item.Id / 10;
                int type = item.Id % 10;
                if (!EquipLevelDic.ContainsKey(EquipmentId))
                {
                    EquipLevelDic.Add(EquipmentId, new Dictionary<int, ShopConfig>());
                }
                EquipLevelDic[EquipmentId].Add(type, item);
            }

            // This runs as a separate pass after the whole table is loaded, so every recipe lookup
            // in getEquipBaseFormula can find its ingredients.
            foreach (ShopConfig item in DecorateList.Values)
            {
                //装备装饰 图标 合成配置
                item.BaseFormula = getEquipBaseFormula(item.Id);
            }

            // Type 7 items get the same flattening but are not added to EquipLevelDic.
            DecorateList = getDicByType(7);
            foreach (ShopConfig item in DecorateList.Values)
            {
                item.BaseFormula = getEquipBaseFormula(item.Id);
            }
        }
		
		/// <summary>
		/// Turns "101:2,102:1" into {101: 2, 102: 1}. Each comma-separated piece needs an Id and a
		/// count around a colon. A piece without a colon throws IndexOutOfRangeException, a
		/// non-number throws FormatException, and a repeated Id throws on Add.
		/// </summary>
		private static Dictionary<int, int> getFormula(string text)
		{
			Dictionary<int, int> equipments = new Dictionary<int, int>();
			string[] strs = text.Split(',');
			foreach (string str in strs)
			{
				string[] s = str.Split(':');
				equipments.Add(int.Parse(s[0]), int.Parse(s[1]));
			}
			return equipments;
		}

		
		/// <summary>
		/// 通过ID 获取装备对象
		/// </summary>
		/// <returns>The equip.</returns>
		/// <param name="id">Identifier.</param>
		public static ShopConfig getEquip(int id)
		{
			// An unknown Id yields a new default instance, not null, so callers can read its empty
			// Formula without a null check; changes to that instance are not kept in the table.
			ShopConfig equip = null;
			EquipmentDictionary.TryGetValue (id,out equip);
			if (equip != null)	return equip;
			return new ShopConfig();
		}
		
		/// <summary>
		/// 通过类型 获取物品集合
		/// </summary>
		/// <returns>The items of the type.</returns>
		/// <param name="type">Equip type.</param>
		public static Dictionary<int,ShopConfig> getDicByType(int type)
		{
			// Returns the live inner dictionary, so changes by the caller alter the table; an
			// unknown type gets a new empty dictionary that is not stored.
			if (EquipTypeDictionary.ContainsKey(type))
			{
				return EquipTypeDictionary[type];
			}
			return new Dictionary<int,ShopConfig>();
		}

        /// <summary>
        /// Scans bands in order and uses the first whose inclusive range holds tickets. With a band
        /// of min 10, max 19, mulcoe 4 and extnum 5, 12 tickets give 12 * 4 + 5 = 53. With no
        /// matching band, or none loaded, 7 tickets give 21.
        /// </summary>
        public static int getHeartCount(int tickets)
        {
            foreach (HeartConfig item in HeartList)
            {
                if (tickets >= item.min && tickets <= item.max)
                {
                    return tickets * item.mulcoe + item.extnum;
                }
            }

            return tickets * 3;
        }

        /// <summary>
        /// 获取物品合成配置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Dictionary<int, int> getEquipBaseFormula(int id)
        {
            Dictionary<int, int> item = new Dictionary<int, int>();
            // Expands a recipe down to items that have no recipe of their own, multiplying counts
            // through each level. If A needs {B: 2, C: 3}, B needs {D: 4} and C has no recipe, A
            // flattens to {D: 8, C: 3}. An Id with no recipe, or an unknown Id, returns {id: 1}.
            // Counts of the same material from different branches are summed.
            if (getEquip(id).Formula.Count > 0)
            {
                foreach (KeyValuePair<int, int> formulaItem in getEquip(id).Formula)
                {
                    if (getEquip(formulaItem.Key).Formula.Count > 0)
                    {
                        // The recursive result is the sub-item's raw materials for one unit, so
                        // each count is scaled by how many of that sub-item this recipe needs.
                        Dictionary<int, int> formulaItemNew = getEquipBaseFormula(formulaItem.Key);
                        foreach (KeyValuePair<int, int> _item in formulaItemNew)
                        {
                            if (!item.ContainsKey(_item.Key))
                            {
                                item.Add(_item.Key, _item.Value * formulaItem.Value);
                            }
                            else
                            {
                                item[_item.Key] += _item.Value * formulaItem.Value;
                            }
                        }
                    }
                    else
                    {
                        if (!item.ContainsKey(formulaItem.Key))
                        {
                            item.Add(formulaItem.Key, formulaItem.Value);
                        }
                        else
                        {
                            item[formulaItem.Key] += formulaItem.Value;
                        }
                    }
                }
            }else
            {
                item.Add(id, 1);
            }
            return item;
        }
	}
	
}
