/*
 * Decodes a supply port status frame into a port count and a status byte, and passes both as they
 * are to the car status panel.
 */
using CalraNor;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.Views.Panels.Controls;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 供包口状态返回 0X28
    /// </para>
    /// </summary>
    class SupplyStatusDecoder : IDecoder
    {
        /// <summary>
        /// = SupplyStatus
        /// </summary>
        public const string NAME = "SupplyStatus";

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
            // Five bytes are required so that offset 4 is readable.
            if (null == bytes || bytes.Length < 5)
            {
                return;
            }

            int supplyCount = bytes[3]; // 供包口数量
            int supplyStatus = bytes[4]; //每一位代表一个供包口的状态



            if (null == panelCarStatus)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

               // The bits are not unpacked here. For example, 0x05 (bits 0 and 2 set) reaches the
               // panel as the integer 5, together with the count.
               panelCarStatus.UpdateSupplyStatus(supplyCount, supplyStatus);
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
