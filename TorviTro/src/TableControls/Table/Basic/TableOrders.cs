/*
 * Builds the order-information table panel. A single shared TableOrders fills a dictionary of
 * thirteen column definitions keyed by field name, then passes it, a title, DaoOrders.Instance and
 * 25 to a new PanelControl. GetUserControl returns that control. Init runs from the constructor,
 * so the panel exists before Instance first returns.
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
    class TableOrders : BaseTable, ITable
    {
        public const string PanelName = "Orders";
        private PanelControl _control;
        /// <summary>
        /// Rebuilt from scratch on every Init call.
        /// </summary>
        private Dictionary<String, TableParams> _fields;
        static private TableOrders _instance;
        static public TableOrders Instance
        {
            get
            {
                // Created on first read and reused; the private constructor keeps this the only
                // way to get one.
                if (_instance == null) _instance = new TableOrders();
                return _instance;
            }
        }

        private TableOrders()
        {
            Init();
        }

        /// <summary>
        /// A fresh dictionary each call avoids duplicate-key exceptions from Dictionary.Add when
        /// Init runs again, but it also swaps in a new _control.
        /// </summary>
        public override void Init()
        {
            _fields = new Dictionary<string, TableParams>();

            // Only id passes true as the first flag. The second flag is false for id, skuQty,
            // lpnQty, lpnWeight and wayDirection, and true for the rest.
            _fields.Add("id", new TableParams("id", "ID", true, false, false, true, 1, ColumnType.NONE));
            _fields.Add("waveID", new TableParams("waveID", "波次", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("taskID", new TableParams("taskID", "任务Id", false, true, false, true, 2, ColumnType.NONE));
            _fields.Add("lpn", new TableParams("lpn", "订单编号", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("skuID", new TableParams("skuID", "SKU", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("skuBarcode", new TableParams("skuBarcode", "条码", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("skuQty", new TableParams("skuQty", "SKU数量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("lpnQty", new TableParams("lpnQty", "订单数量", false, false, false, true, 2, ColumnType.NONE));
            _fields.Add("lpnWeight", new TableParams("lpnWeight", "订单重量", false, false, false, true, 1, ColumnType.NONE));
            _fields.Add("wayDirection", new TableParams("wayDirection", "路向", false, false, false, true, 1, ColumnType.NONE));
            // skuStatus and lockMode are the two keys this table has that TableOrdersHistory
            // lacks; the other eleven keys match it in the same order.
            _fields.Add("skuStatus", new TableParams("skuStatus", "SKU状态", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("lockMode", new TableParams("lockMode", "锁定模式", false, true, false, true, 1, ColumnType.NONE));
            // recordDate is the only DATE_TIME column here.
            _fields.Add("recordDate", new TableParams("recordDate", "记录时间", false, true, false, true, 2, ColumnType.DATE_TIME));
            _control = new PanelControl();
            _control.Init("订单信息", this, Dao.Basic.DaoOrders.Instance, _fields, 25);
        }

        public override UserControl GetUserControl()
        {
            // Returns the panel built by the latest Init.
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
