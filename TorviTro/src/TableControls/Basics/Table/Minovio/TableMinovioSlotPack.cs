/*
 * Describes the read-only slot pack record table and builds its panel. Init defines id, slot,
 * package, type and a DateTime record time, with no Actions column, then passes them with
 * DaoMinovioSlotPack.Instance to a new PanelControl. Adding rows is off there. Instance returns
 * one shared object whose constructor runs Init, and the host uses GetUserControl and
 * GetPanelName.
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
     * <summary>以uniqueId为唯一标识的表格容器子类,打包记录</summary>
     */
    class TableMinovioSlotPack : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "MinovioSlotPack";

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
        private static TableMinovioSlotPack instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TableMinovioSlotPack Instance
        {
            get
            {
                // The object is built once, on first read, and shared afterwards.
                if (instance == null)
                {
                    instance = new TableMinovioSlotPack();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TableMinovioSlotPack() : base()
        {
            // Init sets fields and control here, so neither is null once construction ends.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            // As in the scan record table, every column passes true as its first flag.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false));
            // slot alone uses the long form with the number 2. package and type use the short
            // form.
            fields.Add("slot", new TableParams("slot", "格口号", true, true, true, true, 2));
            fields.Add("package", new TableParams("package", "包号", true, true));
            fields.Add("type", new TableParams("type", "操作类型", true, true));
            // recordDate is typed ColumnType.DateTime with the same flags as the scan time column.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DateTime));

            // 创建控件
            control = new PanelControl();
            // With both numeric flags 0, this panel is single-line and has adding rows switched
            // off.
            control.Init("打包记录", this, DaoMinovioSlotPack.Instance, fields, 25,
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
