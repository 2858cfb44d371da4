/*
 * Logger is a process-wide singleton that formats log lines and sends them two ways: to log4net
 * when ReadConfiguration has turned it on, and to a queue in DelayAsyncLogTask as EargsLogMessage
 * objects. Each static Log* method builds the text with CreateLogMessage, writes it to log4net if
 * enabled, and then queues a copy with a level prefix. OnLogMessageEvent subscribers are notified
 * only when DoTriggerLogMessageEvent is called with queued args. Call ReadConfiguration before
 * logging, because useLog4Net starts false and log4net output is skipped until then.
 */
using CalraNor.Common.Log.Eargs;
using CalraNor.Common.Threads;
using CalraNor.Common.Model;

using System;
using System.Reflection;

using log4net;

namespace CalraNor.Common.Log
{
    /// <summary>
    /// 日志控制器
    /// </summary>
    public class Logger
    {
        #region 属性定义
        /// <summary>
        /// logInfo消息键
        /// </summary>
        public const string INFO_KEY = "Info";

        /// <summary>
        /// logDebug消息键
        /// </summary>
        public const string DEBUG_KEY = "Debug";

        /// <summary>
        /// logWarn消息键
        /// </summary>
        public const string WARN_KEY = "Warn";

        /// <summary>
        /// logError消息键
        /// </summary>
        public const string ERROR_KEY = "Error";

        /// <summary>
        /// logFatal消息键
        /// </summary>
        public const string FATAL_KEY = "Fatal";

        /// <summary>
        /// 静态实例
        /// </summary>
        private static Logger instance;
        #endregion
        #region 事件定义
        /// <summary>
        /// 产生日志消息
        /// </summary>
        public event EventHandler<EargsLogMessage> OnLogMessageEvent;
        #endregion 事件定义
        #region 构造函数
        /// <summary>
        /// 静态实例
        /// </summary>
        public static Logger Instance
        {
            get
            {
                // The instance is created on first access, so the first Log* call creates it if
                // nothing else has.
                if (null == instance)
                {
                    instance = new Logger();
                }
                return instance;
            }
        }
        /// <summary>
        /// 日志控制
        /// </summary>
        private Logger()
        {
        }
        #endregion
        #region 业务逻辑
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Execute returns an int, and anything other than 0 is treated as failure; ShutDown
            // then cancels any running task registered under that name.
            int flag = ServiceManager.Instance.CurrentExecutor.Execute(new DelayAsyncLogTask());
            if (flag != 0)
            {
                ShutDown();
            }
        }
        /// <summary>
        /// 读取配置
        /// </summary>
        public void ReadConfiguration()
        {
            try
            {
                // If reading the setting throws, useLog4Net keeps its old value. If Configure
                // throws after the setting was read as true, useLog4Net stays true even though
                // configuration failed.
                useLog4Net = ConfigHelper.GetConfigBool("UseLog4Net");
                if (useLog4Net)
                {
                    // log4net's appenders come from the log4net section of the program's config.
                    log4net.Config.XmlConfigurator.Configure();
                }
            }
            catch (Exception e)
            {
                // The error goes to the console rather than through Logger, because log4net setup
                // is what just failed.
                Console.WriteLine("初始化日志系统失败！【" + e.Message + "】");
            }

        }
        /// <summary>
        /// 关闭线程，清空log消息队列
        /// </summary>
        public void ShutDown()
        {
            // The task is looked up by name only after it is reported as running; a null lookup
            // result is skipped, so calling ShutDown when nothing is running does nothing.
            if (ServiceManager.Instance.IsTaskRunning("DelayAsyncLogTask"))
            {
                IServiceTask task = ServiceManager.Instance.CurrentExecutor.GetTaskByName("DelayAsyncLogTask");
                if (task != null)
                {
                    task.CancelTask();
                }
            }
        }

        /// <summary>
        /// Log4Net实体
        /// </summary>
        static ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 使用Net框架
        /// </summary>
        static bool useLog4Net = false;

        #endregion 业务逻辑

        #region 打印log
        /// <summary>
        /// 调试
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">内容</param>
        public static void LogDebug(string methodName, string message)
        {
            // log4net receives the formatted text without a level prefix, while the queued copy
            // gets "【Debug:】" in front. The same pattern is used by LogInfo, LogWarn, LogError and
            // LogFatal.
            string msg = CreateLogMessage(methodName, message);

            #region Log4NetConfig
            if (useLog4Net)
            {
                logger.Debug(msg);
            }
            #endregion

            // The message is queued rather than raised here, so subscribers receive it later, not
            // on the calling thread's stack.
            Instance.TriggerLogMessageEvent(DEBUG_KEY, "【Debug:】" + msg);
        }

        /// <summary>
        /// 普通
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">内容</param>
        public static void LogInfo(string methodName, string message)
        {
            string msg = CreateLogMessage(methodName, message);

            #region Log4NetConfig
            if (useLog4Net)
            {
                logger.Info(msg);
            }
            #endregion

            Instance.TriggerLogMessageEvent(INFO_KEY, "【Info:】" + msg);
        }

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">内容</param>
        public static void LogWarn(string methodName, string message)
        {
            string msg = CreateLogMessage(methodName, message);

            #region Log4NetConfig
            if (useLog4Net)
            {
                logger.Warn(msg);
            }
            #endregion

            Instance.TriggerLogMessageEvent(WARN_KEY, "【Warn:】" + msg);
        }

        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">内容</param>
        public static void LogError(string methodName, string message)
        {
            string msg = CreateLogMessage(methodName, message);

            #region Log4NetConfig
            if (useLog4Net)
            {
                logger.Error(msg);
            }
            #endregion

            Instance.TriggerLogMessageEvent(ERROR_KEY, "【Error:】" + msg);
        }

        /// <summary>
        /// 致命
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">内容</param>
        public static void LogFatal(string methodName, string message)
        {
            string msg = CreateLogMessage(methodName, message);

            #region Log4NetConfig
            if (useLog4Net)
            {
                logger.Fatal(msg);
            }
            #endregion

            Instance.TriggerLogMessageEvent(FATAL_KEY, "【Fatal:】" + msg);
        }

        /// <summary>
        /// 触发日志消息产生事件
        /// </summary>
        /// <param name="key">日志消息类型的key</param>
        /// <param name="message">消息内容</param>
        private void TriggerLogMessageEvent(string key, string message)
        {
            EargsLogMessage args = new EargsLogMessage(key, message);
            // Only the queue is fed here; OnLogMessageEvent fires when DoTriggerLogMessageEvent is
            // later called with these args.
            DelayAsyncLogTask.OfferLogMessage(args);
        }
        /// <summary>
        /// 触发日志消息产生事件
        /// </summary>
        public void DoTriggerLogMessageEvent(EargsLogMessage args)
        {
            // With no subscribers the event field is null, and the message is dropped without
            // error.
            if (null != Instance.OnLogMessageEvent)
            {
                EventHandlerTrigger.TriggerEvent(Instance.OnLogMessageEvent, Instance, args);
            }
        }

        /// <summary>
        /// 组装日志信息
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="message">消息体</param>
        /// <returns></returns>
        private static string CreateLogMessage(string methodName,string message)
        {
            //[时间] 消息体【方法名】【线程ID】
            string msg = "";
            try
            {
                // The thread ID records which thread called the Log* method, because the queued
                // copy may be handled elsewhere.
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                DateTime dt = DateTime.Now;
                // When DataValid.IsNull reports the method name as null, the method part is left
                // out. For example, methodName "Save", message "ok" on thread 5 gives "[<now>]
                // ok【方法:Save】【线程:5】", and with no method name it gives "[<now>] ok【线程:5】".
                if (DataValid.IsNull(methodName))
                {
                    msg = "[" + dt.ToString() + "] " + message + "【线程:" + threadId + "】";
                }
                else
                {
                    msg = "[" + dt.ToString() + "] " + message + "【方法:" + methodName + "】【线程:" + threadId + "】";
                }
                
            }
            catch (Exception e)
            {
                // If formatting fails, the caller's message is replaced entirely by this notice
                // plus the exception text, so the original content is lost.
                msg = "生成日志信息捕获未知异常" + e.Message;
            }
            
            return msg;
        }
        #endregion

        #region 属性方法
        /// <summary>
        /// 是否使用Log4Net
        /// </summary>
        public static bool UseLog4Net
        {
            get
            {
                // This reflects the last ReadConfiguration result and is false until it runs.
                return useLog4Net;
            }
        }
        #endregion
    }
}
