/*
 * Defines the message-management panel. The constructor runs Init, which registers the message
 * columns and an actions column from the base class, then builds a PanelControl tied to this table
 * and the DaoMessage singleton. GetUserControl returns that panel and GetPanelName returns
 * "Message".
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalraNor.Common.Model;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Dao;


namespace CalraNor.Views.Tables
{
    class TableMessage : BaseTable, ITable
    {
        #region 变量区

        /// <summary>
        /// 目标类名
        /// </summary>
        public const string PANEL_NAME = "Message";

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
        private static TableMessage instance = null;
        public static TableMessage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMessage();
                }
                return instance;
            }
        }
        #endregion


        public TableMessage()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            #region 参数设置区
            // A new map on every Init call; the column key and the first argument of each
            // TableParams are kept identical.
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "ID",
                true, true, false, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_number", new TableParams("mes_number", "编号",
                false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_title", new TableParams("mes_title", "标题",
                false, true, true, true, 2, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_type", new TableParams("mes_type", "类型",
                true, false, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("mes_url", new TableParams("mes_url", "链接",
                true, false, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            fields.Add("creator", new TableParams("creator", "创建人",
                true, false, true, true, 1, ColumnType.TYPE_TEXT_BOX));

            // Uses the time column type instead of a text box, unlike the other data columns here.
            fields.Add("create_time", new TableParams("create_time", "创建时间",
                true, false, false, true, 1, ColumnType.TYPE_TIME));
            //操作按钮
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.TYPE_ACTIONS));


            #endregion  参数设置区

            #region 初始化构造
            // Receives the finished map, so every column must be added before this point.
            control = new PanelControl();
            control.Init("信息管理", this, DaoMessage.Instance, fields, 25, 0, 2);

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
