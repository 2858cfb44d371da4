using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.Views.Panels.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace CalraNor.Views.Common
{
    /** Window 管理类 **/
    public class WindowManage
    {
        private Dictionary<string, UserControl> panels;//窗体集合
        private static WindowManage instance;
        public bool IsOpenByWindow = true;//是否以窗体方式控件方式打开
        public string WindowButtonStyle = BaseMenuManage.MENU_BUTTON_IMAGE_MENU;
        public bool IsOpenCenter = false;//是否居中弹出

        public WindowManage()
        {
            InitControlsMap();
        }
        public static WindowManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WindowManage();
                }
                return instance;
            }
        }

        //初始化全部控件
        private void InitControlsMap()
        {
            // Panels are constructed before ReadConfiguration runs, so while they are built the
            // flags still hold their defaults (true, "ButtonImage", false).
            panels = new Dictionary<string, UserControl>();
            InitControls();
            ReadConfiguration();
        }

        private void InitControls()
        {
            // AddControl skips existing keys, so re-adding a key never replaces the first panel.
            AddControl("Login", new PanelLogin());//登陆
            AddControl("MainHome", new PanelMain());//主界面
            AddControl("ServerInfo", new PanelServerInfo());//服务端信息
            AddControl("MainLog", new PanelMainLogger());//主日志
            AddControl("UserInfo", new PanelUserInfo());//用户信息
            AddControl("UserPassword", new PanelUserPassword());//用户密码
            AddControl("LinkManage", new PanelNetwork());//网络信息
        }

        //退出时移除其他界面
        public void ShutDown()
        {
            // These names must match the keys used in InitControls, plus SortControl and CarStatus,
            // which are kept too. Any panel added later under another key is dropped here.
            string[] resevedPanels = new string[]{  
                "Login",
                "ServerInfo",
                "MainLog",
                "UserInfo",
                "UserPassword",
                "LinkManage",
                "MainHome",
                // registered once at start (control centre) or held by the decoders (car status)
                "SortControl",
                "CarStatus"
            };
            // The keys are copied to an array first because removing entries while enumerating the
            // dictionary's own key collection throws.
            string[] keys = this.panels.Keys.ToArray();
            foreach (string key in keys)
            {
                if (!resevedPanels.Contains(key))
                {
                    panels.Remove(key);
                }
            }
        }

        //添加一个控件
        public void AddControl(string key, UserControl control)
        {
            if (panels.ContainsKey(key))
            {
                return;
            }
            panels.Add(key, control);
        }
        //根据key判断控件是否已经存在
        public bool IsControlExist(string key)
        {
            if (panels.ContainsKey(key))
            {
                return true;
            }
            return false;
        }
        //根据key删除控件
        public void RemoveControl(string key)
        {
            if (panels.ContainsKey(key))
            {
                panels.Remove(key);
            }
        }

        //根据key获取对应的控件
        public UserControl GetControlByName(string key)
        {
            // Unknown keys give null instead of throwing.
            if (panels.ContainsKey(key))
            {
                return panels[key];
            }
            return null;
        }

        /// <summary>
        /// This also removes the standard panels. They are not recreated, since InitControls runs
        /// only from the constructor.
        /// </summary>
        public void SetMapNull()
        {
            panels.Clear();
        }

        private void ReadConfiguration()
        {
            string method = "WindowManage.ReadConfguration";
            // If one read throws, the settings read before it keep their new values and the later
            // ones keep their defaults.
            try
            {
                IsOpenByWindow = ConfigHelper.GetConfigBool("IsOpenByWindow");
                WindowButtonStyle = ConfigHelper.GetConfigString("WindowButtonStyle");
                IsOpenCenter = ConfigHelper.GetConfigBool("IsOpenCenter");
            }
            catch (Exception ex)
            {
                Logger.LogError(method, "【WindowManage】： Read Configuration Failed : Exception : " + ex.Message);
            }
        }
    }
}
