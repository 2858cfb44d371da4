/*
 * Manages the database connections for MySQL and Oracle. ReadConfguration reads the "Database"
 * configuration section, decrypts the account and password values inside each connection string,
 * and records whether each string lists several named connections. Init must run after it, because
 * it reads those fields to fill a keyed dictionary of DatabaseParams: one entry per type under the
 * default keys, or one entry per named item. Init also picks a current helper. Callers then get
 * helpers by key or the current one, switch the current one by key, and call ShutDown on every
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text.RegularExpressions;
using CalraNor.Common.Config;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Heper;
using CalraNor.Common.Log;
using CalraNor.Common.Model;
using CalraNor.Common.Utils;

namespace CalraNor.Heper.Database
{
    public class DbManager
    {
        /// <summary>
        /// Cleaned, decrypted connection strings and the provider names. ReadConfguration sets them
        /// and Init reads them, so they stay null until ReadConfguration assigns them.
        /// </summary>
        private string dbConnStrSoter;
        private string dbSorterProvider;
        private string dbConnStrOracle;
        private string dbOracleProvider;

        public const string PARAMETER_OCCUPY_PREFIX = "?";

        public const string KEY_VAGUE_MORE = "*";

        public const string KEY_VAGUE_ONE = "_";

        /// <summary>
        /// The helper that GetDbHelper returns. Init sets it to the first entry enumerated and
        /// SetDefaultDbHelper changes it. It stays null until Init adds at least one entry.
        /// </summary>
        private IDatabaseHeper currentDbHelper;

        /// <summary>
        /// Holds every configured connection by name: the default keys below in single mode, or the
        /// quoted names from the connection string in multiple mode. Add throws on a repeated key.
        /// </summary>
        private Dictionary<string, DatabaseParams> databases;

        public const string MYSQL_DEFAULT_KEY = "defaultM";

        public const string ORACLE_DEFAULT_KEY = "defaultO";

        private static DbManager instance = null;

        public IDatabaseHeper GetDbHelper()
        {
            return currentDbHelper;
        }


        /// <summary>
        /// Created on first access. The constructor is private, so this is the only way to get a
        /// DbManager.
        /// </summary>
        public static DbManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Set by ReadConfguration when the cleaned string is wrapped in braces. Init then parses
        /// the string as a list of named connections instead of adding one default entry.
        /// </summary>
        private bool isMysqlMultiple = false;

        private bool isOracleMultiple = false;

        private DbManager()
        {
            databases = new Dictionary<string, DatabaseParams>();
        }

        /// <summary>
        /// Any exception is logged and skips the remaining steps, so a failure in the MySQL step
        /// leaves Oracle unregistered. This includes the ArgumentException that a second call
        /// raises when it adds the default keys again.
        /// </summary>
        public void Init()
        {
            try
            {
                if (isMysqlMultiple)
                {
                    GetMultipleDatabase(dbConnStrSoter, DatabaseType.Mysql, dbSorterProvider);
                }
                else
                {
                    databases.Add(MYSQL_DEFAULT_KEY,
                        new DatabaseParams(MYSQL_DEFAULT_KEY, DatabaseType.Mysql, dbConnStrSoter, dbSorterProvider));
                }

                if (isOracleMultiple)
                {
                    GetMultipleDatabase(dbConnStrOracle, DatabaseType.Oracle, dbOracleProvider);
                }
                else
                {
                    databases.Add(ORACLE_DEFAULT_KEY,
                        new DatabaseParams(ORACLE_DEFAULT_KEY, DatabaseType.Oracle, dbConnStrOracle, dbOracleProvider));
                }

                // Takes whichever entry the dictionary enumerates first and stops. With no
                // entries, the current helper stays null.
                foreach (DatabaseParams param in databases.Values)
                {
                    currentDbHelper = param.Helper;
                    break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("DbManager.Init", ex.Message);
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown key.
        /// </summary>
        public IDatabaseHeper GetHelper(string key)
        {
            if (databases.ContainsKey(key))
            {
                return databases[key].Helper;
            }
            else
                return null;
        }


        /// <summary>
        /// An unknown key falls back to the first entry enumerated, the same choice Init makes.
        /// With no entries, the current helper is left as it was.
        /// </summary>
        public void SetDefaultDbHelper(string key)
        {
            if (databases.ContainsKey(key))
            {
                currentDbHelper = databases[key].Helper;
            }
            else
            {
                foreach (DatabaseParams param in databases.Values)
                {
                    currentDbHelper = param.Helper;
                    break;
                }
            }
        }

        /// <summary>
        /// 解析数据库连接字符串
        /// </summary>
        /// <param name="conStr">要进行解析的连接字符串</param>
        /// <param name="userId">连接字符串中账户名标识</param>
        /// <param name="password">连接字符串中密码标识</param>
        /// <returns>解析后的字符串</returns>
        private string ReviewConnStr(string conStr, string userId, string password)
        {
            // Matches each account or password pair up to the next semicolon. For
            // "Server=h;Uid=abc;Pwd=def;" with "Uid" and "Pwd", the matches are "Uid=abc;" and
            // "Pwd=def;". A pair with no trailing semicolon, or with a key in a different case, is
            // not matched and stays as written.
            string pattern = "(" + userId + "|" + password + ")\\=.*?\\;";
            //匹配
            foreach (Match m in Regex.Matches(conStr, pattern))
            {
                string temp = m.Value.ToString();
                // Drops the semicolon so that "Uid=abc;" splits into "Uid" and "abc".
                temp = temp.TrimEnd(';');
                string[] keyValue = temp.Split('=');
                if (keyValue[0].Equals(userId))
                {
                    keyValue[1] = Encryption.DecryptString(keyValue[1], "?P?#\u001DT6?");
                }
                else if (keyValue[0].Equals(password))
                {
                    keyValue[1] = Encryption.DecryptString(keyValue[1], "ozCKN?M\u0018");
                }

                // Rebuilds the pair with the decrypted value and replaces every occurrence of the
                // original text; the semicolon after it stays in place.
                string key = keyValue[0] + "=" + keyValue[1];
                conStr = conStr.Replace(temp, key);
            }
            return conStr;
        }

        private void GetMultipleDatabase(string connectStr, DatabaseType type, string provider)
        {
            // Expects a form like {'main':'Server=a;','backup':'Server=b;'}. Braces are removed,
            // commas separate the entries and a single colon separates a name from its string, so
            // neither a name nor a string may contain a comma or a colon. The example adds the
            // keys main and backup.
            connectStr = connectStr.Replace("{", "").Replace("}", "");
            string[] mysqlStrs = connectStr.Split(',');
            if (mysqlStrs == null || mysqlStrs.Length < 1)
            {
                throw new Exception("未获取到连接字符串");
            }
            foreach (string singelString in mysqlStrs)
            {
                string key = singelString.Trim(' ');
                // After spaces are trimmed, each entry must be wrapped in single quotes. Otherwise
                // the parse aborts with an exception, which Init logs.
                if (!key.StartsWith("'") || !key.EndsWith("'"))
                {
                    throw new Exception("连接键值对未正常结束");
                }
                string[] keyValues = key.Split(':');
                if (keyValues == null || keyValues.Length != 2)
                {
                    throw new Exception("未正确获取连接键值对， 注意连接字符串中不能用 ':'");
                }
                string itemKey = keyValues[0].Trim('\'');
                string itemValue = keyValues[1].Trim('\'');
                // A name that is already present makes Add throw, and the entries after it are not
                // added.
                databases.Add(itemKey, new DatabaseParams(itemKey, type, itemValue, provider));
            }
        }

        /// <summary>
        /// 读取数据库配置信息
        /// </summary>
        public void ReadConfguration()
        {
            string logKey = "DbManager.ReadConfguration";
            try
            {
                // If the section is missing, the cast yields null and the next line throws. The
                // exception is logged and the fields keep their earlier values.
                ConfigSectionDatabase configInfo = (ConfigSectionDatabase)ConfigurationManager.GetSection("Database");
                dbSorterProvider = configInfo.Mysql.Provider;
                string dbconStrMelnevexSorter = configInfo.Mysql.ConnectionStrSorter;
                // Decryption runs on the whole string before the brace check, so in multiple mode
                // every entry's account and password are decrypted in this one pass.
                dbConnStrSoter = ReviewConnStr(dbconStrMelnevexSorter, "Uid", "Pwd");
                // Removing CR and LF lets a multi-line configuration value be checked for braces
                // and parsed as one line.
                dbConnStrSoter = dbConnStrSoter.Replace("\r", "").Replace("\n", "").Trim(' ');
                isMysqlMultiple = dbConnStrSoter.StartsWith("{") && dbConnStrSoter.EndsWith("}");

                dbOracleProvider = configInfo.Oracle.Provider;
                string dbconStrWeltera = configInfo.Oracle.ConnectionString;
                dbConnStrOracle = ReviewConnStr(dbconStrWeltera, "User Id", "Password");
                dbConnStrOracle = dbConnStrOracle.Replace("\r", "").Replace("\n", "").Trim(' ');
                isOracleMultiple = dbConnStrOracle.StartsWith("{") && dbConnStrOracle.EndsWith("}");
            }
            catch (Exception e)
            {
                Logger.LogError(logKey, "读取配置文件失败！" + e.Message);
            }
        }

        /// <summary>
        /// Calls ShutDown on every entry but leaves the dictionary filled.
        /// </summary>
        public void ShutDown()
        {
            foreach (DatabaseParams param in databases.Values)
            {
                param.ShutDown();
            }
        }
    }
}
