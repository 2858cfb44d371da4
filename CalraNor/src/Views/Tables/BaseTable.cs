/*
 * Base class for data-table panels. Subclasses supply the panel name, its UserControl, initial
 * loading and refreshing, while the import check, override flag and per-row export hook here all
 * return true. GetElementByColumn finds the control shown in a DataGrid cell. The two button
 * helpers build keyed sets of row actions, each pairing an icon file with a label.
 */
namespace CalraNor.Views.Tables
{
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;

    using CalraNor.Views.Common.Beans;
    using CalraNor.Views.Panels.Controls.ControlTool;

    using NPOI.SS.UserModel;
    /// <summary>
    /// 数据表格的父类
    /// </summary>
    public abstract class BaseTable : CalraNor.Views.Panels.Controls.ControlTool.ITable
    {

        /// <summary>
        /// 导入前的检查
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public bool DoImportChecked(DataSet ds)
        {
            // Accepts every DataSet without reading it.
            return true;
        }

        /// <summary>
        /// 是否强制导入(测试人员上传修改后判断用例是否存在 true 则覆盖  false则新增)
        /// </summary>
        /// <returns></returns>
        public bool DoOverrideImport()
        {
            // Always true, so by the documented meaning imported cases overwrite existing ones
            // instead of being added as new.
            return true;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public abstract void DoRefresh();

        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public bool DoExport(DataTable dt, IRow iRow, ISheet sheet, long rowIndex)
        {
            // Writes nothing to the sheet or row and reports success for every call.
            return true;
        }

        /// <summary>
        /// 面板的名字
        /// </summary>
        /// <returns></returns>
        public abstract string GetPanelName();

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <returns></returns>
        public abstract UserControl GetUserControl();

        /// <summary>
        /// 初始化数据
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// 根据索引获取表格内的控件
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="name"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public UIElement GetElementByColumn(DataGrid grid, string name, int rowIndex, int columnIndex)
        {
            // The indexes go straight into grid.Items and grid.Columns, so out-of-range values
            // throw. An item that is not a DataRowView becomes null here.
            var dataRowView = grid.Items[rowIndex] as DataRowView;
            var column = grid.Columns[columnIndex];
            // GetCellContent can return null when no content has been generated for that cell, and
            // that case falls through to the null return.
            var _cellContent = column.GetCellContent(dataRowView);
            if (_cellContent != null)
            {
                if (column is DataGridTextColumn)
                {
                    // For text columns the cell content itself is returned and name is ignored.
                    return _cellContent;
                }
                else if (column is DataGridTemplateColumn)
                {
                    // Searches the template instance in this cell for the named element. The
                    // as-cast yields null when that element is not a Button.
                    return ((column as DataGridTemplateColumn).CellTemplate.FindName(name,
                                                                                     _cellContent)) as Button;
                }
            }

            // Also reached for column types other than text and template columns.
            return null;
        }

        /// <summary>
        /// 获取修改、编辑操作按钮标签
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, ActionBean> GetUpdateAndDeleteButton()
        {
            Dictionary<string, ActionBean> keyValues = new Dictionary<string, ActionBean>();
            // The keys "edit" and "delete" identify the actions, and each ActionBean pairs an icon
            // file with a label.
            keyValues.Add("edit", new ActionBean("edit.gif", "修改"));
            keyValues.Add("delete", new ActionBean("delete.png", "删除"));
            return keyValues;
        }

        /// <summary>
        /// Returns only the delete action, in a new dictionary on every call.
        /// </summary>
        public Dictionary<string, ActionBean> GetDeleteButton()
        {
            Dictionary<string, ActionBean> keyValues = new Dictionary<string, ActionBean>();
            keyValues.Add("delete", new ActionBean("delete.png", "删除"));
            return keyValues;
        }

       
    }
}
