/*
 * A window that only loads its XAML-defined content.
 */
using System.Windows;

namespace TorviTro.Views.Panels
{
    /// <summary>
    /// PictureShow.xaml 的交互逻辑
    /// </summary>
    public partial class PictureShow : Window
    {
        public PictureShow()
        {
            InitializeComponent();
        }
    }
}
