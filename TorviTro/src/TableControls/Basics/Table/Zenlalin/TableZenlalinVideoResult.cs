/*
 * Registers eight columns in Init, from id through recordDate, and hands them with the DAO to a
 * PanelControl that GetUserControl returns. The constructor runs Init, so building the object
 * builds its panel. Instance creates one shared object on first read and returns it afterwards,
 * and GetPanelName reports ZenlalinVideoResult.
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
    /// Screen for recode records (补码记录), backed by DaoZenlalinVideoResult.
    /// </summary>
    class TableZenlalinVideoResult : BaseTable
    {
        public new const string PANEL_NAME = "ZenlalinVideoResult";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableZenlalinVideoResult instance;  //声明一个静态对象. 
        /// <summary>
        /// The object is created on first read, and later reads return the same object and the same
        /// panel.
        /// </summary>
        public static TableZenlalinVideoResult Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableZenlalinVideoResult();
                return instance;
            }
        }

        public TableZenlalinVideoResult()
        {
            Init();
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            // id is added with its second and third flags false. The six columns after it pass
            // four true flags, and recordDate passes its third flag false.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            // The key here is barCode with a capital C, unlike barcode in the other Zenlalin
            // tables. Dictionary string keys are case-sensitive by default, so lookups must use
            // this exact casing.
            fields.Add("barCode", new TableParams("barCode", "条码", true, true, true, true, 2));
            fields.Add("carId", new TableParams("carId", "托盘号", true, true, true, true, 1));
            fields.Add("platId", new TableParams("platId", "供件台号", true, true, true, true, 1));
            fields.Add("slots", new TableParams("slots", "格口列表", true, true, true, true, 1));
            fields.Add("result", new TableParams("result", "结果", true, true, true, true, 1));
            // cpFlag and result are added without a ColumnType argument. Only recordDate below is
            // declared as ColumnType.DATE.
            fields.Add("cpFlag", new TableParams("cpFlag", "补码标识", true, true, true, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DATE));

            this.control = new PanelControl();
            // This call runs last because it takes the completed fields dictionary. Calling Init
            // again builds a new dictionary and a new PanelControl, and GetUserControl then
            // returns the new one.
            this.control.Init("补码记录", this, DaoZenlalinVideoResult.Instance, fields, 25);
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
