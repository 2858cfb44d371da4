/*
 * Shows the application log live in a rich text box. The constructor subscribes to Logger's
 * message event. Each message goes through DisplayLogs, which hops to the UI thread through the
 * Dispatcher when needed, picks a colour from the level key and appends the text as one bold
 * paragraph. A counter clears the box once it reaches 100 entries.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CalraNor.Common.Log;
using CalraNor.Common.Log.Eargs;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// PanelMainLogger.xaml 的交互逻辑
    /// </summary>
    public partial class PanelMainLogger : UserControl
    {
        public const string PANEL_NAME = "MainLog";

        private const int LOG_FONT_SIZE = 12;

        /// <summary>
        /// Number of entries appended since the last automatic clear. The Clear button does not
        /// reset it, so after a manual clear the next automatic clear comes sooner than 100
        /// entries.
        /// </summary>
        private int RichCount = 0;

        public PanelMainLogger()
        {
            InitializeComponent();
            this.dLogs = new DelDisplayLogs(this.DisplayLogs);
            Logger.Instance.OnLogMessageEvent += new EventHandler<EargsLogMessage>(this.LogMessageEventHandler);
        }

        private void ClearLogText_Click_1(object sender, RoutedEventArgs e)
        {
            this.ClsDefaultRtBox();
        }

        private void LogMessageEventHandler(object sender, EargsLogMessage args)
        {
            string key = args.Key;
            string message = args.Message;
            this.DisplayLogs(key, message);
        }

        private void DisplayLogs(string key, string msg)
        {
            // Log events can come from any thread. In that case the same method is invoked on the
            // UI thread with the same arguments, and failures are written to the console because
            // the log box cannot be used.
            if (!this.CheckAccess())
            {
                try
                {
                    object[] args = { key, msg };
                    this.Dispatcher.Invoke(dLogs, args);
                }
                catch (Exception e)
                {
                    Console.WriteLine("输出日志时捕获未知异常：【" + e.Message + "】");
                }

                return;
            }

            try
            {
                if (msg == null || msg.Equals(""))
                {
                    return;
                }

                // CRLF pairs are removed so that each message stays within one paragraph.
                string messages = msg.Replace("\r\n", "");
                // Navy is the default, so an unknown level key is shown like "Info".
                SolidColorBrush brush = Brushes.Navy;
                switch (key)
                {
                    case "Info":
                        brush = Brushes.Navy;
                        break;
                    case "Debug":
                        brush = Brushes.OrangeRed;
                        break;
                    case "Warn":
                        brush = Brushes.YellowGreen;
                        break;
                    case "Error":
                        brush = Brushes.Firebrick;
                        break;
                    case "Fatal":
                        brush = Brushes.DarkRed;
                        break;
                }

                this.AppendTextColorful(messages, brush);
                // The clear runs after the append. Worked case: the 101st message is added,
                // RichCount is already 100, so the whole document is cleared, including that
                // message, and the count starts again at 1.
                if (RichCount >= 100)
                {
                    RichTxtLogMessage.Document.Blocks.Clear();
                    RichCount = 0;
                }

                RichCount++;
            }
            catch (Exception e)
            {
                Logger.LogError("AddColorLogMessage", "【MainLog】： Catch an exception : " + e.Message);
            }
        }

        private void AppendTextColorful(string text, SolidColorBrush brush, bool addNewLine = true)
        {
            Run parameter = new Run(text);
            parameter.Foreground = brush;
            parameter.FontSize = LOG_FONT_SIZE;
            parameter.FontWeight = FontWeights.Bold;
            Paragraph pp = new Paragraph();
            pp.Inlines.Add(parameter);
            RichTxtLogMessage.Document.Blocks.Add(pp);
            RichTxtLogMessage.ScrollToEnd();
        }

        private void ClsDefaultRtBox()
        {
            RichTxtLogMessage.Document.Blocks.Clear();
        }

        private delegate void DelDisplayLogs(string key, string msg);
        private DelDisplayLogs dLogs = null;
    }
}
