/*
 * Defines the columns for the records read through DaoBestPacketOff and binds them to a
 * PanelControl created in Init. Instance creates the object on the first read that finds it null,
 * and the constructor runs Init, so GetUserControl and GetPanelName work as soon as the object
 * exists. Of the thirteen columns, recordDate is the only one declared with ColumnType.TIME.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestPacketOff : BaseTable
    {
        public const string PANEL_NAME = "BestPacketOff";

        /// <summary>
        /// Assigned only in Init. Calling Init again replaces it, and a panel that GetUserControl
        /// returned earlier is then no longer the one this table holds.
        /// </summary>
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        private static TableBestPacketOff instance;

        public static TableBestPacketOff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestPacketOff();
                }
                return instance;
            }
        }

        public TableBestPacketOff() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            // The id column is the only one here whose second boolean is false. Barcode is the
            // only column given 2 as the last number; the rest get 1.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("plcId", new TableParams("plcId", "PLCID", true, true, true, true, 1));
            fields.Add("slotsContent", new TableParams("slotsContent", "格口列表", true, true, true, true, 1));
            // From droppedSlot down to recordDate, the third boolean is false instead of true, the
            // same as id. The columns above keep all four flags true.
            fields.Add("droppedSlot", new TableParams("droppedSlot", "落格格口", true, true, false, true, 1));
            fields.Add("sortingId", new TableParams("sortingId", "标识号", true, true, false, true, 1));
            fields.Add("packCode", new TableParams("packCode", "包号", true, true, false, true, 1));
            fields.Add("destValue", new TableParams("destValue", "目的地", true, true, false, true, 1));
            fields.Add("turnNumber", new TableParams("turnNumber", "圈数", true, true, false, true, 1));
            fields.Add("bestMode", new TableParams("bestMode", "模式", true, true, false, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            // The last three arguments, 25, 0, 0, match the other record tables in this folder.
            // The two plan tables pass 25, 1, 1 instead.
            control.Init("落格记录", this, DaoBestPacketOff.Instance, fields, 25, 0, 0);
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
        /// The body is empty, so calling DoRefresh through BaseTable has no effect on this panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
