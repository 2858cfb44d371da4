/*
 * Maps tb_sys_role and reads roles through the tb_sys_role_user link table. CreateDefaultData
 * inserts role id 1. AddNewDataInfo stamps a new role with times from the clock and with the
 * session user before inserting it. listSysUserRole lists every role with a per-user count, while
 * listSysRoleByUserId returns only that user's roles. Both put the user id into the SQL through
 * ToSqlNumber.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using System;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 角色数据表
    /// </summary>
    class DaoRole : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量

        public const string DATABASE_TABLE_NAME = "tb_sys_role";

        // 字段
        /* 角色名称 */
        public const string COLUMN_ROLE_NAME = "role_name";
        /* 角色描述 */
        public const string COLUMN_ROLE_MEMO = "role_memo";
        /* 创建时间 */
        public const string COLUMN_CREATE_TIME = "create_time";
        /* 创建人*/
        public const string COLUMN_CREATE = "creator";
        /* 修改时间 */
        public const string COLUMN_MODIFY_TIME = "modify_time";
        /* 修改人*/
        public const string COLUMN_MODIFIER = "modifier";
        #endregion

        #region 单例模式
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoRole instance = null;
        public static DaoRole Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoRole();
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
            // Keyword search covers the role name and memo.
            return new string[] { COLUMN_ROLE_NAME, COLUMN_ROLE_MEMO };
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
            // Every column is NOT NULL with no default, so each insert must fill them all, as
            // CreateDefaultData and AddNewDataInfo do.
            cloumns.Add(new string[] { COLUMN_ID, ConstManage.CONST_DATA_TYPE_INT, "11", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_ROLE_NAME, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_ROLE_MEMO, ConstManage.CONST_DATA_TYPE_VARCHAR, "500", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_CREATE_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_CREATE, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MODIFY_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MODIFIER, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, null);
        }

        /// <summary>
        /// 创建默认数据
        /// </summary>
        public void CreateDefaultData()
        {
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            // The id is fixed at 1, the role id that DaoRoleAction.CreateDefaultData grants every
            // action to.
            maps.Add(COLUMN_ID, new ParamBean(1));
            maps.Add(COLUMN_ROLE_NAME, new ParamBean("超级管理员"));
            maps.Add(COLUMN_ROLE_MEMO, new ParamBean("超级管理员"));
            // Both time fields are text from DateTime.Now.ToString(), so their format follows the
            // current culture. Both also carry the extra argument 2.
            maps.Add(COLUMN_CREATE_TIME, new ParamBean(DateTime.Now.ToString(), 2));
            maps.Add(COLUMN_CREATE, new ParamBean("auto"));
            maps.Add(COLUMN_MODIFY_TIME, new ParamBean(DateTime.Now.ToString(), 2));
            maps.Add(COLUMN_MODIFIER, new ParamBean("auto"));
            this.dbHelper.AddData(DATABASE_TABLE_NAME, maps, true);
        }

        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="maps"></param>
        /// <returns></returns>
        public int AddNewDataInfo(Dictionary<string, ParamBean> maps)
        {
            // The time is read once, so create_time and modify_time are equal.
            var date = DateTime.Now.ToString();
            // The maps argument must not already contain these four keys, since Dictionary.Add
            // throws on a duplicate. The caller's dictionary keeps the added entries.
            maps.Add(COLUMN_CREATE_TIME, new ParamBean(date, 2));
            // Needs a logged-in session, and reads the user's UserInfo entry under "user_id".
            maps.Add(COLUMN_CREATE, new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
            maps.Add(COLUMN_MODIFY_TIME, new ParamBean(date, 2));
            maps.Add(COLUMN_MODIFIER, new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
            return dbHelper.AddData(DATABASE_TABLE_NAME, maps, false);
        }
        #endregion

        #region 业务逻辑

        /// <summary>
        /// 根据用户ID查询角色列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysUserRole(Dictionary<string, ParamBean> param)
        {
            // The userId key must exist, and a null value returns null without a query.
            if (param["userId"] != null)
            {
                //查询基本信息，并显示当前用户具有的角色信息
                string sql = "SELECT T1.id AS role_id, T1.role_name, COUNT(T2.id) AS user_count" +
                             " FROM " + GetDataBaseName() + " T1" +
                             " LEFT JOIN tb_sys_role_user T2" +
                             " ON T1.id = T2.role_id AND T2.user_id = " + ToSqlNumber(param["userId"].Value) +
                             " GROUP BY T1.id ,T1.role_name";
                // Returns one row per role, because the user test sits in the ON clause. For a
                // user linked only to role 1, role 1 gets user_count 1 and every other role gets
                // 0.
                return dbHelper.QueryBySql(sql);
            }
            return null;
        }

        /// <summary>
        /// 查询对应用户账号的角色信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysRoleByUserId(Dictionary<string, object> param)
        {
            // This overload takes plain objects, so userId is used directly rather than through
            // .Value.
            if (param["userId"] != null)
            {
                // Only roles with a link row for the user match, and an id that doesn't parse
                // becomes NULL and matches nothing.
                string sql = "SELECT T1.id, T1.role_name, T1.role_memo, T1.create_time, T1.creator, T1.modify_time, T1.modifier" +
                            " FROM " + GetDataBaseName() + " T1" +
                            " WHERE EXISTS (SELECT 1 FROM tb_sys_role_user T2 WHERE T1.id = T2.role_id AND T2.user_id = " + ToSqlNumber(param["userId"]) + ")";
                return dbHelper.QueryBySql(sql);
            }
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
            // For example, "-3" gives "-3", while "99999999999999999999" overflows long and gives
            // "NULL".
            return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
        }

        #endregion
    }
}
