/*
 * A service task whose only work is in TaskExecutedWatch. ExecuteTask does nothing, and the
 * prepare and clean steps return 0. TaskExecutedWatch asks the current executor to print every
 * task name, then blocks the calling thread for 60 seconds.
 */
using CalraNor.Common.Threads;
using System.Diagnostics;

namespace CalraNor.Common
{
    public class RunningServicePrintTask : ServiceTaskAdapter
    {
        public const string TASK_NAME = "CurrentTaskPrinterTask";
        private string taskName = TASK_NAME;

        public override int PreparedTask()
        {
            return 0;
        }
        public override void ExecuteTask()
        {
        }
        public override int CleanTask()
        {
            return 0;
        }

        public override void TaskExecutedWatch(Stopwatch watch)
        {
            ServiceManager.Instance.CurrentExecutor.PrintAllTaskName();
            System.Threading.Thread.Sleep(60000);
        }

        public override string GetTaskName()
        {
            return taskName;
        }

        /// <summary>
        /// The name stays fixed to TASK_NAME; the argument is ignored.
        /// </summary>
        public override void SetTaskName(string taskName)
        {
            //NOOP not supports
        }
    }
}
