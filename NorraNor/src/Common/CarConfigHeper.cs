/*
 * Reads settings from the appSettings "add" entries of CarStatus.config in the application base
 * directory. Values are cached in a static dictionary as the file is scanned. GetConfigInt and
 * GetConfigString both go through ReadConfig. A missing key or a read error yields an empty string
 * rather than an exception.
 */
using CalraNor.Common.Log;
using System;
using System.Collections.Generic;
using System.Xml;

namespace NorraNor.Common
{
    class CarConfigHeper
    {
        private static string fileName = @"ConfigFile\CarStatus.config";
        /// <summary>
        /// Keys go in the first time they are seen during a scan. A key that appears again in the
        /// file keeps its first value.
        /// </summary>
        private static Dictionary<string, string> maps = new Dictionary<string, string>();

        private static string ReadConfig(string key)
        {
            // The cache is consulted only when it holds more than one entry. With zero or one
            // cached entries, every call reloads and rescans the file.
            if (maps.Count > 1)
            {
                if (maps.ContainsKey(key))
                {
                    return maps[key];
                }
            }
            XmlDocument xDoc = new XmlDocument();
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + fileName;
                xDoc.Load(path);
                XmlNodeList nodeList = xDoc.GetElementsByTagName("appSettings");
                for (int i = 0; i < nodeList[0].ChildNodes.Count; i++)
                {
                    XmlNode node = nodeList[0].ChildNodes[i];
                    if ((node != null && node.Name.Equals("add")))
                    {
                        string nodekey = node.Attributes["key"].Value.ToString();
                        if (!maps.ContainsKey(nodekey))
                        {
                            maps.Add(nodekey, node.Attributes["value"].Value.ToString());
                        }
                        // The scan returns at the first matching entry, so entries after it are
                        // not cached on this pass. A later lookup for one of them rescans the
                        // file.
                        if (nodekey.Equals(key))
                        {
                            return node.Attributes["value"].Value;
                        }                    
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("ReadCarConfig", "获取小车配置异常" + ex.Message);
            }
            // A missing file, an absent appSettings element, a missing attribute or an unknown key
            // all end here.
            return string.Empty;
        }

        public static int GetConfigInt(string key)
        {
            // An empty or non-numeric value makes int.Parse throw FormatException, and that
            // exception reaches the caller.
            return int.Parse(ReadConfig(key));
        }

        public static string GetConfigString(string key)
        {
            return ReadConfig(key);
        }
    }
}
