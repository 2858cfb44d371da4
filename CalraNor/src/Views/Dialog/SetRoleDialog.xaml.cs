/*
 * Lets the user pick several roles in a combo box and reports the picked ones. SetData shares one
 * ComboItem list as both the combo's items and the state read back later. Each item's selected
 * flag is what GetSelectIds and the combo text are built from, and that text is rebuilt when the
 * drop-down closes. Closing goes through the main window's dialog stack.
 */
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Tables.Bean;
using System.Collections.Generic;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// SetRoleDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SetRoleDialog : UserControl
    {
        private List<ComboItem> items;
        public SetRoleDialog()
        {
            this.InitializeComponent();
            this.Background = StyleManage.Instance.GetBackgroundImage();
        }

        public void SetData(List<ComboItem> items)
        {
            this.items = items;
            ComBoxRoleNames.ItemsSource = items;
            SetComboText();
        }

        public string[] GetSelectIds()
        {
            List<string> ret = new List<string>();
            // Before SetData has run, items is null and the result is an empty array, not null.
            if(items!=null)
            {
                foreach (ComboItem item in items)
                {
                    if (item.selected)
                    {
                        ret.Add(item.id);
                    }
                }
            }
           
            return ret.ToArray();
        }

        public void SetComboText()
        {
            string text = "";

            if (items != null)
            {
                foreach (ComboItem item in items)
                {
                    if (item.selected)
                    {
                        // Example: roles A (selected), B and C (selected) give "A;C;" with a
                        // trailing separator, and none selected gives "".
                        text += (item.roleName + ";");
                    }
                }
            }
            ComBoxRoleNames.Text = text;
        }

        private void ComBoxRoleNames_DropDownClosed(object sender, System.EventArgs e)
        {
            SetComboText();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // With no main window registered, the button does nothing.
            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }

        private void ComBoxRoleNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking an entry would otherwise close the list. Reopening it keeps further picks
            // possible, and the summary text updates only when the list finally closes.
            ComBoxRoleNames.IsDropDownOpen = true;
        }
    }
}
