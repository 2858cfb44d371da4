/*
 * Maps the tt_jt_package_slot table, which records package slots being closed. It gives column
 * names, a single shared instance, and the table, date, keyword and order answers for the table.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 集包口关闭记录
    /// </summary>
    class DaoMinovioPackageSlot : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 集包口关闭记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_package_slot";

        //集包口关闭记录对象信息
        public const string COLUMN_PACKAGE_CODE = "packageCode";
        public const string COLUMN_SLOT = "slot";
        /// <summary>
        /// status is the state of the record; its values are not interpreted anywhere in this
        /// class.
        /// </summary>
        public const string COLUMN_STATUS = "status";
        public const string COLUMN_RECORD_DATE = "recordDate";
        #endregion


        private static DaoMinovioPackageSlot instance;

        /// <summary>
        /// Built on first use and returned unchanged afterwards.
        /// </summary>
        public static DaoMinovioPackageSlot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPackageSlot();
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
            // Only recordDate is offered for date filtering. A fresh array is returned each time.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: there are no keyword columns. GetOrderColumn likewise returns null.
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
