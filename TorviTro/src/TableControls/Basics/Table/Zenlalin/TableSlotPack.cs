/*
 * Builds the panel for pack records. Init defines five columns keyed by data field name and binds
 * them through a PanelControl to the DaoRingSlotPack singleton. It then sets the control's
 * date-time picker. Instance creates one shared object on first read, and the constructor runs
 * Init, so GetUserControl returns a control that is already set up.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TorviTro.Views.TableControls.Basics.Dao.Zenlalin;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;

namespace TorviTro.Views.TableControls.Basics.Table.Zenlalin
{
    class TableSlotPack : BaseTable
    {
        public const string PANEL_NAME = "TableSlotPack";

        private PanelControl control;

        private Dictionary<string, TableParams> fields;

        /// <summary>
        /// Created on the first read of Instance and reused by every later read.
        /// </summary>
        private static TableSlotPack instance;

        public static TableSlotPack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableSlotPack();
                }
                return instance;
            }
        }

        public TableSlotPack()
        {
            Init();
        }

        public override void Init()
        {
            // Each dictionary key matches the field name given as the first TableParams argument.
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1,ColumnType.TEXT_COLUMN));
            fields.Add("slot", new TableParams("slot", "格口", true, true, true, true, 2, ColumnType.TEXT_COLUMN));
            fields.Add("billcode", new TableParams("billcode", "包号", true, true, true, true, 1, ColumnType.TEXT_COLUMN));//包号
            fields.Add("employee", new TableParams("employee", "工号", true, true, true, true, 1, ColumnType.TEXT_COLUMN));//工号
            // recordDate is the only column typed DATA_COLUMN; the other four are TEXT_COLUMN.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1,ColumnType.DATA_COLUMN));//记录时间
            control = new PanelControl();
            control.Init("集包记录", this, DaoRingSlotPack.Instance, fields, 25, 0, 0, true, false);
            // Called after control.Init, so the picker is set on a control that already has its
            // fields and DAO. The arguments go to PanelControl unchanged.
            control.SetDateTimePicket(-1, 0, 0, 0, 0, 0, 0, 0, 23, 59);
        }
        public override UserControl GetUserControl()
        {
            return control;
        }

        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        public override void DoRefresh()
        {

        }
    }
}
