/*
 * Defines the message-type panel. The constructor runs Init, which registers the type columns,
 * including an is_edit drop-down built by GetEditList, and an actions column from the base class.
 * It then builds a PanelControl with this table and the DaoMessageType singleton. GetUserControl
 * returns that panel and GetPanelName returns "MessageType".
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
    class TableMessageType : BaseTable, ITable
    {
        #region 变量区

        /// <summary>
        /// 目标类名
        /// </summary>
        public const string PANEL_NAME = "MessageType";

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
        /// Created on first access. Building the class directly gives a separate panel.
        /// </summary>
        private static TableMessageType instance = null;
        public static TableMessageType Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMessageType();
                }
                return instance;
            }
        }
        #endregion


        public TableMessageType()
        {
            Init();
        }
        /// <summary>
        /// Maps each stored is_edit value to its drop-down item. The empty key gives the "All"
        /// choice, then the not-editable and editable values from ConstManage. Equal keys would
        /// make Add throw.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetEditList()
        {
            Dictionary<string, ComboxItemBean> goalTypeList = new Dictionary<string, ComboxItemBean>();
            goalTypeList.Add("", new ComboxItemBean("", "全部"));
            goalTypeList.Add(ConstManage.CONST_VALUE_IS_EDIT_NO, new ComboxItemBean(ConstManage.CONST_VALUE_IS_EDIT_NO, "不可编辑"));
            goalTypeList.Add(ConstManage.CONST_VALUE_IS_EDIT_YES, new ComboxItemBean(ConstManage.CONST_VALUE_IS_EDIT_YES, "可编辑"));

            return goalTypeList;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            #region 参数设置区
            // Rebuilt on every Init call along with the panel below.
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "ID",
                true, true, false, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("type_name", new TableParams("type_name", "类型名",
                false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("parent_id", new TableParams("parent_id", "父级ID",
                false, true, true, true, 2, ColumnType.TYPE_TEXT_BOX));

            // Drop-down column whose choices come from a new map built by GetEditList.
            fields.Add("is_edit", new TableParams("is_edit", "是否编辑",
                false, true, true, true, 1, ColumnType.TYPE_LIST, GetEditList()));


            //操作按钮
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.TYPE_ACTIONS));


            #endregion  参数设置区

            #region 初始化构造
            // Built last, from the complete map and the DaoMessageType singleton.
            control = new PanelControl();
            control.Init("信息管理", this, DaoMessageType.Instance, fields, 25, 1, 2);

            #endregion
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
