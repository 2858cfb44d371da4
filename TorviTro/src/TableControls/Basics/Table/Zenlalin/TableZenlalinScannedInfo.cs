/*
 * Registers nine columns in Init, from id through recordDate, and passes them with the DAO to a
 * new PanelControl that GetUserControl returns. The constructor calls Init, so the panel is ready
 * once the object exists. Instance builds the object on first read and reuses it afterwards, and
 * GetPanelName reports ZenlalinScannedInfo.
 */
using TorviTro.Views.TableControls.Basics.Dao.Zenlalin;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Zenlalin
{
    /// <summary>
    /// Screen for scanned parcel records (扫描记录), backed by DaoZenlalinScannedInfo.
    /// </summary>
    class TableZenlalinScannedInfo : BaseTable
    {
        public new const string PANEL_NAME = "ZenlalinScannedInfo";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableZenlalinScannedInfo instance;  //声明一个静态对象. 
        /// <summary>
        /// The null check creates the object only once, and later reads return the cached object
        /// with its existing panel.
        /// </summary>
        public static TableZenlalinScannedInfo Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableZenlalinScannedInfo();
                return instance;
            }
        }

        public TableZenlalinScannedInfo()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            // id is added with its second and third flags false and recordDate with its third flag
            // false. The other seven columns pass four true flags.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("slotsFlag", new TableParams("slotsFlag", "格口标识", true, true, true, true, 1));
            fields.Add("slots", new TableParams("slots", "格口列表", true, true, true, true, 1));
            // Unlike recordDate, recvSlotsDate is added without a ColumnType argument, so
            // recordDate is the only column declared as ColumnType.DATE.
            fields.Add("recvSlotsDate", new TableParams("recvSlotsDate", "接收时间", true, true, true, true, 1));
            fields.Add("logicSlot", new TableParams("logicSlot", "逻辑格口", true, true, true, true, 1));
            // The key is spelled bussinessType. Dictionary keys are matched exactly, so any lookup
            // must use this spelling.
            fields.Add("bussinessType", new TableParams("bussinessType", "业务种类", true, true, true, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DATE));

            this.control = new PanelControl();
            // This call follows the column setup because it takes the finished fields dictionary.
            // Calling Init again replaces both fields and control.
            this.control.Init("扫描记录", this, DaoZenlalinScannedInfo.Instance, fields, 25);
        }


        public override UserControl GetUserControl()
        {
            return this.control;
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
