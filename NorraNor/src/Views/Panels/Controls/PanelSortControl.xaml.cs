/*
 * Shell of the control centre. It hosts either the default sort-control view or the view supplied
 * by a BaseControlManage, and keeps a timestamped message log that any thread may write to.
 */
using System;
using System.Windows.Controls;
using NorraNor.Views.Common;
using NorraNor.Views.Panels.Controls.Default;

namespace NorraNor.Views.Panels.Controls
{
    /// <summary>
    /// 控制中心外壳：承载默认控制界面或业务层提供的界面，并显示操作消息
    /// </summary>
    public partial class PanelSortControl : UserControl
    {
        /// <summary>
        /// 消息超过该条数时清空
        /// </summary>
        private const int MAX_MESSAGE_COUNT = 100;

        private int messageCount = 0;

        public PanelSortControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// showDefault 为 true 时承载 DefaultSortControl，否则承载 manage.GetModel()
        /// </summary>
        public void SetMode(BaseControlManage manage, bool showDefault)
        {
            if (showDefault)
            {
                // Each call creates a new DefaultSortControl and replaces whatever was hosted
                // before.
                ModelContainer.Content = new DefaultSortControl(this);
            }
            else
            {
                ModelContainer.Content = manage.GetModel();
            }
        }

        /// <summary>
        /// 显示一条消息（可在非界面线程调用）
        /// </summary>
        public void MessageShow(string message)
        {
            if (!CheckAccess())
            {
                // Dispatcher.Invoke is synchronous, so the calling thread waits until the line has
                // been appended on the UI thread.
                Dispatcher.Invoke(new Action<string>(MessageShow), message);
                return;
            }
            // The box holds at most 100 lines. When the 101st arrives, the count is 100, so the
            // box is cleared and restarts holding just that line, with the count back at 1.
            if (messageCount >= MAX_MESSAGE_COUNT)
            {
                TxtMessage.Clear();
                messageCount = 0;
            }
            TxtMessage.AppendText("[" + DateTime.Now.ToString("HH:mm:ss") + "] " + message + Environment.NewLine);
            TxtMessage.ScrollToEnd();
            messageCount++;
        }

        /// <summary>
        /// 设置文本框内容（可在非界面线程调用）
        /// </summary>
        public void SetTextBoxValue(TextBox ui, string msg)
        {
            if (!ui.CheckAccess())
            {
                // The box's own dispatcher is used, so this works for a box on any UI thread.
                ui.Dispatcher.Invoke(new Action<TextBox, string>(SetTextBoxValue), ui, msg);
                return;
            }
            ui.Text = msg;
        }
    }
}
