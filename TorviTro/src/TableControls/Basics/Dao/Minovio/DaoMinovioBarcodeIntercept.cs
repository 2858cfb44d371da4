/*
 * Maps the tt_jt_barcode_intercept table of intercepted barcodes. It holds the column names, one
 * shared instance and the table, date, keyword and order answers for that table.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 条码截取记录
    /// </summary>
    class DaoMinovioBarcodeIntercept : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 条码截取记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_barcode_intercept";

        //条码截取记录对象信息
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_DESC = "des";
        /// <summary>
        /// The constant is named for a create time but holds recordDate. GetDateColumn returns it
        /// as the one time column.
        /// </summary>
        public const string COLUMN_CREATE_TIME = "recordDate";
        #endregion


        private static DaoMinovioBarcodeIntercept instance;

        /// <summary>
        /// Created on the first read and reused on every later read.
        /// </summary>
        public static DaoMinovioBarcodeIntercept Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioBarcodeIntercept();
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
            // A new single-element array on each call, holding recordDate through
            // COLUMN_CREATE_TIME.
            return new string[] { COLUMN_CREATE_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns are offered for this table, and the same holds for
            // GetOrderColumn below.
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
