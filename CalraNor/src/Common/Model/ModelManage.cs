using CalraNor.Common.Log;
using CalraNor.Heper.Database;
using CalraNor.Views.Common.Types;

using System;
using System.Collections.Generic;

namespace CalraNor.Common.Model
{
    /// <summary>
    /// 模型管理器
    /// </summary>
    internal class ModelManage
    {
        /// <summary>
        /// 静态实例
        /// </summary>
        private static ModelManage instance;

        /// <summary>
        /// 静态实例
        /// </summary>
        public static ModelManage Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new ModelManage();
                }
                return instance;
            }
        }
        #region 属性定义
        /// <summary>
        /// 显示Sql
        /// </summary>
        private bool showSql = false;

        /// <summary>
        /// 捕获异常
        /// </summary>
        private bool catchError = false;
        #endregion

        #region 模型设置
        /// <summary>
        /// 设置数据库
        /// </summary>
        /// <param name="type">数据库类型</param>
        public void SetDatabaseType(DatabaseType type)
        {
            // Every value other than Mysql, including any enum member added later, selects
            // "defaultO".
            if (type == DatabaseType.Mysql)
            {
                DbManager.Instance.SetDefaultDbHelper("defaultM");
            }
            else
            {
                DbManager.Instance.SetDefaultDbHelper("defaultO");
            }
        }
        /// <summary>
        /// 设置数据库
        /// </summary>
        /// <param name="key">数据库key</param>
        public void SetDatabaseType(string key)
        {
            // The key is passed through unchecked; DbManager decides what an unknown key does.
            DbManager.Instance.SetDefaultDbHelper(key);
        }
        /// <summary>
        /// 显示Sql
        /// </summary>
        /// <param name="flag"></param>
        public void SetShowSql(bool flag)
        {
            showSql = flag;
        }
        /// <summary>
        /// 捕获异常
        /// </summary>
        /// <param name="flag"></param>
        public void SetCatchError(bool flag)
        {
            catchError = flag;
        }
        /// <summary>
        /// 设置工作区布局模式
        /// </summary>
        /// <param name="mode">模式</param>
        public void SetLayoutMode(LayoutMode mode)
        {
            RenbeviaParams.Instance.Layout = mode;
        }
        /// <summary>
        /// 设置工具栏显示
        /// </summary>
        /// <param name="win">工具栏对象</param>
        /// <param name="flag">显示否</param>
        public void SetToolsBarShow(MainControl win, bool flag)
        {
            // This can only hide a panel. Passing true leaves the current height alone, so a panel
            // collapsed to 0 earlier stays collapsed.
            if (!flag)
            {
                win.PanelTools.Height = 0;
            }
        }
        /// <summary>
        /// 设置快捷按钮栏显示
        /// </summary>
        /// <param name="win">工具栏对象</param>
        /// <param name="flag">显示否</param>
        public void SetShortcutShow(MainControl win, bool flag)
        {
            if (!flag)
            {
                win.PanelShortcuts.Height = 0;
            }
        }
        /// <summary>
        /// 设置菜单栏显示
        /// </summary>
        /// <param name="win">工具栏对象</param>
        /// <param name="flag">显示否</param>
        public void SetMenuShow(MainControl win, bool flag)
        {
            if (!flag)
            {
                win.PanelMenu.Height = 0;
            }
        }

        /// <summary>
        /// 处理异常
        /// </summary>
        /// <param name="e"></param>
        public void DoException(Exception e)
        {
            // A true flag rethrows to the caller. With the flag false, the exception is swallowed
            // and this method returns normally.
            if (catchError)
            {
                throw e;
            }
        }
        /// <summary>
        /// 处理显示Sql
        /// </summary>
        /// <param name="sql"></param>
        public void DoShowSql(string sql)
        {
            if (showSql)
            {
                // "【Sql】" goes in as the method name, so the entry reads "[time] select
                // ...【方法:【Sql】】【线程:n】". Nothing is written unless SetShowSql(true) was called.
                Logger.LogDebug("【Sql】", sql);
            }
        }

        /// <summary>
        /// 处理显示Sql
        /// </summary>
        /// <param name="sql"></param>
        public void DoShowSql(List<string> sql)
        {
        }
        #endregion
    }
}
