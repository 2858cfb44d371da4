/*
 * Maps the tt_jt_plan_arrival table of planned start slots, giving column names, one shared
 * instance, and the table, keyword and order answers. It doesn't implement IDaoBaseClass and has
 * no GetDateColumn, and none of its column constants is a time column.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 计划始发口
    /// </summary>
    class DaoMinovioPlanArrival : DaoBaseClass
    {
        #region 常量
        // 计划始发口对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_plan_arrival";

        //计划始发口对象信息
        public const string COLUMN_CODE1 = "Code1";
        public const string COLUMN_CODE2 = "Code2";
        public const string COLUMN_CODE3 = "Code3";
        /// <summary>
        /// slotId ties the Code1 to Code3 route codes to a slot. nextstaname and nextstacode are
        /// lower-case names in this table.
        /// </summary>
        public const string COLUMN_SLOT_ID = "slotId";
        public const string COLUMN_NEXT_STA_NAME = "nextstaname";
        public const string COLUMN_NEXT_STA_CODE = "nextstacode";
        /// <summary>
        /// pdaCheckCode is stored per row; this class does nothing with it.
        /// </summary>
        public const string COLUMN_PDA_CHECK_CODE = "pdaCheckCode";
        #endregion


        private static DaoMinovioPlanArrival instance;

        /// <summary>
        /// Created on the first access and shared by all later ones.
        /// </summary>
        public static DaoMinovioPlanArrival Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPlanArrival();
                }
                return instance;
            }
        }

        /// <summary>
        /// 获取数据库名称
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns are offered. The same holds for GetOrderColumn.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
