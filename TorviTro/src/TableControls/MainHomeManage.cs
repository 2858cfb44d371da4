/*
 * Builds the home work space (barcode query, plan switching, sort-mode display, slot unlock) and
 * keeps it in step with JSON messages from the socket. Buttons send JSON requests through
 * JsonContentTools, and replies come back to JsonMessageHandler, which dispatches on ServiceName
 * to update text boxes, the search box, the plan map in TorviTroParams or the dialogs. Text-box
 * and dialog updates go through UpdateTextBoxContent, UpdateOtherTask or ThreadUtil with the
 * PanelMain, so they can run from a thread other than the UI thread. The handler is registered in
 * the constructor, but the replies need the controls Init creates, so Init must run before replies
 * are useful.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorviTro.Bussiness;
using TorviTro.Views.Dialog;
using TorviTro.Views.TableControls.Basics.Dao;
using CalraNor;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.JsonClient;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Tools;
using NorraNor.Bussiness;
using System.Drawing.Printing;

namespace TorviTro.Views.TableControls
{
    class MainHomeManage : BaseMainHomeManage
    {
        
        /// <summary>
        /// Set by Init. Its CheckAccess and Dispatcher decide whether an update runs at once or is
        /// passed to the UI thread, so the update methods below need Init to have run first.
        /// </summary>
        private PanelMain main = null;
        
        private TextBox inputBarcode = null;
       
        private TextBox inputSlot = null;
       
        /// <summary>
        /// The mode and type boxes are read-only displays. Init fills them from TorviTroParams, and
        /// a successful AckSetSortStatus reply refreshes them.
        /// </summary>
        private TextBox mode = null;
        private TextBox type = null;

        //极兔增加动态修改方案
        private TextBox jzPlanName = null;
        /// <summary>
        /// Together with jzPlanName, shows the plan in effect. Both boxes start as the "未设置"
        /// placeholder and change only when an AckJTSelectUsingSorterPlan reply reports success.
        /// </summary>
        private TextBox jzPlanCode= null;



        private static MainHomeManage instance = null;
        /// <summary>
        /// Reading Instance creates the manager on first use, so through Instance the constructor
        /// and its handler registration run once.
        /// </summary>
        public static MainHomeManage Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new MainHomeManage();
                }
                return instance;
            }
        }
        //更改接口新方式
        private DelUpdateOtherTask task = null;

        /// <summary>
        /// 构造函数，初始化task、添加消息接收监听
        /// </summary>
        public MainHomeManage()
        {
            // task wraps UpdateOtherTask so Dispatcher.Invoke can call the same method again on
            // the UI thread.
            task = new DelUpdateOtherTask(UpdateOtherTask);
             
            // From here on, each socket message reaches JsonMessageHandler, even before Init has
            // set main.
            JsonSocketFactory.Instance.AddHandler(JsonMessageHandler);   //添加消息事件接收
            delUpdateTextBoxContent = new DelUpdateTextBoxContent(UpdateTextBoxContent);
        }

        //异步更改msbReader的值
        private delegate void DelUpdateTextBoxContent(TextBox txb, string value);  //定义更改Textbox text 的委托
        private DelUpdateTextBoxContent delUpdateTextBoxContent;  //定义更改Textbox text 的委托
        /// <summary>
        /// 异步控件测试
        /// </summary>
        /// <param name="txb"></param>
        /// <param name="value"></param>
        private void UpdateTextBoxContent(TextBox txb, string value)
        {
 
            // A null box is ignored, for example if a reply arrives before Init has created
            // jzPlanName.
            if (txb == null) return;
            // Called from another thread, the method re-enters itself through the dispatcher.
            // Invoke waits until the UI thread has set the text, so the update is done when the
            // call returns.
            if (!main.CheckAccess())
            {
                main.Dispatcher.Invoke(delUpdateTextBoxContent, txb, value);
                return;
            }
            txb.Text = value;
  
        }

        //更改界面数据内存
        private delegate void DelUpdateOtherTask(UIElement ui, string key, string value);  //定义更改数据内存委托

        /// <summary>
        /// 异步修改面板
        /// </summary>
        /// <param name="ui"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void UpdateOtherTask(UIElement ui, string key, string value)
        {
            // A null key returns before main is touched.
            if (key == null)
            { return; }
            // Same pattern as UpdateTextBoxContent: off the UI thread the call is repeated on the
            // UI thread through task, and this call ends.
            if (!main.CheckAccess()) //线程异步处理
            {
                main.Dispatcher.Invoke(task, ui, key, value);
                return;
            }
            // Only "CloseDialog" and "ShowDialog" do anything. Any other key leaves the UI
            // unchanged.
            switch (key)
            {
                case "CloseDialog":
                    {
                       
                        DialogTools.CloseCurrentDialog();
                        break;
                    }
                case "ShowDialog":
                    {
                        // A null or empty prompt text shows no dialog.
                        if (!Util.IsNull(value))
                        {
                            DialogTools.ShowPromptDialog(value);
                        }
                        break;
                    }
 
            }
 
        }
        /// <summary>
        /// 监听sockect消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">消息传递</param>
        private void JsonMessageHandler(object sender, EargsJsonMessage e)
        {
            try
            {
                string str = e.Message;
                Encoding code = Encoding.GetEncoding("Unicode");

                // The message must be a JSON object. For an array or a plain value the cast fails,
                // and the catch below logs the failure.
                JObject obj = (JObject)JsonConvert.DeserializeObject(str,
    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                //把JSON字符串转成JObject
                JToken name = obj["ServiceName"];
                // Messages without a ServiceName field are dropped before any dispatch.
                if (name == null)
                { return; }
                // ServiceName values not listed here fall through the switch and are ignored.
                switch (name.ToString())
                { 
                    //修改分拣模式
                    case "AckSetSortStatus":
                        {

                            // Only the exact string "success" counts. On success the current
                            // dialog is closed before the prompt is shown. The sorter status is
                            // then reloaded through InitSortMode, and only after that are the
                            // display texts computed, so the boxes show the reloaded values.
                            string result = JsonContentTools.Instance.GetElement("Result", obj);
                            //成功

                            if(result.Equals("success"))
                            {
                                //修改成功


                                //隐藏进度条
                                UpdateOtherTask(null, "CloseDialog", null);

                                //通知
                                UpdateOtherTask(null, "ShowDialog", "修改成功");

                                //更新内存
                                InitSortMode();

                                //外部现程更新控件
                                ThreadUtil.Instance.DoOtherThreadTask(main, mode, "setValue", GetModeText(TorviTroParams.CurrentMode));
                                ThreadUtil.Instance.DoOtherThreadTask(main, type, "setValue", GetTypeText(TorviTroParams.CurrentType));
                            }
                            else
                            {
                                // On failure, the reply's errorMsg text becomes the prompt after
                                // the current dialog is closed.
                                string errorMsg = JsonContentTools.Instance.GetElement("errorMsg", obj);

                                //隐藏进度条
                                UpdateOtherTask(null, "CloseDialog", null);
                                UpdateOtherTask(null, "ShowDialog", errorMsg);
                            }

                            break;
                        }
                    //修改极兔方案
                    case "AckJTChoosePlan":
                        {

                            // A successful plan change does not read the plan from this reply. It
                            // sends a fresh JTSelectUsingSorterPlan request instead, and the
                            // AckJTSelectUsingSorterPlan case fills the plan boxes from that
                            // answer.
                            string result = JsonContentTools.Instance.GetElement("Result", obj);
                            //成功

                            if (result.Equals("success"))
                            {
                                //修改成功


                                //隐藏进度条
                                UpdateOtherTask(null, "CloseDialog", null);

                                //通知
                                UpdateOtherTask(null, "ShowDialog", "修改成功");

                                //直接请求生效的方案填充到当前方案
                                getCurUsingPlan();
                            }
                            else
                            {
                                string errorMsg = JsonContentTools.Instance.GetElement("errorMsg", obj);

                                //隐藏进度条
                                UpdateOtherTask(null, "CloseDialog", null);
                                UpdateOtherTask(null, "ShowDialog", errorMsg);

                            }

                            break;
                        }
                    //条码查询回包
                    case "AckBarcodeQuery":
                        {
                            // The barcode, plan-list and plan-query replies go to the parsing
                            // methods further down. Each has its own try that ends quietly on
                            // failure.
                            hanldeBarCodeAck(obj);

                            break;
                        }
                    //方案列表回包
                    case "SortPlanList":
                        {
                            hanldePlanlistAck(obj);

                            break;
                        }
                    //查询
                    case "AckJTSelectUsingSorterPlan":
                        {
                            hanldeJTSelectUsingSorterPlan(obj);

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any failure while parsing or dispatching is logged with the exception message
                // only, and that message is then dropped.
                Logger.LogError("JsonMessageHandler", "Catch an exception : " + ex.Message);
            }
        }

     public override void Init(PanelMain main)
        {
            // Without a panel nothing is built, and main stays null.
            if (main == null)
                return;
            this.main = main;
            //条码查询
            string txt = "条码查询";
            inputBarcode = main.AddTextBoxToWorkSpace("BtnBarcodeInput", "条码：", 140, txt);
            main.AddButtonToWorkSpace("BtnBarcodeQuery", "查询", BtnBarcodeQuery_Click, txt);

            //极兔增加方案切换
            //方案设置 
            string txt11 = "极昼系统方案切换";
            Button btnRefresh=  main.AddButtonToWorkSpace("BtnRefrshPlan", "刷新方案", BtnRefresh_Click, txt11);//刷新方案
            jzPlanName = main.AddTextBoxToWorkSpace("TxtPlanName", "当前方案：", 100, txt11);//当前方案名
            // The plan boxes are read-only and show only what AckJTSelectUsingSorterPlan replies
            // write into them.
            jzPlanName.IsReadOnly=true;
            jzPlanName.Text = "未设置";
            jzPlanName.HorizontalContentAlignment=System.Windows.HorizontalAlignment.Center;
            jzPlanName.Foreground=Brushes.Red;

            jzPlanCode = main.AddTextBoxToWorkSpace("TxtPlanCode", "方案编码：", 100, txt11);//当前方案编码
            jzPlanCode.IsReadOnly = true;
            jzPlanCode.Text = "未设置";
            jzPlanCode.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            jzPlanCode.Foreground = Brushes.Red;
            Button btn_modify5 = main.AddButtonToWorkSpace("BtnUpdateJZMode", "更改模式", BtnUpdateJZMode_Click, txt11);//修改方案模式
             
            //分拣模式设置
            string txt1 = "分拣模式设置";
            mode = main.AddTextBoxToWorkSpace("BtnCurrentMode","当前模式：", 100, txt1);
            mode.IsReadOnly = true;
            // The "未知" placeholder lasts only until the end of Init, which overwrites it with the
            // stored mode text.
            mode.Text = "未知";
            mode.HorizontalContentAlignment= System.Windows.HorizontalAlignment.Center;
            mode.Foreground = Brushes.Red;
            type = main.AddTextBoxToWorkSpace("BtnCurrentType", "当前类型：", 100, txt1);
            type.IsReadOnly = true;
            type.Text = "未知";
            type.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            type.Foreground = Brushes.Red;
  
            Button btnPropertyModify1 = main.AddButtonToWorkSpace("BtnUpdateMode", "更改模式", BtnUpdateMode_Click, txt1);

            //格口解锁
            string txt8 = "格口解锁";
            inputSlot = main.AddTextBoxToWorkSpace("BtnSlotRelease", "格口：", 140, txt8);
            main.AddButtonToWorkSpace("BtnSlotRelease", "解锁", BtnSlotRelease_Click, txt8);

       
            // The stored sort status is loaded first so the two texts below use it. If the table
            // is missing or empty, TorviTroParams keeps its earlier values and those are shown.
            InitSortMode();
            mode.Text = GetModeText(TorviTroParams.CurrentMode);
            type.Text = GetTypeText(TorviTroParams.CurrentType);

            //获取极兔生效的方案号
            getCurUsingPlan();
        }
       

        /// <summary>
        /// Copies row 0 of the sorter status table into TorviTroParams and ignores any extra rows.
        /// With no table or no rows, the parameters stay as they were.
        /// </summary>
        private void InitSortMode()
        {
            Logger.LogInfo("begin", "InitSortMode");

            DataTable tab = DaoSorterStatus.Instance.GetAllData();
            if (tab == null)
            {
                Logger.LogError("InitSortMode", "data == null");
                return;
            }
            if (tab.Rows.Count < 1)
            {
                Logger.LogError("data.Rows.Count", "data.Rows.Count<1");
                return;
            }
 
                Logger.LogInfo("end", "InitSortMode");
                //分拣模式
                TorviTroParams.CurrentMode = tab.Rows[0]["currentMode"].ToString();
                //「 arrival , 到件 , departure , 发件」
                TorviTroParams.CurrentType = tab.Rows[0]["sortMode"].ToString();
            }

        /// <summary>
        /// 获取模式文本[ Best, JT, Zenlalin, YTO]
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private string GetModeText(string mode)
            {
            // Four mode codes map to display labels. Equals is ordinal and case-sensitive, so a
            // code such as "yto" in lower case, or any unknown code, comes back unchanged. The
            // mode must not be null.
            if (mode.Equals("Best"))
            {
                return "百世汇通";
            }
            else if (mode.Equals("JT"))
            {
                return "极兔";
            }
            else if (mode.Equals("Zenlalin"))
            {
                return "韵达";
            }
            else if (mode.Equals("YTO"))
            {
                return "圆通";
            }
            else 
            {
                return mode;
            }

        }
      
        /// <summary>
        /// 获取文本类型[ arrival , 到件 , departure , 发件]
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
       private string GetTypeText(string type)
        {
            // "arrival" becomes "到港" and "departure" becomes "出港". Any other value, such as one
            // already in Chinese, is returned as it is.
            if (type.Equals("arrival"))
            {
                return "到港";
            }
            else if (type.Equals("departure"))
            {
                return "出港";
            } 
            else
            {
                return type;
            }
        }
        ////更改方案
        private void BtnUpdateJZMode_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            // A sender that is not a Button returns without opening anything. The plan dialog is
            // shown at 400 by 260.
            DialogTools.ShowCustomDialog(new JZModeSettingDialog(), 400, 260);
        }

        ////更改方式
        private void BtnUpdateMode_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            // Same sender check as above. This mode dialog is shown at 300 by 260.
            DialogTools.ShowCustomDialog(new Views.Dialog.ModeSettingDialog(),300,260);
        }
        //清场完成

        private void BtnFinishBC_Click(object sender, RoutedEventArgs e)
        { 
            try
            {
                

            }
            catch (Exception)
            {
            }
        }
        //清场开始
        private void BtnStartBC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show("清场失败"+ex.ToString());
            }
         
        }


        private void BtnBarcodeQuery_Click(object sender, RoutedEventArgs e)
        {


            PanelSearch box = main.GetSearchBox();
            // The button exists only after Init, so main is set here. A missing search box or
            // barcode box ends the click quietly.
            if (box == null || inputBarcode == null)
                return;

            try
            {
                string content = inputBarcode.Text;
                if (!Util.IsNull(content))
                {
                    // The search box first shows a "querying" line. hanldeBarCodeAck replaces it
                    // with the reply text when AckBarcodeQuery arrives.
                    box.SetResultValue("正在查询" +  content+ "的相关信息：");
                    BarcodeQuery.Instance.SendBarcodeRequest(content);
                 

                }
                else
                {
                   // Empty input sends no request and only shows a prompt.
                   DialogTools.ShowPromptDialog("输入不可为空！");
                }
            }
            catch (Exception ex)
            {
                // A failure while sending replaces the "querying" line with an error text.
                box.SetResultValue("查询出错");
            }
        }

        /// <summary>
        /// 获取极兔生效方案号
        /// </summary>
        private void getCurUsingPlan()
        {
            try
            {
                // Doubled braces become literal braces and {"JT"} inserts the constant. The text
                // sent is therefore {"ServiceName":"JTSelectUsingSorterPlan","CurrentMode":"JT"},
                // and the AckJTSelectUsingSorterPlan case handles its reply.
                string content = $"{{ \"ServiceName\":\"JTSelectUsingSorterPlan\",\"CurrentMode\":\"{"JT"}\"}}";
                JsonContentTools.Instance.SendMessage(content);

            }
            catch (Exception ex)
            {
            }
        }

        private void BtnSlotRelease_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                string slot = inputSlot.Text.Trim();
                    
                //格口解锁
                string content = "{ \"ServiceName\":\"ReleaseSlot\",\"slotId\":" + JsonConvert.ToString(slot) + "}";
                JsonContentTools.Instance.SendMessage(content);
                // The prompt confirms only that the command was sent. JsonMessageHandler has no
                // case for a ReleaseSlot reply.
                DialogTools.ShowPromptDialog("命令已发送！");

            }
            catch (Exception ex)
            {
            }
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //刷新方案
                string content30 = $"{{ \"ServiceName\":\"JTRefreshPlan\",\"CurrentMode\":\"{ "JT" }\"}}";
                // The same brace rule gives {"ServiceName":"JTRefreshPlan","CurrentMode":"JT"}.
                // The plan query below is sent straight after, without waiting for any refresh
                // reply.
                JsonContentTools.Instance.SendMessage(content30);
                DialogTools.ShowPromptDialog("命令已发送！");

                //获取极兔生效的方案号
                getCurUsingPlan();
            }
            catch (Exception ex)
            {
            }
        }
        //处理条码查询ACK
        private void hanldeBarCodeAck(JObject jsonObj)
        {
             
            try
            {
                PanelSearch box = main.GetSearchBox();
                if (box == null || inputBarcode == null)
                    return;

                // getAckInfo turns the whole reply into display text, which replaces the
                // "querying" line in blue. A failure leaves the "querying" line in place.
                string result = BarcodeQuery.Instance.getAckInfo(jsonObj);
                box.SetResultValue(result, Brushes.Blue);

                return; 
             
 
            }
            catch (Exception ex)//汇报异常结果
            {
            }
        }

        //处理生效方案查询ACK
        private void hanldeJTSelectUsingSorterPlan(JObject jsonObj)
        {

            try
            {
                JToken result = jsonObj["Result"];
                // Only a success reply changes the boxes. A missing name token throws before
                // either box is written. A missing code token throws after the name box has been
                // written, leaving only the code box unchanged.
                if (result != null && result.ToString() == "success")
                {
                    JToken codeT = jsonObj["UsingSortingPlanCode"];
                    JToken planT = jsonObj["UsingSortingPlanName"];

                    // UpdateTextBoxContent passes each write to the UI thread when needed.
                    UpdateTextBoxContent(jzPlanName, planT.ToString());
                    UpdateTextBoxContent(jzPlanCode, codeT.ToString());
                }

            }
            catch (Exception ex)//汇报异常结果
            {
            }
        }

        //处理方案列表回包
        private void hanldePlanlistAck(JObject jsonObj)
        {

            try
            {
                JToken result = jsonObj["PlanList"];
                
                // The length check skips near-empty lists such as "{}" or "[]".
                if (result !=null && result.ToString().Length > 5)
                {
                    //极兔方案名（plan_name）： 真实方案号（ SortingPlan）
                    ArrayList array = new ArrayList();
                    // Example: {"A1":"P001","B2":"P002"} splits at the comma into {"A1":"P001" and
                    // "B2":"P002"}. Each part then splits at the colon, and quotes, braces and
                    // CRLF breaks are stripped, so the map gets P001 → A1 and P002 → B2.
                    string[] planArray = result.ToString().Split(new[] { ',' });
                    foreach (var item1 in planArray)
                    {
                        // An entry without a colon has no item[1]. The index throws, the catch
                        // ends the loop, and the entries stored before it remain.
                        string[] item = item1.Split(new[] { ':' });
                        item[0] = item[0].Replace("\"", "").Replace("{", "").Replace("\r\n","");
                        item[1] = item[1].Replace("\"", "").Replace("}", "").Replace("\r\n", "");
                        // Keyed by the text after the colon, with the text before it as the value.
                        // A repeated key overwrites the earlier value. This method only adds or
                        // overwrites entries and never removes them.
                        TorviTroParams.JZPlanMap[item[1].Trim()] = item[0].Trim();
                    }
                    
                }

            }
            catch (Exception ex)//汇报异常结果
            {
            }
        }

    }
}
