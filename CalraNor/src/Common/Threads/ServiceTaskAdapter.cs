/*
 * Base for looping background tasks. StartTask marks the task running and starts a background
 * thread on Run. Run calls PreparedTask, then loops ExecuteTask until CancelTask sets the flag,
 * then calls CleanTask. It clears the running flag and raises the end event in a finally block.
 * Both flags are volatile because other threads read and set them.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace CalraNor.Common.Threads
{
    /// <summary>
    /// Base of the background tasks: StartTask runs the task on its own thread, where PreparedTask
    /// runs once, then ExecuteTask and TaskExecutedWatch repeat until CancelTask, then CleanTask
    /// runs and OnServiceTaskEndHandler is raised.
    /// </summary>
    public abstract class ServiceTaskAdapter : IServiceTask
    {
        public event EventHandler<ServiceTaskEndEventArgs> OnServiceTaskEndHandler;

        private volatile bool isRunning = false;

        private volatile bool isCanceled = false;

        public abstract int PreparedTask();

        public abstract void ExecuteTask();

        public abstract int CleanTask();

        public abstract void TaskExecutedWatch(Stopwatch watch);

        public abstract string GetTaskName();

        public abstract void SetTaskName(string taskName);

        public bool IsRunning
        {
            get { return isRunning; }
        }

        public bool IsCanceled
        {
            get { return isCanceled; }
        }

        public int StartTask()
        {
            if (isRunning)
            {
                // A second start while running is refused with -1.
                return -1;
            }
            isRunning = true;
            // Clearing the cancel flag lets a task that was cancelled and has ended be started
            // again.
            isCanceled = false;
            Thread thread = new Thread(Run);
            // A background thread does not keep the process alive on exit.
            thread.IsBackground = true;
            thread.Name = GetTaskName();
            thread.Start();
            return 0;
        }

        public void Run()
        {
            try
            {
                // A nonzero result skips the loop, but CleanTask and the end event still run.
                if (PreparedTask() == 0)
                {
                    Stopwatch watch = new Stopwatch();
                    while (!isCanceled)
                    {
                        // The stopwatch times each ExecuteTask call on its own and passes the time
                        // to TaskExecutedWatch.
                        watch.Restart();
                        ExecuteTask();
                        watch.Stop();
                        TaskExecutedWatch(watch);
                    }
                }
                CleanTask();
            }
            finally
            {
                // isRunning is cleared before the end event, so its handlers, such as
                // ServiceExecutor's, already see the task as stopped.
                isRunning = false;
                if (OnServiceTaskEndHandler != null)
                {
                    EventHandlerTrigger.TriggerEvent(OnServiceTaskEndHandler, this, new ServiceTaskEndEventArgs(this));
                }
            }
        }

        public int CancelTask()
        {
            // This only sets the flag. The loop exits once the current ExecuteTask call returns.
            isCanceled = true;
            return 0;
        }
    }
}
