/*
 * Decodes a slot status frame into a 16-bit status value and a reason byte, and passes both
 * unchanged to the car status panel.
 */
using CalraNor;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.FrameDecoder.Manage;
using NorraNor.Views.Panels.Controls;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 格口状态返回 0X18
    /// </para>
    /// </summary>
    class SlotStatusDecoder : IDecoder
    {
        /// <summary>
        /// = SlotStatus
        /// </summary>
        public const string NAME = "SlotStatus";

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
            // Six bytes are required: the status spans offsets 3–4 and the reason sits at offset
            // 5.
            if (null == bytes || bytes.Length < 6)
            {
                return;
            }

            // An unsigned 16-bit big-endian value, ranging from 0 to 65535; interpreting it is
            // left to the panel.
            int slotStatus = DecoderManage.Instance.GetUnsignedShortBigEndian(3, bytes);
            int slotReason = bytes[5];

            if (null == panelCarStatus)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

            panelCarStatus.UpdateSlotStatus(slotStatus, slotReason);
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
