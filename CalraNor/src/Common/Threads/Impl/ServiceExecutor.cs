/*
 * Keeps the background tasks by name and starts them. Execute registers a task under its name and
 * starts it. TaskEnded removes the task when its end event fires. Every access to the dictionary
 * is under a lock on it, because the end event arrives on the task's own thread.
 */
using System.Collections.Generic;
using CalraNor.Common.Log;

namespace CalraNor.Common.Threads.Impl
{
    /// <summary>
    /// Starts each task on its own thread and keeps it by name until it ends.
    /// </summary>
    public class ServiceExecutor : IServiceExecutor
    {
        private readonly Dictionary<string, IServiceTask> tasks = new Dictionary<string, IServiceTask>();

        public int Execute(IServiceTask task)
        {
            if (task == null)
            {
                return -1;
            }
            lock (tasks)
            {
                IServiceTask running;
                // A name is taken only while its task is running. An ended task left under the
                // name is replaced.
                if (tasks.TryGetValue(task.GetTaskName(), out running) && running.IsRunning)
                {
                    return -1;
                }
                tasks[task.GetTaskName()] = task;
            }
            // Subscribed before the start, so the end event of a task that finishes at once is not
            // missed.
            task.OnServiceTaskEndHandler += TaskEnded;
            return task.StartTask();
        }

        public IServiceTask GetTaskByName(string taskName)
        {
            lock (tasks)
            {
                IServiceTask task;
                tasks.TryGetValue(taskName, out task);
                return task;
            }
        }

        public void PrintAllTaskName()
        {
            string names;
            lock (tasks)
            {
                names = string.Join(", ", tasks.Keys);
            }
            Logger.LogInfo("ServiceExecutor", "【Threads】： Running tasks : " + names);
        }

        private void TaskEnded(object sender, ServiceTaskEndEventArgs e)
        {
            lock (tasks)
            {
                IServiceTask current;
                // Removes the entry only if it is still the instance that ended, so a newer task
                // registered under the same name stays.
                if (tasks.TryGetValue(e.Task.GetTaskName(), out current) && current == e.Task)
                {
                    tasks.Remove(e.Task.GetTaskName());
                }
            }
        }
    }
}
