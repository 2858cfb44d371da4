/*
 * Builds the per-station counts report: one row per platId, with a total, many outcome counters
 * and a record time, read through DaoPackOffInfo. Init fills fourteen columns, then gives them
 * with the DAO to a new PanelControl titled 数据统计. It then sets the date picker and a line chart
 * whose legends name stations 1 to 12. The constructor runs Init, Instance keeps one shared
 * object, and GetUserControl and GetPanelName expose the control and its key to the host.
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
    class TablePackOffByPlatReport : BaseTable, ITable   
    {
        /// <summary>
        /// Key the host reads through GetPanelName; it matches the class name.
        /// </summary>
        public const string PANEL_NAME = "TablePackOffByPlatReport";

        /// <summary>
        /// Created anew in each Init and returned unchanged by GetUserControl.
        /// </summary>
        private PanelControl control;
        //要显示的字段
        private Dictionary<string, TableParams> fields;

        private static TablePackOffByPlatReport instance;
        /// <summary>
        /// Built on the first read, and every later read returns that same object.
        /// </summary>
        public static TablePackOffByPlatReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TablePackOffByPlatReport();
                }
                return instance;
            }
        }

        public TablePackOffByPlatReport() 
        {
            Init();    
        }

        /// <summary>
        /// Build the column map before control.Init, because that call receives it, and configure
        /// the date picker and chart only after the control exists. Calling Init again replaces the
        /// map and the control.
        /// </summary>
        public override void Init()
        { 
            fields = new Dictionary<string, TableParams>();
            // Each key matches its header text. Dictionary.Add throws ArgumentException on a
            // repeated key, so any new counter column needs a unique name.
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, false, true, 1, ColumnType.Number));
            fields.Add("总计", new TableParams("总计", "总计", true, true, false, true, 1, ColumnType.Number));
            fields.Add("正常分拣", new TableParams("正常分拣", "正常分拣", true, true, false, true, 1, ColumnType.Number));
            fields.Add("异常口", new TableParams("异常口", "异常口", true, true, false, true, 1, ColumnType.Number));
            fields.Add("锁格超时收容", new TableParams("锁格超时收容", "锁格超时收容", true, true, false, true, 1, ColumnType.Number));
            fields.Add("无格口收容", new TableParams("无格口收容", "无格口收容", true, true, false, true, 1, ColumnType.Number));
            fields.Add("无分拣方案", new TableParams("无分拣方案", "无分拣方案", true, true, false, true, 1, ColumnType.Number));
            fields.Add("无有效三段码", new TableParams("无有效三段码", "无有效三段码", true, true, false, true, 1, ColumnType.Number));
            fields.Add("有效补码落格", new TableParams("有效补码落格", "有效补码落格", true, true, false, true, 1, ColumnType.Number));
            fields.Add("有效补码无方案收容", new TableParams("有效补码无方案收容", "有效补码无方案收容", true, true, false, true, 1, ColumnType.Number));
            fields.Add("补码超时收容", new TableParams("补码超时收容", "补码超时收容", true, true, false, true, 1, ColumnType.Number));
            fields.Add("输入补码错误收容", new TableParams("输入补码错误收容", "输入补码错误收容", true, true, false, true, 1, ColumnType.Number));
            // The only column in this map that passes false as the fourth TableParams flag; every
            // other column passes true there.
            fields.Add("最大再循环2圈", new TableParams("最大再循环2圈", "最大再循环2圈", true, false, false, true, 1, ColumnType.Number));
            // The DateTime column; it passes false as its sixth flag, unlike the numeric columns
            // above.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, false, 1, ColumnType.DateTime));

            //查询条件（为空则不用拼写sql）
            control = new PanelControl();

            //eargs:(title,显示对象(DataGrid/UserControl),数据库操作对象,要扩展的功能(按钮比如查询响应事件),查询条件(null为不使用查询控件),
            //要显示的字段集,集合总数,开始页码,当前页码,否显示页码,是否显示分页控件)
            control.Init("数据统计", this, DaoPackOffInfo.Instance, fields, 25, 0, 0, true, true);
            //初始化时间控件
            control.SetDateTimePicket(0, 0, 0, 0, 0, 0, 0, 0, 23, 59);
            //参数1：图型  参数2：统计方式 参数3数据行开始的地方 参数4：chart的显列数,最后参数可自定义legend名称
            control.CreateChart(SeriesChartType.Line, ChartDataType.LineData, 1, 10, new string[] { "供件台号:1", "供件台号:2", "供件台号:3", "供件台号:4", "供件台号:5", "供件台号:6", "供件台号:7", "供件台号:8", "供件台号:9", "供件台号:10", "供件台号:11", "供件台号:12" });
        }

        public override UserControl GetUserControl()
        {
            // Returns the control that Init configured with this table, its DAO and its chart.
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
