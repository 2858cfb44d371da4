/*
 * Builds the order-history table panel. A single shared TableOrdersHistory fills a dictionary of
 * eleven column definitions, then passes it, a title, DaoOrdersHistory.Instance and 25 to a new
 * PanelControl, which GetUserControl returns. The constructor calls Init, so the panel is ready
 * when Instance first returns.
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
    public class TableOrdersHistory : BaseTable, ITable
    {
        public const string PanelName = "OrdersHistory";
        private PanelControl _control;
        /// <summary>
        /// Replaced by a new dictionary on every Init call.
        /// </summary>
        private Dictionary<String, TableParams> _fields;
        static private TableOrdersHistory _instance;
        static public TableOrdersHistory Instance
        {
            get
            {
                // Lazily created on first read; the private constructor leaves this as the only
                // access path.
                if (_instance == null) _instance = new TableOrdersHistory();
                return _instance;
            }
        }

        private TableOrdersHistory()
        {
            Init();
        }

        /// <summary>
        /// Because the dictionary is recreated each time, a second Init call does not throw on
        /// duplicate keys, but it does replace _control with a new panel.
        /// </summary>
        public override void Init()
        {
            _fields = new Dictionary<string, TableParams>();

            // The column list matches the first eleven keys of TableOrders; only id passes true as
            // the first flag.
            _fields.Add("id", new TableParams("id", "ID", true, false, false, true, 1, ColumnType.NONE));
            _fields.Add("waveID", new TableParams("waveID", "波次", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("taskID", new TableParams("taskID", "任务Id", false, true, false, true, 2, ColumnType.NONE));
            _fields.Add("lpn", new TableParams("lpn", "订单编号", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("skuID", new TableParams("skuID", "SKU", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("skuBarcode", new TableParams("skuBarcode", "条码", false, true, false, true, 1, ColumnType.NONE));
            // skuQty, lpnQty, lpnWeight and wayDirection pass false as the second flag; the other
            // non-id columns pass true.
            _fields.Add("skuQty", new TableParams("skuQty", "SKU数量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("lpnQty", new TableParams("lpnQty", "订单数量", false, false, false, true, 2, ColumnType.NONE));
            _fields.Add("lpnWeight", new TableParams("lpnWeight", "订单重量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("wayDirection", new TableParams("wayDirection", "路向", false, false, false, true, 1, ColumnType.NONE));
            // The only DATE_TIME column in this table.
            _fields.Add("recordDate", new TableParams("recordDate", "记录时间", false, true, false, true, 2, ColumnType.DATE_TIME));
            _control = new PanelControl();
            // The dictionary is complete before it is handed to the panel.
            _control.Init("订单历史", this, Dao.Basic.DaoOrdersHistory.Instance, _fields, 25);
        }

        public override UserControl GetUserControl()
        {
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
