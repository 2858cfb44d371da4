/*
 * Code-behind of the car status panel of the sort loop. It builds a CarStatusManage, loads its
 * configuration and registers the panel for permission checks. The update methods, which may run
 * on any thread, pass their values to manage.UpdateOtherThreadUI with a target control and a key
 * such as "slotStatus". Each button checks the user's right to its action code and then sends a
 * value under a key through manage.SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls.ControlTool;
using NorraNor.Views.Common;
using NorraNor.Views.Common.MenageUtils;

namespace NorraNor.Views.Panels.Controls
{
    /// <summary>
    /// 小车状态（分拣环线）页面：绘制与刷新交给 CarStatusManage，帧解析器的更新经此转发
    /// </summary>
    public partial class PanelCarStatus : UserControl, IAction
    {
        public const string PANEL_NAME = "CarStatus";

        private CarStatusManage manage;

        public PanelCarStatus()
        {
            InitializeComponent();
            manage = new CarStatusManage();
            // 读取 ConfigFile\CarStatus.config 及其指定的格口对应文件
            manage.Init(this);
            // Registering under PANEL_NAME is what lets DoSendMessage later ask ActionManage for
            // this panel's rights by the same name.
            ActionManage.Instance.AddAction(PANEL_NAME, this);
        }

        public CarStatusManage GetManage()
        {
            return manage;
        }

        #region 权限
        /// <summary>
        /// Each action code is added with the label shown for it. Dictionary.Add throws on a key
        /// that is already present, so param must not already hold any of these codes.
        /// </summary>
        public void InitActions(Dictionary<string, string> param)
        {
            param.Add(ActionCodes.ACTION_CAR_STATUS_START, "启动");
            param.Add(ActionCodes.ACTION_CAR_STATUS_STOP, "停止");
            param.Add(ActionCodes.ACTION_CAR_STATUS_EMERGENCY_STOP, "急停");
            param.Add(ActionCodes.ACTION_CAR_STATUS_SLOT_SYNC, "格口同步");
            param.Add(ActionCodes.ACTION_CAR_STATUS_SLOT_RESET, "格口复位");
            param.Add(ActionCodes.ACTION_CAR_STATUS_CAR_SYNC, "小车同步");
            param.Add(ActionCodes.ACTION_CAR_STATUS_CAR_RESET, "小车复位");
            param.Add(ActionCodes.ACTION_CAR_STATUS_SORT_SPEED, "调整速度");
        }
        #endregion

        #region 解析器更新（可在非界面线程调用）
        public void UpdateCurrentPosition(int carId, int status)
        {
            // The car id and status go through unchanged; only the target canvas and the
            // "currentPosition" key are added here.
            manage.UpdateOtherThreadUI(canvas, carId, status, "currentPosition");
        }

        public void UpdateSlotStatus(int slot, int status)
        {
            manage.UpdateOtherThreadUI(canvas, slot, status, "slotStatus");
        }

        /// <summary>
        /// 异常停止：原因与停止时速度
        /// </summary>
        public void UpdateExceptionStop(byte reason, int speed)
        {
            // Both calls use the "CurrentSpeed" key. The reason byte is joined as a decimal
            // number, so reason 5 shows as 异常停止原因：5.
            manage.UpdateOtherThreadUI(TxtBlockStopReason, null, "异常停止原因：" + reason, "CurrentSpeed");
            manage.UpdateOtherThreadUI(TxtBlockCurrentSpeed, null, speed, "CurrentSpeed");
        }

        /// <summary>
        /// 电机状态写入 TxtBlockMachine1..n（序号从 0 开始），电压与温度写入各自的文本
        /// </summary>
        public void UpdateMachineStatus(string voltage, Dictionary<int, string> machineStatus, string temperature)
        {
            // Keys are 0-based and names are 1-based: key 0 with "正常" writes 电机1：正常 to
            // TxtBlockMachine1. An empty dictionary still updates voltage and temperature below.
            foreach (KeyValuePair<int, string> item in machineStatus)
            {
                int number = item.Key + 1;
                manage.UpdateOtherThreadUI(MachineGroup, "TxtBlockMachine" + number, "电机" + number + "：" + item.Value, "MachineStatus");
            }
            // Voltage and temperature are used as given, with only the unit appended: "24" becomes
            // 电压：24V.
            manage.UpdateOtherThreadUI(MachineGroup, "TxtBlockVoltage", "电压：" + voltage + "V", "MachineStatus");
            manage.UpdateOtherThreadUI(MachineGroup, "TxtBlockTemperature", "温度：" + temperature + "℃", "MachineStatus");
        }

        /// <summary>
        /// 急停位状态，index 从 0 开始，急停位编号从 1 开始
        /// </summary>
        public void UpdateStopStatus(int index, byte status)
        {
            // Index 0 is stop position 1, and the status byte is widened to int for the shared
            // update call.
            manage.UpdateOtherThreadUI(canvas, index + 1, (int)status, "stopStatus");
        }

        /// <summary>
        /// 供件台状态：statusBits 每一位对应一个供件台（第 0 位为 1 号）
        /// </summary>
        public void UpdateSupplyStatus(int count, int statusBits)
        {
            // Only the low count bits are read, one per supply table. For count 3 and statusBits 5
            // (binary 101), tables 1, 2 and 3 get 1, 0 and 1. A count of 0 or less sends nothing.
            for (int i = 0; i < count; i++)
            {
                manage.UpdateOtherThreadUI(canvas, i + 1, (statusBits >> i) & 0x01, "supplyStatus");
            }
        }
        #endregion

        #region 按钮
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 配置读取失败时 carStatus 为空，不绘制
            if (manage.carStatus == null)
            {
                return;
            }
            // WPF raises Loaded each time the control enters the visual tree, so Refresh can run
            // more than once.
            manage.Refresh();
        }

        /// <summary>
        /// 检查权限后发送消息
        /// </summary>
        private void DoSendMessage(string actionCode, int value, string key)
        {
            // Without the right, a dialog is shown and nothing is sent.
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, actionCode))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }
            manage.SendMessage(value, key);
        }

        // 系统控制的取值与小车位置报文中的系统状态一致：1 开机，2 关机，3 紧停
        private void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_START, 1, "system");
        }

        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_STOP, 2, "system");
        }

        private void BtnEmergencyStop_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_EMERGENCY_STOP, 3, "system");
        }

        // 同步取 1（与 Refresh 相同），复位取 0
        private void BtnSlotSync_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_SLOT_SYNC, 1, "syncSlot");
        }

        private void BtnSlotReset_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_SLOT_RESET, 0, "syncSlot");
        }

        private void BtnCarSync_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_CAR_SYNC, 1, "syncCar");
        }

        private void BtnCarReset_Click(object sender, RoutedEventArgs e)
        {
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_CAR_RESET, 0, "syncCar");
        }

        private void BtnSpeed_Click(object sender, RoutedEventArgs e)
        {
            // Input is validated before the permission check. " 1500 " is trimmed and sent as
            // 1500, while "70000", "-1" and "abc" all get the prompt.
            int speed;
            // 速度占两个字节
            if (!int.TryParse(TxtSpeed.Text.Trim(), out speed) || speed < 0 || speed > 0xFFFF)
            {
                DialogTools.ShowPromptDialog("速度必须为 0-65535 的数字");
                return;
            }
            DoSendMessage(ActionCodes.ACTION_CAR_STATUS_SORT_SPEED, speed, "speed");
        }
        #endregion
    }
}
