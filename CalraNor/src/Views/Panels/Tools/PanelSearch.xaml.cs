/*
 * Appends messages as bold, coloured paragraphs to a RichTextBox log and lets any thread call in:
 * calls made off the UI thread are re-sent through the Dispatcher to the same method, which then
 * writes the message on the UI thread. A running count of messages clears the whole log once it
 * reaches MAX_LOG_LINE.
 */
using CalraNor.Common.Log;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelSearch.xaml 的交互逻辑
    /// </summary>
    public partial class PanelSearch : UserControl
    {
        public const int FONT_LOG_SIZE = 16;
        private const int MAX_LOG_LINE = 100000;

        private int logLineCount = 0;
        #region 多线程静态化构造函数
        private delegate void DelUpdateOtherTask(UIElement ui, String key, String value, Brush color);

        private DelUpdateOtherTask task = null;

        public PanelSearch()
        {
            InitializeComponent();
            task = new DelUpdateOtherTask(UpdateOtherTask);
        }

        private void DoShowMessage(RichTextBox richTxtBox, string info, Brush color)
        {
            // At 100000 messages the document is emptied and the count restarts, so the next
            // message becomes the first line of a new log.
            if (logLineCount >= MAX_LOG_LINE)
            {
                richTxtBox.Document.Blocks.Clear();
                logLineCount = 0;
            }
            logLineCount++;
            Run tempRun = new Run(info);
            // A null brush falls back to navy.
            if (null == color)
            {
                color = Brushes.Navy;
            }
            tempRun.Foreground = color;
            tempRun.FontSize = FONT_LOG_SIZE;
            tempRun.FontWeight = FontWeights.Bold;
            Paragraph Pa = new Paragraph();

            Pa.Inlines.Add(tempRun);
            richTxtBox.Document.Blocks.Add(Pa);
            richTxtBox.ScrollToEnd();
        }

        public void UpdateOtherTask(UIElement ui, String key, String value, Brush color)
        {
            // A null key drops the message; SetResultValue passes an empty key, which always gets
            // through.
            if (key == null)
                return;
            //不同线程访问ui对象
            if (!this.CheckAccess())
            {
                // Invoke blocks until the UI thread has run the stored delegate, which re-enters
                // this method where CheckAccess now succeeds.
                this.Dispatcher.Invoke(task, ui, key, value, color);
            }
            else
            {
                //处理日志大小
                DoShowMessage((RichTextBox)ui, value, color);
            }
        }

        public void SetResultValue(String value)
        {
            UpdateOtherTask(this.RichTxtSearchMessage, "", value, Brushes.Navy);
        }

        public void SetResultValue(String value, Brush color)
        {
            UpdateOtherTask(this.RichTxtSearchMessage, "", value, color);
        }
        #endregion 多线程静态化构造函数

        private void ClearRichText_Click(object sender, RoutedEventArgs e)
        {
            this.RichTxtSearchMessage.Document.Blocks.Clear();
        }
    }
}
