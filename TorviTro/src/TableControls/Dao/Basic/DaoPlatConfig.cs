/*
 * Gives access to the platform configuration table through one shared instance. Its only override
 * hands the table name to DaoBase, and the platId and mode constants give callers the column names
 * for building queries.
 */
using System.Windows;
 
using NorraNor.Constant;
using NorraNor.Util;
using CalraNor.Views.Tables.Dao.Base;
using CalraNor.Views.Common.Beans;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 方便相关界面操作数据库
    /// 【平台配置表】
    /// </summary>
    class DaoPlatConfig : DaoBase
    {
        #region 表名和列名
        private const string TableName = "PlatConfig";
        public const string ColumnPlatId = "platId";
        public const string ColumnMode = "mode";//模式（0：适配模式 1：一对一模式）
        #endregion

        #region 单例
        /// <summary>
        /// Set by Instance on its first read and reused for every later read.
        /// </summary>
        private static DaoPlatConfig _instance;

        public static DaoPlatConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoPlatConfig();
                }
                return _instance;
            }
        }


        #endregion


        /// <summary>
        /// Tells DaoBase which table this DAO works on; the class adds no other behaviour of its
        /// own.
        /// </summary>
        public override string GetTableName()
        {
            return TableName;
        }

    }
}
