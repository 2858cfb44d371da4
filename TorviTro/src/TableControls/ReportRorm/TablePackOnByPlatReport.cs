/*
 * Builds the per-station hourly report: one row per platId, with a count column for each hour from
 * 0点 to 23点, a total and a record time, read through DaoPackOnInfo. Init fills the 27 columns,
 * then hands them with the DAO to a new PanelControl titled 供件效率统计. It then sets that control's
 * date picker and a line chart whose twelve legends name stations 1 to 12. The constructor runs
 * Init, Instance shares one object, and the host reaches the control through GetUserControl and
 * the fixed key through GetPanelName.
 */
using TorviTro.Views.TableControls.ReportRorm.Dao;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Chart.ChartUtil;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorviTro.Views.TableControls.ReportRorm
{
    /// <summary>
    /// 供件统计
    /// </summary>
    class TablePackOnByPlatReport : BaseTable, ITable   
    {
        public const string PANEL_NAME = "TablePackOnByPlatReport";

        /// <summary>
        /// The single UI this class exposes; Init replaces it each time it runs.
        /// </summary>
        private PanelControl control;
        //要显示的字段
        private Dictionary<string, TableParams> fields;

        private static TablePackOnByPlatReport instance;
        /// <summary>
        /// Created lazily on the first read and reused by every later read.
        /// </summary>
        public static TablePackOnByPlatReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TablePackOnByPlatReport();
                }
                return instance;
            }
        }

        public TablePackOnByPlatReport() 
        {
            Init();    
        }

        /// <summary>
        /// The order matters: the map is filled before control.Init receives it, and the date
        /// picker and chart calls come after the control is built. With one station column, 24 hour
        /// columns, a total and recordDate, the map holds 27 entries.
        /// </summary>
        public override void Init()
        { 
            fields = new Dictionary<string, TableParams>();
            // platId is the row key column and passes true as the fourth flag, while the hourly
            // columns below pass false there.
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, false, true, 1, ColumnType.Number));
            // The hour columns run in insertion order from 0点 through 23点, one per hour.
            // Dictionary.Add throws on a repeated key, so each hour name must stay unique.
            fields.Add("0点", new TableParams("0点", "0点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("1点", new TableParams("1点", "1点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("2点", new TableParams("2点", "2点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("3点", new TableParams("3点", "3点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("4点", new TableParams("4点", "4点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("5点", new TableParams("5点", "5点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("6点", new TableParams("6点", "6点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("7点", new TableParams("7点", "7点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("8点", new TableParams("8点", "8点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("9点", new TableParams("9点", "9点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("10点", new TableParams("10点", "10点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("11点", new TableParams("11点", "11点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("12点", new TableParams("12点", "12点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("13点", new TableParams("13点", "13点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("14点", new TableParams("14点", "14点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("15点", new TableParams("15点", "15点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("16点", new TableParams("16点", "16点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("17点", new TableParams("17点", "17点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("18点", new TableParams("18点", "18点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("19点", new TableParams("19点", "19点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("20点", new TableParams("20点", "20点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("21点", new TableParams("21点", "21点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("22点", new TableParams("22点", "22点", true, false, false, true, 1, ColumnType.Number));
            fields.Add("23点", new TableParams("23点", "23点", true, false, false, true, 1, ColumnType.Number));
            // The only column here that passes 2 as the seventh TableParams argument; all the
            // others pass 1.
            fields.Add("总计", new TableParams("总计", "总计", true, false, false, true, 2, ColumnType.Number));
            // The DateTime column; it alone passes false as its sixth flag.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, false, 1, ColumnType.DateTime));

            //查询条件（为空则不用拼写sql）
            control = new PanelControl();

            //eargs:(title,显示对象(DataGrid/UserControl),数据库操作对象,要扩展的功能(按钮比如查询响应事件),查询条件(null为不使用查询控件),
            //要显示的字段集,集合总数,开始页码,当前页码,否显示页码,是否显示分页控件)
            control.Init("供件效率统计", this, DaoPackOnInfo.Instance, fields, 25, 0, 0, true, true);
            //初始化时间控件
            control.SetDateTimePicket(0, 0, 0, 0, 0, 0, 0, 0, 23, 59);
            //参数1：图型  参数2：统计方式 参数3数据行开始的地方 参数4：chart的显列数
            control.CreateChart(SeriesChartType.Line, ChartDataType.LineData, 1, 10, new string[] { "供件台号:1", "供件台号:2", "供件台号:3", "供件台号:4", "供件台号:5", "供件台号:6", "供件台号:7", "供件台号:8", "供件台号:9", "供件台号:10", "供件台号:11", "供件台号:12" });
        }

        public override UserControl GetUserControl()
        {
            // Returns the PanelControl that holds this table's fields, its DAO and the chart from
            // Init.
            return control;
        }

        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        public override void DoRefresh()
        {

        }
    }
}
