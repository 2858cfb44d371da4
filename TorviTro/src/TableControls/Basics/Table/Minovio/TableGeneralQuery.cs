/*
 * Builds the 分拣情况统计 panel, a table screen with three columns: 落格原因, 总计 and recordDate. Init
 * describes these columns in a dictionary and passes it, together with DaoGeneralQuery.Instance,
 * to a new PanelControl, which GetUserControl then returns. Because the constructor calls Init,
 * the panel exists as soon as an object does.
 */
using TorviTro.Views.TableControls.Basics.Dao.Minovio;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Eargs;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Tables;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Table.Minovio
{
    class TableGeneralQuery : BaseTable
    {
        public new const string PANEL_NAME = "GeneralQuery";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;
        static TableGeneralQuery instance;  //声明一个静态对象. 
        /// <summary>
        /// The first read creates the object and caches it in the static field, and later reads
        /// return that same object. The constructor is public, so calling new TableGeneralQuery()
        /// directly gives a separate object with its own PanelControl.
        /// </summary>
        public static TableGeneralQuery Instance //在第一次引用类的该属性时被初始化 
        {
            get
            {
                if (instance == null)
                    instance = new TableGeneralQuery();
                return instance;
            }
        }

        public TableGeneralQuery()
        {
            Init();
        }

        public override void Init()
        {
            // Dictionary.Add throws on a repeated key, so every column key must be unique. An
            // exception here escapes the constructor, and the static instance field then stays
            // null.
            fields = new Dictionary<string, TableParams>();
            fields.Add("落格原因", new TableParams("落格原因", "落格原因", true, false, true, true, 1));
            fields.Add("总计", new TableParams("总计", "总计", true, false, true, true, 1));
            fields.Add("recordDate", new TableParams("recordDate", "时间", true, true, false, false, 1, ColumnType.DATE));

            this.control = new PanelControl();
            this.control.Init("分拣情况统计", this, DaoGeneralQuery.Instance, fields, 25);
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
