using NPOI.SS.UserModel;
using System.Data;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Controls.ControlTool
{
    /// <summary>
    /// 表格数据
    /// </summary>
    public interface ITable
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void Init();
        
        /// <summary>
        /// 获取UserControl
        /// </summary>
        /// <returns></returns>
        UserControl GetUserControl();

        /// <summary>
        /// 当前视图的名称，通过PanelManager的逻辑切换面板
        /// </summary>
        /// <returns></returns>
        string GetPanelName();

        /// <summary>
        /// 刷新
        /// </summary>
        void DoRefresh();

        /// <summary>
        /// 自动导入的动作
        /// </summary>
        /// <returns></returns>
        bool DoImportChecked(DataSet ds);

        /// <summary>
        /// 自动导出的动作
        /// </summary>
        /// <returns></returns>
        bool DoExport(DataTable dt, IRow iRow, ISheet sheet, long rowIndex);

        /// <summary>
        /// 覆盖原有数据
        /// </summary>
        /// <returns></returns>
        bool DoOverrideImport();
    }
}
