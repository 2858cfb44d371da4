/*
 * Holds the session data for the logged-in user: a user record copied from the first row of a
 * DataTable, plus role, menu and action lists whose rows are dictionaries. GetMenuIdList and
 * GetActionIdList flatten the menu and action rows into lists of ids. Each list is built on its
 * first call and cached. Setting MenuList or ActionCodeList after that call does not change the
 * cached lists, so the lists must be set first.
 */
using System.Collections.Generic;
using System.Data;


namespace CalraNor.Views.Tables.Bean
{
    /// <summary>
    /// 当前登陆用户的session信息
    /// </summary>
    public class SessionUser
    {
        private Dictionary<string, object> userInfo;

        public Dictionary<string, object> UserInfo
        {
            get { return userInfo; }
        }
        private List<Dictionary<string, object>> roleList;
        private List<Dictionary<string, object>> menuList;
        private List<Dictionary<string, object>> actionCodeList;
        private List<string> menuIdList;
        private List<string> actionIdList;

        public List<Dictionary<string, object>> RoleList
        {
            get { return roleList; }
            set { roleList = value; }
        }

        public List<Dictionary<string, object>> MenuList
        {
            get { return menuList; }
            set { menuList = value; }
        }

        public List<Dictionary<string, object>> ActionCodeList
        {
            get { return actionCodeList; }
            set { actionCodeList = value; }
        }

        /// <summary>
        /// 获取菜单值级列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetMenuIdList()
        {
            // When menuList is still null at the first call, an empty list is cached and stays
            // empty even after MenuList is assigned.
            if (menuIdList == null)
            {
                menuIdList = new List<string>();
                if (menuList != null)
                {
                    foreach (Dictionary<string, object> p in menuList)
                    {
                        // Each menu row must hold a non-null "menu_id" entry, or the missing key
                        // or the ToString call throws and ends the build.
                        menuIdList.Add(p["menu_id"].ToString());
                    }
                }
            }
            return menuIdList;
        }
        /// <summary>
        /// 获取按钮值级列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetActionIdList()
        {
            if (actionIdList == null)
            {
                actionIdList = new List<string>();
                if (actionCodeList != null)
                {
                    foreach (Dictionary<string, object> p in actionCodeList)
                    {
                        // Each row needs a non-null "action_code" entry. Row order is kept, and
                        // duplicate codes are kept as well.
                        actionIdList.Add(p["action_code"].ToString());
                    }
                }
            }
            return actionIdList;
        }

        public void SetUserInfo(DataTable table)
        {
            // Each call replaces the whole dictionary. Only row 0 is read, so an empty table
            // throws, and every listed column must exist in the table or the lookup throws.
            userInfo = new Dictionary<string, object>();
            userInfo.Add("id", table.Rows[0]["id"]);
            userInfo.Add("user_id", table.Rows[0]["user_id"]);
            userInfo.Add("user_name", table.Rows[0]["user_name"]);
            userInfo.Add("user_password", table.Rows[0]["user_password"]);
            userInfo.Add("user_group", table.Rows[0]["user_group"]);
            userInfo.Add("create_time", table.Rows[0]["create_time"]);
            userInfo.Add("last_login_time", table.Rows[0]["last_login_time"]);
            userInfo.Add("discription", table.Rows[0]["discription"]);
            userInfo.Add("user_phone", table.Rows[0]["user_phone"]);
            userInfo.Add("user_sex", table.Rows[0]["user_sex"]);
            userInfo.Add("user_position", table.Rows[0]["user_position"]);
            userInfo.Add("user_status", table.Rows[0]["user_status"]);
        }
    }
}
