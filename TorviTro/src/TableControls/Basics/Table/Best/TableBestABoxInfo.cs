/*
 * Builds the grid panel for the records read through DaoBestABoxInfo. Init fills a column map and
 * hands it, this table and that DAO singleton to a new PanelControl. Callers reach the object
 * through Instance, and because the constructor runs Init, GetUserControl returns a ready panel
 * from the start.
 */
using TorviTro.Views.TableControls.Basics.Dao.Best;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Best
{
    class TableBestABoxInfo : BaseTable
    {
        public const string PANEL_NAME = "BestABoxInfo";

        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        /// <summary>
        /// Holds the object that Instance returns; it stays null until Instance is first read.
        /// </summary>
        private static TableBestABoxInfo instance;

        public static TableBestABoxInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableBestABoxInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// Calls Init so that control and fields exist before any member is used. A direct new
        /// builds a second object, separate from the one Instance holds.
        /// </summary>
        public TableBestABoxInfo() { Init(); }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();

            // Each key repeats the first TableParams argument. Dictionary.Add throws on a repeated
            // key, so a second column with an existing name makes Init fail.
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1));
            fields.Add("billcode", new TableParams("billcode", "条码", true, true, true, true, 2));
            fields.Add("provinceCode", new TableParams("provinceCode", "1段码", true, true, true, true, 1));
            fields.Add("cityCode", new TableParams("cityCode", "2段码", true, true, true, true, 1));
            fields.Add("countyCode", new TableParams("countyCode", "3段码", true, true, true, true, 1));
            // This is the only column here passed a ColumnType, TIME. The other columns use the
            // shorter TableParams constructor.
            fields.Add("recordDate", new TableParams("recordDate", "扫描时间", true, true, false, true, 1, CalraNor.Views.Common.Types.ColumnType.TIME));

            control = new PanelControl();
            control.Init("快马记录", this, DaoBestABoxInfo.Instance, fields, 25, 0, 0);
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
        /// The body is empty, so a refresh called through BaseTable leaves this panel as it is.
        /// </summary>
        public override void DoRefresh()
        {

        }
    }
}
