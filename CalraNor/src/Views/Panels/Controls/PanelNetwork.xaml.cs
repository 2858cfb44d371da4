/*
 * Lists the JSON socket clients, sends typed text to the ones marked selected, and in debug mode
 * echoes sent and received messages into RichDebug. The constructor registers the panel for
 * permission checks and subscribes JsonMessageHandler to incoming JSON messages. BtnSend_Click
 * checks the ACTION_NETWORK_SEND permission before sending. Both paths pass their text to
 * AppendDebug, which moves the work to the UI thread and does nothing while isDebug is false.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.JsonClient;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using CalraNor.Views.Common.MenageUtils;
using CalraNor.Views.Items;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// 连接管理：JSON 连接列表，向选中的连接发送消息，调试模式显示收发内容
    /// </summary>
    public partial class PanelNetwork : UserControl, ControlTool.IAction
    {
        public const string PANEL_NAME = "LinkManage";

        /// <summary>
        /// Read by AppendDebug on every call. While it is false, nothing is appended and no thread
        /// switch happens.
        /// </summary>
        private bool isDebug = false;

        public PanelNetwork()
        {
            InitializeComponent();
            ActionManage.Instance.AddAction(PANEL_NAME, this);
            JsonSocketFactory.Instance.AddHandler(JsonMessageHandler);
        }

        public void InitActions(Dictionary<string, string> param)
        {
            // Registers the send permission with its display label. BtnSend_Click checks the same
            // code.
            param.Add(ActionConstants.ACTION_NETWORK_SEND, "发送消息");
        }

        /// <summary>
        /// 打开或关闭收发内容的显示
        /// </summary>
        public void SetDebug(bool debug)
        {
            this.isDebug = debug;
            RichDebug.Visibility = debug ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Network_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshLinks();
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshLinks();
        }

        private void RefreshLinks()
        {
            // Copies the current clients into a new list, so the grid shows a snapshot.
            // Connections added later appear only after Loaded fires again or Refresh is clicked.
            GridLinks.ItemsSource = new List<JsonContentClient>(JsonSocketFactory.Instance.GetClients().Values);
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, ActionConstants.ACTION_NETWORK_SEND))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            string message = TbSendMessage.Text;
            if (Util.IsNull(message))
            {
                TbNetworkMessage.Text = "发送内容不能为空！";
                return;
            }

            // The text is encoded once, and the same bytes go to every target. Example: with three
            // selected clients of which one is disconnected, two sends happen, one failure line is
            // logged and the status reads 2.
            byte[] buff = Encoding.UTF8.GetBytes(message);
            int count = 0;
            foreach (JsonContentClient client in JsonSocketFactory.Instance.GetClients().Values)
            {
                if (!client.IsSelected)
                {
                    continue;
                }
                if (!client.IsConnected())
                {
                    AppendDebug("【" + client.ServerIp + ":" + client.ServerPort + "】 未连接，未发送", Brushes.Firebrick);
                    continue;
                }
                client.SendJsonContent(buff);
                AppendDebug("【发送 " + client.ServerIp + ":" + client.ServerPort + "】 " + message, Brushes.Navy);
                count++;
            }
            TbNetworkMessage.Text = "已发送至 " + count + " 个连接";
            // Re-reads every row from its bound client so the grid shows current values after
            // sending.
            GridLinks.Items.Refresh();
        }

        private void JsonMessageHandler(object sender, EargsJsonMessage e)
        {
            JsonContentClient client = sender as JsonContentClient;
            // The sender need not be a JsonContentClient; in that case the origin is left blank.
            string from = client == null ? "" : client.ServerIp + ":" + client.ServerPort;
            AppendDebug("【接收 " + from + "】 " + e.Message, Brushes.DarkGreen);
        }

        /// <summary>
        /// 调试模式下在界面线程追加一行
        /// </summary>
        private void AppendDebug(string text, Brush brush)
        {
            // Checked before the thread switch, so disabled debug output costs no dispatcher call.
            if (!isDebug)
            {
                return;
            }
            if (!this.CheckAccess())
            {
                // Invoke is synchronous, so the calling thread waits until the line has been
                // added.
                this.Dispatcher.Invoke(new Action<string, Brush>(AppendDebug), text, brush);
                return;
            }
            try
            {
                // When the line limit is reached, the whole log is cleared rather than trimmed,
                // and the display restarts from this line.
                if (RichDebug.Document.Blocks.Count >= RenbeviaParams.MAXLINES)
                {
                    RichDebug.Document.Blocks.Clear();
                }
                Run run = new Run(DateTime.Now.ToString("HH:mm:ss") + " " + text);
                run.Foreground = brush;
                RichDebug.Document.Blocks.Add(new Paragraph(run));
                RichDebug.ScrollToEnd();
            }
            catch (Exception ex)
            {
                // A failure is logged and only this line is lost; the exception does not propagate
                // to the sender or receiver.
                Logger.LogError("PanelNetwork.AppendDebug", "【LinkManage】： Catch an exception : " + ex.Message);
            }
        }
    }
}
