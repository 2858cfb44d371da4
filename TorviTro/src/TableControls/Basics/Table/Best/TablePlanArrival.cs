/*
 * Builds the panel for tt_norrarel_plan_arrival. Init fills a field map of the plan columns plus
 * an Actions column, then creates a PanelControl bound to DaoPlanArrival.Instance with extra
 * arguments 25, 1 and 1, and calls SetDateTimePicket on it. The constructor runs Init, so each new
 * object gets its own panel, and GetUserControl returns that panel.
 */
using TorviTro.Views.TableControls.Basics.Dao;
using TorviTro.Views.TableControls.Basics.Dao.Zenlalin;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    /// <summary>
    /// Table panel for arrival routing plans in tt_norrarel_plan_arrival, served by DaoPlanArrival
    /// and reached through the Instance created on first access.
    /// </summary>
    internal class TablePlanArrival : BaseTable
    {
        /// <summary>
        /// The panel name is PlanArrival rather than the class name, so lookups by panel name must
        /// use this string.
        /// </summary>
        public const string PANEL_NAME = "PlanArrival";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        private static TablePlanArrival instance = null;
        public static TablePlanArrival Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new TablePlanArrival();
                }

                return instance;
            }
        }

        public TablePlanArrival()
        {
            Init();
        }
        public override void Init()
        {
            // The dictionary is rebuilt on each Init, so Add never meets a key left from an
            // earlier call.
            fields = new Dictionary<string, TableParams>();

            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            // The keys repeat DaoPlanArrival's column values, so a renamed column must be changed
            // in both places.
            fields.Add("orgCode", new TableParams("orgCode", "网点代码", false, true, true, true, 2));
            fields.Add("provinceCode", new TableParams("provinceCode", "1段码", false));
            fields.Add("cityCode", new TableParams("cityCode", "2段码", false));
            fields.Add("countyCode", new TableParams("countyCode", "3段码", false));
            fields.Add("routeCode", new TableParams("routeCode", "路由编码", false));
            fields.Add("slotId", new TableParams("slotId", "格口", false));
            fields.Add("createTime", new TableParams("createTime", "创建时间", true, true, false, true, tableType: ColumnType.DateTimeOnly));
            // Actions has no matching constant in DaoPlanArrival; its content comes from
            // GetUpdateAndDeleteButton and it is typed ColumnType.BUTTONS.
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.BUTTONS));

            control = new PanelControl();
            control.Init("到港方案", this, DaoPlanArrival.Instance, fields, 25, 1, 1);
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
        /// The body is empty, so calling it leaves the panel as it is.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
