/*
 * Code-behind for a folder list item; the constructor only loads the XAML and adds no behaviour.
 */
using CalraNor.Common.Utils;
using System.Windows.Controls;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// CalraNor.Views.Items.FolderItem
    /// </summary>
    public partial class FolderItem : UserControl
    {
        public FolderItem()
        {
            InitializeComponent();
        }
    }
}
