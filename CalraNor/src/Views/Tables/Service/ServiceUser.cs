/*
 * Saves a user's role links by first deleting every existing link for the user through
 * DaoRoleUser, then batch-inserting the given rows. The list passed in therefore replaces the old
 * set rather than adding to it.
 */
using Newtonsoft.Json;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraNor.Views.Tables.Service
{
    class ServiceUser
    {
        /// <summary>
        /// Backing field for Instance; it is created on the first read.
        /// </summary>
        private static ServiceUser instance = null;
        public static ServiceUser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServiceUser();
                }

                return instance;
            }
        }

        /**
         * 保存用户的角色权限
         * @param userId
         * @param roleUserList
         */
        public void setSysRoleUser(String userId, List<Dictionary<String, ParamBean>> roleUserList)
        {
            //先删除用户角色信息
            Dictionary<String, ParamBean> param = new Dictionary<String, ParamBean>();
            param.Add("userId", new ParamBean(userId));

            // Runs before the insert, so a null or empty list leaves the user with no roles.
            DaoRoleUser.Instance.deleteSysRoleUserByUserId(param);

            if (roleUserList != null && roleUserList.Count() > 0)
            {
                DaoRoleUser.Instance.BatchAddData(roleUserList, 500, 1000);
            }
        }
    }
}
