/*
 * Holds one database connection's settings and builds its connection factory and table helper in
 * the constructor. A Mysql type gets the MySQL factory and helper, and any other type gets the
 * Oracle pair. Both paths initialise the factory with the connection string, provider and key,
 * then hand the helper the database name parsed from the connection string. ShutDown forwards to
 * the factory when one exists.
 */
using CalraNor.Common.Database.Factory;
using CalraNor.Common.Database.Heper;
using CalraNor.Common.Database.Helper;
using CalraNor.Common.Database.Mysql;
using CalraNor.Common.Database.Oracle;
using CalraNor.Common.Model;
using System;
using System.Text.RegularExpressions;

namespace CalraNor.Common.Database.Bean
{
    class DatabaseParams
    {
        //数据库连接池管理
        private IFactory factory = null;
        private string provider = null;  //驱动类
        private IDatabaseHeper helper = null;   //数据库操作辅助类

        private string key = null;  //标识key
        private DatabaseType type;  //数据库类型
        private string connectionStr = null;  //连接地址

        //数据库辅助类 用于访问数据库中的表
        public IDatabaseHeper Helper { get { return helper; } }

        public string Key { get { return key; } }

        public DatabaseType Type { get { return type; } }


        public DatabaseParams(string key, DatabaseType type, string connectionStr, string provider)
        {
            this.key = key;
            this.type = type;
            this.connectionStr = connectionStr;
            this.provider = provider;
            if (type.Equals(DatabaseType.Mysql))
            {
                CreateMysqlFactory();
            }
            else
            {
                CreateOracleFactory();
            }
        }

        //创建mysql 工厂
        private void CreateMysqlFactory()
        {
            factory = new DbOperatorFactory();
            factory.Init(connectionStr, provider, key);
            helper = new MysqlDatabaseHeper(factory, GetDatabaseName());
        }

        //创建oracle 工厂
        private void CreateOracleFactory()
        {
            factory = new OracleOperatorFactory();
            factory.Init(connectionStr, provider, key);
            helper = new OracleDatabaseHeper(factory, GetDatabaseName());
        }

        // 获取连接字符串中的数据库名称
        public string GetDatabaseName()
        {
            string s = "";
            // MySQL strings name the database under Database; for every other type the User Id
            // value stands as the name.
            if (type.Equals(DatabaseType.Mysql))
            {
                s = "Database";
            }
            else
            {
                s = "User Id";
            }
            // The lazy group stops at the first semicolon or at the end of the string, so
            // Database=calra;Port=3306 captures calra. Matching is case-sensitive and allows no
            // space before the equals sign.
            string pattern = s + "\\=(.*?)(?:\\;|$)";
            // Only the first match is used; with none, null is returned and passed on to the
            // helper.
            foreach (Match match in Regex.Matches(connectionStr, pattern))
            {
                return match.Groups[1].ToString();
            }
            return null;
        }

        // 关闭数据库连接等
        public void ShutDown()
        {
            if (factory != null)
            {
                factory.ShutDown();
            }
        }
    }
}
