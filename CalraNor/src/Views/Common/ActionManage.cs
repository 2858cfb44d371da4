/*
 * Queues action and module definitions as rows mapping column names to ParamBean values,
 * bulk-writes them through DaoAction and DaoConst, and checks permissions against the session
 * user's action ids. AddAction has an IAction fill a code-to-name dictionary and turns each entry
 * into an action row through CreateAction, while CreatModule queues module rows. Pending rows stay
 * in two lists until SyncAction or SyncModule passes them to BatchAddData and then empties them,
 * so the Create calls must come before the matching Sync. Instance lazily creates one shared
 * object.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraNor.Views.Common
{
    public class ActionManage
    {
        Dictionary<String, String> modules;

        /// <summary>
        /// Overwritten with the current user's ids on each CheckPermission call.
        /// </summary>
        private List<String> actionList;

        List<Dictionary<String, ParamBean>> actionMap;

        List<Dictionary<String, ParamBean>> moduleMap;

        private static ActionManage instance;

        public static ActionManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ActionManage();
                }
                return instance;
            }
        }

        public ActionManage()
        {
            modules = new Dictionary<string, string>();
            actionMap = new List<Dictionary<string, ParamBean>>();
            moduleMap = new List<Dictionary<string, ParamBean>>();
        }

        /// <summary>
        /// A permission id is the module name followed directly by the action code. For example,
        /// module "Order" with code "Add" is checked as "OrderAdd". With no session user, or a null
        /// or empty id list, the result is false.
        /// </summary>
        public bool CheckPermission(String moduleName, String actionCode)
        {
            if (RenbeviaParams.Instance.sessionUser == null)
            {
                return false;
            }
            //取当前用户权限
            actionList = RenbeviaParams.Instance.sessionUser.GetActionIdList();
            if (actionList == null || actionList.Count <= 0)
            {
                return false;
            }
            return actionList.Contains(moduleName + actionCode);
        }

        private String CreateCode()
        {
            String codeId = "";
            bool rander = true;
            while (rander)
            {

                codeId = "1001" + new Random().Next(1, 100).ToString().PadLeft(3, '0');
                //如未找到相符合的key则为正确id
                if (!modules.ContainsValue(codeId))
                {
                    rander = false;
                }
            }

            return codeId;
        }

       
        public void CreateAction(String code, string name, String moudule)
        {
            Dictionary<String, ParamBean> map = new Dictionary<String, ParamBean>();
            // The stored code uses the same module-plus-code joining that CheckPermission looks
            // up.
            map.Add("action_code", new ParamBean(moudule + code));
            map.Add("action_name", new ParamBean(name));
            map.Add("action_url", new ParamBean(""));
            map.Add("system_module", new ParamBean(moudule));
            map.Add("description", new ParamBean(""));
            this.actionMap.Add(map);

        }

        public void CreatModule(string moduleCode,String moduleName)
        {
            Dictionary<String, ParamBean> map = new Dictionary<String, ParamBean>();
            map.Add("const_code", new ParamBean(moduleCode));
            // Every module row gets type code "1001" and show order "1", and reuses its name as
            // the memo.
            map.Add("type_code", new ParamBean("1001"));
            map.Add("type_desc", new ParamBean("系统模块"));
            map.Add("const_name", new ParamBean(moduleName));
            map.Add("show_order", new ParamBean("1"));
            map.Add("const_memo", new ParamBean(moduleName));
            map.Add("is_valid", new ParamBean(ConstManage.CONST_VALUE_STATUS_VALID));
            this.moduleMap.Add(map);
        }
        public void SyncAction()
        {
            DaoAction.Instance.BatchAddData(actionMap, 500, 1000);
            // Clearing runs only if BatchAddData returns, so rows stay queued when it throws.
            actionMap.Clear();
        }

        public void SyncModule()
        {
            DaoConst.Instance.BatchAddData(moduleMap, 500, 1000);
            moduleMap.Clear();
        }

        /// <summary>
        /// The name is used as the module prefix of every action. If InitActions adds no entries,
        /// nothing is queued.
        /// </summary>
        public void AddAction(String name ,IAction action)
        {
            Dictionary<String, String> actions = new Dictionary<string, string>();
            action.InitActions(actions);
            if (actions.Count > 0)
            {
                foreach(String actionCode in actions.Keys)
                {
                    CreateAction(actionCode, actions[actionCode], name);
                }
            }
        }

    }
}
