/*
 * Maps the tt_jt_clear_detail table, which records packages cleared from slots. It gives column
 * names as constants, one shared instance, and the table, date, keyword and order answers for it.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 清集包记录
    /// </summary>
    class DaoMinovioClearSlot : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 清集包记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_clear_detail";

        //清集包记录对象信息
        public const string COLUMN_PACKAGE_CODE = "packageCode";
        public const string COLUMN_SLOT = "slot";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_RECORD_DATE = "recordDate";
        /// <summary>
        /// packOffTime is a second time column, but GetDateColumn doesn't offer it; only recordDate
        /// is returned.
        /// </summary>
        public const string COLUMN_PACK_OFF = "packOffTime";
        #endregion


        private static DaoMinovioClearSlot instance;

        /// <summary>
        /// Lazily created on the first read; every later read returns that same object.
        /// </summary>
        public static DaoMinovioClearSlot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioClearSlot();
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
        /// 获取时间列名称
        /// </summary>
        /// <returns></returns>
        public string[] GetDateColumn()
        {
            // Only recordDate is offered as the time column. The array is new on each call.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null, not an empty array: no keyword columns. GetOrderColumn likewise gives no sort
            // columns.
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
