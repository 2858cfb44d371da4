/*
 * Defines the connection-list panel. Init fills a dictionary of column settings keyed by column
 * name, fed by three drop-down helpers and an actions column from the base class. It then builds a
 * PanelControl from this table, the DaoLink singleton and those settings. The constructor runs
 * Init, so the panel exists as soon as Instance is first read; GetUserControl returns it and
 * GetPanelName returns "LinkList".
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Dao;

namespace CalraNor.Views.Tables
{
    public class TableLink : BaseTable, ITable
    {
        #region 变量区

        /// <summary>
        /// 目标类名
        /// </summary>
        public const string PANEL_NAME = "LinkList";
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
        /// Created on first access. Constructing the class directly builds a second, separate
        /// panel.
        /// </summary>
        private static TableLink instance = null;
        public static TableLink Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableLink();
                }
                return instance;
            }
        }
        #endregion


        public TableLink()
        {
            Init();
        }
        /// <summary>
        /// Builds a new value-to-item map for the is_server drop-down. The empty key is the "All"
        /// choice, followed by the client and server values from ConstManage. Add throws if two
        /// keys are equal, so these constants must differ from each other and from the empty
        /// string.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetLinkTypeList()
        {
            Dictionary<string, ComboxItemBean> goalTypeList = new Dictionary<string, ComboxItemBean>();
            goalTypeList.Add("", new ComboxItemBean("", "全部"));
            goalTypeList.Add(ConstManage.CONST_VALUE_LINK_TYPE_CLIENT, new ComboxItemBean(ConstManage.CONST_VALUE_LINK_TYPE_CLIENT, "客户端"));
            goalTypeList.Add(ConstManage.CONST_VALUE_LINK_TYPE_SERVER, new ComboxItemBean(ConstManage.CONST_VALUE_LINK_TYPE_SERVER, "服务端"));

            return goalTypeList;
        }
        /// <summary>
        /// Same shape for conn_always: the empty key for "All", then the manual and automatic
        /// connection values.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetConnTypeList()
        {
            Dictionary<string, ComboxItemBean> goalTypeList = new Dictionary<string, ComboxItemBean>();
            goalTypeList.Add("", new ComboxItemBean("", "全部"));
            goalTypeList.Add(ConstManage.CONST_VALUE_CONN_ALWAYS_NO, new ComboxItemBean(ConstManage.CONST_VALUE_CONN_ALWAYS_NO, "手动连接"));
            goalTypeList.Add(ConstManage.CONST_VALUE_CONN_ALWAYS_YES, new ComboxItemBean(ConstManage.CONST_VALUE_CONN_ALWAYS_YES, "自动连接"));

            return goalTypeList;
        }
        /// <summary>
        /// Same shape for is_valid: the empty key for "All", then the valid and invalid values.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetValidTypeList()
        {
            Dictionary<string, ComboxItemBean> goalTypeList = new Dictionary<string, ComboxItemBean>();
            goalTypeList.Add("", new ComboxItemBean("", "全部"));
            goalTypeList.Add(ConstManage.CONST_VALUE_STATUS_VALID, new ComboxItemBean(ConstManage.CONST_VALUE_STATUS_VALID, "有效"));
            goalTypeList.Add(ConstManage.CONST_VALUE_STATUS_INVALID, new ComboxItemBean(ConstManage.CONST_VALUE_STATUS_INVALID, "无效"));

            return goalTypeList;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            #region 参数设置区
            // Each run of Init replaces both the field map and the panel, so after a later call
            // GetUserControl returns the new panel.
            fields = new Dictionary<string, TableParams>();

            // The first argument repeats the dictionary key. List columns also take one of the
            // choice maps built above, and each call builds a new map, so no two columns share
            // one.
            fields.Add("id", new TableParams("id", "ID",
                true, true, false, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("link_ip", new TableParams("link_ip", "IP",
                false, true, true, true, 2, ColumnType.TYPE_TEXT_BOX));

            fields.Add("link_port", new TableParams("link_port", "端口",
                false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("link_key", new TableParams("link_key", "Key",
                false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("is_server", new TableParams("is_server", "是否服务端",
                false, true, true, true, 1, ColumnType.TYPE_LIST, GetLinkTypeList()));

            fields.Add("conn_always", new TableParams("conn_always", "是否重连",
                false, true, true, true, 1, ColumnType.TYPE_LIST, GetConnTypeList()));

            fields.Add("is_valid", new TableParams("is_valid", "是否有效",
                false, true, true, true, 1, ColumnType.TYPE_LIST, GetValidTypeList()));

            fields.Add("description", new TableParams("description", "备注",
                false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            //操作按钮
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.TYPE_ACTIONS));


            #endregion  参数设置区

            #region 初始化构造
            // The panel is built only after every column is registered, because its Init receives
            // the complete map.
            control = new PanelControl();
            control.Init("连接列表", this, DaoLink.Instance, fields, 25, 1, 2);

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
