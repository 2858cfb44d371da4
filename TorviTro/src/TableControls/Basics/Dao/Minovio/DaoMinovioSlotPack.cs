/*
 * Maps the tt_jt_slot_operate table of slot operation records. It gives the column names, one
 * shared instance, and the table, date, keyword and order answers for it.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 口操作记录
    /// </summary>
    class DaoMinovioSlotPack : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 口操作记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_slot_operate";

        //口操作记录对象信息
        public const string COLUMN_SLOT_ID = "slot";
        /// <summary>
        /// The constants say PACK, but the columns are package and type, and the time column is
        /// recordDate.
        /// </summary>
        public const string COLUMN_PACK_CODE = "package";
        public const string COLUMN_PACK_TYPE = "type";
        public const string COLUMN_PACK_TIME = "recordDate";
        #endregion


        private static DaoMinovioSlotPack instance;

        /// <summary>
        /// Built on the first read and returned on all later reads.
        /// </summary>
        public static DaoMinovioSlotPack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioSlotPack();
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
            // recordDate, through COLUMN_PACK_TIME, is the only time column offered; each call
            // builds a new array.
            return new string[] { COLUMN_PACK_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns, and GetOrderColumn returns null as well.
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
