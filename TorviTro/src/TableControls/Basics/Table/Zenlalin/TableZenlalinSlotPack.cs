/*
 * Registers five columns in Init (id, slotId, packCode, packageNum and recordDate) and passes them
 * with the DAO to a PanelControl that GetUserControl returns. The constructor calls Init, and the
 * static Instance getter creates one shared object on first read. GetPanelName reports
 * ZenlalinSlotPack.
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
    /// Screen for bag-packing records (集包记录) per slot, backed by DaoZenlalinSlotPack.
    /// </summary>
    class TableZenlalinSlotPack : BaseTable
    {
        public new const string PANEL_NAME = "ZenlalinSlotPack";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableZenlalinSlotPack instance;  //声明一个静态对象. 
        /// <summary>
        /// The first read builds the object and its panel, and every later read returns that same
        /// cached object.
        /// </summary>
        public static TableZenlalinSlotPack Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableZenlalinSlotPack();
                return instance;
            }
        }

        public TableZenlalinSlotPack()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            // slotId is the only column here besides barcode-style keys to pass 2 as its last
            // argument. Every other column in this screen passes 1.
            fields.Add("slotId", new TableParams("slotId", "格口", true, true, true, true, 2));
            fields.Add("packCode", new TableParams("packCode", "包号", true, true, true, true, 1));
            fields.Add("packageNum", new TableParams("packageNum", "数量", true, true, true, true, 1));
            // recordDate alone has ColumnType.DATE, and its third flag is false while the three
            // middle columns pass four true flags.
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DATE));

            this.control = new PanelControl();
            // This call comes after the column setup so that PanelControl receives all five
            // entries. Calling Init again replaces both fields and control.
            this.control.Init("集包记录", this, DaoZenlalinSlotPack.Instance, fields, 25);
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
