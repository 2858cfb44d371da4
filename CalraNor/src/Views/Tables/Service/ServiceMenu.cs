/*
 * Reshapes menu rows read through DaoMenu, and saves a role's menu links through DaoRoleMenu.
 * listSysRoleMenu flattens the rows into a depth-first list, with each parent before its children
 * and siblings sorted by show_order. listSysMenuRoleTreeInfo builds a nested tree of new node
 * dictionaries that carry text, children and a checked flag. Both walks start from a synthetic
 * node whose menu_id is "root" and find children by comparing parent_menu_id text. Saving deletes
 * the role's existing links before batch-inserting the new ones.
 */
using Newtonsoft.Json;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Service
{
    class ServiceMenu
    {
        /// <summary>
        /// Backing field for Instance; it is created on the first read.
        /// </summary>
        private static ServiceMenu instance = null;
        public static ServiceMenu Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServiceMenu();
                }

                return instance;
            }
        }

        /*
        * 根据角色id查询菜单
        */
        public List<Dictionary<String, Object>> listSysRoleMenu(Dictionary<String, Object> param)
        {
            // The DataTable is converted to a list of dictionaries, which the code below reads by
            // column name.
            List<Dictionary<String, Object>> allMenuList = Util.TableToMap(DaoMenu.Instance.listSysRoleMenu(param));

            if (allMenuList != null && allMenuList.Count > 0)
            {
                List<Dictionary<String, Object>> newMenuList = new List<Dictionary<String, Object>>();

                //根节点
                Dictionary<String, Object> startMenu = new Dictionary<String, Object>();
                // Synthetic start node: only its menu_id is read, and rows whose parent_menu_id is
                // "root" become top-level entries.
                startMenu["menu_id"] = "root";

                initMenuList(startMenu, allMenuList, newMenuList);

                return newMenuList;
            }

            // Null or empty input is returned unchanged.
            return allMenuList;
        }

        /**
         * 递归重构菜单sql查询顺序列表
         */
        private void initMenuList(Dictionary<String, Object> startMenu, List<Dictionary<String, Object>> oldMenuList,
                List<Dictionary<String, Object>> newMenuList)
        {
            // Each call scans the whole list for direct children. Rows whose parent chain never
            // reaches "root" are never visited, so they are left out of the result.
            String parentId = startMenu["menu_id"].ToString();
            List<Dictionary<String, Object>> childrenList = new List<Dictionary<String, Object>>();

            //相同父节点菜单为子节点菜单
            foreach (Dictionary<String, Object> menu in oldMenuList)
            {
                // Ids are compared as ToString text, so a numeric id and a string id match when
                // their text is equal.
                if (menu["parent_menu_id"] != null && menu["parent_menu_id"].ToString() == parentId)
                {
                    childrenList.Add(menu);
                }
            }

            //只加入除开根节点的菜单
            if (startMenu != null && startMenu["menu_id"].ToString() != "root")
            {
                // The start node is added before its children, which gives pre-order; the
                // synthetic root itself is not added.
                newMenuList.Add(startMenu);
            }

            //有子节点菜单
            if (childrenList.Count > 0)
            {
                //排序
                orderMenuList(childrenList);

                // Example: rows A (parent root, order 2), B (parent root, order 1) and C (parent
                // B) come out as B, C, A.
                foreach (Dictionary<String, Object> subMenu in childrenList)
                {
                    //递归重用
                    initMenuList(subMenu, oldMenuList, newMenuList);
                }
            }
        }

        /**
         * 菜单排序
         * @param menuList
         */
        private void orderMenuList(List<Dictionary<String, Object>> menuList)
        {
            // Ascending bubble sort by show_order, done in place. Equal values keep their query
            // order, because only a strictly greater value swaps. show_order must parse as an int,
            // or int.Parse throws.
            if (menuList != null && menuList.Count > 0)
            {
                for (int i = 0; i < menuList.Count; i++)
                {
                    // After pass i, the last i+1 entries are in their final place, so the inner
                    // bound shrinks by one each pass.
                    for (int j = 0; j < (menuList.Count - (i + 1)); j++)
                    {
                        Dictionary<String, Object> indexMenu = menuList[j];
                        Dictionary<String, Object> nextMenu = menuList[j + 1];

                        int indexOrder = int.Parse(indexMenu["show_order"].ToString());
                        int nextOrder = int.Parse(nextMenu["show_order"].ToString());
                        if (indexOrder > nextOrder)
                        {
                            Dictionary<String, Object> tempMenu = new Dictionary<String, Object>();
                            menuList[j] = nextMenu;
                            menuList[j + 1] = indexMenu;
                        }
                    }

                }
            }
        }

        /**
         * 查询角色的菜单权限信息
         * @param param
         * @return
         */
        public List<Dictionary<String, Object>> listSysMenuRoleTreeInfo(Dictionary<String, Object> param)
        {
            // Stays empty when no rows come back, so the caller gets an empty list rather than a
            // lone root.
            List<Dictionary<String, Object>> menuInfoList = new List<Dictionary<String, Object>>();

            List<Dictionary<String, Object>> allMenuList = Util.TableToMap(DaoMenu.Instance.listSysMenuRoleInfo(param));

            if (allMenuList != null && allMenuList.Count > 0)
            {
                //根节点
                Dictionary<String, Object> startMenu = new Dictionary<String, Object>();

                // The root carries its own text and iconCls, because getChildrenList only builds
                // nodes for real menu rows.
                startMenu["menu_id"] = "root";
                startMenu["text"] = "示例WCS系统";
                startMenu["iconCls"] = "icon-computer";

                // Builds the tree onto startMenu in place; the result is a one-element list
                // holding that root.
                initMenuList(startMenu, allMenuList);

                menuInfoList.Add(startMenu);
            }

            return menuInfoList;
        }

        /**
         * 递归重构菜单查询列表为菜单树
         * @param startMenu
         * @param menuList
         */
        private void initMenuList(Dictionary<String, Object> startMenu, List<Dictionary<String, Object>> menuList)
        {
            String parentId = startMenu["menu_id"].ToString();
            List<Dictionary<String, Object>> childrenList = new List<Dictionary<String, Object>>();

            //相同父节点菜单为子节点菜单
            foreach (Dictionary<String, Object> menu in menuList)
            {
                // ToString is called on every row's parent_menu_id, so each row must have that key
                // with a non-null value.
                String menuParentId = menu["parent_menu_id"].ToString();
                if (menuParentId != null && menuParentId == parentId)
                {
                    childrenList.Add(menu);
                }
            }

            //有子节点菜单
            if (childrenList.Count > 0)
            {
                //排序
                orderedMenuList(childrenList);

                // Children are recursed into before getChildrenList runs, because it copies each
                // child's "children" entry, and the recursion is what sets it.
                foreach (Dictionary<String, Object> subMenu in childrenList)
                {
                    //递归重用
                    initMenuList(subMenu, menuList);
                }

                //添加children属性
                startMenu["children"] = getChildrenList(childrenList);
            }
        }

        /**
         * 菜单排序
         * @param menuList
         */
        private void orderedMenuList(List<Dictionary<String, Object>> menuList)
        {
            // Same ascending show_order bubble sort as orderMenuList.
            if (menuList != null && menuList.Count > 0)
            {
                for (int i = 0; i < menuList.Count; i++)
                {
                    for (int j = 0; j < (menuList.Count - (i + 1)); j++)
                    {
                        Dictionary<String, Object> indexMenu = menuList[j];
                        Dictionary<String, Object> nextMenu = menuList[j + 1];

                        int indexOrder = int.Parse(indexMenu["show_order"].ToString());
                        int nextOrder = int.Parse(nextMenu["show_order"].ToString());
                        if (indexOrder > nextOrder)
                        {
                            Dictionary<String, Object> tempMenu = new Dictionary<String, Object>();
                            menuList[j] = nextMenu;
                            menuList[j + 1] = indexMenu;
                        }
                    }

                }
            }
        }

        /**
         * 获取子节点
         */
        private List<Dictionary<String, Object>> getChildrenList(List<Dictionary<String, Object>> menuList)
        {
            List<Dictionary<String, Object>> menuInfoList = new List<Dictionary<String, Object>>();

            foreach (Dictionary<String, Object> menu in menuList)
            {
                // A new dictionary is built for each node, so only menu_id, text, checked and
                // children reach the tree.
                Dictionary<String, Object> menuNew = new Dictionary<String, Object>();

                menuNew["menu_id"] = menu["menu_id"];
                menuNew["text"] = menu["menu_name"];

                // role_count must be boxed as a long; the unboxing cast throws for any other type.
                long roleCount = (long)menu["role_count"];
                if (roleCount > 0)
                {
                    // Only leaves with role_count above 0 are marked checked. Example: role_count
                    // 1 with no children gives checked true, but a linked menu that has children
                    // stays unmarked.
                    if (!menu.ContainsKey("children") || menu["children"] == null)
                    {
                        menuNew["checked"] = true;
                    }
                }

                // Leaves get children set to null.
                menuNew["children"] = menu.ContainsKey("children") ? menu["children"] : null;

                menuInfoList.Add(menuNew);
            }

            return menuInfoList;
        }

        /**
         * 保存角色的菜单权限
         * @param roleId
         * @param roleMenuList
         */
        public void setSysRoleMenu(String roleId, List<Dictionary<String, ParamBean>> roleMenuList)
        {
            //先删除角色菜单信息
            Dictionary<String, ParamBean> param = new Dictionary<String, ParamBean>();
            param.Add("roleId", new ParamBean(roleId));

            // Every existing link for the role is removed first, so a null or empty list leaves
            // the role with no menus.
            DaoRoleMenu.Instance.deleteSysRoleMenuByRoleId(param);

            if (roleMenuList != null && roleMenuList.Count > 0)
            {
                // New links are inserted only after the delete has returned.
                DaoRoleMenu.Instance.BatchAddData(roleMenuList, 500, 1000);
            }
        }
    }
}
