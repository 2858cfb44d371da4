/*
 * Gives the process one shared ServiceExecutor and lets callers ask whether a named task is
 * running.
 */
using CalraNor.Common.Threads.Impl;

namespace CalraNor.Common.Threads
{
    /// <summary>
    /// Entry to the process's task executor.
    /// </summary>
    public class ServiceManager
    {
        private static readonly ServiceManager instance = new ServiceManager();

        private readonly ServiceExecutor currentExecutor = new ServiceExecutor();

        public static ServiceManager Instance
        {
            get { return instance; }
        }

        public ServiceExecutor CurrentExecutor
        {
            get { return currentExecutor; }
        }

        public bool IsTaskRunning(string taskName)
        {
            IServiceTask task = currentExecutor.GetTaskByName(taskName);
            // False for a name never executed, and false for a task that has ended.
            return task != null && task.IsRunning;
        }
    }
}
