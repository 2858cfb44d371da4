/*
 * Builds the item-loading record table panel. TablePacketOn fills a dictionary of seven column
 * definitions keyed by field name, then passes it, a title, DaoPacketOn.Instance and 25 to a new
 * PanelControl, which GetUserControl returns. Instance gives one shared object, but the
 * constructor is public, so other code can also create separate instances, each with its own
 * fields and panel.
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
    class TablePacketOn : BaseTable, ITable
    {
        public const string PanelName = "PacketOn";
        private PanelControl _control;
        private Dictionary<String, TableParams> _fields;
        static private TablePacketOn _instance;
        static public TablePacketOn Instance
        {
            get
            {
                // Created on first read and reused for later reads of Instance.
                if (_instance == null) _instance = new TablePacketOn();
                return _instance;
            }
        }

        /// <summary>
        /// Each object built here runs Init right away, so it creates its own PanelControl.
        /// </summary>
        public TablePacketOn() : base()
        {
            Init();
        }

        public override void Init()
        {
            // A new dictionary on each call means a repeated Init does not throw on duplicate
            // keys, but it replaces _control.
            _fields = new Dictionary<string, TableParams>();

            // Only id passes true as the first flag and false as the second; every other column
            // passes false then true.
            _fields.Add("id", new TableParams("id", "ID", true, false, false, true, 1, ColumnType.NONE));
            _fields.Add("skuBarcode", new TableParams("skuBarcode", "条码", false, true, false, true, 2, ColumnType.NONE));
            _fields.Add("platId", new TableParams("platId", "供件ID", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("carId", new TableParams("carId", "托盘号", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("workerNo", new TableParams("workerNo", "工号", false, true, false, true, 1, ColumnType.NONE));
            _fields.Add("platMode", new TableParams("platMode", "供件模式", false, true, false, true, 1, ColumnType.NONE));
            // recordDate is the only DATE_TIME column.
            _fields.Add("recordDate", new TableParams("recordDate", "记录时间", false, true, false, true, 2, ColumnType.DATE_TIME));
            _control = new PanelControl();
            _control.Init("上件记录", this, Dao.Basic.DaoPacketOn.Instance, _fields, 25);
        }

        public override UserControl GetUserControl()
        {
            // Returns the panel from the latest Init.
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
