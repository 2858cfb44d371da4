/*
 * Defines the hourly sorting-efficiency report panel as a singleton whose constructor does all the
 * setup by calling Init. Init describes the columns: a platform id, one column per hour from 0点 to
 * 23点, a 总计 column and recordDate, the only date field. It passes them with DaoSortInfo.Instance
 * to a new PanelControl, which it gives a date-time picker setting and a line chart of integer
 * data. GetUserControl and GetPanelName then expose that control and the PANEL_NAME constant.
 */
using TorviTro.Views.TableControls.ReportRorm.Dao;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Chart;
using ChartUtil = CalraNor.Views.Panels.Chart.ChartUtil;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorviTro.Views.TableControls.ReportRorm
{
    // Common.Types.ColumnType below names the framework's column types
    using Common = CalraNor.Views.Common;

    /// <summary>
    /// 分拣信息报表
    /// </summary>
    class TableSortInfoReport : BaseTable, ITable
    {
        /**面板名称*/
        public const string PANEL_NAME = "TableSortInfoReport";
        /// <summary>
        /// Created by Init, which the constructor calls, so it is set before any caller gets the
        /// instance.
        /// </summary>
        private PanelControl control;
        /// <summary>
        /// Keyed by the database column name, which is also the first TableParams argument of each
        /// entry.
        /// </summary>
        private Dictionary<string, TableParams> fields;
        private static TableSortInfoReport instance;

        public TableSortInfoReport() { Init(); }
        /// <summary>
        /// The first read constructs the object and so builds the whole panel; later reads return
        /// that same panel.
        /// </summary>
        public static TableSortInfoReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableSortInfoReport();
                }
                return instance;
            }
        }

        /**
         * 初始化列,表格的一系列字段都在这里面进行初始化
         */
        public override void Init()
        {
            // Init builds a new map and a new control each time it runs, so calling it again
            // replaces the earlier panel.
            fields = new Dictionary<string, TableParams>();
            //这里由于难以实现自动配置字段,所以只能选择手动进行绑定了
            //其中:参数1为数据库字段 参数2为中文名称 参数3为是否显示在表格中 参数4为查询可用字段 参数5为修改可用字段
            //参数6为显示栏目 参数7为控件变量类型 参数8为控件绑定词条(可为null)
            fields.Add("platId", new TableParams("platId", "供件台", true, true, false, true, 1, Common.Types.ColumnType._STRING, null));
            // The hour columns differ from platId only in their names and in false instead of true
            // as the fourth argument. The keys must be unique, since Dictionary.Add throws
            // ArgumentException on a duplicate.
            fields.Add("0点", new TableParams("0点", "0点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("1点", new TableParams("1点", "1点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("2点", new TableParams("2点", "2点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("3点", new TableParams("3点", "3点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("4点", new TableParams("4点", "4点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("5点", new TableParams("5点", "5点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("6点", new TableParams("6点", "6点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("7点", new TableParams("7点", "7点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("8点", new TableParams("8点", "8点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("9点", new TableParams("9点", "9点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("10点", new TableParams("10点", "10点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("11点", new TableParams("11点", "11点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("12点", new TableParams("12点", "12点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("13点", new TableParams("13点", "13点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("14点", new TableParams("14点", "14点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("15点", new TableParams("15点", "15点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("16点", new TableParams("16点", "16点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("17点", new TableParams("17点", "17点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("18点", new TableParams("18点", "18点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("19点", new TableParams("19点", "19点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("20点", new TableParams("20点", "20点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("21点", new TableParams("21点", "21点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("22点", new TableParams("22点", "22点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            fields.Add("23点", new TableParams("23点", "23点", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            // 总计 differs from the hour columns only by 2 instead of 1 in the seventh argument.
            fields.Add("总计", new TableParams("总计", "总计", true, false, false, true, 2, Common.Types.ColumnType._STRING, null));
            // recordDate is the only field typed _DATE; like platId it has true as the fourth
            // argument, but unlike every other field it has false as the sixth.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, false, 1, Common.Types.ColumnType._DATE, null));
            /**
             * init new table control
             */
            control = new PanelControl();
            // The field map is fully filled before it is handed over together with this table and
            // DaoSortInfo.Instance.
            control.Init("整体效率", this, DaoSortInfo.Instance, fields, 25);
            control.SetDateTimePicket(0, 0, 0, 0, 0, 0, 0, 0, 23, 59);
            /**
             * CreateChat函数参数主要为设置图标的类型,数据类型,x轴截取的长度
             */
            control.CreateChart(SeriesChartType.Line, ChartUtil.ChartDataType._INT, 1, 10, null);
        }

        /**
         * when need show table pannel event ,user give this
         */
        public override UserControl GetUserControl()
        {
            // Returns the control built in Init.
            return control;
        }

        /**
         * get the user control name
         */
        public override string GetPanelName()
        {
            // Returns the PANEL_NAME constant.
            return PANEL_NAME;
        }


        /**
         * refresh data
         */
        public override void DoRefresh()
        {

        }

    }
}
