/*
 * Shows received barcode records in a grid panel titled as barcode information: waybill number,
 * type, three segment codes and record time. Init builds the column map and a PanelControl bound
 * to DaoMinovioOrderRecevie.Instance. GetUserControl returns that control and GetPanelName returns
 * its fixed name. The constructor calls Init, and Instance lazily builds one shared object.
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
    /// 反馈结果表
    /// </summary>
    class TableMinovioOrderRecevie : BaseTable
    {
        public const string PANEL_NAME = "MinovioOrderRecevie";

        private PanelControl control;
        private System.Collections.Generic.Dictionary<string, TableParams> fields;

        private static TableMinovioOrderRecevie instance;
        /// <summary>
        /// Builds the object on the first read and returns the same one after that. Code that calls
        /// the public constructor directly gets a separate object with its own panel.
        /// </summary>
        public static TableMinovioOrderRecevie Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMinovioOrderRecevie();
                }
                return instance;
            }
        }

        public TableMinovioOrderRecevie()
        {
            Init();
        }
        public override void Init()
        {

            // The map is recreated on each Init call. Each key repeats the first TableParams
            // argument and must be unique, or Dictionary.Add throws.
            fields = new System.Collections.Generic.Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1, ColumnType.String));
            fields.Add("WAYBILLNO", new TableParams("WAYBILLNO", "运单编号", true, true, true, true, 2, ColumnType.String));
            fields.Add("OrderTypeEx", new TableParams("OrderTypeEx", "类型", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code1", new TableParams("Code1", "1段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code2", new TableParams("Code2", "2段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code3", new TableParams("Code3", "3段码", true, true, true, true, 1, ColumnType.String));
            // The record time is the only column typed as DateTime.
            fields.Add("SysRecevieTime", new TableParams("SysRecevieTime", "记录时间", true, true, false, true, 1, ColumnType.DateTime));

            control = new PanelControl();
            // Runs after every column is added, since the map is handed over here.
            control.Init("条码信息", this, DaoMinovioOrderRecevie.Instance, fields, 25, 0, 0,true,false);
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
