/*
 * Adds buttons at run time to the StackList panel and hands each one back to the caller so it can
 * attach handlers. Each button sits in its own DockPanel with a 5-unit margin, and the buttons
 * stack in call order.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelButtonGroup.xaml 的交互逻辑
    /// </summary>
    public partial class PanelButtonGroup : UserControl
    {
        public PanelButtonGroup()
        {
            InitializeComponent();
        }

        public Button CreateButton(string name, string text)
        {
            DockPanel dock = new DockPanel()
            {
                Margin = new Thickness(5)
            };
            Button button = new Button()
            {
                Name = name,
                Content = text,
                FontSize = 14,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Center,
                Margin = new Thickness(5)
            };
            // Docking to the top makes the button stretch across the width of its DockPanel.
            DockPanel.SetDock(button, Dock.Top);
            dock.Children.Add(button);
            StackList.Children.Add(dock);
            return button;
        }
    }
}
