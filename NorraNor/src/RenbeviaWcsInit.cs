/*
 * Starts the service process in a fixed order and stops it again. One lazily created instance runs
 * Init, which reads each component's configuration, starts the print worker, and then starts the
 * logger, the sorter frame server and the managers. Successful steps are recorded in
 * RenbeviaInitManager's list. ShutDown stops the managers and the sorter server, then cancels the
 * printer task if it is running. The two frame servers are static, so every caller of the static
 * properties shares them.
 */
using CalraNor;
using CalraNor.Bussiness;
using CalraNor.Common;
using CalraNor.Common.Threads;
using CalraNor.FrameServer;
using CalraNor.Heper.Database;
using CalraNor.JsonClient;
using NorraNor.Bussiness;
using NorraNor.FrameDecoder.Manage;
using System;
using System.Collections.Generic;
using NorraNor.Common;
using CalraNor.Common.Utils;

namespace NorraNor
{
    public class RenbeviaWcsInit
    {
        #region External Var

        public static FrameSorterServer SorterServer => sorterServer;

        /// <summary>
        /// Only SorterServer goes through the read-configuration, build and shut-down steps in this
        /// class; MonitorServer is only exposed here.
        /// </summary>
        public static FrameSorterServer MonitorServer => monitorServer;

        #endregion External Var

        #region Singlton
        private static RenbeviaWcsInit instance;

        /// <summary>
        /// The object is created on the first read, and every later read returns that same object,
        /// so Init and ShutDown act on one instance.
        /// </summary>
        public static RenbeviaWcsInit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RenbeviaWcsInit();
                }
                return instance;
            }
        }

        private RenbeviaWcsInit()
        {
        }

        #endregion Singlton

        #region Public Func
        /// <summary>
        /// Configuration must be loaded before the services built from it start. A configuration
        /// error is rethrown out of Init before any thread or service starts.
        /// </summary>
        public void Init()
        {
            //read configuration
            ReadConfguration();
            //start work threads
            StartWorkThreads();
            //init service
            InitServerInstances();
            //init timetick handler
            InitServerTimeTickHandler();
        }

        private void InitServerTimeTickHandler()
        {
        }
        /// <summary>
        /// Init My Service
        /// </summary>
        private static void InitServerInstances()
        {
            CalraNor.Common.Log.Logger.Instance.Init();

            // This depends on the settings that SorterServer.ReadConfiguration loaded earlier in
            // Init.
            SorterServer.BuildServer();

            DbManager.Instance.Init();
            ServerTimeTickManager.Instance.Init();
            JsonSocketFactory.Instance.Init();
            LogManage.Instance.Init();
            DecoderManage.Instance.Init();
            TaskManager.Instance.Init();

            Reports.Instance.init();
        }

        /// <summary>
        /// Add Init List
        /// </summary>
        private void AddInitList(string initMsg, bool initStatus)
        {
            RenbeviaInitInfo initInfo = new RenbeviaInitInfo();
            initInfo.InitMsg = initMsg;
            initInfo.InitStatus = initStatus;
            // Entries are appended and never cleared here, so calling Init twice records each
            // message twice.
            RenbeviaInitManager.Instance.ListInitInfo.Add(initInfo);
        }

        /// <summary>
        /// Start Work Threads
        /// </summary>
        private void StartWorkThreads()
        {
            // A success entry is added only when Execute returns 0. Any other result adds nothing,
            // and Init carries on anyway.
            if (ServiceManager.Instance.CurrentExecutor.Execute(new RunningServicePrintTask()) == 0)
            {
                AddInitList("打印线程任务开启成功", true);
            }
        }

        /// <summary>
        /// Read Common Configuration
        /// </summary>
        private void ReadConfguration()
        {
            //read common configuration
            try
            {
                CalraNor.Common.Log.Logger.Instance.ReadConfiguration();
                SorterServer.ReadConfiguration();
                RenbeviaParams.Instance.ReadConfiguration();
                DbManager.Instance.ReadConfguration();
                ServerTimeTickManager.Instance.ReadConfiguration();
                LogManage.Instance.ReadConfiguration();

                AddInitList("读取配置文件成功", true);
            }
            catch (Exception e)
            {
                // A failure is logged and rethrown; no success entry is added, and Init does not go on
                // to start the print worker and the services.
                CalraNor.Common.Log.Logger.LogError("ServerInitializer", "【ServerInit】： 配置文件载入失败! 程序将自动退出，异常信息 : " + e.Message);
                throw;
            }
        }

        #endregion Public Func

        /// <summary>
        /// Static initializers run once, when the type is first used, so both servers exist before
        /// any property reads them.
        /// </summary>
        private static FrameSorterServer sorterServer = new FrameSorterServer("Sorter");
        private static FrameSorterServer monitorServer = new FrameSorterServer("Monitor");

        #region ShutDown

        public void ShutDown()
        {
            // Services are stopped first and the background printer task is cancelled afterwards.
            // The logger is shut down last among the services.
            ShutDownServerInstance();
            ShutDownServiceTasks();
        }

        /// <summary>
        /// Shut Down RenbeviaServer
        /// </summary>
        private void ShutDownServerInstance()
        {
            ServerTimeTickManager.Instance.ShutDown();
            TaskManager.Instance.ShutDown();
            LogManage.Instance.ShutDown();
            DbManager.Instance.ShutDown();
            SorterServer.ShutDown();
            JsonSocketFactory.Instance.ShutDown();
            CalraNor.Common.Log.Logger.Instance.ShutDown();
        }

        /// <summary>
        /// Shut Down Background Service Tasks
        /// </summary>
        private void ShutDownServiceTasks()
        {
            // Cancellation needs the executor to report a task under this name as running and also
            // to return it; otherwise nothing is stopped.
            if (ServiceManager.Instance.IsTaskRunning("CurrentTaskPrinterTask"))
            {
                var task = ServiceManager.Instance.CurrentExecutor.GetTaskByName("CurrentTaskPrinterTask");
                if (task != null)
                {
                    task.CancelTask();
                }
            }
        }

        #endregion ShutDown
    }
}
