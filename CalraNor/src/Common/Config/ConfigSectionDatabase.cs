/*
 * Maps a database configuration section onto typed objects: ConfigSectionDatabase exposes one
 * child element each for MySQL, SQL Server and Oracle, and each element carries a connection
 * string attribute plus a Provider attribute. Every property reads and writes through the
 * ConfigurationElement indexer by attribute name, so the key in the attribute and the key in its
 * accessor must stay identical. The three elements use different connection string keys, and the
 * config file must match each one.
 */
using System.Configuration;

namespace CalraNor.Common.Config
{
    /// <summary>
    /// 数据库连接类
    /// </summary>
    public class ConfigElementSQLServer : ConfigurationElement
    {

        [ConfigurationProperty("ConnectionStrPost", IsRequired = true)]
        public string ConnectionStrPost
        {
            get
            {
                return this["ConnectionStrPost"].ToString();
            }
            set
            {
                this["ConnectionStrPost"] = value;
            }
        }
        /// <summary>
        /// Provider is required on every element and is stored as a plain string; nothing here
        /// checks its value.
        /// </summary>
        [ConfigurationProperty("Provider", IsRequired = true)]
        public string Provider
        {
            get
            {
                return this["Provider"].ToString();
            }
            set
            {
                this["Provider"] = value;
            }
        }
    }

    public sealed class ConfigElementMysql : ConfigurationElement
    {
        /// <summary>
        /// MySQL reads its connection string from ConnectionStrSorter, not from ConnectionString as
        /// Oracle does.
        /// </summary>
        [ConfigurationProperty("ConnectionStrSorter", IsRequired = true)]
        public string ConnectionStrSorter
        {
            get
            {
                return this["ConnectionStrSorter"].ToString();
            }
            set
            {
                this["ConnectionStrSorter"] = value;
            }
        }
        [ConfigurationProperty("Provider", IsRequired = true)]
        public string Provider
        {
            get
            {
                return this["Provider"].ToString();
            }
            set
            {
                this["Provider"] = value;
            }
        }
    }

    /// <summary>
    /// 数据库连接类
    /// </summary>
    public sealed class ConfigElementOracle : ConfigurationElement
    {
        [ConfigurationProperty("ConnectionString", IsRequired = true)]
        public string ConnectionString
        {
            get
            {
                return this["ConnectionString"].ToString();
            }
            set
            {
                this["ConnectionString"] = value;
            }
        }
        [ConfigurationProperty("Provider", IsRequired = true)]
        public string Provider
        {
            get
            {
                return this["Provider"].ToString();
            }
            set
            {
                this["Provider"] = value;
            }
        }
    }

    /// <summary>
    /// 数据库配置
    /// </summary>
    public sealed class ConfigSectionDatabase : ConfigurationSection
    {
        /// <summary>
        /// IsRequired on each child element makes loading the section fail when that element is
        /// absent, so all three must appear in the file even if only one database is used.
        /// </summary>
        [ConfigurationProperty("Mysql", IsRequired = true)]
        public ConfigElementMysql Mysql
        {
            get
            {
                return (ConfigElementMysql)this["Mysql"];
            }
        }

        [ConfigurationProperty("SQLServer", IsRequired = true)]
        public ConfigElementSQLServer SQLServer
        {
            get
            {
                return (ConfigElementSQLServer)this["SQLServer"];
            }
        }

        [ConfigurationProperty("Oracle", IsRequired = true)]
        public ConfigElementOracle Oracle
        {
            get
            {
                return (ConfigElementOracle)this["Oracle"];
            }
        }
    }
}
