/*
 * Holds the settings for one column of an ordinary view: the field and display names, edit and
 * visibility flags, width, control type, and either a set of buttons or the combo box items. The
 * first constructor fills a data column and gives most settings a default. The second fills a
 * button column and sets only the name, buttons, column visibility, width and type.
 */
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using System.Collections.Generic;


namespace CalraNor.Views.Eargs
{
    /// <summary>
    /// 普通视图字段参数
    /// </summary>
    public class TableParams
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 字段显示名称
        /// </summary>
        public string ColumnName { get; set; }
        /// <summary>
        /// 不可编辑
        /// </summary>
        public bool ColumnIsReadOnly { get; set; }
        /// <summary>
        /// 查询窗口可见
        /// </summary>
        public bool QueryConditionVisibility { get; set; }
        /// <summary>
        /// 编辑窗口可见
        /// </summary>
        public bool EditConditionVisibility { get; set; }
        /// <summary>
        /// 字段列可见
        /// </summary>
        public bool ColumnVisibility { get; set; }
        /// <summary>
        /// 字段列长度
        /// </summary>
        public int ColumnLength { get; set; }
        /// <summary>
        /// 字段类型
        /// </summary>
        public ColumnType ColumnType { get; set; }
        /// <summary>
        /// 按钮列表
        /// </summary>
        public Dictionary<string, ActionBean> Actions { get; set; }
        /// <summary>
        /// 下拉列表Combox参数
        /// </summary>
        public Dictionary<string, ComboxItemBean> Values { get; set; }
        /// <summary>
        /// 普通视图的列参数
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="columnName"></param>
        /// <param name="columnIsReadOnly"></param>
        /// <param name="queryConditionVisibility"></param>
        /// <param name="editConditionVisibility"></param>
        /// <param name="columnVisibility"></param>
        /// <param name="columnLength"></param>
        /// <param name="tableType"></param>
        public TableParams(string fieldName, string columnName, bool columnIsReadOnly = false, bool queryConditionVisibility = true, bool editConditionVisibility = true, bool columnVisibility = true, int columnLength = 1, ColumnType tableType = ColumnType.TYPE_TEXT_BOX, Dictionary<string, ComboxItemBean> beans = null)
        {
            // Called with only a field name and a display name, the column is editable and shown
            // in the query window, the edit window and the grid. Its width is 1, its type is a
            // text box and Values stays null. This constructor never sets Actions, so it stays
            // null.
            this.FieldName = fieldName;
            this.ColumnName = columnName;
            this.ColumnIsReadOnly = columnIsReadOnly;
            this.QueryConditionVisibility = queryConditionVisibility;
            this.EditConditionVisibility = editConditionVisibility;
            this.ColumnVisibility = columnVisibility;
            this.ColumnLength = columnLength;
            this.ColumnType = tableType;
            this.Values = beans;
        }
        public TableParams(string fieldName, string columnName, Dictionary<string, ActionBean> actions, bool columnVisibility, int columnLength, ColumnType columnType)
        {
            // ColumnIsReadOnly, QueryConditionVisibility and EditConditionVisibility are not
            // assigned here, so they keep their default of false. Values stays null, so a column
            // built this way carries buttons but no combo box items.
            this.FieldName = fieldName;
            this.ColumnName = columnName;
            this.Actions = actions;
            this.ColumnVisibility = columnVisibility;
            this.ColumnLength = columnLength;
            this.ColumnType = columnType;
        }
    }
}
