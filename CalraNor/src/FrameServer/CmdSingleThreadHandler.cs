/*
 * Runs a single consumer over a process-wide queue of FrameCommand objects and passes each one to
 * the frame decoder. Producers on any thread add work through the static OfferCommand. Each
 * ExecuteTask call takes at most one command, and it sleeps 50 ms when the queue is empty instead
 * of returning at once. The queue and its lock are static, so every instance of this class drains
 * the same queue. A decoding exception is logged and the command that caused it is not retried.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Threads;
using CalraNor.FrameDecoder;
using System;
using System.Collections.Generic;

namespace CalraNor.FrameServer
{
    public class CmdSingleThreadHandler : ServiceTaskAdapter
    {
        public const String TASK_NAME = "CommandSingleThreadHandler";

        private string taskName = TASK_NAME;
        /// <summary>
        /// Static, like the queue, so that OfferCommand and TakeCommand exclude each other across
        /// all instances.
        /// </summary>
        private static readonly object cmdQueueLock = new object();

        private static Queue<FrameCommand> cmdQueue = new Queue<FrameCommand>();

        public override int PreparedTask()
        {
            return 0;
        }

        public override void ExecuteTask()
        {
            try
            {
                // The lock is released before decoding starts, so producers are not blocked while
                // a command is decoded.
                FrameCommand cmd = TakeCommand();
                if (cmd != null)
                {
                    FrameDecoderManager.GetInstance().DecodeFrameCommand(cmd);
                }
                else
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the dequeued command is not put back.
                Logger.LogError("CmdSingleThreadHandler", "【FrameServer】： Catch an exception： " + e.Message);
            }
        }

        public override int CleanTask()
        {
            return 0;
        }

        public override void TaskExecutedWatch(System.Diagnostics.Stopwatch watch)
        {

        }

        public override String GetTaskName()
        {
            return taskName;
        }

        /// <summary>
        /// The argument is ignored, so GetTaskName keeps returning TASK_NAME.
        /// </summary>
        public override void SetTaskName(String taskName)
        {
        }

        /// <summary>
        /// 加入至队尾
        /// </summary>
        public static void OfferCommand(FrameCommand command)
        {
            // Null commands are dropped here, so a null result from TakeCommand can only mean the
            // queue was empty.
            if (command == null)
            {
                return;
            }

            lock (cmdQueueLock)
            {
                cmdQueue.Enqueue(command);
            }
        }

        /// <summary>
        /// 从队首取出
        /// </summary>
        private static FrameCommand TakeCommand()
        {
            FrameCommand command = null;
            lock (cmdQueueLock)
            {
                // The count check and the dequeue share one lock, so two takers cannot both see
                // the last item and dequeue it twice.
                if (cmdQueue.Count > 0)
                {
                    command = cmdQueue.Dequeue();
                }
            }
            return command;
        }
    }
}
