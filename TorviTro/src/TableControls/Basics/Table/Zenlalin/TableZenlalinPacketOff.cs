/*
 * Registers nine columns in Init, from id through recordDate, and hands them with the DAO to a
 * PanelControl that GetUserControl returns. The constructor calls Init, so building the object
 * also builds its panel. The static Instance getter builds the object on first read and returns
 * that same object afterwards. GetPanelName reports ZenlalinPacketOff as this screen's name.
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
    /// Screen for dropped-parcel records (落格记录). Rows come from DaoZenlalinPacketOff.Instance.
    /// </summary>
    class TableZenlalinPacketOff : BaseTable
    {
        /// <summary>
        /// The new modifier hides any inherited PANEL_NAME. Code holding a BaseTable reference
        /// should call GetPanelName, whose override returns this value, rather than read the
        /// constant.
        /// </summary>
        public new const string PANEL_NAME = "ZenlalinPacketOff";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableZenlalinPacketOff instance;  //声明一个静态对象. 
        public static TableZenlalinPacketOff Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableZenlalinPacketOff();
                return instance;
            }
        }

        public TableZenlalinPacketOff()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            // id is the one column whose second and third flags are both false, and recordDate is
            // the one whose third flag alone is false. The seven columns in between all pass four
            // true flags.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("platMode", new TableParams("platMode", "供件模式", true, true, true, true, 1));
            fields.Add("destinationCode", new TableParams("destinationCode", "目的地代码", true, true, true, true, 1));
            fields.Add("logicSlot", new TableParams("logicSlot", "逻辑格口", true, true, true, true, 1));
            fields.Add("droppedSlot", new TableParams("droppedSlot", "落格格口", true, true, true, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DATE));

            this.control = new PanelControl();
            // This call comes last because it takes the finished fields dictionary. Calling Init
            // again replaces both fields and control, and GetUserControl then returns the new
            // panel.
            this.control.Init("落格记录", this, DaoZenlalinPacketOff.Instance, fields, 25);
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
