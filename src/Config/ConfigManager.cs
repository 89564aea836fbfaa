/*
 * Loads every registered XML config table and hands each one to its class. InitConfig maps each
 * class's static urlKey string to its Type. Parse loads each key through ResManager as a
 * TextAsset, picks the root Config element and invokes that class's static Parse(XmlNode) by
 * reflection. onFinishLoad then initializes the dependent singletons and fires CompleteFunc. The
 * Get wrappers forward to each config class's static Get, so they return data only after Parse has
 * run.
 */
using Config.ConfigObj;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;

namespace Config
{



    public class ConfigManager
    {
        /// <summary>
        /// Created on the first read of Instance; the private constructor keeps other code from
        /// making a second one.
        /// </summary>
        private static ConfigManager _instance;

        /// <summary>
        /// Called at the end of Parse, after the dependent Init calls; when it is null, nothing is
        /// called.
        /// </summary>
        public UnityAction CompleteFunc;

        /// <summary>
        /// Maps a urlKey, which is also the resource path passed to ResManager, to the config class
        /// that parses it.
        /// </summary>
        private Dictionary<string, Type> types;

        private ConfigManager()
        {
        }

        public static ConfigManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigManager();
                }
                return _instance;
            }
        }



        /// <summary>
        /// 初始化配置列表
        /// </summary>
        private void InitConfig()
        {
            // Rebuilt on every Parse so a second call does not fail on duplicate keys. Each
            // registered class needs a public static string urlKey and a public static
            // Parse(XmlNode); two classes sharing a urlKey make Add throw.
            types = new Dictionary<string, Type>();
            //这里初始化全部配置
            this.RegType<Config.ConfigObj.IconConfig>();
            this.RegType<Config.ConfigObj.ShareConfig>();
            this.RegType<unsafeconfig>();
            this.RegType<Config.ConfigObj.SoundConfig>();
            this.RegType<Config.ConfigObj.GameConfig>();
            this.RegType<Config.ConfigObj.NameConfig>();
            this.RegType<Config.ConfigObj.LanguageConfig>();
            this.RegType<Config.ConfigObj.ChampinConfig>();
            this.RegType<Config.ConfigObj.LevelConfig>();
            this.RegType<Config.ConfigObj.TrendsConfig>();
            this.RegType<Config.ConfigObj.AttentionTalkConfig>();
            this.RegType<Config.ConfigObj.ServerConfig>();
            this.RegType<Config.ConfigObj.CountryConfig>();
            this.RegType<Config.ConfigObj.CityConfig>();
            this.RegType<Config.ConfigObj.ShopConfig>();
            this.RegType<Config.ConfigObj.HonorConfig>();
        }


        /// <summary>
        /// 解析资源包中的XML好将其信息存储到静态对象中
        /// </summary>
        public void Parse()
        {
            InitConfig();
            foreach (KeyValuePair<string, Type> pair in types)
            {
                try
                {
                    // A missing asset skips the table without error, leaving that class's
                    // dictionary as it was (null if it was never parsed).
                    TextAsset asset = ResManager.GetResouse<TextAsset>(pair.Key);
                    if (asset != null)
                    {
                        Debuger.Log("处理xml: " + asset.text);
                        XmlDocument xml = new XmlDocument();
                        // A null resolver keeps the parser from fetching external DTDs or
                        // entities.
                        xml.XmlResolver = null;
                        xml.LoadXml(asset.text);
                        XmlNode node = xml.SelectSingleNode("Config");
                        // Parse is public static, so it is invoked with a null target; an
                        // exception inside it arrives wrapped in TargetInvocationException and is
                        // caught below.
                        pair.Value.GetMethod("Parse").Invoke(null, new object[] { node });
                    }

                }
                catch (Exception e)
                {
                    // Rethrown only when a BuglyScripts component is on the driver; otherwise the
                    // failed table is logged and skipped and the loop goes on.
                    if (Driver.Instance.gameObject.GetComponent<BuglyScripts>() != null)
                        throw new Exception(pair.Key + " Parse Error!" + e);
                    Debug.LogError(pair.Key + " Parse Error!" + e);
                }

            }

            // Reached even when some tables failed and were only logged.
            onFinishLoad();
        }

        /// <summary>
        /// 获取对相应文件的Type，并将所获得的XML字符串传入
        /// </summary>
        private void SetTypeStr(string url, string xmlStr)
        {
            // Example: "common/config/LevelConfig.xml" gives fileName "LevelConfig.xml" and
            // configName "LevelConfig", which is matched to a key ignoring case. Needs types from
            // InitConfig, which is null until Parse first runs.
            string[] strs = url.Split('/');
            string fileName = strs[strs.Length - 1];
            // Takes the text before the first dot, so "a.b.xml" gives "a".
            string configName = fileName.Split('.')[0];
            foreach (KeyValuePair<string, Type> pair in types)
            {
                if (pair.Key.ToLower() == configName.ToLower())
                {
                    Debuger.Log("处理xml: " + configName.ToLower());
                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;
                    xml.LoadXml(xmlStr);
                    XmlNode node = xml.SelectSingleNode("Config");
                    pair.Value.GetMethod("Parse").Invoke(null, new object[] { node });
                }
            }
        }



        /// <summary>
        /// 解析完之后执行的回调函数
        /// </summary>
        private void onFinishLoad()
        {

            // Runs only after the loop has attempted every registered table.
            CheckIcon.Instance.Init();
            SoundData.Instance.Init();
            TalkTool.Instance.Init();
            UnSafeTextCheck.Init();

            if (CompleteFunc != null)
                CompleteFunc();
        }


        /// <summary>
        /// 注册配置
        /// </summary>
        private void RegType<T>()
        {
            // Reads the static urlKey value by reflection; a missing public field makes GetField
            // return null and this line throw.
            Type t = typeof(T);
            //register
            types.Add(t.GetField("urlKey").GetValue(null) as string, t);
        }

        public ConfigObj.IconConfig GetIconConfig(int id)
        {
            return ConfigObj.IconConfig.Get(id);
        }

        public ConfigObj.ShareConfig GetShareConfig(int id)
        {
            return ConfigObj.ShareConfig.Get(id);
        }

        public ConfigObj.SoundConfig GetSoundConfig(int id)
        {
            return ConfigObj.SoundConfig.Get(id);
        }
        public ConfigObj.GameConfig GetGameConfig(string type)
        {
            return ConfigObj.GameConfig.Get(type);
        }
        public ConfigObj.NameConfig GetNameConfig(string type)
        {
            return ConfigObj.NameConfig.Get(type);
        }
        public ConfigObj.ChampinConfig GetChampinConfig(int id)
        {
            return ConfigObj.ChampinConfig.Get(id);
        }
        public ConfigObj.TrendsConfig GetTrendsConfig(int id)
        {
            return ConfigObj.TrendsConfig.Get(id);
        }
        public ConfigObj.AttentionTalkConfig GetAttentionTalkConfig(int id)
        {
            return ConfigObj.AttentionTalkConfig.Get(id);
        }
        public ConfigObj.ServerConfig GetServerConfig(string key)
        {
            return ConfigObj.ServerConfig.Get(key);
        }
        public ConfigObj.CityConfig GetCityConfig(int id)
        {
            return ConfigObj.CityConfig.Get(id);
        }
        public ConfigObj.CountryConfig GetCountryConfig(int id)
        {
            return ConfigObj.CountryConfig.Get(id);
        }
    }
}
