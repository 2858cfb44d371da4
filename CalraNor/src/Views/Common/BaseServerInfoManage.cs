/*
 * Connects a subclass to the "ServerInfo" panel. The constructor takes that panel from the main
 * window's window manager and registers itself with it. It then calls the abstract InitTabItem,
 * which runs before the subclass's constructor body, so it cannot rely on state set there.
 * Subclasses add tabs with CreateItem and render incoming JSON in DoMessageShow.
 */
using System;
using System.Windows.Controls;
using CalraNor.JsonClient;
using CalraNor.Views.Panels.Controls;

namespace CalraNor.Views.Common
{
    public abstract class BaseServerInfoManage
    {
        /// <summary>
        /// 构造器
        /// </summary>
        public BaseServerInfoManage()
        {
            main = RenbeviaParams.Instance.AppMainWindow;
            serverInfo = main.GetWindowManage().GetControlByName("ServerInfo") as PanelServerInfo;
            serverInfo.SetServerInfoMenage(this);
            InitTabItem();
        }

        public RichTextBox CreateItem(String key, String name, String header,Boolean isShowTop = true)
        {
            return serverInfo.CreateTabItem(key, name, header, isShowTop);
        }

        private void SendMessage()
        {
            String jsonContent = "{\"ServiceName\":\"Echo\"}";
            JsonContentTools.Instance.SendMessage(jsonContent);
        }


        public abstract Boolean DoMessageShow(String itemName, RichTextBox rich, Newtonsoft.Json.Linq.JObject jsonObj);

        MainControl main;

        public PanelServerInfo serverInfo;

        public abstract void InitTabItem();
    }
}
