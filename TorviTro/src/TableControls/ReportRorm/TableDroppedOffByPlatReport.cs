/*
 * Builds a per-station report panel: one row per platId, with a total, four outcome counts and a
 * record time, read through DaoDroppedOffInfo. Init fills the column map first, then passes it
 * with the DAO to a new PanelControl, sets the control's date picker and adds a line chart with
 * twelve station legends. GetUserControl hands that control to the host and GetPanelName gives its
 * fixed key. The constructor runs Init, and the static Instance builds one object on first access
 * and returns it after that.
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
    /// 落格分布
    /// </summary>
    class TableDroppedOffByPlatReport:BaseTable,ITable
    {
        /// <summary>
        /// Fixed key returned by GetPanelName; each report class in this folder uses its own class
        /// name in the same way.
        /// </summary>
        public const string PANEL_NAME = "TableDroppedOffByPlatReport";

        private PanelControl control;

        /// <summary>
        /// Keyed by column name. The first TableParams argument repeats the key and the second is
        /// the header text; here the two differ for 异常口件 and 无格口收容.
        /// </summary>
        private Dictionary<string, TableParams> fields;

        private static TableDroppedOffByPlatReport instance;
        /// <summary>
        /// Built lazily on the first read; later reads return the same object and its control.
        /// </summary>
        public static TableDroppedOffByPlatReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableDroppedOffByPlatReport();
                }
                return instance;
            }
        }

        /// <summary>
        /// Calls Init at once, so a new object owns a ready PanelControl before any caller asks for
        /// it.
        /// </summary>
        public TableDroppedOffByPlatReport() 
        {
            Init();
        }

        /// <summary>
        /// The order matters: fields must be filled before control.Init receives them, and the date
        /// picker and chart are set up only after that call. A second Init replaces both the map
        /// and the control, so GetUserControl then returns the new one.
        /// </summary>
        public override void Init()
        {
            //要显示的字段
            fields = new Dictionary<string, TableParams>();
            // Dictionary.Add throws ArgumentException on a repeated key, so each column name may
            // appear only once.
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, false, true, 1, ColumnType.Number));
            fields.Add("总计", new TableParams("总计", "总计", true, true, false, true, 1, ColumnType.Number));
            fields.Add("正常分拣", new TableParams("正常分拣", "正常分拣", true, true, false, true, 1, ColumnType.Number));
            fields.Add("异常口件", new TableParams("异常口件", "异常口", true, true, false, true, 1, ColumnType.Number));
            fields.Add("锁格超时收容", new TableParams("锁格超时收容", "锁格超时收容", true, true, false, true, 1, ColumnType.Number));
            fields.Add("无格口收容", new TableParams("无格口收容", "异常货件", true, true, false, true, 1, ColumnType.Number));
            // recordDate is the only DateTime column, and the only one here that passes false as
            // its sixth flag.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, false, 1, ColumnType.DateTime));

            //查询条件（为空则不用拼写sql）
            control = new PanelControl();

            //eargs:(title,显示对象(DataGrid/UserControl),数据库操作对象,要扩展的功能(按钮比如查询响应事件),查询条件(null为不使用查询控件),
            //要显示的字段集,集合总数,开始页码,当前页码,否显示页码,是否显示分页控件)
            control.Init("整体统计", this, DaoDroppedOffInfo.Instance, fields, 25, 0, 0, true, true);
            //初始化时间控件
            control.SetDateTimePicket(0, 0, 0, 0, 0, 0,0,0,23,59);
            //参数1：图型  参数2：统计方式 参数3数据行开始的地方 参数4：chart的显列数
            control.CreateChart(SeriesChartType.Line, ChartDataType.LineData, 1, 10, new string[] { "供件台号:1", "供件台号:2", "供件台号:3", "供件台号:4", "供件台号:5", "供件台号:6", "供件台号:7", "供件台号:8", "供件台号:9", "供件台号:10", "供件台号:11", "供件台号:12" });
        }

        public override UserControl GetUserControl()
        {
            // Returns the PanelControl created by the latest Init; this object has no other UI.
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
