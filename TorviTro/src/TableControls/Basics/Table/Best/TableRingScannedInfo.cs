/*
 * Builds the panel that lists tt_norrarel_scanned_info rows. Init fills the field map, then
 * creates a PanelControl tied to DaoRingScannedInfo.Instance with it and calls SetDateTimePicket.
 * The constructor calls Init, and GetUserControl returns the panel Init made.
 */
using TorviTro.Views.TableControls.Basics.Dao.Zenlalin;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    /// <summary>
    /// Table panel for scanner reads in tt_norrarel_scanned_info, served by DaoRingScannedInfo and
    /// reached through the Instance created on first access.
    /// </summary>
    internal class TableRingScannedInfo : BaseTable
    {
        /// <summary>
        /// Matches the class name, and GetPanelName returns it unchanged.
        /// </summary>
        public const string PANEL_NAME = "TableRingScannedInfo";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        private static TableRingScannedInfo instance = null;
        public static TableRingScannedInfo Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new TableRingScannedInfo();
                }

                return instance;
            }
        }

        public TableRingScannedInfo()
        {
            Init();
        }
        public override void Init()
        {
            // A new dictionary per Init keeps Add from throwing on duplicates across calls, though
            // within one call each key may appear only once.
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("orgCode", new TableParams("orgCode", "网点代码"));
            // The keys use the DaoRingScannedInfo column values, not the constant names:
            // logicSlot, employeeNum and recordDate back COLUMN_LOGICSLOT, COLUMN_WORKER_NO and
            // COLUMN_SCANNED_TIME.
            fields.Add("logicSlot", new TableParams("logicSlot", "大头笔"));
            fields.Add("weight", new TableParams("weight", "重量"));
            fields.Add("employeeNum", new TableParams("employeeNum", "工号"));
            fields.Add("recordDate", new TableParams("recordDate", "扫描时间", true, true, false, true, tableType: ColumnType.DateTimeOnly));

            control = new PanelControl();
            // The DAO singleton passed here is the one whose GetDataBaseName gives
            // tt_norrarel_scanned_info.
            control.Init("扫描记录", this, DaoRingScannedInfo.Instance, fields);
            control.SetDateTimePicket(-1, 0, 0, 0, 0, 0, 0, 0);
        }

        public override UserControl GetUserControl()
        {
            return control;
        }

        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        /// <summary>
        /// The body is empty, so this call does not reload rows.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
