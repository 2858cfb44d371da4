/*
 * Shows clearing records in a grid panel. Init fills an ordered map of column settings and passes
 * it, along with DaoMinovioClearSlot.Instance, to a new PanelControl. The host gets that control
 * back through GetUserControl and finds the panel by GetPanelName. The constructor runs Init, so
 * each object owns its panel from creation, and Instance hands out one shared object built on
 * first read.
 */
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Common.Utils;
using CalraNor.Views.Items;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    /// <summary>
    /// 清场记录面板
    /// </summary>
    class TableMinovioClearSlot : BaseTable
    {
        public const string PANEL_NAME = "MinovioClearSlot";

        private PanelControl control;
        private System.Collections.Generic.Dictionary<string, TableParams> fields;

        private static TableMinovioClearSlot instance;
        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// </summary>
        public static TableMinovioClearSlot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMinovioClearSlot();
                }
                return instance;
            }
        }

        public TableMinovioClearSlot()
        {
            Init();
        }
        public override void Init()
        {

            // A fresh map is made on every call, so calling Init again discards the old columns
            // and, below, the old panel. Keys must be unique because Dictionary.Add throws
            // ArgumentException on a repeat.
            fields = new System.Collections.Generic.Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1, ColumnType.String));
            fields.Add("packageCode", new TableParams("packageCode", "包号", true, true, true, true, 2, ColumnType.String));
            fields.Add("barcode", new TableParams("barcode", "运单号", true, true, true, true, 2, ColumnType.String));
            fields.Add("slot", new TableParams("slot", "格口", true, true, true, true, 1, ColumnType.String));
            // Only the clear time and drop time columns are typed ColumnType.DateTime; the rest
            // are strings.
            fields.Add("recordDate", new TableParams("recordDate", "清场时间", true, true, false, true, 1, ColumnType.DateTime));
            fields.Add("packOffTime", new TableParams("packOffTime", "落格时间", true, true, false, true, 1, ColumnType.DateTime));

            control = new PanelControl();
            // Runs after every column is added because the finished map is handed over here.
            control.Init("清场记录", this, DaoMinovioClearSlot.Instance, fields, 25, 0, 0, true,false);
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
