/*
 * Writes the startup results gathered by RenbeviaInitManager to the log, one line per entry.
 * Successes are logged as info and failures as errors.
 */
using CalraNor;
using CalraNor.Common.Log;

namespace NorraNor.Bussiness
{
    /// <summary>
    /// 启动报告：服务全部启动后，把 RenbeviaInitManager 收集的初始化结果逐条写入日志
    /// </summary>
    public class Reports
    {
        #region 构造方法
        private static Reports instance;

        public static Reports Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Reports();
                }
                return instance;
            }
        }

        private Reports()
        {
        }
        #endregion

        /// <summary>
        /// Reads ListInitInfo as it stands at call time, so it must run after the services have
        /// recorded their results. Entries are written in list order under the same ServerInit tag.
        /// </summary>
        public void init()
        {
            foreach (RenbeviaInitInfo info in RenbeviaInitManager.Instance.ListInitInfo)
            {
                if (info.InitStatus)
                {
                    Logger.LogInfo("Reports", "【ServerInit】： " + info.InitMsg);
                }
                else
                {
                    Logger.LogError("Reports", "【ServerInit】： " + info.InitMsg);
                }
            }
        }
    }
}
