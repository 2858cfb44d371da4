/*
 * Describes the columns for the records read through DaoRingPacketOff, binds them to a
 * PanelControl and then sets that panel's date-time picker. Like the Best tables, it is reached
 * through a lazily created Instance whose constructor runs Init. Its caption matches
 * TableBestPacketOff's, but it drops sortingId and bestMode, adds uploadFlag and datoubi, and
 * labels destValue differently.
 */
using TorviTro.Views.TableControls.Basics.Dao.Zenlalin;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    /// <summary>
    /// The class is TablePacketOff, not the file name, and so is its PANEL_NAME. It reads through
    /// DaoRingPacketOff from the Zenlalin namespace instead of DaoBestPacketOff.
    /// </summary>
    class TablePacketOff : BaseTable
    {
        public const string PANEL_NAME = "TablePacketOff";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Null until Instance is first read. It then holds the object that every later read
        /// returns.
        /// </summary>
        private static TablePacketOff instance;

        public static TablePacketOff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TablePacketOff();
                }
                return instance;
            }
        }

        public TablePacketOff() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("plcId", new TableParams("plcId", "PLCID", true, true, true, true, 1));
            // SlotsContent gets 2 here, where TableBestPacketOff gives it 1, so this table has two
            // columns with 2: barcode and slotsContent.
            fields.Add("slotsContent", new TableParams("slotsContent", "格口列表", true, true, true, true, 2));
            fields.Add("droppedSlot", new TableParams("droppedSlot", "落格格口", true, true, false, true, 1));
            fields.Add("packCode", new TableParams("packCode", "包号", true, true, false, true, 1));
            fields.Add("destValue", new TableParams("destValue", "补码格口", true, true, false, true, 1));
            fields.Add("turnNumber", new TableParams("turnNumber", "圈数", true, true, false, true, 1));
            // The caption itself states the value convention: 0 for success and 1 for failure.
            // Nothing in this class checks the stored value.
            fields.Add("uploadFlag", new TableParams("uploadFlag", "上车[0成功1失败]", true, true, false, true, 1));
            fields.Add("datoubi", new TableParams("datoubi", "大头笔[补码]", true, true, false, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            control.Init("落格记录", this, DaoRingPacketOff.Instance, fields, 25, 0, 0);
            // This call must stay after control is assigned on the line above. On the first Init,
            // control is still null before that point and the call would throw. The ten numbers
            // are passed to PanelControl as written.
            control.SetDateTimePicket(-1, 0,0,0,0,0,0 ,0,23 ,59);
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
        /// The body is empty, so a refresh through BaseTable does not change this panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
