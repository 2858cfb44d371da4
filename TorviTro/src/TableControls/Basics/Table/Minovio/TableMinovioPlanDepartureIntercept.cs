/*
 * Describes the departure interception plan table and builds its panel. Init defines the id, three
 * code columns and an interception site column, adds an Actions column, and passes them with
 * DaoMinovioPlanDepartureIntercept.Instance to a new PanelControl. Instance yields one shared
 * object whose constructor runs Init. The host then uses GetUserControl and GetPanelName.
 */
using Newtonsoft.Json.Linq;
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    /**
     * <summary>以uniqueId为唯一标识的表格容器子类,用于拦截方案</summary>
     */
    class TableMinovioPlanDepartureIntercept : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioPlanDepartureIntercept";

        /**
         * 内部控件对象
         */
        private PanelControl control;

        /**
         * 表格字段类型列表
         */
        private Dictionary<String, TableParams> fields; // 字段参数列表

        /**
         * 实例
         */
        private static TableMinovioPlanDepartureIntercept instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioPlanDepartureIntercept Instance
        {
            get
            {
                // The object is built on the first read only and reused on every read after it.
                if (instance == null)
                {
                    instance = new TableMinovioPlanDepartureIntercept();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioPlanDepartureIntercept() : base()
        {
            // Init must complete here so control and fields are ready when the object is returned.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            // Only Code1 uses the long form with the number 2, while Code2 and Code3 use the short
            // form.
            fields.Add("Code1", new TableParams("Code1", "1段码", false, true, true, true, 2));
            fields.Add("Code2", new TableParams("Code2", "2段码", false, true));
            // Code3 and interceptSiteName pass false as their second flag, where Code2 passes
            // true. Their behaviour therefore differs from Code2 in whatever way PanelControl
            // gives that flag.
            fields.Add("Code3", new TableParams("Code3", "3段码", false, false));
            fields.Add("interceptSiteName", new TableParams("interceptSiteName", "拦截网点", false, false));
            // The Actions column has no blank line before it here, unlike the other tables, but it
            // is built the same way.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.CommandStrNoParam));

            // 创建控件
            control = new PanelControl();
            // The flags match the other editable tables, so adding rows is switched on for this
            // panel.
            control.Init("拦截方案", this, DaoMinovioPlanDepartureIntercept.Instance, fields, 25,
                        1, // 是否多行显示
                        1, // 是否支持添加 0 不支持 1 支持
                        true); // 是否可刷新 
        }

        /**
         * 获取表格控件
         * <returns>控件对象</returns>
         */
        public override UserControl GetUserControl()
        {
            return control;
        }

        /**
         * 获取面板名称,用于注册在面板管理单子
         *
         * <returns>返回面板名称字符串</returns>
         */
        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        /**
         * 执行刷新操作
         */
        public override void DoRefresh()
        {
        }
    }
}
