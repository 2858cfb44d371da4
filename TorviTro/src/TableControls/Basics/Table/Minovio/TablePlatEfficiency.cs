/*
 * Describes a per-hour feed efficiency statistics table and builds its panel. Init defines 27
 * columns and hands them with DaoMinovioPlatEffiency.Instance to a new PanelControl with adding
 * rows switched off. The columns are platId, 24 hour columns keyed 0点 through 23点, a 总计 column and
 * a DateTime recordDate. Unlike the other tables here, it declares neither an id column nor an
 * Actions column. Instance keeps one shared object whose constructor runs Init, and the panel is
 * reached through GetUserControl.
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
     * <summary>以uniqueId为唯一标识的表格容器子类,供件台效率统计</summary>
     */
    class TablePlatEfficiency : BaseTable
    {
        /**
         * 表格的名字,注册时要用
         */
        public const String PANEL_NAME = "PlatEfficiency";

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
        private static TablePlatEfficiency instance = null;

        /**
         * 获取实例
         * 
         * <returns>返回实例</returns>
         */
        public static TablePlatEfficiency Instance
        {
            get
            {
                // The first read creates the object, and later reads return the same one, so the
                // 27-column panel is built only once through this path.
                if (instance == null)
                {
                    instance = new TablePlatEfficiency();
                }
                return instance;
            }
        }

        /**
         * <summary>构造方法</summary>
         */
        public TablePlatEfficiency() : base()
        {
            // Init runs during construction, so GetUserControl never sees a null control on an
            // object from Instance.
            Init();
        }

        /**
         * 初始化字段列表和表格控件
         */
        public override void Init()
        {
            // 字段参数列表
            fields = new Dictionary<String, TableParams>();
            // platId is the first column, and no id column is declared in this table. It uses the
            // long form with the number 2, as the leading columns of other tables do.
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 2));
            // Each hour column uses the same key and label, and the same four flags with no number
            // or ColumnType. The key has to match the hour field name the DAO supplies, character
            // for character.
            fields.Add("0点", new TableParams("0点", "0点", true, false, true, true));
            fields.Add("1点", new TableParams("1点", "1点", true, false, true, true));
            fields.Add("2点", new TableParams("2点", "2点", true, false, true, true));
            fields.Add("3点", new TableParams("3点", "3点", true, false, true, true));
            fields.Add("4点", new TableParams("4点", "4点", true, false, true, true));
            fields.Add("5点", new TableParams("5点", "5点", true, false, true, true));
            fields.Add("6点", new TableParams("6点", "6点", true, false, true, true));
            fields.Add("7点", new TableParams("7点", "7点", true, false, true, true));
            fields.Add("8点", new TableParams("8点", "8点", true, false, true, true));
            fields.Add("9点", new TableParams("9点", "9点", true, false, true, true));
            fields.Add("10点", new TableParams("10点", "10点", true, false, true, true));
            fields.Add("11点", new TableParams("11点", "11点", true, false, true, true));
            fields.Add("12点", new TableParams("12点", "12点", true, false, true, true));
            fields.Add("13点", new TableParams("13点", "13点", true, false, true, true));
            fields.Add("14点", new TableParams("14点", "14点", true, false, true, true));
            fields.Add("15点", new TableParams("15点", "15点", true, false, true, true));
            fields.Add("16点", new TableParams("16点", "16点", true, false, true, true));
            fields.Add("17点", new TableParams("17点", "17点", true, false, true, true));
            fields.Add("18点", new TableParams("18点", "18点", true, false, true, true));
            fields.Add("19点", new TableParams("19点", "19点", true, false, true, true));
            fields.Add("20点", new TableParams("20点", "20点", true, false, true, true));
            fields.Add("21点", new TableParams("21点", "21点", true, false, true, true));
            fields.Add("22点", new TableParams("22点", "22点", true, false, true, true));
            fields.Add("23点", new TableParams("23点", "23点", true, false, true, true));
            // 总计 uses the same four flags as the hour columns. Its key is a literal string like
            // theirs, so it must match the data exactly.
            fields.Add("总计", new TableParams("总计", "总计", true, false, true, true));
            // recordDate passes false as its fourth flag, where every other DateTime column in
            // these tables passes true.
            fields.Add("recordDate", new TableParams("recordDate", "时间", true, true, false, false, 1, ColumnType.DateTime));

            // 创建控件
            control = new PanelControl();
            // The DAO singleton name is spelled DaoMinovioPlatEffiency and must be referenced
            // exactly so. With both numeric flags 0, the panel is single-line and has adding rows
            // switched off.
            control.Init("24小时供件效率统计", this, DaoMinovioPlatEffiency.Instance, fields, 25,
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
            // Returns the control built by the latest Init call. Calling Init again would build a
            // new 27-column panel and leave earlier references on the old one.
            return control;
        }

        /**
         * 获取面板名称,用于注册在面板管理单子
         *
         * <returns>返回面板名称字符串</returns>
         */
        public override string GetPanelName()
        {
            // This name has no Minovio prefix, unlike the other tables, so it must be looked up
            // by this exact string.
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
