/*
 * Keeps the toolbar's fixed items and its two status icons current. Construction loads seven
 * images, fetches the main window's shortcut panel, creates five items at positions 0 to 4 and
 * lets a subclass add more. Only then does it subscribe to the server time tick. On each tick it
 * checks the JSON socket clients and the database heartbeat, switches the server and database
 * icons between their connected and disconnected images, then calls UpdateItemsStatus. The back,
 * forward and home items hand navigation to WindowRecord and the main window.
 */
using CalraNor;
using CalraNor.Bussiness;
using CalraNor.Common.Eargs;
using CalraNor.Common.Log;
using CalraNor.JsonClient;
using CalraNor.Views.Common;
using CalraNor.Views.Panels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace NorraNor.Views.Common
{
    /// <summary>
    /// Singleton that owns the toolbar's status and navigation items and refreshes the two status
    /// icons on every server time tick. A program's own ShortcutManage derives from it and adds
    /// its items in InitItems and refreshes them in UpdateItemsStatus.
    /// </summary>
    public class WcsShortcutManage
    {
        private PanelShortcut shortcut;
        private BitmapImage databaseImage_connect;
        private BitmapImage databaseImage_disconnect;
        private BitmapImage serverImagae_connect;
        private BitmapImage serverImagae_disconnect;
        private BitmapImage backImage;
        private BitmapImage forwardImage;
        private BitmapImage homeImage;

        private Image ImageServerStatus;        //服务器状态节点
        private Image ImageDataBaseStatus;      //数据库状态节点

        #region 构造方法
        /// <summary>
        /// Instance always builds this base class, and a subclass object created with new is not
        /// stored here. Every constructed object subscribes to the tick on its own.
        /// </summary>
        private static WcsShortcutManage instance;
        public static WcsShortcutManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WcsShortcutManage();
                }
                return instance;
            }
        }

        /// <summary>
        /// Init runs before the tick subscription, so no tick reaches LoadSysStatus before the
        /// panel and its items exist. Because Init calls the virtual InitItems, a subclass override
        /// runs before that subclass's constructor body, when only its field initializers have run.
        /// </summary>
        public WcsShortcutManage()
        {
            Init();
            ServerTimeTickManager.Instance.OnServerTimeTickEvent += ServerTimeTickEventHandler;
        }
        #endregion

        #region ServerTimeTickEventHandler
        private void ServerTimeTickEventHandler(object sender, EargsTimeTick args)
        {
            LoadSysStatus();
        }
        #endregion

        private void Init()
        {
            // The images must load before LoadItem, which passes the disconnected images as the
            // first icons. The panel must also be fetched before LoadItem uses it. InitItems comes
            // last.
            InitImage();
            shortcut = RenbeviaParams.Instance.AppMainWindow.GetShortcut();
            LoadItem();
            InitItems();
        }

        /// <summary>
        /// 子类添加自己的工具栏项（在基础项之后）
        /// </summary>
        public virtual void InitItems()
        {
        }

        /// <summary>
        /// 子类在每次时钟刷新时更新自己的工具栏项
        /// </summary>
        public virtual void UpdateItemsStatus()
        {
        }
        private void InitImage() 
        {
            // These paths are resolved against the application's base directory, not the process
            // working directory.
            databaseImage_connect = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/data_apply.png")))); 
            databaseImage_disconnect = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/data_delete.png")))); 
            serverImagae_connect = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/connect.png")))); 
            serverImagae_disconnect = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/disconnect.png")))); 
            backImage = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/back_button.png")))); 
            forwardImage = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/forward_button.png")))); 
            homeImage = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/home.png")))); 
        }

        #region LoadItem
        /// <summary>
        /// The third argument is the item's position. Only the two status items are kept, because
        /// LoadServerStatus and LoadDatabaseStatus swap their images on each tick; both show
        /// disconnected until the first tick.
        /// </summary>
        private void LoadItem()
        {
                ImageServerStatus = shortcut.CreateShortcutItem("ImageServerStatus", "服务器", 0, serverImagae_disconnect, DpServerStatus_MouseLeftButtonDown);
                ImageDataBaseStatus = shortcut.CreateShortcutItem("ImageDataBaseStatus", "数据库", 1, databaseImage_disconnect, DpDatabaseStatus_MouseLeftButtonDown);
                shortcut.CreateShortcutItem("ImageBack", "后退", 2, backImage, Back_MouseLeftButtonDown);
                shortcut.CreateShortcutItem("ImageForward", "前进", 3, forwardImage, Forward_MouseLeftButtonDown);
                shortcut.CreateShortcutItem("ImageHome", "主页", 4, homeImage, DpMain_MouseLeftButtonDown);
        }
        #endregion

        #region LoadSysStatus
        private void LoadSysStatus()
        {
            // Guards against a panel that was never obtained. After that, the refresh order is
            // server, then database, then the subclass hook.
            if (shortcut == null)
            {
                return;
            }
            LoadServerStatus();
            LoadDatabaseStatus();
            UpdateItemsStatus();
        }

        private void LoadServerStatus()
        {
            // A null or empty client table counts as disconnected.
            Dictionary<string, JsonContentClient> clients = JsonSocketFactory.Instance.GetClients();
            if (clients == null || clients.Count <= 0)
            {
                shortcut.UpdateStatusImage(ImageServerStatus, serverImagae_disconnect);
            }
            else
            {
                // One connected client is enough. With three clients where only the second reports
                // IsConnected, isConnect becomes true and the connected image is shown. The loop
                // checks every client without stopping early.
                bool isConnect = false;
                foreach (JsonContentClient client in clients.Values)
                {
                    if (client.IsConnected())
                    {
                        isConnect = true;
                    }
                }
                if (isConnect)
                {
                    shortcut.UpdateStatusImage(ImageServerStatus, serverImagae_connect);
                }
                else
                {
                    shortcut.UpdateStatusImage(ImageServerStatus, serverImagae_disconnect);
                }
            }
        }

        private void LoadDatabaseStatus()
        {
            // HeartBeat runs on every tick, so each refresh queries the current database helper. A
            // false result shows the disconnected image.
            if (CalraNor.Common.Database.DbHelper.CurrentHelper.HeartBeat())
            {
                shortcut.UpdateStatusImage(ImageDataBaseStatus, databaseImage_connect);
            }
            else
            {
                shortcut.UpdateStatusImage(ImageDataBaseStatus, databaseImage_disconnect);
            }
        }
        #endregion

        #region MouseLeftButtonDown 相关方法
        private void DpServerStatus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void DpDatabaseStatus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void DpMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Looks up the page named by HomePage. If the window manager has no such control, the
            // click does nothing.
            MainControl mainWindow = RenbeviaParams.Instance.AppMainWindow;
            UserControl control = mainWindow.GetWindowManage().GetControlByName(RenbeviaParams.Instance.HomePage);
            if (control == null)
            {
                return;
            }
            mainWindow.LoadNewPanelControlByPanel(control, RenbeviaParams.Instance.HomePage, "主页", true, true);
        }

        /// <summary>
        /// The navigation history lives in WindowRecord; the back and forward handlers only pass
        /// the click on to it.
        /// </summary>
        private void Back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowRecord.Instance.Back();
        }

        private void Forward_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowRecord.Instance.Forward();
        }
        #endregion
    }
}
