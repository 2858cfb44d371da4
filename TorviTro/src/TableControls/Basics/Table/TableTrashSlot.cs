/*
 * Builds the panel for managing slots. Init fills a map of column definitions keyed by data field
 * name and passes it, with the DaoTrashSlot singleton, to a PanelControl. Init also adds a
 * right-side button whose click sends a RenewTrashSlot service message through the JSON client.
 * The static Instance property creates one shared object on first read. The constructor runs Init,
 * so the control and its columns exist before GetUserControl hands the control to the host.
 */
using TorviTro.Views.TableControls.Basics.Dao;
using CalraNor.JsonClient;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table
{
    internal class TableTrashSlot: BaseTable
    {
        public const string PANEL_NAME = "TrashSlot";

        private PanelControl control;

        private Dictionary<string, TableParams> fields;

        /// <summary>
        /// Created on the first read of Instance and reused by every later read.
        /// </summary>
        private static TableTrashSlot instance;

        public static TableTrashSlot Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableTrashSlot();
                }
                return instance;
            }
        }

        public TableTrashSlot()
        {
            Init();
        }

        public override void Init()
        {
            // Each key matches the data field name given as the first TableParams argument. The
            // Actions entry builds its cell content from GetUpdateAndDeleteButton rather than from
            // a data field.
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "编号", true, false, false, true, 1, ColumnType.TEXT_COLUMN));
            fields.Add("slotId", new TableParams("slotId", "格口", false, true, true, true, 2, ColumnType.TEXT_COLUMN));
            fields.Add("typeId", new TableParams("typeId", "类型ID", true, true, true, true, 2, ColumnType.TEXT_COLUMN));
            fields.Add("typeName", new TableParams("typeName", "类型名", true, true, true, true, 2, ColumnType.TEXT_COLUMN));
            fields.Add("Actions", new TableParams("Actions", "操作", GetUpdateAndDeleteButton(), true, 1, ColumnType.ACTION_COLUMN));

            control = new PanelControl();
            control.Init("收容管理", this, DaoTrashSlot.Instance, fields, 25, 1, 1, false, false);
            // The button is added after control.Init, so it lands on a control that has already
            // been set up.
            control.CreateButtonRight("BtnSycn", "更新收容口", new RoutedEventHandler(Sync_Click));
        }

        private void Sync_Click(object sender, RoutedEventArgs e)
        {
            // The handler only sends the request on the "default" channel and then shows the
            // dialog. It does not wait for a reply, so the dialog reports that the message went
            // out, not that the slots were renewed.
            string message = "{\"ServiceName\":\"RenewTrashSlot\"}";
            JsonContentTools.Instance.SendMessage("default", message);
            DialogTools.ShowConfirmDialog("信息发送成功");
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
