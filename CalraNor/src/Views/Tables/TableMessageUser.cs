/*
 * Defines the user-message panel. The constructor first registers a module named by PANEL_NAME
 * with ActionManage, then runs Init. Init registers the message columns, a status drop-down and
 * two button columns, builds a PanelControl over the DaoMessageUser singleton, and hooks the
 * "BtnOpen" column's click to Open_Click. DoRefresh has the main window's top menu reload its user
 * messages.
 */
using System.Collections.Generic;
using System.Windows;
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
    public class TableMessageUser : BaseTable, ITable
    {
        #region 变量区

        /// <summary>
        /// 目标类名
        /// </summary>
        public const string PANEL_NAME = "MessageUser";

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
        /// Created on first access. Building the class directly runs the module registration and
        /// Init again.
        /// </summary>
        private static TableMessageUser instance = null;
        public static TableMessageUser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMessageUser();
                }
                return instance;
            }
        }
        #endregion


        /// <summary>
        /// Registers the module before Init builds the panel, so it already exists when the panel
        /// is set up.
        /// </summary>
        public TableMessageUser()
        {
            ActionManage.Instance.CreatModule(PANEL_NAME, "用户信息");
            Init();
        }

        /// <summary>
        /// Maps each read status to its drop-down item. The empty key gives the "All" choice, then
        /// the unread and read values from ConstManage. Equal keys would make Add throw.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetStatusList()
        {
            Dictionary<string, ComboxItemBean> itemList = new Dictionary<string, ComboxItemBean>();
            itemList.Add("", new ComboxItemBean("", "全部"));
            itemList.Add(ConstManage.CONST_VALUE_MESSAGE_STATUS_NOREAD, new ComboxItemBean(ConstManage.CONST_VALUE_MESSAGE_STATUS_NOREAD, "未读"));
            itemList.Add(ConstManage.CONST_VALUE_MESSAGE_STATUS_READ, new ComboxItemBean(ConstManage.CONST_VALUE_MESSAGE_STATUS_READ, "已读"));

            return itemList;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            #region 参数设置区
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "ID",
                true, false, false, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_title", new TableParams("mes_title", "消息名",
                true, false, true, true, 2, ColumnType.TYPE_TEXT_BOX));

            fields.Add("type_name", new TableParams("type_name", "类型",
                true, false, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_status", new TableParams("mes_status", "状态",
                true, false, true, true, 1, ColumnType.TYPE_LIST, GetStatusList()));


            fields.Add("create_time", new TableParams("create_time", "创建时间",
                true, true, false, true, 1, ColumnType.TYPE_TIME));

            // A button column; its key "BtnOpen" is the name used below to attach the click
            // handler.
            fields.Add("BtnOpen", new TableParams("BtnOpen", "详情",
                false, false, false, true, 1, ColumnType.TYPE_BUTTON));

            fields.Add("delete", new TableParams("delete", "删除",
                true, false, false, true, 1, ColumnType.TYPE_BUTTON));


            #endregion  参数设置区

            #region 初始化构造
            control = new PanelControl();
            control.Init("信息管理", this, DaoMessageUser.Instance, fields, 25, 0, 2);
            // Runs after control.Init because it goes through the panel's manage member. The key
            // must match the button column's key above.
            control.manage.ResiterButtonClickEvent("BtnOpen", Open_Click);
            #endregion
        }

        private void Open_Click(object sender, RoutedEventArgs e)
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
            return PANEL_NAME;
        }
        /// <summary>
        /// 执行刷新操作
        /// </summary>
        public override void DoRefresh()
        {
            // Goes through the shared main window reference, so that window and its top menu must
            // exist when DoRefresh is called.
            RenbeviaParams.Instance.AppMainWindow.MenuTop.InitUserMessage();
        }
    }
}
