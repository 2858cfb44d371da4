/*
 * Does for message types what ServiceMenu does for menus. It saves a role's message-type links
 * through DaoRoleMessageType. It reshapes rows from DaoMessageType either into a flat depth-first
 * list or into a nested tree of new node dictionaries with text, children and a checked flag. Both
 * walks start from a synthetic node with id 0 and match rows whose parent_id text equals the
 * current node's id. Siblings are not sorted and keep the order the query returned.
 */
using Newtonsoft.Json;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Service
{
    class ServiceMessage
    {
        /// <summary>
        /// Backing field for Instance; it is set on the first read.
        /// </summary>
        private static ServiceMessage instance = null;
        public static ServiceMessage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServiceMessage();
                }

                return instance;
            }
        }

        /**
         * 保存消息提示角色关系
         * @param roleId
         * @param roleMessageList
         */
        public void setSysRoleMessage(String roleId, List<Dictionary<String, ParamBean>> roleMessageList)
        {
            //先删除角色消息类关系信息
            Dictionary<String, ParamBean> param = new Dictionary<string, ParamBean>();
            // The role id is passed under the "roleId" key for the delete call.
            param.Add("roleId", new ParamBean(roleId));

            // All of the role's existing message-type links are removed first, so a null or empty
            // list leaves the role with none.
            DaoRoleMessageType.Instance.deleteSysRoleMenuByRoleId(param);

            if (roleMessageList != null && roleMessageList.Count > 0)
            {
                DaoRoleMessageType.Instance.BatchAddData(roleMessageList, 500, 1000);
            }
        }

        /**
         * 根据角色id查询消息类型
         */
        public List<Dictionary<String, Object>> listSysRoleMessage(Dictionary<String, ParamBean> param)
        {
            // Rows are converted to dictionaries, which the code below reads by column name.
            List<Dictionary<String, Object>> allMessageList = Util.TableToMap(DaoMessageType.Instance.listSysRoleMessage(param));

            if (allMessageList != null && allMessageList.Count > 0)
            {
                List<Dictionary<String, Object>> newMessageList = new List<Dictionary<String, Object>>();

                //根节点
                Dictionary<String, Object> startMessage = new Dictionary<String, Object>();
                // Synthetic root with id 0 stored as a long; its text "0" is matched against each
                // row's parent_id text.
                startMessage["id"] = 0L;

                initMessageList(startMessage, allMessageList, newMessageList);

                return newMessageList;
            }

            // Null or empty input is returned unchanged.
            return allMessageList;
        }

        /**
         * 递归重构消息类型sql查询顺序列表
         */
        private void initMessageList(Dictionary<String, Object> startMessage, List<Dictionary<String, Object>> oldMessageList,
                List<Dictionary<String, Object>> newMessageList)
        {
            // Rows whose parent chain never reaches 0 are never visited, so they are dropped from
            // the result.
            String parentId = startMessage["id"].ToString();
            List<Dictionary<String, Object>> childrenList = new List<Dictionary<String, Object>>();

            //相同父节点菜单为子节点菜单
            foreach (Dictionary<String, Object> menu in oldMessageList)
            {
                if (menu["parent_id"] != null && menu["parent_id"].ToString() == parentId)
                {
                    childrenList.Add(menu);
                }
            }

            //只加入除开根节点的菜单
            if (startMessage != null && startMessage["id"].ToString() != "0")
            {
                // The node is added before its descendants, which gives pre-order; a row whose id
                // is 0 is treated like the root and not added. Example: A (parent 0), B (child of
                // A) and C (parent 0), in that query order, yield A, B, C.
                newMessageList.Add(startMessage);
            }

            //有子节点菜单
            if (childrenList.Count > 0)
            {
                // Children are visited in query order; no show_order sort is applied here.
                foreach (Dictionary<String, Object> subMenu in childrenList)
                {
                    //递归重用
                    initMessageList(subMenu, oldMessageList, newMessageList);
                }
            }
        }

        /**
         * 查询角色的消息提示权限信息
         * @param param
         * @return
         */
        public List<Dictionary<String, Object>> listSysMessageRoleTreeInfo(Dictionary<String, ParamBean> param)
        {
            // Stays empty when no rows are returned.
            List<Dictionary<String, Object>> messageInfoList = new List<Dictionary<String, Object>>();

            List<Dictionary<String, Object>> allMessageList = Util.TableToMap(DaoMessageType.Instance.listSysMessageRoleInfo(param));

            if (allMessageList != null && allMessageList.Count > 0)
            {
                //根节点
                Dictionary<String, Object> startMessage = new Dictionary<String, Object>();

                // The root gets text and iconCls directly, because getChildrenList only copies
                // real rows.
                startMessage["id"] = 0L;
                startMessage["text"] = "消息类型";
                startMessage["iconCls"] = "icon-computer";

                initMessageList(startMessage, allMessageList);

                messageInfoList.Add(startMessage);
            }

            return messageInfoList;
        }

        /**
         * 递归重构消息查询列表为菜单树
         * @param startMessage
         * @param messageList
         */
        private void initMessageList(Dictionary<String, Object> startMessage, List<Dictionary<String, Object>> messageList)
        {
            String parentId = startMessage["id"].ToString();
            List<Dictionary<String, Object>> childrenList = new List<Dictionary<String, Object>>();

            //相同父节点菜单为子节点菜单
            foreach (Dictionary<String, Object> menu in messageList)
            {
                // parent_id must be present and non-null on every row, because ToString is called
                // on it.
                String menuParentId = menu["parent_id"].ToString();
                if (menuParentId != null && menuParentId == parentId)
                {
                    childrenList.Add(menu);
                }
            }

            //有子节点菜单
            if (childrenList.Count > 0)
            {
                // Recursion comes first so that each child's "children" entry exists before
                // getChildrenList copies it.
                foreach (Dictionary<String, Object> subMenu in childrenList)
                {
                    //递归重用
                    initMessageList(subMenu, messageList);
                }

                //添加children属性
                startMessage["children"] = getChildrenList(childrenList);
            }
        }
        /**
         * 获取子节点
         */
        private List<Dictionary<String, Object>> getChildrenList(List<Dictionary<String, Object>> messageList)
        {
            List<Dictionary<String, Object>> messageInfoList = new List<Dictionary<String, Object>>();

            foreach (Dictionary<String, Object> menu in messageList)
            {
                // A new node is built for each row; only id, text from type_name, checked and
                // children are carried over.
                Dictionary<String, Object> menuNew = new Dictionary<String, Object>();

                menuNew["id"] = menu["id"];
                menuNew["text"] = menu["type_name"];

                // role_count must be a boxed long for this cast to succeed.
                long roleCount = (long)menu["role_count"];
                if (roleCount > 0)
                {
                    // Only leaf nodes linked to the role are checked; a linked node that has
                    // children is left unchecked.
                    if (!menu.ContainsKey("children") || menu["children"] == null)
                    {
                        menuNew["checked"] = true;
                    }
                }

                menuNew["children"] = menu.ContainsKey("children") ? menu["children"] : null;

                messageInfoList.Add(menuNew);
            }

            return messageInfoList;
        }
    }
}
