/*
 * Decodes the list of slots stopped by exceptions and pushes a fixed block of 16 status bytes to
 * the car status panel, with one call per entry.
 */
using CalraNor;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.Views.Panels.Controls;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 异常停止格口返回 0X29
    /// </para>
    /// </summary>
    class StopStatusDecoder : IDecoder
    {
        /// <summary>
        /// = StopStatus
        /// </summary>
        public const string NAME = "StopStatus";

        public PanelCarStatus panelCarStatus;

        /// <summary>
        /// <para>
        /// 执行解析分
        /// </para>
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message"></param>
        public void DoDecode(FrameAppSession session, object message)
        {
            byte[] bytes = message as byte[];
            if (null == bytes || bytes.Length < 4)
            {
                return;
            }

            int slotCount = bytes[3];
            // A zero count ends decoding before any panel update, so the values already shown stay
            // unchanged.
            if (slotCount == 0)
            {
                return;
            }

            // Apart from having to be non-zero, the count does not size the frame. Twenty bytes
            // are always required: 16 entries starting at offset 4.
            if (bytes.Length < 4 + 16)
            {
                return;
            }

            if (null == panelCarStatus)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

            for (int i = 0; i < 16; i++)
            {
                // Entry i comes from offset 4 + i; for example, index 15 reads byte 19.
                panelCarStatus.UpdateStopStatus(i, bytes[4 + i]);
            }

           
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
