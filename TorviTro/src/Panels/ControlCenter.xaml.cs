/*
 * Panel for three chute lists (NoRead, no-information and no-sort-plan) that it queries from and
 * writes to a JSON socket service. The constructor registers the panel with ActionManage as
 * "SortControl", adds JsonMessageHandler to JsonSocketFactory and requests sorter params. On load
 * it also hooks the "default" client's connect event, which sends the three chute queries plus
 * QueryCustomSlot. Replies are routed by ServiceName to handlers that flatten the trashSlots array
 * into a comma list and show it through controlManage, so SetManage must run before the first
 * reply. Each Set button checks its text box, sends an update and then a follow-up query.
 */
using Newtonsoft.Json.Linq;
using CalraNor.JsonClient;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using CalraNor.Views.Panels.Controls.ControlTool;
using NorraNor.Views.Common;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace TorviTro.Views.Panels
{
    /// <summary>
    /// ControlCenter.xaml 的交互逻辑
    /// </summary>
    public partial class ControlCenter : UserControl, IAction
    {
        /// <summary>
        /// Set by SetManage. The reply handlers call through it, so a reply that arrives while it
        /// is null throws inside JsonMessageHandler and is only logged.
        /// </summary>
        private BaseControlManage controlManage = null;
        //声明工作的委托
        private delegate void DelUpdateOtherTask(UIElement ui, string key, string value);
        //实例化委托并指向函数
        private DelUpdateOtherTask task = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ControlCenter()
        {
            InitializeComponent();

            task = UpdateOtherTask;

            ActionManage.Instance.AddAction("SortControl", this);

            // Added before the first request is sent, so that request's reply can reach the
            // handler, where the RequestSorterParams case ignores it.
            JsonSocketFactory.Instance.AddHandler(JsonMessageHandler);

            string sendMsg = "{'ServiceName':'RequestSorterParams'}";
            JsonContentTools.Instance.SendMessage("default", sendMsg);
        }


        public void InitActions(Dictionary<string, string> param)
        {

        }

        public void SetManage(BaseControlManage manage)
        {
            controlManage = manage;
        }

        public void UpdateOtherTask(UIElement ui, string key, string value)
        {
            // Null keys are dropped before any thread check. Off the UI thread, the call runs
            // itself again through the Dispatcher and blocks until that run ends. On the UI thread
            // the only key recognised is UpdateTurnAndMode, and its branch performs no action.
            if (key == null) { return; }
            //判断指定线程id是否与当前线程id一致,一致为true,不一致为false
            if (!CheckAccess())
            {
                Dispatcher.Invoke(task, ui, key, value);
            }
            else
            {
                if (key == "UpdateTurnAndMode")
                {

                }
            }
        }

        private void JsonMessageHandler(object sender, EargsJsonMessage e)
        {
            try
            {
                string message = e.Message;
                // Text that is not a JSON object makes the parse or the cast throw, and the catch
                // logs it and drops the message; messages without ServiceName are ignored.
                JObject jsonObj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(message);

                JToken token = jsonObj["ServiceName"];
                if (token == null)
                {
                    return;
                }

                // Replies to QueryCustomSlot, and any other service name, match no case and are
                // ignored.
                switch (token.ToString())
                {
                    case "RequestSorterParams"://请求视图参数
                        break;
                    case "QueryNoReadTrashSlot":
                        HandleNoReadQueryTrashSlot(jsonObj);
                        break;
                    case "QueryNoInformationTrashSlot":
                        HandleNoInforQueryTrashSlot(jsonObj);
                        break;
                    case "QueryNoSortPlanTrashSlot":
                        HandleNoPlanQueryTrashSlot(jsonObj);
                        break;
                }
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError("JsonMessageHandler", "Catch an exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the returned NoRead chutes as a comma list and keeps them in
        /// TorviTroParams.noReadSoltId.
        /// </summary>
        private void HandleNoReadQueryTrashSlot(JObject jsonObj)
        {
            if (jsonObj == null) { return; }
            string result = JsonContentTools.Instance.GetElement("trashSlots", jsonObj);

            // Flattens the raw array text. For a value like [ "3", "12" ], removing quotes and
            // every space gives [3,12], and trimming the brackets gives 3,12; line breaks are
            // first turned into spaces and so vanish too.
            result = result.Replace('\r', ' ').Replace('\n', ' ').Replace("\"", "").Replace(" ", "").Trim(new char[] { '[', ']', ' ', '"' });
            controlManage.SetTextBoxValue(TxtNoReadTrashSlotId, result);

            // Keeps the last NoRead list shown so other code can read it from TorviTroParams.
            TorviTroParams.noReadSoltId = result;
        }
        /// <summary>
        /// Same flattening as the NoRead handler, but it fills the no-barcode text box and stores
        /// the list in TorviTroParams.noBarCodeSoltId.
        /// </summary>
        private void HandleNoInforQueryTrashSlot(JObject jsonObj)
        {
            if (jsonObj == null) { return; }
            string result = JsonContentTools.Instance.GetElement("trashSlots", jsonObj);

            result = result.Replace('\r', ' ').Replace('\n', ' ').Replace("\"", "").Replace(" ", "").Trim(new char[] { '[', ']', ' ', '"' });
            controlManage.SetTextBoxValue(TxtNoBracodeTrashSlotId, result);

            TorviTroParams.noBarCodeSoltId = result;
        }
        /// <summary>
        /// Unlike the other two handlers, this one only fills the text box and stores nothing in
        /// TorviTroParams.
        /// </summary>
        private void HandleNoPlanQueryTrashSlot(JObject jsonObj)
        {
            if (jsonObj == null) { return; }
            string result = JsonContentTools.Instance.GetElement("trashSlots", jsonObj);

            result = result.Replace('\r', ' ').Replace('\n', ' ').Replace("\"", "").Replace(" ", "").Trim(new char[] { '[', ']', ' ', '"' });
            controlManage.SetTextBoxValue(TxtNoPlanTrashSlotId, result);
        }

        /// <summary>
        /// 查询自定义格口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnQueryCustomTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only sends the query; QueryCustomSlot has no case in JsonMessageHandler, so its
                // reply changes nothing on this panel.
                string sendStr = "{\"ServiceName\":\"QueryCustomSlot\"}";
                JsonContentTools.Instance.SendMessage("default", sendStr);
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
        private void BtnGetNoReadTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sendStr = "{\"ServiceName\":\"QueryNoReadTrashSlot\"}";
                JsonContentTools.Instance.SendMessage("default", sendStr);
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
        private void BtnSetNoReadTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty box is rejected here. Text of only spaces passes on and fails
            // the digit check below instead, showing the numeric prompt.
            if (TxtNoReadTrashSlotId.Text.Equals(""))
            {
                MessageBox.Show("输入不可为空！");
            }
            else
            {
                try
                {
                    //去敏，以防输入分隔符为逗号
                    string Numbers = TxtNoReadTrashSlotId.Text;
                    Numbers = Numbers.Replace("，", "");
                    Numbers = Numbers.Replace(",", "");
                    // The match is only a check. With ASCII and full-width commas removed,
                    // the rest must be an integer in digits: "1，2,3" becomes "123" and passes. "1 2" or
                    // "a" raise FormatException and show the prompt.
                    if (!Regex.IsMatch(Numbers, @"^\s*[+-]?[0-9]+\s*$"))
                    {
                        throw new FormatException();
                    }
                    //去敏，以防输入分隔符为逗号
                    string slotIds = TxtNoReadTrashSlotId.Text;
                    slotIds = slotIds.Replace("，", ",");
                    // Turns the comma list into JSON array items: "1，2,3" becomes 1","2","3, and
                    // the quotes added around it below make ["1","2","3"].
                    slotIds = slotIds.Replace(",", "\",\"");

                    string sendStr = "{\"ServiceName\":\"UpdateNoReadTrashSlot\",\"trashSlots\":[\"" + slotIds + "\"]}";
                    JsonContentTools.Instance.SendMessage("default", sendStr);

                    // Holds the UI thread 300 ms between the update and the re-query. Note that
                    // the update goes to the "default" client while the re-query goes to "tibco".
                    System.Threading.Thread.Sleep(300);

                    string sendStr2 = "{\"ServiceName\":\"QueryNoReadTrashSlot\"}";
                    // If this reply reaches JsonMessageHandler, it refills the text box and
                    // TorviTroParams.noReadSoltId with the list the service now holds.
                    JsonContentTools.Instance.SendMessage("tibco", sendStr2);
                }
                catch (FormatException)
                {
                    // Reached only through the digit check above; failures while sending go to the
                    // next catch and are only logged, with no prompt.
                    MessageBox.Show("请输入数字！");
                }
                catch (Exception ex)
                {
                    CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
                }
            }
        }
        private void BtnGetNoBracodeTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sendStr = "{\"ServiceName\":\"QueryNoInformationTrashSlot\"}";
                JsonContentTools.Instance.SendMessage("default", sendStr);
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
        private void BtnSetNoBracodeTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            if (TxtNoBracodeTrashSlotId.Text.Equals(""))
            {
                MessageBox.Show("输入不可为空！");
            }
            else
            {
                try
                {
                    //去敏，以防输入分隔符为逗号
                    string Numbers = TxtNoBracodeTrashSlotId.Text;
                    Numbers = Numbers.Replace("，", "");
                    Numbers = Numbers.Replace(",", "");
                    // Same check as the NoRead setter. Doubled commas pass: "5,,6" reduces to
                    // "56", and the array then gets an empty item, ["5","","6"].
                    if (!Regex.IsMatch(Numbers, @"^\s*[+-]?[0-9]+\s*$"))
                    {
                        throw new FormatException();
                    }

                    //去敏，以防输入分隔符为逗号
                    string slotIds = TxtNoBracodeTrashSlotId.Text;
                    slotIds = slotIds.Replace("，", ",");
                    slotIds = slotIds.Replace(",", "\",\"");

                    string sendStr = "{\"ServiceName\":\"UpdateNoInformationTrashSlot\",\"trashSlots\":[\"" + slotIds + "\"]}";
                    // Update on "default", a 300 ms pause, then a re-query on "tibco", in the same
                    // order as the NoRead setter.
                    JsonContentTools.Instance.SendMessage("default", sendStr);
                    System.Threading.Thread.Sleep(300);

                    string sendStr2 = "{\"ServiceName\":\"QueryNoInformationTrashSlot\"}";
                    JsonContentTools.Instance.SendMessage("tibco", sendStr2);
                }
                catch (FormatException)
                {
                    MessageBox.Show("请输入数字！");
                }
                catch (Exception ex)
                {
                    CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
                }
            }
        }
        private void BtnGetNoPlanTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sendStr = "{\"ServiceName\":\"QueryNoSortPlanTrashSlot\"}";
                JsonContentTools.Instance.SendMessage("default", sendStr);
            }
            catch (Exception ex)
            {
                CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
            }
        }
        private void BtnSetNoPlanTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            if (TxtNoPlanTrashSlotId.Text.Equals(""))
            {
                MessageBox.Show("输入不可为空！");
            }
            else
            {
                try
                {
                    //去敏，以防输入分隔符为逗号
                    string Numbers = TxtNoPlanTrashSlotId.Text;
                    Numbers = Numbers.Replace("，", "");
                    Numbers = Numbers.Replace(",", "");
                    // A sign and outer spaces are accepted: " 12 " and "-3" pass, and they are
                    // sent as typed, for example [" 12 "].
                    if (!Regex.IsMatch(Numbers, @"^\s*[+-]?[0-9]+\s*$"))
                    {
                        throw new FormatException();
                    }

                    //去敏，以防输入分隔符为逗号
                    string slotIds = TxtNoPlanTrashSlotId.Text;
                    slotIds = slotIds.Replace("，", ",");
                    slotIds = slotIds.Replace(",", "\",\"");

                    string sendStr = "{\"ServiceName\":\"UpdateNoSortPlanTrashSlot\",\"trashSlots\":[\"" + slotIds + "\"]}";
                    JsonContentTools.Instance.SendMessage("default", sendStr);
                    System.Threading.Thread.Sleep(300);

                    string sendStr2 = "{\"ServiceName\":\"QueryNoSortPlanTrashSlot\"}";
                    JsonContentTools.Instance.SendMessage("tibco", sendStr2);
                }
                catch (FormatException)
                {
                    MessageBox.Show("请输入数字！");
                }
                catch (Exception ex)
                {
                    CalraNor.Common.Log.Logger.LogError(null, "Catch an exception : " + ex.Message);
                }
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The connect event is hooked only if the "default" client exists when the panel
            // loads; without it, no queries are sent automatically on connect.
            JsonContentClient client = JsonSocketFactory.Instance.GetClient("default");
            if (client == null) { return; }

            client.OnStationConnectEvent += Instance_OnStationConnectEvent;
        }
        /// <summary>
        /// 连接TWS 响应界面逻辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_OnStationConnectEvent(object sender, EargsClientConnect e)
        {
            // On each connect, the three chute lists are requested so their text boxes refill
            // through JsonMessageHandler; the QueryCustomSlot reply has no case there.
            string sendStr = "{\"ServiceName\":\"QueryNoReadTrashSlot\"}";
            JsonContentTools.Instance.SendMessage("default", sendStr);

            sendStr = "{\"ServiceName\":\"QueryNoInformationTrashSlot\"}";
            JsonContentTools.Instance.SendMessage("default", sendStr);

            sendStr = "{\"ServiceName\":\"QueryNoSortPlanTrashSlot\"}";
            JsonContentTools.Instance.SendMessage("default", sendStr);

            sendStr = "{\"ServiceName\":\"QueryCustomSlot\"}";
            JsonContentTools.Instance.SendMessage("default", sendStr);
        }
    }
}
