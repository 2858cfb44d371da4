/*
 * Builds the panel that lists tt_norrarel_packet_on rows. Init fills the field map, creates a
 * PanelControl bound to DaoRingPacketOn.Instance with those fields, and calls SetDateTimePicket on
 * it. The constructor runs Init, Instance keeps the first object, and GetUserControl then hands
 * out that object's panel.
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
    /// Table panel for parcels placed on the sorter, read from tt_norrarel_packet_on through
    /// DaoRingPacketOn.
    /// </summary>
    internal class TablePacketOn : BaseTable
    {
        public const string PANEL_NAME = "TablePacketOn";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        private static TablePacketOn instance = null;
        public static TablePacketOn Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new TablePacketOn();
                }

                return instance;
            }
        }

        public TablePacketOn()
        {
            Init();
        }
        public override void Init()
        {
            // A fresh dictionary on each call keeps Add from throwing on keys already added by an
            // earlier Init.
            fields = new Dictionary<string, TableParams>();

            // The keys are the same strings as the DaoRingPacketOn column values, barcode, carId,
            // platId and recordDate, plus id, which has no constant there.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号"));
            fields.Add("platId", new TableParams("platId", "供件台号"));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, tableType: ColumnType.DateTimeOnly));

            control = new PanelControl();
            // The DAO singleton passed here is the one whose GetDataBaseName gives
            // tt_norrarel_packet_on.
            control.Init("上件记录", this, DaoRingPacketOn.Instance, fields);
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
        /// The body is empty, so a call here does not reload the panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
