/*
 * Describes the read-only scan record table and builds its panel. Init defines an id and ten data
 * columns, ending with a DateTime scan time, and passes them with DaoMinovioScannedInfo.Instance
 * to a new PanelControl. Both numeric flags are set to 0 there. No Actions column is declared, so
 * there are no row buttons. Instance, the constructor's Init call, GetUserControl and GetPanelName
 * work as in the other Minovio tables.
 */
using Newtonsoft.Json.Linq;
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Views.Common.Beans;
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
     * <summary>以uniqueId为唯一标识的表格容器子类,用于扫描记录</summary>
     */
    class TableMinovioScannedInfo : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioScannedInfo";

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
        private static TableMinovioScannedInfo instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioScannedInfo Instance
        {
            get
            {
                // The first read creates the object, and every later read returns it with the same
                // control.
                if (instance == null)
                {
                    instance = new TableMinovioScannedInfo();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioScannedInfo() : base()
        {
            // Calling Init in the constructor means the object is never handed out without its
            // columns.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            // Every column in this table passes true as its first flag, matching id, unlike the
            // editable tables where data columns pass false.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            // Code1 through reason use the long form with false as the second flag. barcode and
            // the shorter columns pass true.
            fields.Add("Code1", new TableParams("Code1", "1段码", true, false, true, true, 2));
            fields.Add("Code2", new TableParams("Code2", "2段码", true, false, true, true, 2));
            fields.Add("Code3", new TableParams("Code3", "3段码", true, false, true, true, 2));
            fields.Add("reason", new TableParams("reason", "原因", true, false, true, true, 2));
            fields.Add("weight", new TableParams("weight", "重量", true, true));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true));
            fields.Add("workerNo", new TableParams("workerNo", "工号", true, true));
            fields.Add("sortInfoMode", new TableParams("sortInfoMode", "分拣模式", true, true));
            // recordDate is the one DateTime column. Its flags match the DateTime columns in the
            // departure and slot pack tables.
            fields.Add("recordDate", new TableParams("recordDate", "扫描时间", true, true, false, true, 1, ColumnType.DateTime));

            // 创建控件
            control = new PanelControl();
            // Both numeric flags are 0 here, so, per the trailing comments, this panel is
            // single-line and does not support adding rows.
            control.Init("扫描记录", this, DaoMinovioScannedInfo.Instance, fields, 25,
                        0, // 是否多行显示
                        0, // 是否支持添加 0 不支持 1 支持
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
