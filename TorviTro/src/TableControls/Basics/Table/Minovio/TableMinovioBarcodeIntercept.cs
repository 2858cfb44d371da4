/*
 * Describes the barcode interception table and builds its on-screen panel. The constructor calls
 * Init, which fills a column dictionary and passes it, with DaoMinovioBarcodeIntercept.Instance,
 * to a new PanelControl. The host then reaches that control through GetUserControl and registers
 * it under the name from GetPanelName. Instance keeps one shared object, created on first read.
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
     * <summary>以uniqueId为唯一标识的表格容器子类,用于拦截条码</summary>
     */
    class TableMinovioBarcodeIntercept : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioBarcodeIntercept";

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
        private static TableMinovioBarcodeIntercept instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioBarcodeIntercept Instance
        {
            get
            {
                // Creation happens only on the first read, and later reads return the same object,
                // so its control and columns are shared. The constructor is public, so code that
                // calls new gets a separate object with its own control.
                if (instance == null)
                {
                    instance = new TableMinovioBarcodeIntercept();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioBarcodeIntercept() : base()
        {
            // Init has to run here, before anyone calls GetUserControl; until it runs, control and
            // fields are still null.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            // Each key repeats the column's first constructor argument. Dictionary.Add throws on a
            // key that is already present, so a new column needs a distinct key.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            // The barcode column uses the longer form with two extra flags and the number 2, while
            // des below uses the short form.
            fields.Add("barcode", new TableParams("barcode", "条码", false, true, true, true, 2));
            fields.Add("des", new TableParams("des", "备注", false, true));

            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.CommandStrNoParam));

            // 创建控件
            control = new PanelControl();
            control.Init("拦截条码", this, DaoMinovioBarcodeIntercept.Instance, fields, 25,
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
            // Returns the control built by the latest Init call. Calling Init again replaces it,
            // and any reference taken earlier still points at the old panel.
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
