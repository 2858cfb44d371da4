/*
 * Shows real-time server messages in tabs. CreateTabItem builds a read-only RichTextBox per key in
 * the top or bottom tab strip and records it in tabs. Each incoming JSON message is routed by its
 * ServiceName to the matching box. Display is handed to the BaseServerInfoManage set through
 * SetServerInfoMenage, and until it is set messages are ignored. UpdateOtherTask appends plain
 * lines, but only for the key DoRequestLog.
 */
using CalraNor.Common.Log;
using CalraNor.JsonClient;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// 实时消息：每个标签页一个 RichTextBox，JSON 消息按 ServiceName 找到标签页交给业务层显示
    /// </summary>
    public partial class PanelServerInfo : UserControl
    {
        public const string PANEL_NAME = "ServerInfo";

        /// <summary>
        /// Business-layer handler that displays messages; it is null until SetServerInfoMenage is
        /// called.
        /// </summary>
        private BaseServerInfoManage manage;

        /// <summary>
        /// 标签键 -> 显示框
        /// </summary>
        private Dictionary<string, RichTextBox> tabs = new Dictionary<string, RichTextBox>();

        public PanelServerInfo()
        {
            InitializeComponent();
            JsonSocketFactory.Instance.AddHandler(JsonMessageHandler);
        }

        public void SetServerInfoMenage(BaseServerInfoManage manage)
        {
            this.manage = manage;
        }

        public void SetSettingGroup(UserControl control)
        {
            // Cleared first, so only one settings control is shown at a time.
            PanelSettingGroup.Children.Clear();
            PanelSettingGroup.Children.Add(control);
        }

        /// <summary>
        /// isShowTop 为 false 的标签放在下方的标签栏
        /// </summary>
        public RichTextBox CreateTabItem(string key, string name, string header, bool isShowTop)
        {
            RichTextBox rich = new RichTextBox();
            rich.Name = name;
            rich.IsReadOnly = true;
            rich.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            TabItem item = new TabItem();
            item.Header = header;
            item.Content = rich;
            if (isShowTop)
            {
                TabTop.Items.Add(item);
            }
            else
            {
                TabBottom.Items.Add(item);
                // This is the only place the bottom strip is made visible, and it happens on the
                // first bottom tab.
                TabBottom.Visibility = Visibility.Visible;
            }
            // A repeated key replaces the mapping. Messages then go to the newer box, while the
            // older tab stays on screen.
            tabs[key] = rich;
            return rich;
        }

        /// <summary>
        /// 在界面线程追加一行，超过 MAXLINES 行先清空
        /// </summary>
        public void UpdateOtherTask(RichTextBox rich, string key, string text)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<RichTextBox, string, string>(UpdateOtherTask), rich, key, text);
                return;
            }
            // Any other key is ignored, so callers must pass DoRequestLog to get output.
            if (key.Equals("DoRequestLog"))
            {
                if (rich.Document.Blocks.Count >= RenbeviaParams.MAXLINES)
                {
                    rich.Document.Blocks.Clear();
                }
                rich.Document.Blocks.Add(new Paragraph(new Run(text)));
                rich.ScrollToEnd();
            }
        }

        /// <summary>
        /// 消息的 ServiceName 即标签键（SortInfo、PacketOnInfo、PacketOff）
        /// </summary>
        private void JsonMessageHandler(object sender, EargsJsonMessage e)
        {
            if (manage == null)
            {
                return;
            }
            try
            {
                JObject jsonObj = JObject.Parse(e.Message);
                JToken serviceName = jsonObj["ServiceName"];
                // Messages without ServiceName, or with a name that has no tab, are dropped.
                // Example: a message whose ServiceName is SortInfo reaches manage only if a tab
                // was created with key SortInfo.
                if (serviceName == null || !tabs.ContainsKey(serviceName.ToString()))
                {
                    return;
                }
                string key = serviceName.ToString();
                manage.DoMessageShow(key, tabs[key], jsonObj);
            }
            catch (Exception ex)
            {
                // Malformed JSON or a failure in the handler is logged, and only that message is
                // lost.
                Logger.LogError("PanelServerInfo.JsonMessageHandler", "【ServerInfo】： Catch an exception : " + ex.Message);
            }
        }
    }
}
