/*
 * Gives access to the exception slot table through one lazily created instance that tells DaoBase
 * the table name. slotId, typeId, typeName and descContent are exposed as column-name constants.
 * Unlike the return plan and slot status DAOs, it does not override GetDateColumn.
 */
using CalraNor.Views.Tables.Dao.Base;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 方便相关界面操作数据库
    /// 【异常格口表】
    /// </summary>
    class DaoTrashSlots : DaoBase
    {
        #region 表名和列名
        private const string TableName = "TrashSlots";
        public const string ColumnSlotId = "slotId";
        public const string ColumnTypeId = "typeId";
        public const string ColumnTypeName = "typeName";
        public const string ColumnDescContent = "descContent";
        #endregion

        #region 单例
        private static DaoTrashSlots _instance;

        /// <summary>
        /// Creates the instance on first read and returns that same object afterwards.
        /// </summary>
        public static DaoTrashSlots Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoTrashSlots();
                }
                return _instance;
            }
        }


        #endregion

        public override string GetTableName()
        {
            return TableName;
        }

    }
}
