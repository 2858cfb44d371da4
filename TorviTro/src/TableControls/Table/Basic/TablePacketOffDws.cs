/*
 * Builds the DWS record table panel on top of BasePacketOff. Fields, control and TrashTypes come
 * from the base class, not from this class, and Init assigns Fields and control. Init fills
 * eighteen column definitions, then passes them with a title, DaoPacketOffDws.Instance and 25 to a
 * new PanelControl, which GetUserControl returns. One shared instance exists, built through
 * Instance.
 */
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using System.Collections.Generic;

namespace TorviTro.Views.TableControls.Table.Basic
{
    class TablePacketOffDws : Base.BasePacketOff, ITable
    {
        public const string PanelName = "PacketOffDws";
        static private TablePacketOffDws _instance;
        static public TablePacketOffDws Instance
        {
            get
            {
                // Created on first read and reused; the private constructor keeps Instance the
                // only way in.
                if (_instance == null) _instance = new TablePacketOffDws();
                return _instance;
            }
        }

        private TablePacketOffDws()
        {
            Init();
        }

        /// <summary>
        /// Assigns a new dictionary to the inherited Fields on each call, so running Init again
        /// avoids duplicate-key exceptions from Dictionary.Add but replaces the inherited control.
        /// </summary>
        public override void Init()
        {
            Fields = new Dictionary<string, TableParams>();

            // Only id passes true as the first flag. The second flag is false for id, dwsResult,
            // packageWeight, checkWeight, diffAllowed and the four package-size columns, and true
            // for the rest.
            Fields.Add("id", new TableParams("id", "ID", true, false, false, true, 1, ColumnType.NONE));
            Fields.Add("barcode", new TableParams("barcode", "条码", false, true, false, true, 2, ColumnType.NONE));
            Fields.Add("barcodeList", new TableParams("barcodeList", "条码列表", false, true, false, true, 2, ColumnType.NONE));
            Fields.Add("dwsResult", new TableParams("dwsResult", "分拣结果", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("packageWeight", new TableParams("packageWeight", "包重", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("checkWeight", new TableParams("checkWeight", "重量限制", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("diffAllowed", new TableParams("diffAllowed", "差异", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("packageLength", new TableParams("packageLength", "包长", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("packageWidth", new TableParams("packageWidth", "包宽", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("packageHeight", new TableParams("packageHeight", "包高", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("packageVolume", new TableParams("packageVolume", "体积", false, false, false, true, 1, ColumnType.NONE));
            Fields.Add("scannedMode", new TableParams("scannedMode", "扫描模式", false, true, false, true, 1, ColumnType.NONE));
            Fields.Add("sorterId", new TableParams("sorterId", "分拣机Id", false, true, false, true, 1, ColumnType.NONE));
            Fields.Add("serverSlots", new TableParams("serverSlots", "服务格口", false, true, false, true, 1, ColumnType.NONE));
            Fields.Add("droppedSlot", new TableParams("droppedSlot", "落格格口", false, true, false, true, 1, ColumnType.NONE));
            // errorCodeSVR and errorCodePLC are the only ENUM columns, and the only entries using
            // the longer TableParams call that adds a ninth argument. Both pass the same inherited
            // TrashTypes value.
            Fields.Add("errorCodeSVR", new TableParams("errorCodeSVR", "服务错误代码", false, true, false, true, 1, ColumnType.ENUM, TrashTypes));
            Fields.Add("errorCodePLC", new TableParams("errorCodePLC", "PLC错误代码", false, true, false, true, 1, ColumnType.ENUM, TrashTypes));
            // recordTime is the only DATE_TIME column.
            Fields.Add("recordTime", new TableParams("recordTime", "记录时间", false, true, false, true, 2, ColumnType.DATE_TIME));
            control = new PanelControl();
            // The inherited Fields is fully built before it is passed to the panel.
            control.Init("DWS记录", this, Dao.Basic.DaoPacketOffDws.Instance, Fields, 25);
        }

        public override System.Windows.Controls.UserControl GetUserControl()
        {
            // Returns the inherited control set by the latest Init.
            return control;
        }

        public override string GetPanelName()
        {
            return PanelName;
        }

        public override void DoRefresh()
        {
        }

    }
}
