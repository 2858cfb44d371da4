/*
 * Provides the "Actions" panel as a BaseTable and ITable. The lazily created Instance runs Init
 * through the constructor, GetPanelName reports PANEL_NAME, and GetUserControl hands out the
 * control field.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalraNor.Common.Model;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Dao;


namespace CalraNor.Views.Tables
{
    class TableActions : BaseTable, ITable
    {
        #region 变量区

        /// <summary>
        /// 目标类名
        /// </summary>
        public const string PANEL_NAME = "Actions";

        /// <summary>
        /// 参数设置界面
        /// </summary>
        private PanelControl control = null;

        /// <summary>
        /// 所需字段设置
        /// </summary>
        private Dictionary<string, TableParams> fields;

        #endregion

        #region 单例定义
        /// <summary>
        /// Created on first access. The constructor is public, so building one directly gives an
        /// object separate from this shared one.
        /// </summary>
        private static TableActions instance = null;
        public static TableActions Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableActions();
                }
                return instance;
            }
        }
        #endregion


        public TableActions()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// 获取控件
        /// </summary>
        /// <returns></returns>
        public override UserControl GetUserControl()
        {
            return control;
        }
        /// <summary>
        /// 获取模块名
        /// </summary>
        /// <returns></returns>
        public override string GetPanelName()
        {
            // The constant returned here is the name callers use to tell this table apart from the
            // other panels.
            return PANEL_NAME;
        }
        /// <summary>
        /// 执行刷新操作
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
