/*
 * Builds the panel for the rows read through DaoBestPlanArrival. Unlike the record tables in this
 * folder, it adds an Actions column of ColumnType.BUTTON filled from GetUpdateAndDeleteButton,
 * which comes from BaseTable. It also passes 1, 1 as the last two PanelControl.Init arguments.
 * Access goes through the lazily created Instance, whose constructor runs Init.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestPlanArrival : BaseTable
    {
        public const string PANEL_NAME = "BestPlanArrival";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        private static TableBestPlanArrival instance;

        public static TableBestPlanArrival Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestPlanArrival();
                }
                return instance;
            }
        }

        public TableBestPlanArrival() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            // The three code columns and slotId start with false where the record tables start
            // with true. In this table, only id and createTime keep true as the first flag.
            fields.Add("provinceCode", new TableParams("provinceCode", "1段码", false, true, true, true, 2));
            fields.Add("cityCode", new TableParams("cityCode", "2段码", false, true, true, true, 1));
            fields.Add("countyCode", new TableParams("countyCode", "3段码", false, true, true, true, 1));
            fields.Add("slotId", new TableParams("slotId", "格口", false, true, true, true, 1));
            fields.Add("createTime", new TableParams("createTime", "创建时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));
            // Actions uses a different TableParams overload, in which the value from
            // GetUpdateAndDeleteButton stands where the first boolean goes.
            // GetUpdateAndDeleteButton is called once on each Init run.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, CalraNor.Views.Common.Types.ColumnType.BUTTON));

            control = new PanelControl();
            // The last two arguments are 1, 1 here, where the record tables pass 0, 0.
            // TableBestPlanDeparture uses the same values.
            control.Init("到港方案", this, DaoBestPlanArrival.Instance, fields, 25, 1, 1);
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
        /// The body is empty, so a refresh through BaseTable does not touch this panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
