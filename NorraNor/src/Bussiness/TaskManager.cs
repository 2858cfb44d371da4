/*
 * Starts and stops the sort program's background tasks through ServiceManager's current executor.
 * Init hands it a new CarStatusTask and logs an error when Execute returns anything but 0.
 * ShutDown finds that task by its TASK_NAME and cancels it. The single instance is created on
 * first access without a lock.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Threads;

namespace NorraNor.Bussiness
{
    /// <summary>
    /// 启动和停止分拣业务的后台任务（CarStatusTask 消费 CarStatusDecoder 放入的小车状态）
    /// </summary>
    public class TaskManager
    {
        #region 构造方法
        private static TaskManager instance;

        public static TaskManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TaskManager();
                }
                return instance;
            }
        }

        private TaskManager()
        {
        }
        #endregion

        public void Init()
        {
            StartTask(new CarStatusTask());
        }

        public void ShutDown()
        {
            StopTask(CarStatusTask.TASK_NAME);
        }

        private void StartTask(IServiceTask task)
        {
            if (ServiceManager.Instance.CurrentExecutor.Execute(task) != 0)
            {
                Logger.LogError("TaskManager", "【TaskManager】： Start task " + task.GetTaskName() + " failed");
            }
        }

        private void StopTask(string taskName)
        {
            // A task that is not running is left alone, so ShutDown before Init, or called twice,
            // does nothing.
            if (ServiceManager.Instance.IsTaskRunning(taskName))
            {
                IServiceTask task = ServiceManager.Instance.CurrentExecutor.GetTaskByName(taskName);
                if (task != null)
                {
                    task.CancelTask();
                }
            }
        }
    }
}
