/*
 * Builds the business menu tree. It has a Sort root holding real-time messages, car status and
 * control centre entries, and a NetWork root holding link list and link management entries.
 */
using System.Windows.Controls;
using CalraNor.Views.Common;
using CalraNor.Views.Tables;
using NorraNor.Views.Panels.Controls;

namespace NorraNor.Views.Common
{
    public abstract class WcsMenuManage : BaseMenuManage
    {
        /// <summary>
        /// 菜单的父类：分拣
        /// </summary>
        public static string MENU_SORT = "Sort";

        /// <summary>
        /// 菜单的父类：网络
        /// </summary>
        public static string MENU_NETWORK = "NetWork";

        /// <summary>
        /// 初始化业务层菜单
        /// </summary>
        public override void InitBusinessRootMenu()
        {
            MenuItem menuSort = CreateItem(MENU_SORT, "分拣", null, null, false, false, true);

            CreateItem("ServerInfo", "实时消息", "ServerInfo.png", menuSort, true, true, true);

            // The PanelCarStatus created here is registered under "CarStatus", the name the frame
            // decoders pass to GetControlByName to reach the panel.
            CreateItem(new PanelCarStatus(), "CarStatus", "小车状态", "SortInfo.png", menuSort, true, true, true);

            CreateItem("SortControl", "控制中心", "SortInfo.png", menuSort, true, true, true);


            MenuItem menuNetWork = CreateItem(MENU_NETWORK, "网络", null, null, false, false, false);
            // This entry takes the shared TableLink instance rather than a name.
            CreateItem(TableLink.Instance, "连接列表", "SortInfo.png", menuNetWork, true, true, false);
            CreateItem("LinkManage", "连接管理", "SortInfo.png", menuNetWork, true, true, false);

        }


    }
}
