/*
 * Starts the frame server and keeps watching it, one check for each ExecuteTask call. If the
 * server is running, the call sleeps five seconds and now and then logs the session count.
 * Otherwise it calls Start, and on failure calls Stop, sleeps and logs the error. The task name is
 * TASK_NAME plus the server port, fixed in the constructor.
 */
using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.Common.Threads;
using SuperSocket.SocketBase;
using System;
using System.Diagnostics;
using System.Threading;

namespace CalraNor.FrameServer
{
    /// <summary>
    /// 服务器启动和监测任务
    /// </summary>
    public class FrameServerRunTask : ServiceTaskAdapter
    {
        /// <summary>
        /// 任务名称
        /// </summary>
        public const string TASK_NAME = "FrameServerRunTask";
        /// <summary>
        /// 服务端对象
        /// </summary>
        private FrameSorterServer server;
        /// <summary>
        /// 任务休眠时间
        /// </summary>
        private const int TASK_SLEEP_TIME_SPAN = 5000;
        /// <summary>
        /// 任务名
        /// </summary>
        private String taskName = TASK_NAME;

        /// <summary>
        /// 日志计数
        /// </summary>
        private int index = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_server">服务器对象</param>
        public FrameServerRunTask(FrameSorterServer _server)
        {
            server = _server;

            // The port is read only here. For example, 8689 gives "FrameServerRunTask-8689", and a
            // later ServerPort change does not rename the task.
            taskName = taskName + "-" + _server.ServerPort;
        }

        /// <summary>
        /// 任务前置处理
        /// </summary>
        public override int PreparedTask()
        {

            return 0;
        }

        /// <summary>
        /// 任务执行
        /// </summary>
        public override void ExecuteTask()
        {
            try
            {
                // While the server is running, no start attempt is made.
                if (server.State == ServerState.Running)
                {
                    int sessionCount = server.GetSessionCount();
                    // index starts at 0 and the check is > 60. The first log comes on the 62nd
                    // running call; after that, index resets to 0 and is incremented to 1, so logs
                    // follow every 61st call, about every five minutes at the 5 s sleep.
                    if (index > 60)
                    {
                        Logger.LogInfo(TASK_NAME, "【FrameServer-" + server.ServerPort + "】： Current Frame Session Count is : 【" + sessionCount + "】");
                        index = 0;
                    }
                    index++;

                    // The sleep sets the watch interval while running.
                    Thread.Sleep(TASK_SLEEP_TIME_SPAN);
                    return;
                }

                // After a successful Start, the method returns at once without sleeping, so the
                // next call finds the server Running. A failed start is followed by Stop and a
                // five-second pause.
                if (!server.Start())
                {
                    server.Stop();
                    Thread.Sleep(TASK_SLEEP_TIME_SPAN);
                    Logger.LogError(TASK_NAME, "【FrameServer】： Start Frame Server Failed:");
                    return;
                }
            }
            catch (Exception ex)
            {
                // This path does not sleep before returning.
                Logger.LogError(TASK_NAME, "【FrameServer】： Catch an exception :" + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// 任务清理
        /// </summary>
        /// <returns></returns>
        public override int CleanTask()
        {

            return 0;
        }

        /// <summary>
        /// 监测时间
        /// </summary>
        /// <param name="watch"></param>
        public override void TaskExecutedWatch(Stopwatch watch)
        {
        }

        /// <summary>
        /// 获取任务名
        /// </summary>
        /// <returns></returns>
        public override string GetTaskName()
        {
            return taskName;
        }

        /// <summary>
        /// 设置任务名
        /// </summary>
        /// <param name="taskName"></param>
        public override void SetTaskName(string taskName)
        {

        }
    }
}
