/*
 * Shows slot binding records (package number, slot, status and record time) in a grid panel backed
 * by DaoMinovioPackageSlot.Instance. Init builds the column map and the PanelControl.
 * GetUserControl returns that control and GetPanelName its fixed name. The constructor calls Init,
 * and Instance lazily makes one shared object.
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
    /// 包裹落格记录单据表
    /// </summary>
    class TableMinovioPackageSlot : BaseTable
    {
        public const string PANEL_NAME = "MinovioPackageSlot";

        private PanelControl control;
        private System.Collections.Generic.Dictionary<string, TableParams> fields;

        private static TableMinovioPackageSlot instance;
        /// <summary>
        /// Returns the object built on the first read for every later read as well.
        /// </summary>
        public static TableMinovioPackageSlot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMinovioPackageSlot();
                }
                return instance;
            }
        }

        public TableMinovioPackageSlot()
        {
            Init();
        }
        public override void Init()
        {

            // Any exception while building the columns or the panel is swallowed. If it happens
            // before control is assigned, GetUserControl returns null on a first Init, or the
            // earlier panel when Init is called again.
            try
            {
                // A new map is made on each call; a duplicate key makes Dictionary.Add throw,
                // which the catch below absorbs.
                fields = new System.Collections.Generic.Dictionary<string, TableParams>();
                fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1, ColumnType.String));
                fields.Add("packageCode", new TableParams("packageCode", "包号", true, true, true, true, 2, ColumnType.String));
                fields.Add("slot", new TableParams("slot", "格口", true, true, true, true, 1, ColumnType.String));
                fields.Add("status", new TableParams("status", "状态", true, true, true, true, 1, ColumnType.String));
                fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DateTime));

                control = new PanelControl();
                // Follows the column additions because the finished map is handed over here.
                control.Init("格口绑定", this, DaoMinovioPackageSlot.Instance, fields, 25, 0, 0, true,false);
            }
            catch (Exception)
            {
            }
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
