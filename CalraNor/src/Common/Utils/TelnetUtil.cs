/*
 * Text TCP client. The constructor connects at once and throws if the connection fails. Send
 * writes one line per command. Once SetOperator has given it a panel, a background thread reads
 * the replies, shows each chunk on that panel, and then reports the disconnect.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalraNor.Views.Panels.Controls;

namespace CalraNor.Common.Utils
{
    /// <summary>
    /// 文本方式的TCP客户端: 构造时连接, 发送一行命令, 收到的每段回复显示在操作面板上
    /// </summary>
    public class TelnetUtil
    {
        private TcpClient client;
        private NetworkStream stream;
        private PanelOperater operater;

        public TelnetUtil(string ip, int port)
        {
            client = new TcpClient();
            client.Connect(ip, port);
            stream = client.GetStream();
        }

        /// <summary>
        /// 设置显示回复的面板，并开始读取回复（之前到达的回复留在连接中，不会丢失）
        /// </summary>
        public void SetOperator(PanelOperater operater)
        {
            this.operater = operater;

            // The reader starts only here. Until then, replies wait in the socket buffer.
            Thread reader = new Thread(ReadReplies);
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// 当前是否处于连接状态
        /// </summary>
        public bool Connect()
        {
            // Reports the socket's last known state rather than probing the connection.
            return client != null && client.Connected;
        }

        public void Send(string command)
        {
            // Each command is sent as UTF-8 terminated by CRLF.
            byte[] data = Encoding.UTF8.GetBytes(command + "\r\n");
            stream.Write(data, 0, data.Length);
        }

        public void Shutdown()
        {
            if (client != null)
            {
                client.Close();
            }
        }

        private void ReadReplies()
        {
            byte[] buffer = new byte[4096];
            try
            {
                int len;
                // Read returns 0 when the peer closes, which ends the loop. Each chunk is shown as
                // it arrives, so one reply can span chunks and several lines can share one.
                while ((len = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    Show(Encoding.UTF8.GetString(buffer, 0, len).TrimEnd('\r', '\n'));
                }
            }
            catch (Exception)
            {
                // 本地关闭连接时读取会抛出异常
            }
            // Reached on both a remote close and a local close, so the disconnect message is shown
            // either way.
            client.Close();
            Show("连接已断开");
        }

        private void Show(string message)
        {
            if (operater != null)
            {
                operater.MessageShow(message);
            }
        }
    }
}
