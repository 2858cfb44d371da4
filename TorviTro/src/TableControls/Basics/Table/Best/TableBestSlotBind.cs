/*
 * Builds the panel for the rows read through DaoBestSlotBind, which has four columns. Instance
 * creates the object on first use, and the constructor runs Init, so control is set before
 * GetUserControl is called.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestSlotBind : BaseTable
    {
        public const string PANEL_NAME = "BestSlotBind";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static TableBestSlotBind instance;

        public static TableBestSlotBind Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestSlotBind();
                }
                return instance;
            }
        }

        public TableBestSlotBind() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            // Id is the only column here with false in its second and third flags. SlotId is the
            // column that gets 2 as the last number.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("slotId", new TableParams("slotId", "格口号", true, true, true, true, 2));
            fields.Add("bindPackCode", new TableParams("bindPackCode", "袋牌号", true, true, true, true, 1));
            // BindTime is the time column in this table, declared with ColumnType.TIME. Its third
            // flag is false.
            fields.Add("bindTime", new TableParams("bindTime", "记录时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            // Control is assigned only here, so a second Init call swaps in a new panel.
            control.Init("格口绑定", this, DaoBestSlotBind.Instance, fields, 25, 0, 0);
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
        /// An empty override, so a refresh through BaseTable leaves the panel unchanged.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
