/*
 * Title bar user control whose code only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace CalraNor.Views.Panels {
    /// <summary>
    ///     PanelTitleBar.xaml 的交互逻辑
    /// </summary>
    public partial class PanelTitleBar : UserControl {
        public PanelTitleBar() {
            InitializeComponent();
        }
    }
}
