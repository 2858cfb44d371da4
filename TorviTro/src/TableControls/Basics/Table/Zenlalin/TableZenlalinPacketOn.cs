/*
 * Shows the 上件记录 panel with six columns read through DaoZenlalinPacketOn.Instance. Init fills the
 * column dictionary, then creates the PanelControl and initialises it with that dictionary;
 * GetUserControl returns this control. The constructor runs Init, and the static Instance getter
 * keeps one shared object that it creates on first read.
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
    /// Built the same way as TableZenlalinPacketOff. The column set is cut down to the first five
    /// of that screen's columns plus recordDate.
    /// </summary>
    class TableZenlalinPacketOn : BaseTable
    {
        public new const string PANEL_NAME = "ZenlalinPacketOn";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableZenlalinPacketOn instance;  //声明一个静态对象. 
        /// <summary>
        /// Created on the first read of this property and cached in the static field. Later reads
        /// return the same object and the same panel.
        /// </summary>
        public static TableZenlalinPacketOn Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableZenlalinPacketOn();
                return instance;
            }
        }

        public TableZenlalinPacketOn()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("barcode", new TableParams("barcode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("platMode", new TableParams("platMode", "供件模式", true, true, true, true, 1));
            // Only recordDate carries ColumnType.DATE, so it is the one column declared as a date.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DATE));

            this.control = new PanelControl();
            // fields is fully populated before this call, so the panel is initialised with all six
            // columns.
            this.control.Init("上件记录", this, DaoZenlalinPacketOn.Instance, fields, 25);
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
