/*
 * Builds the order-slot table panel. One shared TableLpnSlot fills a dictionary of column
 * definitions keyed by field name, then passes that dictionary, a panel title, DaoLpnSlot.Instance
 * and the number 25 to a new PanelControl. GetUserControl hands that control to callers. The
 * constructor runs Init, so the panel already exists when Instance first returns.
 */
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Tables;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Table.Basic
{
    class TableLpnSlot : BaseTable, ITable
    {
        public const string PanelName = "LpnSlot";
        private PanelControl _control;
        /// <summary>
        /// Column definitions keyed by field name; each TableParams repeats its key as its first
        /// argument.
        /// </summary>
        private Dictionary<String, TableParams> _fields;
        static private TableLpnSlot _instance;
        static public TableLpnSlot Instance
        {
            get
            {
                // Lazily created on first read; the private constructor makes this the only route
                // to an instance.
                if (_instance == null) _instance = new TableLpnSlot();
                return _instance;
            }
        }

        private TableLpnSlot()
        {
            Init();
        }

        /// <summary>
        /// Each call makes a fresh dictionary, so calling Init again does not hit the duplicate-key
        /// exception from Dictionary.Add. It also replaces _control, so a control returned earlier
        /// by GetUserControl stops being the current one.
        /// </summary>
        public override void Init()
        {
            _fields = new Dictionary<string, TableParams>();

            // Only id passes true as the first flag. The second flag is false for id, lpnQty,
            // actQty, lpnWeight, diffAllowed, lpnCheckTime and recordDate, and every column passes
            // false as the third flag.
            _fields.Add("id", new TableParams("id", "ID", true, false, false, true, 1, ColumnType.NONE));
            _fields.Add("lpn", new TableParams("lpn", "订单号", false, true, false, true, 2, ColumnType.NONE));
            _fields.Add("slot", new TableParams("slot", "格口号", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("status", new TableParams("status", "状态", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("mode", new TableParams("mode", "模式", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("lpnQty", new TableParams("lpnQty", "订单数量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("actQty", new TableParams("actQty", "实际数量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("wayBill", new TableParams("wayBill", "运单", false, true, false, true, 2, ColumnType.NONE));
            _fields.Add("dwsSlot", new TableParams("dwsSlot", "DWS格口", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("deliverName", new TableParams("deliverName", "交付方", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("lpnWeight", new TableParams("lpnWeight", "订单重量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("diffAllowed", new TableParams("diffAllowed", "允许差异", false, false, false, true, 1, ColumnType.NONE));
            // The three time columns use ColumnType.DATE_TIME; all the others use ColumnType.NONE.
            _fields.Add("lpnCheckTime", new TableParams("lpnCheckTime", "订单检查时间", false, false, false, true, 2, ColumnType.DATE_TIME));
            _fields.Add("beginTime", new TableParams("beginTime", "开始时间", false, true, false, true, 2, ColumnType.DATE_TIME));
            // recordDate is the only column here that passes false for column visibility; every
            // other column passes true.
            _fields.Add("recordDate", new TableParams("recordDate", "记录时间", false, false, false, false, 2, ColumnType.DATE_TIME));
            _control = new PanelControl();
            // The dictionary is fully built before it is handed over here.
            _control.Init("订单格口", this, Dao.Basic.DaoLpnSlot.Instance, _fields, 25);
        }

        public override UserControl GetUserControl()
        {
            // Returns the panel from the latest Init call.
            return _control;
        }

        public override string GetPanelName()
        {
            return PanelName;
        }

        public override void DoRefresh()
        {
        }

    }
}
