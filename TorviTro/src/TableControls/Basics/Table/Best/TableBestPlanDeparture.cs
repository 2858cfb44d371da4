/*
 * Builds the panel for the rows read through DaoBestPlanDeparture. It has the same layout as
 * TableBestPlanArrival, but destCode takes the place of the three code columns. The shared pieces
 * are the lazily created Instance, the Actions button column taken from BaseTable and the 1, 1
 * tail passed to PanelControl.Init.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestPlanDeparture : BaseTable
    {
        public const string PANEL_NAME = "BestPlanDeparture";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Null until Instance is first read, and reused on every later read.
        /// </summary>
        private static TableBestPlanDeparture instance;

        public static TableBestPlanDeparture Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestPlanDeparture();
                }
                return instance;
            }
        }

        public TableBestPlanDeparture() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            // DestCode and slotId carry false as the first flag, the same as the arrival plan's
            // code columns. DestCode is the only column given 2.
            fields.Add("destCode", new TableParams("destCode", "目的地代码", false, true, true, true, 2));
            fields.Add("slotId", new TableParams("slotId", "格口号", false, true, true, true, 1));
            fields.Add("createTime", new TableParams("createTime", "创建时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));
            // The button value is taken from BaseTable each time Init runs. This column's key,
            // Actions, matches the one in TableBestPlanArrival.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, CalraNor.Views.Common.Types.ColumnType.BUTTON));

            control = new PanelControl();
            control.Init("出港方案", this, DaoBestPlanDeparture.Instance, fields, 25, 1, 1);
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
        /// An empty override, so a refresh through BaseTable does nothing here.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
