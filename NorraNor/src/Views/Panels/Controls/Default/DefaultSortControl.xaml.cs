/*
 * Panel for switching a slot's sort mode, locking or unlocking a slot, and reading or setting the
 * no-read and over-time trash slots. Each button handler first checks its own permission code
 * under "SortControl". It then builds either a byte message through MessageMenager or a JSON
 * string through JsonContentTools, and reports what was sent through the owning PanelSortControl.
 * Replies come back through JsonMessageHandler, which the constructor subscribes. That handler
 * dispatches on ServiceName and writes the returned slots into the matching text box. Loading the
 * control sends both queries so the boxes fill from the current settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NorraNor.Views.Common.MenageUtils;
using CalraNor.Common.Log;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Items;
using CalraNor.Views.Common;
using CalraNor.JsonClient;
using CalraNor.Common.Utils;
using Newtonsoft.Json.Linq;
using CalraNor.JsonClient.Eargs;
using Newtonsoft.Json;

namespace NorraNor.Views.Panels.Controls.Default
{
    /// <summary>
    /// DefaultSortControl.xaml 交互逻辑
    /// </summary>
    public partial class DefaultSortControl : UserControl, IAction
    {
        /// <summary>
        /// Owning sort control; every status line and text box update from this panel goes through
        /// it.
        /// </summary>
        private PanelSortControl control;

        /// <summary>
        /// Registers this panel's actions under "SortControl" and subscribes the JSON reply
        /// handler; each new instance adds its own subscription, and this class never removes it.
        /// </summary>
        public DefaultSortControl(PanelSortControl control)
        {
            InitializeComponent();
            this.control = control;
            ActionManage.Instance.AddAction("SortControl", this);
            JsonSocketFactory.Instance.AddHandler(JsonMessageHandler);
        }

        #region 权限

        /// <summary>
        /// Adds the permission codes B201 to B207 that the handlers below check; Dictionary.Add
        /// throws ArgumentException if param already holds one of these keys.
        /// </summary>
        public void InitActions(Dictionary<string, string> param)
        {
            param.Add("B201", "落格模式");
            param.Add("B202", "获取未识别收容口");
            param.Add("B203", "设置未识别收容口");
            param.Add("B204", "获取补码超时收容口");
            param.Add("B205", "设置补码超时收容口");
            param.Add("B206", "锁格");
            param.Add("B207", "解锁");
        }
        #endregion

        #region 按钮触发事件
        /// <summary>
        /// 根据用户输入进行控制台前分拣口分拣模式切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Without B201 the no-permission dialog is shown and nothing is sent.
            if (!ActionManage.Instance.CheckPermission("SortControl", "B201"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            try
            {
                // The combo box index is sent unchanged as the mode, so the order of its items
                // defines the mode numbers; with no item selected the index is -1.
                int mode = cmbMode.SelectedIndex;
                // Slot 74 is used when the slot box is blank; for example, an empty box with the
                // second item selected sends mode 1 for slot 74.
                int slotNumber = 74;

                //获取格口号
                if (this.txtslotNumber.Text.ToString().Trim() != "")
                {
                    // Non-numeric or out-of-range text throws here and lands in the catch below,
                    // which shows the slot message; an error while building or sending lands there
                    // too and shows the same message.
                    slotNumber = Convert.ToInt32(this.txtslotNumber.Text.ToString().Trim());
                }

                byte[] createCarModeBytes = null;
                //获取消息
                createCarModeBytes = MessageMenager.Instance.CreateCarModeMessage(mode, slotNumber);

                MessageMenager.Instance.SendMessage(createCarModeBytes);
                //显示发送的消息
                this.control.MessageShow("发送消息成功:" + Util.ByteArrayToString(createCarModeBytes));
            }
            catch (Exception ex)
            {
                this.control.MessageShow("请检查指定格口是否正确");
            }
        }

        /// <summary>
        /// 指定格口加锁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnlock_Checked(object sender, RoutedEventArgs e)
        {
            // Without B206 the dialog is shown and no lock message is built.
            if (!ActionManage.Instance.CheckPermission("SortControl", "B206"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            byte[] lockBytes = null;

            //获取格口号
            int lockNumber = 0;
            try
            {
                string slotNum = string.Empty;
                slotNum = this.slotNumber.Text.Trim();
                // A blank box returns with a prompt instead of sending slot 0.
                if (slotNum == "")
                {
                    //如果格口号为空则不执行操作
                    this.control.MessageShow("请输入要锁格的格口号");
                    return;
                }

                // A FormatException or OverflowException from bad text is caught below and
                // returns, so nothing is sent.
                lockNumber = Convert.ToInt32(slotNum);

            }
            catch (Exception ex)
            {
                this.control.MessageShow("格口号必须为数字");
                return;
            }


            //创建子车加锁模式
            lockBytes = MessageMenager.Instance.CreateLockMessage(1, lockNumber);

            // The first builder argument 1 selects locking; the unlock handler passes 0 to the
            // same builder. Exceptions from building or sending are not caught in this method.
            MessageMenager.Instance.SendMessage(lockBytes);
            //显示发送的消息
            this.control.MessageShow("发送消息成功:" + Util.ByteArrayToString(lockBytes));
        }

        /// <summary>
        /// 分捡口解锁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnunlock_Checked(object sender, RoutedEventArgs e)
        {
            // Same flow as locking, guarded by B207.
            if (!ActionManage.Instance.CheckPermission("SortControl", "B207"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            byte[] unLockBytes = null;

            //获取格口号
            int unLockNumber = 0;
            try
            {
                string slotNum = string.Empty;
                slotNum = this.slotNumber.Text.Trim();
                if (slotNum == "")
                {
                    //如果格口号为空则不执行操作
                    this.control.MessageShow("请输入要解锁的格口号");
                    return;
                }

                unLockNumber = Convert.ToInt32(slotNum);

            }
            catch (Exception ex)
            {
                this.control.MessageShow("格口号必须为数字");
                return;
            }

            //创建子车解锁模式
            unLockBytes = MessageMenager.Instance.CreateLockMessage(0, unLockNumber);

            // Sent with 0 as the first builder argument, which distinguishes unlock from lock.
            MessageMenager.Instance.SendMessage(unLockBytes);
            //显示发送的消息
            this.control.MessageShow("发送消息成功:" + Util.ByteArrayToString(unLockBytes));
        }



        /// <summary>
        /// 设置未识别收容口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetNoReadTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission("SortControl", "B203"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            // Only an exactly empty string is rejected here; whitespace-only text reaches
            // Int32.Parse and ends in the number prompt.
            if (TxtNoReadTrashSlotId.Text.Equals(""))
            {
                control.MessageShow("输入不可为空！");
            }
            else
            {
                try
                {
                    // Parse only validates the text. The raw text goes into the JSON, so "12"
                    // becomes {"ServiceName":"UpdateNoReadTrashSlot","trashSlots":["12"]}.
                    int i = Int32.Parse(TxtNoReadTrashSlotId.Text);
                    String s = TxtNoReadTrashSlotId.Text;
                    String str = "{\"ServiceName\":\"UpdateNoReadTrashSlot\",\"trashSlots\":[\"" + s + "\"]}";
                    JsonContentTools.Instance.SendMessage(str);
                    control.MessageShow("设置收容口成功" + str);
                }
                catch (FormatException exception)
                {
                    // Non-numeric text ends here; a number too large for Int32 throws
                    // OverflowException instead and goes to the general catch, which also logs it.
                    control.MessageShow("请输入数字！");
                }
                catch (Exception exception)
                {
                    this.control.MessageShow("异常：" + exception.Message);
                    Logger.LogError(null, "Catch an exception : " + exception.Message);
                }
            }
        }

        /// <summary>
        /// 设置补码超时收容口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetOverTimeTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            // Same checks and message shape as the no-read setter, with permission B205 and
            // service UpdateOverTimeTrashSlot.
            if (!ActionManage.Instance.CheckPermission("SortControl", "B205"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }


            if (TxtOverTimeTrashSlotId.Text.Equals(""))
            {
                control.MessageShow("输入不可为空！");
            }
            else
            {
                try
                {
                    int i = Int32.Parse(TxtOverTimeTrashSlotId.Text);
                    String s = TxtOverTimeTrashSlotId.Text;
                    String str = "{\"ServiceName\":\"UpdateOverTimeTrashSlot\",\"trashSlots\":[\"" + s + "\"]}";
                    JsonContentTools.Instance.SendMessage(str);
                    control.MessageShow("设置收容口成功" + str);
                }
                catch (FormatException exception)
                {
                    control.MessageShow("请输入数字！");
                }
                catch (Exception exception)
                {
                    this.control.MessageShow("异常：" + exception.Message);
                    Logger.LogError(null, "Catch an exception : " + exception.Message);
                }
            }
        }


        /// <summary>
        ///查询未识别收容口
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnQueryNoReadTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission("SortControl", "B202"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            try
            {
                // This only sends the query; the slot value arrives later through
                // JsonMessageHandler, which fills TxtNoReadTrashSlotId.
                String str = "{\"ServiceName\":\"QueryNoReadTrashSlot\"}";
                JsonContentTools.Instance.SendMessage(str);
                control.MessageShow("发送消息成功:" + str);
            }
            catch (Exception exception)
            {
                control.MessageShow("异常：" + exception.Message);
                Logger.LogError(null, "Catch an exception : " + exception.Message);
            }
        }

        /// <summary>
        ///查询补码超时收容口
        /// </summary> 
        /// <param name="sender"></param>
        private void BtnQueryOverTimeTrashSlot_Click(object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission("SortControl", "B204"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            try
            {
                // The reply is handled by HandleOverTimeQueryTrashSlot, which fills
                // TxtOverTimeTrashSlotId.
                String str = "{\"ServiceName\":\"QueryOverTimeTrashSlot\"}";
                JsonContentTools.Instance.SendMessage(str);
                control.MessageShow("发送消息成功:" + str);
            }
            catch (Exception exception)
            {
                control.MessageShow("异常：" + exception.Message);
                Logger.LogError(null, "Catch an exception : " + exception.Message);
            }
        }

        /// <summary>
        /// Both queries run on load with no permission check and no try block; their replies come
        /// back through JsonMessageHandler like those of the query buttons.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //获取系统补码超时收容口和未识别收容口配置值
            QueryNoReadTrashSlots();
            QueryOverTimeTrashSlots();
        }
        /// <summary>
        /// 查询未识别收容口
        /// </summary>
        private void QueryNoReadTrashSlots()
        {
            String str = "{\"ServiceName\":\"QueryNoReadTrashSlot\"}";
            JsonContentTools.Instance.SendMessage(str);

            control.MessageShow("发送消息成功:" + str);
        }

        /// <summary>
        /// 查询补码超时收容口
        /// </summary>
        private void QueryOverTimeTrashSlots()
        {
            String str = "{\"ServiceName\":\"QueryOverTimeTrashSlot\"}";
            JsonContentTools.Instance.SendMessage(str);

            control.MessageShow("发送消息成功:" + str);
        }
        #endregion

        #region JSON handler
        /// <summary>
        /// Runs for every JSON message from JsonSocketFactory, not only replies to this panel.
        /// Messages without ServiceName, or with any other service, are ignored. Parse errors are
        /// only logged, including the failed JObject cast when the payload is a JSON array.
        /// </summary>
        private void JsonMessageHandler(object sender, EargsJsonMessage e)
        {

            try
            {
                string jsonMsg = e.Message;

                JObject jsonObj = (JObject)JsonConvert.DeserializeObject(jsonMsg);
                JToken serviceName = jsonObj["ServiceName"];
                if (serviceName == null)
                    return;
                switch (serviceName.ToString())
                {
                    case "QueryNoReadTrashSlot":
                        HandleNoReadQueryTrashSlot(jsonObj);
                        break;
                    case "QueryOverTimeTrashSlot":
                        HandleOverTimeQueryTrashSlot(jsonObj);
                        break;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("JsonMessageHandler", "Catch an exception : " + exception.Message);
            }
        }

        /// <summary>
        /// The received object is shown first, then its trashSlots element is cleaned and written
        /// to the no-read box.
        /// </summary>
        private void HandleNoReadQueryTrashSlot(JObject jsonObj)
        {
            if (jsonObj == null) return;
            control.MessageShow("接受消息：" + jsonObj);
            string TrashSlots = JsonContentTools.Instance.GetElement("trashSlots", jsonObj);
            // Line breaks become spaces, and brackets, spaces and quotes are trimmed from both
            // ends. For example, if GetElement returns "[\r\n  \"12\"\r\n]", the result is 12.
            // With several slots, the inner commas and quotes stay, giving 12", "13.
            TrashSlots = TrashSlots.Replace('\r', ' ').Replace('\n', ' ').Trim(new char[] { '[', ']', ' ', '"' });
            control.SetTextBoxValue(TxtNoReadTrashSlotId, TrashSlots);
        }
        /// <summary>
        /// Mirrors HandleNoReadQueryTrashSlot, but the cleaned value goes to the over-time box.
        /// </summary>
        private void HandleOverTimeQueryTrashSlot(JObject jsonObj)
        {
            if (jsonObj == null) return;
            control.MessageShow("接受消息：" + jsonObj);
            string TrashSlots = JsonContentTools.Instance.GetElement("trashSlots", jsonObj);
            TrashSlots = TrashSlots.Replace('\r', ' ').Replace('\n', ' ').Trim(new char[] { '[', ']', ' ', '"' });
            // SetTextBoxValue is given the target box so the owning control performs the update.
            control.SetTextBoxValue(TxtOverTimeTrashSlotId, TrashSlots);
        }
        #endregion
    }
}
