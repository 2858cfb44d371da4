/*
 * Maps the tt_jt_packet_off table, which records barcodes taken off a car at a platform. It
 * exposes the column names, one shared instance, and the table, date, keyword and order answers
 * for it.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 月台条码下车
    /// </summary>
    class DaoMinovioPacketOff : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 月台条码下车对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_packet_off";

        //月台条码下车对象信息
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_PLC_ID = "plcId";
        /// <summary>
        /// COLUMN_SLOTS_CONTENT and COLUMN_DES_VALUE are spelled differently from the constants in
        /// other classes, but they hold the same strings, slotsContent and destValue.
        /// </summary>
        public const string COLUMN_SLOTS_CONTENT = "slotsContent";
        public const string COLUMN_DROPPED_SLOT = "droppedSlot";
        public const string COLUMN_PACK_CODE = "packCode";
        public const string COLUMN_TURN_NUMBER = "turnNumber";
        /// <summary>
        /// minovioMode and Code1 to Code3 are columns of this table.
        /// </summary>
        public const string COLUMN_MINOVIO_MODE = "minovioMode";
        public const string COLUMN_CODE_1 = "Code1";
        public const string COLUMN_CODE_2 = "Code2";
        public const string COLUMN_CODE_3 = "Code3";
        public const string COLUMN_DES_VALUE = "destValue";
        public const string COLUMN_RECORD_DATE = "recordDate";
        #endregion


        private static DaoMinovioPacketOff instance;

        /// <summary>
        /// Created on the first read and reused after that.
        /// </summary>
        public static DaoMinovioPacketOff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPacketOff();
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
            // recordDate is the one date column. The array is built anew on each call, so callers
            // can't alter a shared copy.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null instead of an empty array: no keyword columns are named.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            // Null, so this class names no sort columns.
            return null;
        }
    }
}
