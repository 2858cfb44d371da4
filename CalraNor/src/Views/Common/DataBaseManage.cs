/*
 * Keeps one lazily created registry that maps table-name strings to DAO singletons. Init fills the
 * private dictionary with fifteen entries through AddItems. AddItems skips keys already present,
 * so calling Init again leaves the first registrations in place. ShutDown has no body.
 */
using CalraNor.Common.Database.Dao;
using System.Collections.Generic;
using CalraNor.Views.Tables.Dao;

namespace CalraNor.Views.Common
{
    class DataBaseManage
    {
        private Dictionary<string, IDaoBaseClass> tables;

        private static DataBaseManage instance;
        /// <summary>
        /// Creates the instance on first access. The constructor is public, so other instances can
        /// still be created directly.
        /// </summary>
        public static DataBaseManage Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new DataBaseManage();
                }
                return instance;
            }
        }

        public DataBaseManage()
        {
            tables = new Dictionary<string, IDaoBaseClass>();
        }

        /// <summary>
        /// Ignores a duplicate key instead of throwing as Dictionary.Add would.
        /// </summary>
        private void AddItems(string key,IDaoBaseClass instance)
        {
            if(!tables.ContainsKey(key))
            {
                tables.Add(key, instance);
            }
        }

        public void Init()
        {
            AddItems("tb_sys_users", DaoUser.Instance);
            AddItems("tb_sys_role_user", DaoRoleUser.Instance);
            AddItems("tb_sys_role_menu", DaoRoleMenu.Instance);
            AddItems("tb_sys_role_action", DaoRoleAction.Instance);
            AddItems("tb_sys_role_message", DaoRoleMessageType.Instance);
            AddItems("tb_sys_role", DaoRole.Instance);
            AddItems("tb_sys_menu", DaoMenu.Instance);
            AddItems("tb_sys_const", DaoConst.Instance);
            AddItems("tb_sys_action", DaoAction.Instance);
            AddItems("tb_sys_login_log", DaoLoginLog.Instance);
            AddItems("tb_sys_operate_his", DaoOperateHis.Instance);
            AddItems("tb_sys_annex", DaoAnnex.Instance);
            AddItems("tb_sys_message", DaoMessage.Instance);
            AddItems("tb_sys_message_type", DaoMessageType.Instance);
            AddItems("tb_sys_message_user", DaoMessageUser.Instance);
        }

        public void ShutDown()
        {
        }

    }
}
