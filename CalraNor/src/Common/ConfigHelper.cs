/*
 * Reads appSettings values through a cache and writes them back to the executable's configuration
 * file. GetConfigString is the one read path. It looks the key up in DataCache under an
 * "AppSettings-" prefix and, on a miss, reads ConfigurationManager and caches what it found. The
 * Bool, Decimal and Int readers parse its result and fall back to false or 0. SetConfigString
 * saves to disk and logs failures instead of throwing.
 */
using System;
using System.Configuration;
using System.Web;
using CalraNor.Common.Log;

namespace CalraNor.Common
{
    /// <summary>
    /// 处理应用程序配置信息的API
    /// </summary>
    public sealed class ConfigHelper
    {
        /// <summary>
        /// 根据Key值得到相应的配置信息
        /// 先从缓存中读取，如果缓存中没有该值则从config文件中读取然后放入缓存
        /// </summary>
        public static string GetConfigString(string key)
        {
            string CacheKey = "AppSettings-" + key;
            object objModel = DataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                try
                {
                    objModel = ConfigurationManager.AppSettings[key];
                    // Only non-null values are cached, so a missing key goes back to
                    // ConfigurationManager on every call.
                    if (objModel != null)
                    {
                        // The entry expires 180 minutes from now at a fixed time. TimeSpan.Zero
                        // means no sliding renewal, so reads do not extend it.
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
                    }
                }
                catch
                {
                }
            }

            return objModel == null ? null : objModel.ToString();
        }

        /// <summary>
        /// 修改app.config文件中appSettings配置节中的内容
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetConfigString(string key, string value)
        {
            try
            {
                System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Settings[key] is null for a key not already in the file, so this assignment
                // throws, the catch logs it, and no key is added. The cached "AppSettings-" entry
                // is left as it was, so GetConfigString may keep returning the earlier value until
                // that entry expires.
                cfg.AppSettings.Settings[key].Value = value;
                cfg.Save();
            }
            catch(Exception ex)
            {
                Logger.LogError("SetConfigString", "【ConfigHelper】： Set Configuration Failed : Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 得到AppSettings中的配置Bool信息
        /// </summary>
        public static bool GetConfigBool(string key)
        {
            bool result = false;
            string cfgVal = GetConfigString(key);
            if (null != cfgVal && string.Empty != cfgVal)
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any case, with surrounding
                    // whitespace. Text such as "1" or "yes" raises FormatException and leaves
                    // false.
                    result = bool.Parse(cfgVal);
                }
                catch (FormatException )
                {
                    // Ignore format exceptions.
                }
            }

            return result;
        }

        /// <summary>
        /// 得到AppSettings中的配置decimal信息
        /// </summary>
        public static decimal GetConfigDecimal(string key)
        {
            decimal result = 0;
            string cfgVal = GetConfigString(key);
            if (null != cfgVal && string.Empty != cfgVal)
            {
                try
                {
                    // decimal.Parse uses the current culture's number format, so the decimal
                    // separator depends on that culture.
                    result = decimal.Parse(cfgVal);
                }
                catch (FormatException)
                {
                    // Ignore format exceptions.
                }
            }

            return result;
        }

        /// <summary>
        /// 得到AppSettings中的配置int信息
        /// </summary>
        public static int GetConfigInt(string key)
        {
            int result = 0;
            string cfgVal = GetConfigString(key);
            if (null != cfgVal && string.Empty != cfgVal)
            {
                try
                {
                    // Only FormatException is caught, so text outside the int range, such as
                    // "3000000000", throws OverflowException to the caller.
                    result = int.Parse(cfgVal);
                }
                catch (FormatException)
                {
                    // Ignore format exceptions.
                }
            }

            return result;
        }
    }
}
