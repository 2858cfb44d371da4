/*
 * Builds the application menu. InitRootMenu adds two root entries keyed by MENU_JT_REPORT and
 * MENU_CONFIG, then InitMenu hides the "SortControl" entry and hangs table views under the roots:
 * thirteen under the report root and one under the config root. Each CreateItem call pairs a table
 * type with a key, a header, an icon and a parent looked up by key. DoMenuItemClick adds no
 * handling for any item.
 */
using TorviTro.Views.TableControls.Basics.Table.Minovio;
using TorviTro.Views.TableControls.Basics.Table;
using NorraNor.Views.Common;
using NorraNor.Views.Panels;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls
{
    public class MenuManage : WcsMenuManage
    {
        /// <summary>
        /// Created on first access through Instance and reused after.
        /// </summary>
        private static MenuManage instance = null;

        //----------------
        public static string MENU_BEST = "Best";
        public static string MENU_JT = "JT";
        /// <summary>
        /// The report root's key is "MinovioReport", and InitMenu looks the root up by this value.
        /// </summary>
        public static string MENU_JT_REPORT = "MinovioReport";
        public static string MENU_YTO = "Yto";
        public static string MENU_ZENLALIN = "Zenlalin";
        public static string MENU_SORT_PLAN = "SortPlan";
        public static string MENU_CONFIG = "Config";

        public static MenuManage Instance
        {
            get

            {
                if (null == instance)
                {
                    instance = new MenuManage();
                }
                return instance;
            }
        }


        /// <summary>
        /// The roots must exist before InitMenu runs, because every child finds its parent with
        /// GetMenuItem by root key.
        /// </summary>
        public override void InitRootMenu()
        {

            // 根菜单 
            CreateItem(MENU_JT_REPORT, "方案报表", null, null, false, false, true);
            CreateItem(MENU_CONFIG, "配置", null, null, false, false, true);
            //添加二级菜单
            InitMenu();
            
   
        }


      
        public void  InitMenu()
        {
            // Hides the entry keyed "SortControl", which this class does not create.
            SetMenuHidden("SortControl");

           // The second argument is the item key and the third its header. All items here share
           // SortInfo.png and the same two true flags.
           CreateItem(typeof(TableMinovioPackageResult), "MinovioPackageResult", "集包明细", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);

            CreateItem(typeof(TableGeneralQuery), "GeneralQuery", "分拣统计", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);

            CreateItem(typeof(TableMinovioPackageSlot), "MinovioPackageSlot", "格口绑定", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioPacketOff), "MinovioPacketOff", "落格记录", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioPacketOn), "MinovioPacketOn", "上件记录", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioScannedInfo), "MinovioScannedInfo", "扫描记录", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioSlotPack), "MinovioSlotPack", "打包记录", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TablePlatEfficiency), "PlatEfficiency", "供件效率", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            // This key keeps the Table prefix of its type name, unlike the other keys.
            CreateItem(typeof(TableMonthDatailReport), "TableMonthDatailReport", "网点统计", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);

            CreateItem(typeof(TableMinovioPlanArrival), "MinovioPlanArrival", "到港方案", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioPlanDeparture), "MinovioPlanDeparture", "出港方案", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioPlanDepartureIntercept), "MinovioPlanDepartureIntercept", "拦截方案", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);
            CreateItem(typeof(TableMinovioBarcodeIntercept), "MinovioBarcodeIntercept", "拦截条码", "SortInfo.png", GetMenuItem(MENU_JT_REPORT), true, true);

            // The only item placed under the config root.
            CreateItem(typeof(TableTrashSlot), "TrashSlot", "收容管理", "SortInfo.png", GetMenuItem(MENU_CONFIG), true, true);
        }

        // 菜单项，被点击
        public override void DoMenuItemClick(string selectItemName, string header)
        {
            // With only a default branch, no menu item gets extra click handling here.
            switch (selectItemName)
            {

                default: break;
            }
        }
    }
}
