/*
 * Builds the checkbox tree showing which functional actions a role holds, and replaces a role's
 * stored actions. listSysActionRoleTreeInfo groups action rows under the type constants with
 * type_code 1001, beneath one root node. setSysRoleAction deletes the role's existing action links
 * before batch inserting the new ones.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraNor.Views.Tables.Service
{
    class ServiceAction
    {
        /// <summary>
        /// Created lazily by Instance; all callers share this one object.
        /// </summary>
        private static ServiceAction instance;
        public static ServiceAction Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServiceAction();
                }
                return instance;
            }
        }

        /// <summary>
        /// 查询角色对应的功能点
        /// </summary>
        public List<Dictionary<string, object>> listSysActionRoleTreeInfo(Dictionary<string, object> param)
        {
            List<Dictionary<string, object>> actionList = new List<Dictionary<string, object>>();

            // Rows carry action_code, action_name, system_module and role_count; a null result
            // returns an empty list with no root node.
            List<Dictionary<string, object>> actions = Util.TableToMap(DaoAction.Instance.listSysActionRoleInfo(param));
            if (actions == null)
            {
                return actionList;
            }

            Dictionary<string, ParamBean> subParam = new Dictionary<string, ParamBean>();
            subParam["type_code"] = new ParamBean(1001);
            // Each type's const_code is matched against an action's system_module, and its
            // const_name labels the group.
            List<Dictionary<string, object>> types = Util.TableToMap(DaoConst.Instance.GetAllData(subParam, null, null, null, null, false));
            if (types == null)
            {
                return actionList;
            }
            foreach (Dictionary<string, object> type in types)
            {
                string typeCode = type["const_code"].ToString();
                List<Dictionary<string, object>> actionListByType = new List<Dictionary<string, object>>();
                foreach (Dictionary<string, object> action in actions)
                {
                    string actionTypeCode = action["system_module"].ToString();
                    // A role_count above zero marks the leaf checked; zero leaves the checked key
                    // absent rather than false.
                    long actionflag = (long)action["role_count"];
                    if (actionTypeCode == typeCode)
                    {
                        Dictionary<string, object> actionInfoMap = new Dictionary<string, object>();
                        actionInfoMap["id"] = action["action_code"];
                        actionInfoMap["text"] = action["action_name"];

                        if (actionflag > 0)
                        {
                            actionInfoMap["checked"] = true;
                        }

                        actionInfoMap["children"] = null;
                        actionListByType.Add(actionInfoMap);
                    }
                }
                // Types with no matching action are dropped. For example, an action with
                // system_module M1 and role_count 2 becomes a checked leaf under the group whose
                // const_code is M1.
                if (actionListByType.Count > 0)
                {
                    Dictionary<string, object> actionInfoByType = new Dictionary<string, object>();
                    actionInfoByType["id"] = "0";
                    actionInfoByType["text"] = type["const_name"];
                    actionInfoByType["children"] = actionListByType;
                    actionList.Add(actionInfoByType);
                }
            }

            // All groups sit under one root with a fixed label and icon, so a non-empty result has
            // exactly one element.
            List<Dictionary<string, object>> rs = new List<Dictionary<string, object>>();
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["id"] = "0";
            d["text"] = "示例WCS系统";
            d["iconCls"] = "icon-computer";
            d["children"] = actionList;
            rs.Add(d);
            return rs;
        }

        /// <summary>
        /// 设置角色功能权限
        /// </summary>
        public void setSysRoleAction(string roleId, List<Dictionary<string, ParamBean>> roleActionList)
        {
            Dictionary<string, ParamBean> param = new Dictionary<string, ParamBean>();
            param.Add("roleId", new ParamBean(roleId));
            // Deleting first makes this a full replacement: a null or empty list leaves the role
            // with no actions.
            DaoRoleAction.Instance.deleteSysRoleActionByRoleId(param);

            if (roleActionList != null && roleActionList.Count() > 0)
            {
                DaoRoleAction.Instance.BatchAddData(roleActionList, 500, 1000);
            }
        }
    }
}
