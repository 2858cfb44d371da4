/*
 * Queues log messages and raises Logger's log event for them on a background task. Any thread can
 * add through OfferLogMessage. ExecuteTask, called repeatedly by the ServiceTaskAdapter loop,
 * takes one message at a time and hands it to the subscribers.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using CalraNor.Common.Log.Eargs;
using CalraNor.Common.Threads;

namespace CalraNor.Common.Log
{
    /// <summary>
    /// Raises Logger's log event on its own thread for each queued message, so a log call never
    /// waits for the subscribers.
    /// </summary>
    public class DelayAsyncLogTask : ServiceTaskAdapter
    {
        public const string TASK_NAME = "DelayAsyncLogTask";

        /// <summary>
        /// The queue is static, so every instance and every caller shares it.
        /// </summary>
        private static BlockingCollection<EargsLogMessage> logMessages = new BlockingCollection<EargsLogMessage>();

        public static void OfferLogMessage(EargsLogMessage args)
        {
            // Null messages are dropped rather than queued.
            if (args != null)
            {
                logMessages.Add(args);
            }
        }

        public override int PreparedTask()
        {
            return 0;
        }

        public override void ExecuteTask()
        {
            EargsLogMessage args;
            // The take waits at most 500 ms, so the task loop rechecks cancellation at least every
            // half second instead of blocking on an empty queue.
            if (logMessages.TryTake(out args, 500))
            {
                Logger.Instance.DoTriggerLogMessageEvent(args);
            }
        }

        public override int CleanTask()
        {
            return 0;
        }

        public override void TaskExecutedWatch(Stopwatch watch)
        {
        }

        public override string GetTaskName()
        {
            return TASK_NAME;
        }

        public override void SetTaskName(string taskName)
        {
        }
    }
}
