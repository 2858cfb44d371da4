/*
 * Sets up the throughput report panel, whose query interval in minutes is picked from a combo box.
 * Init builds three fields (recordDate, tpkey, total) and passes them with
 * DaoThruputGeneral.Instance to a PanelControl. It then adds the combo box as a condition field
 * and creates a line chart of float data. Changing the selection passes the chosen item text to
 * DaoThruputGeneral.Instance.setInternal, so the interval is held on that shared instance and not
 * on this panel.
 */
using TorviTro.Views.TableControls.ReportRorm.Dao;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Chart;
using ChartUtil = CalraNor.Views.Panels.Chart.ChartUtil;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;

namespace TorviTro.Views.TableControls.ReportRorm
{
    // Common.Types.ColumnType below names the framework's column types
    using Common = CalraNor.Views.Common;

    /// <summary>
    /// 吞吐量报表
    /// </summary>
    class TableThrouputByHourReport : BaseTable, ITable
    {
        /**面板名称*/
        public const string PANEL_NAME = "ThrouputByHour";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Field initializers run before the constructor body calls Init, so this box already
        /// exists when CreateComboBox fills it.
        /// </summary>
        ComboBox box = new ComboBox();
        private static TableThrouputByHourReport instance;

        public TableThrouputByHourReport() { Init(); }
        public static TableThrouputByHourReport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableThrouputByHourReport();
                }
                return instance;
            }
        }

        /**
         * 初始化列,表格的一系列字段都在这里面进行初始化
         */
        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            //这里由于难以实现自动配置字段,所以只能选择手动进行绑定了
            //其中:参数1为数据库字段 参数2为中文名称 参数3为是否显示在表格中 参数4为查询可用字段 参数5为修改可用字段
            //参数6为显示栏目 参数7为控件变量类型 参数8为控件绑定词条(可为null)
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, false, 1, Common.Types.ColumnType._DATE, null));
            // A second _DATE field next to recordDate, labelled as the time shifted by the
            // interval.
            fields.Add("tpkey", new TableParams("tpkey", "记录时间(向后间隔)", true, false, false, true, 1, Common.Types.ColumnType._DATE, null));
            fields.Add("total", new TableParams("total", "票数", true, false, false, true, 1, Common.Types.ColumnType._STRING, null));
            /**
             * init new table control
             */
            control = new PanelControl();
            control.Init("吞吐量概览", this, DaoThruputGeneral.Instance, fields, 25);

            // Registers the box under the key intervalCb; CreateComboBox has set it up completely
            // before it is handed over.
            control.CreateConditionField("intervalCb", "间隔(分钟)", CreateComboBox());
            /**
             * CreateChat函数参数主要为设置图标的类型,数据类型,x轴截取的长度
             */
            control.CreateChart(SeriesChartType.Line, ChartUtil.ChartDataType._FLOAT, 10, 10, null);
        }

        private ComboBox CreateComboBox()
        {
            box.Width = 50;
            box.Height = 20;
            box.Items.Add("1");
            box.Items.Add("3");
            box.Items.Add("5");
            box.Items.Add("10");
            box.Items.Add("15");
            box.Items.Add("20");
            box.Items.Add("30");
            box.Items.Add("45");
            box.Items.Add("60");
            box.Items.Add("1440");
            // Index 1 starts the box on 3. The handler is attached only after this line, so the
            // initial selection does not call setInternal and DaoThruputGeneral keeps whatever
            // interval it already had.
            box.SelectedIndex = 1;
            box.SelectionChanged += Box_SelectionChanged;
            return box;
        }

        private void Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no SelectedValuePath set, SelectedValue is the chosen item itself, one of
                // the strings above such as "15". Any exception, such as a null SelectedValue, is
                // swallowed and leaves the earlier interval in place.
                if (box.SelectedValue.ToString().Length > 0)
                {
                    DaoThruputGeneral.Instance.setInternal(box.SelectedValue.ToString());
                }
            }
            catch (Exception)
            {
            }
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
