/*
 * Builds a one-row strip of shortcut tiles in GridShortcut, each a bordered column holding a 50x50
 * image above a caption. CreateShortcutItem returns the tile's image so callers can later change
 * its picture through UpdateStatusImage, which hands the work to ThreadUtil.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalraNor.Common.Utils;

namespace CalraNor.Views.Panels {
    /// <summary>
    ///     PanelShortcut.xaml 的交互逻辑
    /// </summary>
    public partial class PanelShortcut : UserControl {
        public PanelShortcut() {
            InitializeComponent();
        }

        /// <summary>
        ///     更新快捷项的状态显示图片
        /// </summary>
        public void UpdateStatusImage(Image image, BitmapImage bitmap) {
            //在对象所属的线程上执行delegate
            ThreadUtil.Instance.DoOtherThreadTask(this, image, "setValue", bitmap);
        }

        /// <summary>
        /// Each call adds one 80-wide column, so callers should pass column indexes 0, 1, 2 in call
        /// order to keep one tile per column.
        /// </summary>
        public Image CreateShortcutItem(string name, string text, int column, BitmapImage bitmap,
            MouseButtonEventHandler handler) {
            GridShortcut.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(80)});

            Border border = new Border();
            Grid.SetColumn(border, column);
            Grid.SetRow(border, 0);

            DockPanel panel = new DockPanel();
            // The handler sits on the DockPanel, so a left click on either the image or the
            // caption triggers it.
            panel.MouseLeftButtonDown += handler;

            Image image = new Image {Name = name, Source = bitmap, Stretch = Stretch.Fill, Width = 50, Height = 50};
            DockPanel.SetDock(image, Dock.Top);

            TextBlock textblock = new TextBlock {
                Text = text,
                FontSize = 12,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };

            panel.Children.Add(image);
            panel.Children.Add(textblock);
            border.Child = panel;

            GridShortcut.Children.Add(border);

            return image;
        }
    }
}
