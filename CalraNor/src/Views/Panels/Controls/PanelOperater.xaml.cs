/*
 * A generic operation panel that its caller assembles. CreateTextBox and CreateButton append
 * labelled inputs and buttons to PanelTools in call order and return them for wiring. MessageShow
 * appends timestamped lines to TxtMessages from any thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// PanelOperater.xaml 的交互逻辑: 操作面板, 上方为输入框和按钮, 下方显示消息
    /// </summary>
    public partial class PanelOperater : UserControl
    {
        /// <summary>
        /// Delegate type used to re-invoke MessageShow through the Dispatcher.
        /// </summary>
        private delegate void DelMessageShow(string message);

        public PanelOperater(string panelName)
        {
            InitializeComponent();
            // The caller-supplied name identifies this panel instance.
            this.Name = panelName;
        }

        public TextBox CreateTextBox(string label, string name)
        {
            // The label is added first, so each label sits directly before its box in the toolbar.
            PanelTools.Children.Add(new TextBlock() { Text = label, Margin = new Thickness(5), VerticalAlignment = VerticalAlignment.Center });
            TextBox box = new TextBox() { Name = name, Width = 120, Margin = new Thickness(5), VerticalContentAlignment = VerticalAlignment.Center };
            PanelTools.Children.Add(box);
            return box;
        }

        public Button CreateButton(string text, string name)
        {
            // Returned unwired; the caller attaches its own Click handler.
            Button button = new Button() { Name = name, Content = text, Margin = new Thickness(5), Padding = new Thickness(8, 2, 8, 2) };
            PanelTools.Children.Add(button);
            return button;
        }

        /// <summary>
        /// 追加一行消息, 可在其他线程调用
        /// </summary>
        public void MessageShow(string message)
        {
            if (!this.CheckAccess())
            {
                // Synchronous hand-off to the UI thread; the caller blocks until the line is
                // written.
                this.Dispatcher.Invoke(new DelMessageShow(MessageShow), message);
                return;
            }
            // Each line gets an HH:mm:ss prefix and its own newline. Unlike the other panels,
            // nothing here caps the length.
            TxtMessages.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + message + Environment.NewLine);
            TxtMessages.ScrollToEnd();
        }
    }
}
