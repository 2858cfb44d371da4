/*
 * Declares the columns for the records read through DaoBestScannedInfo and binds them to a
 * PanelControl created in Init. The object is obtained through Instance, which constructs it once
 * it is first needed. Because the constructor runs Init, the panel is ready for GetUserControl
 * right away. Weight and sortInfoMode appear only in this table.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestScannedInfo : BaseTable
    {
        public const string PANEL_NAME = "BestScannedInfo";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Null until the first read of Instance. Later reads return the object stored here.
        /// </summary>
        private static TableBestScannedInfo instance;

        public static TableBestScannedInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestScannedInfo();
                }
                return instance;
            }
        }

        public TableBestScannedInfo() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            // Id is the only column here with false in its second and third flags. Every column
            // from barcode to sortInfoMode keeps all four flags true.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("weight", new TableParams("weight", "重量", true, true, true, true, 1));
            fields.Add("workerNo", new TableParams("workerNo", "工号", true, true, true, true, 1));
            fields.Add("sortInfoMode", new TableParams("sortInfoMode", "分拣模式", true, true, true, true, 1));
            // The only TIME column here. Its third flag is false, like id's.
            fields.Add("recordDate", new TableParams("recordDate", "扫描时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            // The trailing 25, 0, 0 match the other record tables. The plan tables pass 25, 1, 1.
            control.Init("扫描记录", this, DaoBestScannedInfo.Instance, fields, 25, 0, 0);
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
        /// The body is empty, so calling it through BaseTable has no effect on this panel.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
