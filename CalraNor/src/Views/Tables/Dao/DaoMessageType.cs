/*
 * Maps tb_sys_message_type, the message categories, and reads the role link table
 * tb_sys_role_message to find which categories roles hold. CreateTable and CreateDefaultData set
 * up the table and its first category. The two queries build raw SQL, with role ids turned into
 * numeric literals by ToSqlNumber. Parameters arrive as ParamBean, so the list or id is read from
 * .Value. One lazily created instance is shared through Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 消息类型
    /// </summary>
    class DaoMessageType : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_sys_message_type";

        // 字段
        //类型名称
        public const string COLUMN_TYPE_NAME = "type_name";
        // 父级id
        public const string COLUMN_PARENT_ID = "parent_id";
        //是否支持编辑
        public const string COLUMN_IS_EDIT = "is_edit";
        #endregion

        #region 构造方法

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoMessageType instance = null;
        public static DaoMessageType Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMessageType();
                }
                return instance;
            }
        }

        #endregion

        #region 接口方法

        /// <summary>
        /// 获取数据表名
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }
        /// <summary>
        /// 关键字查询字段
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            return null;
        }
        /// <summary>
        /// 排序字段
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            return null;
        }

        /// <summary>
        /// 申请数据表
        /// </summary>
        /// <returns></returns>
        public int CreateTable()
        {
            // All three columns are VARCHAR(100) NOT NULL with no default, and the array argument
            // is null.
            List<string[]> cloumns = new List<string[]>();
            cloumns.Add(new string[] { COLUMN_TYPE_NAME, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_PARENT_ID, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_IS_EDIT, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, null);
        }

        /// <summary>
        /// 创建默认数据
        /// </summary>
        public void CreateDefaultData()
        {
            // Inserts one row with the inherited id column set explicitly to 1 and parent_id "0".
            // is_edit takes the value of ConstManage.CONST_VALUE_IS_EDIT_YES.
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            maps.Add(COLUMN_ID, new ParamBean(1));
            maps.Add(COLUMN_TYPE_NAME, new ParamBean("系统消息"));
            maps.Add(COLUMN_PARENT_ID, new ParamBean("0"));
            maps.Add(COLUMN_IS_EDIT, new ParamBean(ConstManage.CONST_VALUE_IS_EDIT_YES));
            this.dbHelper.AddData(DATABASE_TABLE_NAME, maps, true);
        }

        #endregion

        #region 业务函数
        /// <summary>
        /// 查询角色消息类型信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysRoleMessage(Dictionary<string, ParamBean> param)
        {
            string sql = "SELECT T1.id, T1.type_name, T1.parent_id, T1.is_edit, T1.east_flag" +
                         " FROM tb_sys_message_type T1" +
                         " WHERE EXISTS (SELECT 1 FROM tb_sys_role_message T2 WHERE T1.id = T2.type_id";
            // The roleIdList key must exist. A null ParamBean leaves the filter off. A Value that
            // isn't a List<string> makes the cast throw.
            if (param["roleIdList"] != null)
            {
                List<string> list = (List<string>)param["roleIdList"].Value;
                sql += " AND (";
                foreach (string item in list)
                {
                    // An id that doesn't parse becomes "T2.role_id = NULL", which matches no row.
                    sql += "T2.role_id = " + ToSqlNumber(item) + " OR ";
                }
                if (list.Count > 0)
                {
                    // Cuts the trailing "OR ". For ["3"] the group becomes " AND (T2.role_id = 3
                    // )".
                    sql = sql.Substring(0, sql.Length - 3);
                }
                else
                {
                    // An empty list gives " AND (1 = 0)", so no type is returned.
                    sql += "1 = 0";
                }
                sql += ")";
            }
            sql += ")";

            return dbHelper.QueryBySql(sql);
        }

        /// <summary>
        /// 根据id 查询角色消息类型信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysMessageRoleInfo(Dictionary<string, ParamBean> param)
        {
            if (param["roleId"] != null)
            {
                // The role test sits in the ON clause, so every type appears. role_count is 0
                // where the role has no link row.
                string sql = "SELECT T1.id, T1.type_name, T1.parent_id, COUNT(T2.role_id) AS role_count" +
                             " FROM tb_sys_message_type T1" +
                             " LEFT JOIN tb_sys_role_message T2" +
                             " ON T1.id = T2.type_id AND T2.role_id = " + ToSqlNumber(param["roleId"].Value) +
                             " GROUP BY T1.id,T1.type_name,T1.parent_id";
                return dbHelper.QueryBySql(sql);
            }
            // Returns null without querying when the roleId entry is null.
            return null;
        }

        /// <summary>
        /// 将值转换为SQL数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlNumber(object value)
        {
            long number;
            // Same conversion as in the menu and role DAOs. For example, "42" gives "42", while
            // "4.2" gives "NULL" because parsing as long rejects decimals.
            return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
        }
        #endregion
    }
}
