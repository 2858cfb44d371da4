/*
 * Builds the 错分记录 panel and adds an import button to it. Init registers fourteen columns, passes
 * them with DaoErrorReport.Instance to a PanelControl, and then adds a right-side button wired to
 * ErrorReport_Click. That handler calls two init methods on the DAO and asks the user for an Excel
 * file. It reads the file's Sheet1 through the DAO and checks that the sheet has the columns 单号,
 * 错发扫描网点 and 正确网点. Only when all three are present does it refresh the panel through
 * control.manage.
 */
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    class TableMinovioErrorReport : BaseTable
    {
        public new const string PANEL_NAME = "MinovioErrorReport";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableMinovioErrorReport instance;  //声明一个静态对象. 
        /// <summary>
        /// The first read creates the object and panel, and every later read returns that cached
        /// object.
        /// </summary>
        public static TableMinovioErrorReport Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableMinovioErrorReport();
                return instance;
            }
        }

        public TableMinovioErrorReport()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("包号", new TableParams("包号", "包号", false, false, true, true, 2));
            // The key 单号 matches the first TableParams argument, while the second string differs.
            // ErrorReport_Click looks for the key spelling 单号 in the Excel sheet.
            fields.Add("单号", new TableParams("单号", "运单号", false, false, true, true, 2));
            fields.Add("错发扫描网点", new TableParams("错发扫描网点", "错发件扫描网点", false, false, true, true, 1));
            fields.Add("错发网点格口", new TableParams("错发网点格口", "错发件网点格口", false, false, true, true, 1));
            fields.Add("Code1", new TableParams("Code1", "1段码", false, false, true, true, 1));
            fields.Add("Code2", new TableParams("Code2", "2段码", false, false, true, true, 1));
            fields.Add("Code3", new TableParams("Code3", "3段码", false, false, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", false, false, true, true, 1));
            fields.Add("carId", new TableParams("carId", "小车号", false, false, true, true, 1));
            fields.Add("recordDroppedSlot", new TableParams("recordDroppedSlot", "记录格口", false, false, true, true, 1));
            fields.Add("droppedSlotSite", new TableParams("droppedSlotSite", "发往网点", false, false, true, true, 1));
            fields.Add("正确网点", new TableParams("正确网点", "签收网点", false, false, true, true, 1));
            fields.Add("reason", new TableParams("reason", "原因分析", false, false, true, true, 4));
            fields.Add("落格时间", new TableParams("落格时间", "落格时间", false, false, true, true, 1, ColumnType.DATE));
            this.control = new PanelControl();
            // The fields dictionary is filled before this call, so PanelControl receives all
            // fourteen entries when it initialises.
            this.control.Init("错分记录", this, DaoErrorReport.Instance, fields, 25, 0, 1);

            // The button is created after control.Init, so it is added to a panel that is already
            // initialised. Clicking it runs ErrorReport_Click.
            this.control.CreateButtonRight("BtnImport", "导入错分数据", ErrorReport_Click);

        }

        private void ErrorReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // These two DAO calls run before the file dialog opens, so they have already taken
                // effect even when the user cancels.
                DaoErrorReport.Instance.initHtArrivalPck();
                DaoErrorReport.Instance.initHtDeparturelPck();
                Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                // The filter has two entries, one for .xls and one for .xlsx, and the dialog
                // starts with the first entry selected.
                fileDialog.Filter = "Excel files(*.xls)|*.xls|Excel files2(*.xlsx)|*.xlsx;";
                // ShowDialog returns a nullable bool. Only an explicit true continues; both false
                // and null take the return branch below.
                bool? result = fileDialog.ShowDialog();
                string Path = "";
                if (result == true)
                {
                    Path = fileDialog.FileName;
                }
                else
                {
                    return;
                }
                string strtableName = "Sheet1";
                DataTable table = DaoErrorReport.Instance.GetExcelTableByOleDB(Path, strtableName);//根据文件读取Excel文件
                // A null table from the DAO is reported to the user as Sheet1 being absent, and
                // the handler stops.
                if (table == null)
                {
                    MessageBox.Show("Sheet1 不存在");
                    return;
                }
                // The three column checks run in order and stop at the first missing column. For
                // example, a sheet lacking both 单号 and 正确网点 reports only 单号.
                if (!table.Columns.Contains("单号"))
                {
                    MessageBox.Show("单号 不存在");
                    return;
                }
                if (!table.Columns.Contains("错发扫描网点"))
                {
                    MessageBox.Show("错发扫描网点 不存在");
                    return;

                }
                if (!table.Columns.Contains("正确网点"))
                {
                    MessageBox.Show("正确网点 不存在");
                    return;
                }
                // This line is reached only when Sheet1 loaded and all three required columns
                // exist. The panel's data is then reloaded through the PanelControl's manage
                // member.
                this.control.manage.Refresh();
            }
            catch (Exception)
            {
            }
        }

        public override UserControl GetUserControl()
        {
            return this.control;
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
