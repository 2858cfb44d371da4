/*
 * Maps the tt_jt_packet_on table, which records barcodes loaded onto a car at a platform. It holds
 * the column names, one shared instance, and the table, date, keyword and order answers for the
 * table.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 月台条码上车
    /// </summary>
    class DaoMinovioPacketOn : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 月台条码上车对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_packet_on";

        //月台条码上车对象信息
        public const string COLUMN_PLAT_ID = "platId";
        /// <summary>
        /// Values are the literal column names of tt_jt_packet_on, the same table that
        /// DaoMinovioPlatEffiency aggregates.
        /// </summary>
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_BARCODE = "barcode";
        /// <summary>
        /// platMode and workerNo store the platform mode and the worker number with each record.
        /// </summary>
        public const string COLUMN_PLAT_MODE = "platMode";
        public const string COLUMN_WORKER_NO = "workerNo";
        public const string COLUMN_RECORD_DATE = "recordDate";
      
        #endregion


        private static DaoMinovioPacketOn instance;

        /// <summary>
        /// Lazily built on the first read; every later read gets the same object.
        /// </summary>
        public static DaoMinovioPacketOn Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPacketOn();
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
            // recordDate is the only time column offered. Each call returns a new array.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns. Callers get null, not an empty array.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            // Null, so no sort columns are named by this class.
            return null;
        }
    }
}
