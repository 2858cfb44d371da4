/*
 * Shows drop results per package in a grid panel and holds a handler that copies a cell's text to
 * the clipboard. Init fills sixteen column settings, from package tag and barcode through segment
 * codes, car, feed station, weight and mode to record time. It passes them with
 * DaoMinovioPackageResult.Instance to a new PanelControl, which GetUserControl returns. The copy
 * handler walks from the clicked menu item to the context menu's target and then to its grid cell.
 * It reads text either straight from a TextBlock or from a bound Run.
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
    /// 包裹落格结果表
    /// </summary>
    class TableMinovioPackageResult : BaseTable
    {
        public const string PANEL_NAME = "MinovioPackageResult";

        private PanelControl control;
        private System.Collections.Generic.Dictionary<string, TableParams> fields;

        private static TableMinovioPackageResult instance;
        /// <summary>
        /// Lazily creates one shared panel object on first read and returns it afterward.
        /// </summary>
        public static TableMinovioPackageResult Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableMinovioPackageResult();
                }
                return instance;
            }
        }

        public TableMinovioPackageResult()
        {
            Init();
        }
        public override void Init()
        {

            // Only recordDate is typed as DateTime; every other column, weight included, is
            // ColumnType.String. Keys must be unique or Dictionary.Add throws.
            fields = new System.Collections.Generic.Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "信息ID", true, false, false, true, 1, ColumnType.String));
            fields.Add("packageCode", new TableParams("packageCode", "包牌", true, true, true, true, 2, ColumnType.String));
            fields.Add("billCode", new TableParams("billCode", "条码", false, true, true, true, 1, ColumnType.String));
            fields.Add("slotsContent", new TableParams("slotsContent", "逻辑格口", true, false, true, true, 1, ColumnType.String));
            fields.Add("droppedSlot", new TableParams("droppedSlot", "实际落格", true, true, true, true, 1, ColumnType.String));
            fields.Add("serverErrorReason", new TableParams("serverErrorReason", "落格原因", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code1", new TableParams("Code1", "一段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code2", new TableParams("Code2", "二段码", true, true, true, true, 1, ColumnType.String));
            fields.Add("Code3", new TableParams("Code3", "三段码", true, true, true, true, 1, ColumnType.String));
            // The header text itself records that status 0 means not uploaded.
            fields.Add("status", new TableParams("status", "状态(0未上传)", true, true, true, true, 1, ColumnType.String));
            fields.Add("carId", new TableParams("carId", "小车号", true, true, true, true, 1, ColumnType.String));
            fields.Add("platId", new TableParams("platId", "供包台", true, true, true, true, 1, ColumnType.String));
            fields.Add("weight", new TableParams("weight", "重量", true, true, true, true, 1, ColumnType.String));
            fields.Add("minovioMode", new TableParams("minovioMode", "分拣模式", true, true, true, true, 1, ColumnType.String));
            fields.Add("nextStaCode", new TableParams("nextStaCode", "目的地编码", true, true, true, true, 1, ColumnType.String));
            fields.Add("recordDate", new TableParams("recordDate", "记录时间", true, true, false, true, 1, ColumnType.DateTime));

            control = new PanelControl();
            // Called once the map is full, because the map is passed in here.
            control.Init("落格结果", this, DaoMinovioPackageResult.Instance, fields, 25, 0, 0, true,false);

            DataGrid dataGrid = control.GetDataGrid();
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

        /// <summary>
        /// Copies the text of the grid cell a context menu was opened on. Each lookup that comes
        /// back empty shows a failure prompt and returns. Content that is neither a TextBlock nor a
        /// Run shows a not-copyable prompt. An exception inside the copy step returns without any
        /// prompt.
        /// </summary>
        private void TbMenuCopy_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                DialogTools.ShowPromptDialog("复制失败");
                return;
            }
            // A menu item's logical parent is its ContextMenu, and
            // ContextMenuService.GetPlacementTarget gives the element that menu was opened over.
            UIElement target = ContextMenuService.GetPlacementTarget(LogicalTreeHelper.GetParent(sender as MenuItem));
            if (target == null)
            {
                DialogTools.ShowPromptDialog("复制失败");
                return;
            }
            System.Windows.Controls.TextBlock targetElement = (target as System.Windows.Controls.TextBlock);
            // A TextBlock produced by a cell template has the DataGridCell as its templated
            // parent, which is how the cell is reached from the menu target.
            System.Windows.Controls.DataGridCell targetElementParent = targetElement.TemplatedParent as System.Windows.Controls.DataGridCell;
            if (targetElementParent == null)
            {
                DialogTools.ShowPromptDialog("复制失败");
                return;
            }
            try
            {
                if (targetElementParent.Content is TextBlock)
                {
                    TextBlock textBlock = targetElementParent.Content as TextBlock;
                    Clipboard.SetDataObject(textBlock.Text);
                }
                else if (targetElementParent.Content is ContentPresenter)
                {
                    ContentPresenter textBlock = targetElementParent.Content as ContentPresenter;
                    // For templated content, the text comes from the first binding expression in
                    // the presenter's binding group, whose target must be a Run to be copied.
                    System.Windows.Data.BindingExpressionBase bindexp = textBlock.BindingGroup.BindingExpressions[0];
                    if (bindexp == null)
                    {
                        DialogTools.ShowPromptDialog("复制失败");
                        return;
                    }
                    if (bindexp.Target is System.Windows.Documents.Run)
                    {
                        System.Windows.Documents.Run run = bindexp.Target as System.Windows.Documents.Run;
                        Clipboard.SetDataObject(run.Text);
                    }
                    else
                        DialogTools.ShowPromptDialog("非可复制格式");
                }
                else
                    DialogTools.ShowPromptDialog("非可复制格式");
            }
            catch (Exception)
            {
                // Clipboard or binding errors end the handler silently.
                return;
            }
        }
    }
}
