/*
 * Maps the tt_jt_order_recevie table of waybill orders. It lists its column names as constants and
 * hands out one shared instance. SysRecevieTime is named as the date column, and no keyword or
 * sort columns are given. Unlike most sibling classes, it imports its ParamBean-side types from
 * CalraNor.Heper.Database.Bean rather than CalraNor.Common.Database.Bean.
 */
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// The table name and column names are literal database identifiers, so their spellings must
    /// stay as they are. This includes Recevie and the all-caps WAYBILLNO.
    /// </summary>
    class DaoMinovioOrderRecevie : DaoBaseClass, IDaoBaseClass
    {
        #region 常量                                                                                                                 
        // 面单对象数据表            
        public const string DATABASE_TABLE_NAME = "tt_jt_order_recevie";

        //面单对象信息
        public const string COLUMN_WAYBILL_NO = "WAYBILLNO";
        /// <summary>
        /// Code1 to Code3 are three separate columns, one constant each, and carry the same names
        /// used in the other Minovio tables.
        /// </summary>
        public const string COLUMN_CODE_1 = "Code1";
        public const string COLUMN_CODE_2 = "Code2";
        public const string COLUMN_CODE_3 = "Code3";
        public const string COLUMN_PACKAGE_NAME = "PackageName";
        /// <summary>
        /// The order's receive time, and the column GetDateColumn returns for date filtering.
        /// </summary>
        public const string COLUMN_SYS_RECEVIE_TIME = "SysRecevieTime";
        public const string COLUMN_RETURN_HANDLE_TIME = "ReturnHandleTime";
        /// <summary>
        /// Return and device handling each keep a status column and a time column of their own.
        /// </summary>
        public const string COLUMN_RETURN_HANDLE_STATUS = "ReturnHandleStatus";
        public const string COLUMN_DEVICE_HANDLE_STATUS = "DeviceHandleStatus";
        public const string COLUMN_DEVICE_HANDLE_TIME = "DeviceHandleTime";
        public const string COLUMN_DEVICE_EXCEPTION_INFO = "DeviceExceptionInfo";
        public const string COLUMN_ORDER_TYPE = "OrderType";
        public const string COLUMN_SEND_ADDRESS = "SendAddress";
        public const string COLUMN_SEND_AREA = "SendArea";
        public const string COLUMN_SEND_CITY = "SendCity";
        public const string COLUMN_SEND_PROVINCE = "SendProvince";
        public const string COLUMN_RECEIVE_ADDRESS = "ReceiveAddress";
        public const string COLUMN_RECEIVE_AREA = "ReceiveArea";
        public const string COLUMN_RECEIVE_CITY = "ReceiveCity";
        public const string COLUMN_RECEIVE_PROVINCE = "ReceiveProvince";
        public const string COLUMN_ORDER_TYPE_EX = "OrderTypeEx";
        public const string COLUMN_DISTRIBUTE_SITE_CODE = "DistributeSiteCode";
        public const string COLUMN_DISTRIBUTE_SITE_NAME = "DistributeSiteName";
        public const string COLUMN_DISTRIBUTE_SITE_OP_TYPE = "DistributeSiteOpType";
        /// <summary>
        /// CustomColumn1 to CustomColumn4 are generic columns whose names say nothing of their
        /// content.
        /// </summary>
        public const string COLUMN_CUSTOM_COLUMN_1 = "CustomColumn1";
        public const string COLUMN_CUSTOM_COLUMN_2 = "CustomColumn2";
        public const string COLUMN_CUSTOM_COLUMN_3 = "CustomColumn3";
        public const string COLUMN_CUSTOM_COLUMN_4 = "CustomColumn4";
        /// <summary>
        /// ParentID is the last column constant; all the names mix cases exactly as the table does.
        /// </summary>
        public const string COLUMN_PARENT_ID = "ParentID";
        #endregion                                                                                                                   

        private static DaoMinovioOrderRecevie instance;

        /// <summary>
        /// Created once on the first access, then the same object is returned every time.
        /// </summary>
        public static DaoMinovioOrderRecevie Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioOrderRecevie();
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
            // SysRecevieTime, not a recordDate column, is the time column here. The array is newly
            // built per call.
            return new string[] { COLUMN_SYS_RECEVIE_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null means no keyword columns are offered for this table.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            // Null: no sort columns are named, so this class adds no ordering of its own.
            return null;
        }
    }
}
