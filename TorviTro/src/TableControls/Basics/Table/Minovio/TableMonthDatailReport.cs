/*
 * Sets up the 条码信息 panel with four columns (date, total, siteCode and recordDate), read through
 * DaoMonthDetail.Instance. Init, which the constructor calls, fills the column dictionary and then
 * builds the PanelControl that GetUserControl returns. The static Instance getter creates one
 * shared object on first access and returns it afterwards.
 */
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    /// <summary>
    /// Besides BaseTable, this class also lists ITable among its bases, so it can be passed
    /// wherever an ITable is expected.
    /// </summary>
    class TableMonthDatailReport : BaseTable, ITable
    {
        public new const string PANEL_NAME = "TableMonthDatailReport";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableMonthDatailReport instance;  //声明一个静态对象. 
        public static TableMonthDatailReport Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableMonthDatailReport();
                return instance;
            }
        }

        public TableMonthDatailReport()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("date", new TableParams("date", "日期", true, false, false, true, 4));
            fields.Add("total", new TableParams("total", "分拣量", true, false, false, true, 2));
            fields.Add("siteCode", new TableParams("siteCode", "网点名称", true, true, false, true, 2));
            // recordDate is the only column given ColumnType.DATE. The date column uses the
            // TableParams constructor form that takes no column type.
            fields.Add("recordDate", new TableParams("recordDate", "分拣时间", true, true, false, false, 2, ColumnType.DATE));

            this.control = new PanelControl();
            // fields is complete before this call, so the panel is initialised with all four
            // columns.
            this.control.Init("条码信息", this, DaoMonthDetail.Instance, fields, 25, 1);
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
