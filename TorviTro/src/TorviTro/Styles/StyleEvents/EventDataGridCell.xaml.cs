/*
 * Copies a data grid cell's displayed text to the clipboard from a context-menu click. It walks
 * from the clicked menu item to the element the menu was opened on, then to that element's
 * templated DataGridCell, and shows a prompt dialog when a step yields nothing usable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalraNor.Views.Items;

namespace TorviTro.Styles.StyleEvents
{
    public partial class EventDataGridCell : ResourceDictionary
    {
        private void TbMenuCopy_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem; if (menuItem == null) { DialogTools.ShowPromptDialog("复制失败"); return; }
            // The menu item's logical parent is the ContextMenu, whose placement target is the
            // element that was right-clicked.
            var item = ContextMenuService.GetPlacementTarget(LogicalTreeHelper.GetParent(sender as MenuItem)) as UIElement; if (item == null) { DialogTools.ShowPromptDialog("复制失败"); return; }
            var tbk = item as TextBlock;
            var cell = tbk.TemplatedParent as DataGridCell; if (cell == null) { DialogTools.ShowPromptDialog("复制失败"); return; }
 
            try
            {
                if (cell.Content is TextBlock)
                {
                    var tb = cell.Content as TextBlock;
                    Clipboard.SetDataObject(tb.Text);
                }
                else if (cell.Content is ContentPresenter)
                {
                    // ContentPresenter content is read through the first binding expression of its
                    // binding group.
                    var tb = cell.Content as ContentPresenter;
                    var binding = tb.BindingGroup.BindingExpressions[0]; if (binding == null) { DialogTools.ShowPromptDialog("复制失败"); return; }
                    // Only a Run target has text to copy; any other target gets the not-copyable
                    // prompt.
                    if (binding.Target is Run)
                    {
                        var run = binding.Target as Run;
                        Clipboard.SetDataObject(run.Text);
                    }
                    else
                    {
                        DialogTools.ShowPromptDialog("非可复制格式");
                    }
                }
                else
                {
                    DialogTools.ShowPromptDialog("非可复制格式");
                }
            }
            catch (Exception)
            {
                DialogTools.ShowPromptDialog("复制失败");
            }
        }
    }
}
