/*
 * Entry point. Builds the WPF application, runs TorviTroManage.Init on Startup and ShutDown on
 * Exit, and Run blocks until exit.
 */
using System;
using System.Windows;
using NorraNor;

namespace TorviTro
{
    /// <summary>
    /// TorviTroApp.xaml 的交互逻辑
    /// </summary>
    public partial class TorviTroApp
    {
        /// <summary>
        /// WPF requires an STA UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            TorviTroApp app = new TorviTroApp();
            app.InitializeComponent();
            app.Startup += (s, e) =>
            {
                TorviTroManage.Instance.Init();
            };

            app.Exit += (s, e) =>
            {
                TorviTroManage.Instance.ShutDown();
            };
            app.Run();
        }
    }
}
