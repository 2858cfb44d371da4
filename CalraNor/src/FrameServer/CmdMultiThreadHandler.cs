/*
 * Moves decoding of received frame commands off the calling thread. HandleRawCommand drops
 * incomplete commands and queues the rest on the .NET thread pool. There, SendToDecode passes each
 * one to the shared FrameDecoderManager instance. Callers reach the handler through the lazily
 * created Instance.
 */
using System;
using CalraNor.FrameDecoder;
using System.Threading;

namespace CalraNor.FrameServer
{
    /// <summary>
    /// 本类用于将收到的帧命令转换到多线程处理，从而提升Server服务的效率，缩短延迟时间
    /// </summary>
    public class CmdMultiThreadHandler
    {
        #region Attribute

        private static CmdMultiThreadHandler instance = null;
        public static CmdMultiThreadHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CmdMultiThreadHandler();
                }
                return instance;
            }
        }
        #endregion Attribute

        private CmdMultiThreadHandler() { }

        /// <summary>
        /// 将命令转换为多线程处理 由线程池进行管理从而提升效率
        /// </summary>
        /// <param name="command"></param>
        public void HandleRawCommand(FrameCommand command)
        {
            // Commands without a session or content are dropped here with no notice, so the
            // decoder never gets a null for either; Name is not checked.
            if (command == null || command.Session == null || command.Content == null)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(new WaitCallback(SendToDecode), command);
        }

        /// <summary>
        /// 线程池分到线程后发送到解码器
        /// </summary>
        /// <param name="command"></param>
        private void SendToDecode(object command)
        {
            FrameDecoderManager.GetInstance().DecodeFrameCommand(command);
        }
    }
}
