/*
 * Builds a single shared panel for opening a telnet session, sending typed commands and closing
 * it. The constructor creates the controls through PanelOperater and wires three click handlers
 * that share the TelnetUtil field p: connect creates it, send uses it, and disconnect sends
 * "exit", shuts it down and clears it. Each handler checks its input first and reports problems
 * through the panel's message display rather than throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Common.Utils;

namespace CalraNor.Views.Panels.Controls
{
    public class PanelTelnetControl
    {
        public const string PANEL_NAME = "TelnetControl";

        private PanelOperater operater;

        private TextBox ip;
        private TextBox port;
        private Button connect;
        private Button disconnect;

        private TextBox commend;
        private Button send;

        /// <summary>
        /// Null when no session exists; a non-null p whose Connect() returns false is treated as
        /// not connected by all three handlers.
        /// </summary>
        private TelnetUtil p;

        private static PanelTelnetControl instance;

        /// <summary>
        /// Created lazily on first access, so every caller shares the same controls and session.
        /// </summary>
        public static PanelTelnetControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PanelTelnetControl();
                }
                return instance;
            }
        }

        /// <summary>
        /// 获得面板控件
        /// </summary>
        /// <returns></returns>
        public UserControl GetUserControl()
        {
            return operater;
        }

        /// <summary>
        /// 单例模式构造函数
        /// </summary>
        private PanelTelnetControl()
        {
            operater = new PanelOperater(PANEL_NAME);

            ip = operater.CreateTextBox("IP:", "TbPack");
            port = operater.CreateTextBox("端口:", "TbSlot");
            connect = operater.CreateButton("连接", "BtnConnect");
            disconnect = operater.CreateButton("断开", "BtnDisconnect");

            commend = operater.CreateTextBox("命令:", "TbCommend");
            send = operater.CreateButton("发送", "BtnSend");

            connect.Click += Connect_Click;
            disconnect.Click += Disconnect_Click;
            send.Click += Send_Click;
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            if(p != null && p.Connect())
            {
                p.Send("exit");
                p.Shutdown();
                // Clearing p lets Connect_Click create a fresh session next time.
                p = null;
            }else{
                operater.MessageShow("未发现连接");
            }
        }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            if(Util.IsNull(commend.Text))
            {
                operater.MessageShow("命令不能为空");
                return;
            }
            // A missing session and one whose Connect() returns false give the same message.
            if(p == null || !p.Connect())
            {
                operater.MessageShow("网络不通");
                return;
            }
            try
            {
                p.Send(commend.Text);
            }catch(Exception){
                operater.MessageShow("发送失败:" + commend.Text);
            }
        }

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            if (Util.IsNull(ip.Text) || Util.IsNull(port.Text))
            {
                operater.MessageShow("IP地址和端口不能为空");
                return;
            }
            if (!Util.IsNumber(port.Text))
            {
                operater.MessageShow("端口必须为数字");
                return;
            }
            // A second session is refused only while the existing one reports connected; an
            // unconnected p is simply replaced below.
            if(p != null && p.Connect())
            {
                operater.MessageShow("当前已有连接， 请先断开");
                return;
            }
            try
            {
                operater.MessageShow("正在连接。。。");
                // If the port text passes Util.IsNumber but is too large for an int, Int32.Parse
                // throws OverflowException, and the catch shows its message.
                p = new TelnetUtil(ip.Text, Int32.Parse(port.Text));
                p.SetOperator(operater);
            }catch(Exception ee)
            {
                operater.MessageShow(ee.Message);
            }
        }
    }
}
