/*
 * Code-behind for the horizontal progress user control; the constructor only loads the XAML layout
 * and adds no behaviour.
 */
using System.Windows.Controls;

namespace CalraNor.Views.Dialog
{
    /// <summary>
    /// HorizontalProgress.xaml 的交互逻辑
    /// </summary>
    public partial class HorizontalProgress : UserControl
    {
        public HorizontalProgress()
        {
            InitializeComponent();
        }
    }
}
