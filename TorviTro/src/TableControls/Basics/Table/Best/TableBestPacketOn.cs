/*
 * Declares the columns for the records read through DaoBestPacketOn and binds them to a
 * PanelControl. The object is reached through Instance, which is created lazily, and its
 * constructor runs Init, so the panel exists before GetUserControl can be called. It shares
 * barcode, carId and platId with the drop-off tables and adds platMode and workerNo.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestPacketOn : BaseTable
    {
        public const string PANEL_NAME = "BestPacketOn";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Stays null until Instance is first read. After that it keeps returning the same object.
        /// </summary>
        private static TableBestPacketOn instance;

        public static TableBestPacketOn Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestPacketOn();
                }
                return instance;
            }
        }

        public TableBestPacketOn() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            // The keys must be unique, because Add throws on a duplicate. Id keeps its second and
            // third flags false, while every later column except recordDate has all four flags
            // true.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("platMode", new TableParams("platMode", "供件模式", true, true, true, true, 1));
            fields.Add("workerNo", new TableParams("workerNo", "工号", true, true, true, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            // Control only exists after this line. Before Init has run, GetUserControl would
            // return null, which is why the constructor calls Init.
            control.Init("上件记录", this, DaoBestPacketOn.Instance, fields, 25, 0, 0);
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
        /// The override is empty, so a refresh through BaseTable changes nothing in this panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
