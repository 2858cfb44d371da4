/*
 * Turns JSON messages from three server tabs (sort, loading and drop) into tray and slot status
 * updates on screen and into one-line text logs. DoMessageShow picks a handler by tab item name.
 * Each handler reads its fields with JsonContentTools, writes a status code into the carStatus map
 * held by the PanelCarStatus panel, and returns a formatted line only when the filter control
 * accepts the car. DoMessageShow then passes that line on to the tab's RichTextBox. InitTabItem
 * must run first because it creates the filter, while the panel is looked up on the first message.
 */
using Newtonsoft.Json.Linq;
using CalraNor;
using CalraNor.Common.Utils;
using CalraNor.FileInterface;
using CalraNor.JsonClient;
using CalraNor.Views.Common;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Panels.Controls.DefaultControl;
using NorraNor.Views.Panels.Controls;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls
{
    class ServerManage : BaseServerInfoManage
    {
        /// <summary>
        /// Joined to each item name to form the second CreateItem argument, for example
        /// RichTxtBoxSortInfo.
        /// </summary>
        private const string TAB_ITEM_NAME_PREFFIX = "RichTxtBox";
        /// <summary>
        /// These values go to CreateItem and are also matched in DoMessageShow, so an incoming
        /// itemName must equal one of them exactly to be handled.
        /// </summary>
        private const string TAB_ITEM_SORT_INFO_NAME = "SortInfo";
        private const string TAB_ITEM_PACKET_OFF_NAME = "PacketOff";
        private const string TAB_ITEM_PACKET_ON_NAME = "PacketOnInfo";  
        
        /// <summary>
        /// Set in InitTabItem and registered with serverInfo; its GetFilter decides whether a
        /// message is written to the screen and the file log.
        /// </summary>
        private DefaultServerInfoControl defalutControl=null;
        /// <summary>
        /// Filled on the first DoMessageShow call with the main window's control named CarStatus;
        /// its manager holds the carStatus map keyed by car id.
        /// </summary>
        public PanelCarStatus panelCarStatus;
        private static ServerManage instance;
        /// <summary>
        /// Built on first access. The constructor sets nothing, so the filter and the panel stay
        /// null until InitTabItem and the first DoMessageShow run.
        /// </summary>
        public static ServerManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServerManage();
                }
                return instance;
            }
        }

        public ServerManage() 
        {
          
        }

        /// <summary>
        /// Registers the three tabs with their captions, passing false as the last flag only for
        /// the drop tab. This must run before any message, because every handler calls
        /// defalutControl.
        /// </summary>
        public override void InitTabItem() 
        {
            CreateItem(TAB_ITEM_SORT_INFO_NAME, TAB_ITEM_NAME_PREFFIX + TAB_ITEM_SORT_INFO_NAME, "分拣消息", true);
            CreateItem(TAB_ITEM_PACKET_ON_NAME, TAB_ITEM_NAME_PREFFIX + TAB_ITEM_PACKET_ON_NAME, "上件消息", true);
            CreateItem(TAB_ITEM_PACKET_OFF_NAME, TAB_ITEM_NAME_PREFFIX + TAB_ITEM_PACKET_OFF_NAME, "落格消息", false);
                     
             defalutControl = new DefaultServerInfoControl();
            serverInfo.SetSettingGroup(defalutControl);

        }

        /// <summary>
        /// 接受分拣数据请求
        /// </summary>
        /// <param name="rich">控件</param>
        /// <param name="jsonObj">数据内容</param>
        public override bool DoMessageShow(string itemName, RichTextBox rich, JObject jsonObj)
        {   
            // A handler returns null for a null message, an empty string when the filter rejects
            // the car, and otherwise text that is passed on below if Util.IsNull does not flag it.
            string outPutStr = "";
            // The lookup is retried on each message while the field is still null.
            if(panelCarStatus==null)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }
            // Returns true for an item name that no handler owns, and false after a handler ran,
            // whether or not any text was shown.
            switch (itemName)
            {
                case TAB_ITEM_SORT_INFO_NAME:
                    outPutStr = HandleSortInfoResponse(jsonObj);
                    break;
                case TAB_ITEM_PACKET_OFF_NAME:
                    outPutStr = HandlePacketOffResponse(jsonObj);
                    break;
                case TAB_ITEM_PACKET_ON_NAME:
                    outPutStr = HandlePacketOnResponse(jsonObj);
                    break;
                default:
                    return true;
            }
            if (!Util.IsNull(outPutStr))
            {
                // Sends the line to the RichTextBox passed in, under the DoRequestLog task name.
                serverInfo.UpdateOtherTask(rich, "DoRequestLog", outPutStr);
            }
            return false; 
        }


        /// <summary>
        /// 处理落格数据
        /// </summary>
        private string HandlePacketOffResponse(JObject jsonObj)
        {
            // A null message returns here, before the panel, the map or the filter is touched.
            if (jsonObj==null)
            {
                return null;
            }
            string barcode = JsonContentTools.Instance.GetElement("barcode", jsonObj);
            string trunNumber = JsonContentTools.Instance.GetElement("trunNumber", jsonObj);
            string slotId = JsonContentTools.Instance.GetElement("slotId", jsonObj);
            string droppedSlotId = JsonContentTools.Instance.GetElement("droppedSlotId", jsonObj);
            string carId = JsonContentTools.Instance.GetElement("carId", jsonObj);

            int carIndex;
            // A carId that does not parse or is not a car of the status map leaves the tray status
            // untouched. Status 1 is the empty-tray code in the sort handler's legend.
            if (TryGetIndex(panelCarStatus.GetManage().carStatus, carId, out carIndex))
            {
                panelCarStatus.GetManage().carStatus[carIndex] = 1;
            }
            // Runs even when carId was rejected. int.Parse throws on a null or non-numeric
            // droppedSlotId, and then the filter and log steps below never run.
            UpdatePacketOffSlotStatus(droppedSlotId);

            // Passes null as the second filter argument; only the sort handler passes a status
            // there.
            if(defalutControl.GetFilter(carId, null))
            {
                //界面输出  
                string requestData = "【落格消息】--【<条码:" + barcode + ">,<圈数:" + trunNumber + ">,<格口号:" + slotId + ">,<落格号:" + droppedSlotId + ">,<托盘号:" + carId + ">】";
                // DroppedResult is the log category shared with the loading handler.
                FileLogs.LogInfo("DroppedResult", requestData);
                return requestData;
            }
            return "";
        }

        /// <summary>
        /// 处理上件数据
        /// </summary>
        private string HandlePacketOnResponse(JObject jsonObj)
        {
            if(jsonObj==null)
            {
                return null;
            }
            string barcode = JsonContentTools.Instance.GetElement("barcode", jsonObj);
            string carId = JsonContentTools.Instance.GetElement("carId", jsonObj);
            string platId = JsonContentTools.Instance.GetElement("platId", jsonObj);
            string platMode = JsonContentTools.Instance.GetElement("platMode", jsonObj);

            int carIndex;
            // A valid car id gets code 7, the value this handler writes for a loading message; the
            // sort handler's legend lists only codes 1 to 6.
            if (TryGetIndex(panelCarStatus.GetManage().carStatus, carId, out carIndex))
            {
                panelCarStatus.GetManage().carStatus[carIndex] = 7;
            }

            // As in the drop handler, the second filter argument is null.
            if (defalutControl.GetFilter(carId, null))
            {
                //界面输出 
                string requestData = "【上件消息】--【<条码:" + barcode + ">,<托盘:" + carId + ">,<供件模式Id:" + platId + ">,<供件模式:" + platMode + ">】";
                FileLogs.LogInfo("DroppedResult", requestData);
                return requestData;
            }
            return "";          
        }
        /// <summary>
        /// 处理分拣数据
        /// </summary>
        private string HandleSortInfoResponse(JObject jsonObj)
        {
            // A null message returns null without reading any field.
            if (jsonObj==null)
            {
                return null;
            }
            string barcode = JsonContentTools.Instance.GetElement("barcode", jsonObj);
            string carId = JsonContentTools.Instance.GetElement("carId", jsonObj);
            string carStatus = JsonContentTools.Instance.GetElement("carStatus", jsonObj);
            string mailKind = JsonContentTools.Instance.GetElement("mailKind", jsonObj);
            string trunNumber = JsonContentTools.Instance.GetElement("trunNumber", jsonObj);
            string slotId = JsonContentTools.Instance.GetElement("slotId", jsonObj);
            string nationCode = JsonContentTools.Instance.GetElement("nationCode", jsonObj);
            string toZipcode = JsonContentTools.Instance.GetElement("toZipcode", jsonObj);
            string factualSlotList = JsonContentTools.Instance.GetElement("factualSlotList", jsonObj);//分配的格口列表
            string customStatus = JsonContentTools.Instance.GetElement("customStatus", jsonObj);
            // Removes line breaks and trims brackets and spaces from the ends only, so a list
            // spread over several lines with "12" and "15" becomes "12",  "15", with the quotes
            // and inner spaces still in place.
            factualSlotList = factualSlotList.Replace('\r', ' ').Replace('\n', ' ').Trim('[',']',' ');
            string obrNumber= JsonContentTools.Instance.GetElement("obrNumber", jsonObj);

            int carIndex;
            // A car whose current code is 3 keeps it, and an unparsed or unknown car id skips the
            // update.
            if (TryGetIndex(panelCarStatus.GetManage().carStatus, carId, out carIndex)
                && panelCarStatus.GetManage().carStatus[carIndex] != 3)
            {
                // Every branch below assigns a new code, and Split always yields at least one
                // entry, so this starting value is always replaced.
                int status = panelCarStatus.GetManage().carStatus[carIndex];
                //托盘状态 1 空托盘, 2 无法识别, 3 无异常, 4 格口异常 5 压格, 6在分拣列表中
                if (carStatus.Equals("empty"))//空车
                {
                    status = 1;
                }
                else if (carStatus.Equals("unrecognized"))//无法识别货件	 
                {
                    status = 2;
                }
                else if (factualSlotList.Equals("")||factualSlotList.Equals("none"))
                {
                    status = 4;
                }
                else
                {
                    // Strips quotes and all spaces, turning "12", "15" into 12,15 before the split
                    // on commas.
                    factualSlotList = factualSlotList.Replace("\"","").Replace(" ", "");
                    string[] strLists = factualSlotList.Split(new char[] { ',' });
                    // Stops with 6 at the first entry equal to slotId, and each mismatch before
                    // that sets 5. For list 12,15 and slotId 15 the codes go 5 then 6; for slotId
                    // 20 the result is 5. int.Parse throws on a non-numeric entry or slotId, and
                    // the map is then left unchanged.
                    foreach (string value in strLists)
                    {
                        if (int.Parse(value) == int.Parse(slotId))
                        {
                            status = 6;
                            break;
                        }
                        else
                        {
                            status = 5;
                        }
                    }
                }

                // The code is written back only inside this branch, so skipped cars keep their old
                // value.
                panelCarStatus.GetManage().carStatus[carIndex] = status;
            }
            // Passes the raw carStatus text to the filter, unlike the drop and loading handlers.
            if (defalutControl.GetFilter(carId, carStatus))
            {
                //界面输出  
                string requestData = "【分拣消息】----【<条码:" + barcode + ">,<托盘号" + carId + ">,<托盘状态" + carStatus + ">,<邮件类型:" + mailKind + ">,<国家代码:" + nationCode + ">,<邮政编码:" + toZipcode + ">,<圈数:" + trunNumber + ">,<格口号:" + slotId + ">,<格口列表：" + factualSlotList + ">,<海关状态：" + customStatus + ">,<OBR编号：" + obrNumber + ">】";
                // SortRequest is this handler's own log category.
                FileLogs.LogInfo("SortRequest", requestData);
                return requestData;
            }
            return "";
        }


        /// <summary>
        /// 更新落格格口属性
        /// </summary>
        private void UpdatePacketOffSlotStatus(string droppedSlotId)
        {       
            // The slot is set to code 3 first and then reset to 0 below.
            panelCarStatus.UpdateSlotStatus(int.Parse(droppedSlotId), 3);
            // Blocks the calling thread for 100 ms, so the slot holds code 3 for that long before
            // it goes back to 0.
            Thread.Sleep(100);        
            panelCarStatus.UpdateSlotStatus(int.Parse(droppedSlotId), 0);
        }

        /// <summary>
        /// True only when the value parses and is a car id (key 1..N) of the status map. A null map
        /// gives false. Callers read index only when this returns true.
        /// </summary>
        private static bool TryGetIndex<T>(IDictionary<int, T> carStatus, string value, out int index)
        {
            // && short-circuits, so the map is checked only after a parse succeeds; when parsing
            // fails, TryParse leaves index at 0.
            return int.TryParse(value, out index) && carStatus != null && carStatus.ContainsKey(index);
        }
    }
}
