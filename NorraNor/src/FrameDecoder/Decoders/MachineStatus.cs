/*
 * Decodes a variable-length machine status frame: a motor count, one status byte per motor, then
 * temperature and voltage as 16-bit values. Each status code becomes text keyed by motor index.
 * Both readings are scaled to strings with two decimals, and all three values go to the car status
 * panel.
 */
using CalraNor;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.FrameDecoder.Manage;
using NorraNor.Views.Panels.Controls;
using System.Collections.Generic;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 机构状态返回 0X17
    /// </para>
    /// </summary>
    class MachineStatus : IDecoder
    {
        /// <summary>
        /// = MachineStatus
        /// </summary>
        public const string NAME = "MachineStatus";

        /// <summary>
        /// 电机数量
        /// </summary>
        private const int MACHINE_COUNT_POSITION = 3;
        /// <summary>
        /// 电机状态
        /// </summary>
        private const int MACHINE_STATUS_POSITION = 4;

        public PanelCarStatus panelCarStatus;

        /// <summary>
        /// <para>
        /// 执行解析分拣任务数据
        /// </para>
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message"></param>
        public void DoDecode(FrameAppSession session, object message)
        {
            byte[] bytes = message as byte[];
            // This first check only ensures the count byte at offset 3 is readable; the full frame
            // length depends on that count.
            if (null == bytes || bytes.Length <= MACHINE_COUNT_POSITION)
            {
                return;
            }
            var machineCount = bytes[MACHINE_COUNT_POSITION];
            // Needs one status byte per motor plus 4 more bytes for temperature and voltage. With
            // a count of 2, statuses sit at offsets 4 and 5, temperature at 6–7 and voltage at
            // 8–9, so at least 10 bytes.
            if (bytes.Length < MACHINE_STATUS_POSITION + machineCount + 4)
            {
                return;
            }
            // Temperature is carried in tenths; raw 253 becomes "25.30".
            var machineMemeperature = DecoderManage.Instance.GetUnsignedShortBigEndian(MACHINE_STATUS_POSITION + machineCount, bytes);
            // Voltage is carried in thousandths; raw 24000 becomes "24.00".
            var machineVoltage = DecoderManage.Instance.GetUnsignedShortBigEndian(MACHINE_STATUS_POSITION + machineCount + 2, bytes);

            // Keyed by motor index starting at 0; the three text values mean standby, running and
            // fault.
            Dictionary<int, string> machineStatus = new Dictionary<int, string>();
            for (int i = 0; i < machineCount; i++)
            {
                var status = bytes[MACHINE_STATUS_POSITION + i];

                switch (status)
                {
                    case 0:
                        machineStatus.Add(i, "待机中");
                        break;
                    case 1:
                        machineStatus.Add(i, "运转中");
                        break;
                    case 2:
                        machineStatus.Add(i, "故障中");
                        break;
                    // Codes other than 0, 1 and 2 add no entry, so the dictionary can have gaps
                    // and fewer entries than the motor count.
                    default:
                        break;
                }
            }

            if (null == panelCarStatus)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

            // Arguments go in the order voltage, statuses, then temperature.
            panelCarStatus.UpdateMachineStatus((machineVoltage / 1000.0).ToString("0.00"),machineStatus, (machineMemeperature / 10.0).ToString("0.00"));
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
