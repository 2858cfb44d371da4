/*
 * Maps tb_sys_role_action, which grants action codes to roles. CreateDefaultData reads every row
 * of tb_sys_action and grants each action code to role id 1, the role DaoRole.CreateDefaultData
 * creates. It adds nothing when tb_sys_action returns no rows. deleteSysRoleActionByRoleId removes
 * all of one role's grants with raw SQL. One lazily created instance is shared through Instance.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 角色操作权限
    /// </summary>
    class DaoRoleAction : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量

        public const string DATABASE_TABLE_NAME = "tb_sys_role_action";
        // 字段
        /* 角色操作权限代码 */
        public const string COLUMN_ACTION_CODE = "action_code";
        /* 角色ID */
        public const string COLUMN_ROLE_ID = "role_id";
        /* 创建人*/
        public const string COLUMN_CREATOR = "creator";
        /* 创建时间 */
        public const string COLUMN_CREATE_TIME = "create_time";
        #endregion

        #region 构造方法

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoRoleAction instance = null;
        public static DaoRoleAction Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoRoleAction();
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
            List<string[]> cloumns = new List<string[]>();
            cloumns.Add(new string[] { COLUMN_ID, ConstManage.CONST_DATA_TYPE_INT, "11", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_ACTION_CODE, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            // role_id is BIGINT(20), wide enough for the long values that ToSqlNumber writes.
            cloumns.Add(new string[] { COLUMN_ROLE_ID, ConstManage.CONST_DATA_TYPE_BIGINT, "20", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_CREATOR, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_CREATE_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "NOT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, null);
        }

        /// <summary>
        /// Builds a new dictionary for each call, so every batch entry is a separate row for role 1
        /// with creator "auto".
        /// </summary>
        private Dictionary<string, ParamBean> AddDefaultData(string actionId)
        {
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            maps.Add(COLUMN_ROLE_ID, new ParamBean(1));
            maps.Add(COLUMN_ACTION_CODE, new ParamBean(actionId));
            maps.Add(COLUMN_CREATE_TIME, new ParamBean(System.DateTime.Now.ToString()));
            maps.Add(COLUMN_CREATOR, new ParamBean("auto"));
            return maps;
        }

        /// <summary>
        /// 创建默认数据
        /// </summary>
        public void CreateDefaultData()
        {
            // Reads every row of tb_sys_action, with no condition, ordering or paging.
            DataTable dt = this.dbHelper.GetAllData("tb_sys_action", null, null, null, false, null, null, null, null);
            // A null or empty result skips the insert entirely.
            if (dt != null && dt.Rows.Count > 0)
            {
                List<Dictionary<string, ParamBean>> list = new List<Dictionary<string, ParamBean>>();
                // Each row must have an action_code column, whose value is used as text.
                foreach (DataRow dr in dt.Rows)
                {
                    //循环添加
                    list.Add(AddDefaultData(dr[COLUMN_ACTION_CODE].ToString()));
                }
                // Hands all rows to the inherited BatchAddData in a single call instead of
                // inserting them one at a time.
                this.BatchAddData(list, 500, 1000);
            }
        }
        #endregion

        #region 业务操作
        /// <summary>
        /// 根据角色ID删除角色操作权限信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int deleteSysRoleActionByRoleId(Dictionary<string, ParamBean> param)
        {
            // The roleId key must exist. A null value returns 0 without running any SQL.
            if (param["roleId"] != null)
            {
                // An id that doesn't parse gives "role_id = NULL", which deletes no row. The
                // result of UpdateBySql is returned.
                string sql = "DELETE FROM tb_sys_role_action WHERE role_id = " + ToSqlNumber(param["roleId"].Value);
                return dbHelper.UpdateBySql(sql);
            }
            return 0;
        }

        /// <summary>
        /// 将值转换为SQL数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlNumber(object value)
        {
            long number;
            // For example, an int 1 gives "1" through ToString, while an empty string gives
            // "NULL".
            return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
        }
        #endregion
    }
}
