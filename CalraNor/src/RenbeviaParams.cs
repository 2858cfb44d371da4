/*
 * Process-wide store of settings and login state: constants, the platform id read from
 * configuration, layout and home page choices, scan counters, the main window and the logged-in
 * user. Instance creates the single object on first use. ReadConfiguration must run before PlatId
 * returns anything but null, and the login name and id getters need sessionUser to be set first.
 */
using CalraNor.Common;
using CalraNor.Common.Log;
using System;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Tables.Bean;

namespace CalraNor
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class RenbeviaParams
    {
        #region Attributes

        private static RenbeviaParams instance = null;

        /// <summary>
        /// Text forms of the two booleans, matching what bool.ToString() returns.
        /// </summary>
        public static string FALSE_DEFINE = "False";

        public static string TRUE_DEFINE = "True";

        #region 静态常量

        /// <summary>
        /// 界面显示日志明细最大条数
        /// </summary>
        public const int MAXLINES = 100;

        /// <summary>
        /// 系统Timer Elapsed间隔
        /// </summary>
        public const double SYSTEM_TIMER_ELASPED_INTERVAL = 2000;

        /// <summary>
        /// 登录加密用户名key
        /// </summary>
        public const string USER_KEY = "?P?#\x1DT6?";

        /// <summary>
        /// 登录加密密码key
        /// </summary>
        public const string PASSWORD_KEY = "ozCKN?M\x18";

        /// <summary>
        /// Relative folder for resource images; imagePathPack names the same folder as a WPF pack
        /// URI resolved against the application's site of origin.
        /// </summary>
        public const string imagePath = "./Resources/";

        public const string imagePathPack = "pack://SiteOfOrigin:,,,/Resources/";

        #endregion 静态常量

        /// <summary>
        /// Stays null until ReadConfiguration succeeds, and is exposed only through the read-only
        /// PlatId.
        /// </summary>
        private string platId;

        #endregion attributes

        #region properties

        public static RenbeviaParams Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RenbeviaParams();
                }
                return instance;
            }
        }

   
        /// <summary>
        /// 界面布局
        /// </summary>
        public LayoutMode Layout = LayoutMode.LEFT_AND_RIGHT;

        /// <summary>
        /// 登录的主页
        /// </summary>
        public string HomePage = "MainHome";

      

        public string PlatId
        {
            get { return platId; }
        }

        /// <summary>
        /// 当前是否登录
        /// </summary>
        public bool IsLogin { get; set; }

        /// <summary>
        /// 当前一键启动扫码次数
        /// </summary>
        public int ScannedNumber { get; set; }

        /// <summary>
        /// 当前扫码接通次数
        /// </summary>
        public int PacketOnNumber { get; set; }

        /// <summary>
        /// 最后读到的序列号
        /// </summary>
        public string LastSerialNumber { get; set; }

        public MainControl AppMainWindow { get; set; }

        /// <summary>
        /// 当前登录用户(一旦登录 会保存)
        /// </summary>
        public SessionUser sessionUser { get; set; }
        #endregion properties

        private RenbeviaParams() {}

        public void ReadConfiguration()
        {
            string strFunc = "ServerParams.ReadConfguration";
            try
            {
                // If this throws, the exception is only logged, so platId keeps its earlier value
                // (null on the first call).
                platId = ConfigHelper.GetConfigString("PlatId");
               
            }
            catch (Exception ex)
            {
                Logger.LogError(strFunc, string.Format("【ServerParams】： Read Configuration Failed : Exception : {0}", ex.Message));
            }
        }

        //从登录用户session信息获取 按照key 在控制器中获得
        public string GetLoginUserName()
        {
            // Reads the user_name entry of the logged-in user's UserInfo; sessionUser must be set
            // by login first, or this throws NullReferenceException.
            return sessionUser.UserInfo["user_name"].ToString();;
        }

        public string GetLoginUserId()
        {
            // Same lookup as GetLoginUserName, but for the id entry, with the same need for
            // sessionUser.
            return sessionUser.UserInfo["id"].ToString();
        }
    }
}
