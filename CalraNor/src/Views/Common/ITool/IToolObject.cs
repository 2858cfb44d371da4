using CalraNor.Views.Common.Types;
using CalraNor.Views.Panels.Chart;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Tools;
using System.Windows.Controls;

namespace CalraNor.Views.Common.ITool
{
    /// <summary>
    /// Gives a data panel's logic access to its controls: grid, paging boxes, date range pickers,
    /// chart, edit panel and message line.
    /// </summary>
    public interface IToolObject
    {
        /// <summary>
        /// 获取名称，用于界面显示
        /// </summary>
        /// <returns></returns>
        string GetName();
        /// <summary>
        /// 获取切换面板状态
        /// </summary>
        /// <returns></returns>
        string GetPanelName();
        /// <summary>
        /// 获取ToolButton
        /// </summary>
        /// <returns></returns>
        PanelToolButtom GetPanelToolButtom();
        
        /// <summary>
        /// 获取ToolTop
        /// </summary>
        /// <returns></returns>
        PanelToolTop GetPanelToolTop();
 
        /// <summary>
        /// 获取数据表格
        /// </summary>
        /// <returns></returns>
        DataGrid GetDataGrid();

        /// <summary>
        /// 获取统计的TextBlock
        /// </summary>
        /// <returns></returns>
        TextBlock GetStatisticsTextBlock();

        /// <summary>
        /// 获取统计的TextBlock
        /// </summary>
        /// <returns></returns>
        TextBlock GetCurrentCountTextBlock();

        /// <summary>
        /// 获取统计的TextBlock
        /// </summary>
        /// <returns></returns>
        TextBox GetCurrentPageTextBox();

        /// <summary>
        /// 获取统计的TextBox
        /// </summary>
        /// <returns></returns>
        TextBox GetTotalPageTextBox();

        /// <summary>
        /// 获取返回时间戳
        /// </summary>
        /// <returns></returns>
        PanelDataTime GetDataTimeBegin(string fieldName);

        /// <summary>
        /// 获取时间的控件
        /// </summary>
        /// <returns></returns>
        PanelDataTime GetDataTimeEnd(string fieldName);
 
        /// <summary>
        /// 获取获取Chart
        /// </summary>
        /// <returns></returns>
        PanelChart GetChart();

        /// <summary>
        /// 获取编辑的DataGrid
        /// </summary>
        /// <returns></returns>
        DataGrid  GetTableDataGrid();

        /// <summary>
        /// 获取条件模块
        /// </summary>
        /// <returns></returns>
        StackPanel GetConditionModule(int layer);

        /// <summary>
        /// 当前的状态是编辑动作
        /// </summary>
        /// <param name="isAdd"></param>
         PanelControlEdit ShowAddPanel(bool isAdd);

        /// <summary>
        /// 当前的状态是编辑动作
        /// </summary>
        /// <param name="isAdd"></param>
        void HiddenAddPanel();

        /// <summary>
        /// 获取关键字段
        /// </summary>
        /// <returns></returns>
        string GetKeyword();

        /// <summary>
        /// 显示信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        void SetMessage(string message,MessageLevel level);
    }
}
