/*
 * Decodes a car real-time position frame by taking the car number and a status byte from fixed
 * offsets and handing both to the shared car status panel. The panel is looked up on first use and
 * then cached.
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
    /// 小车实时位置返回 0X14
    /// </para>
    /// </summary>
    class CarPositionDecoder : IDecoder
    {
        /// <summary>
        /// = CarPosition
        /// </summary>
        public const string NAME = "CarPosition";

        /// <summary>
        /// 小车编号位置
        /// </summary>
        private const int CAR_ID_POSITION = 3;
        /// <summary>
        /// 小车状态位置
        /// </summary>
        private const int SYSTEM_STATUS_POSITION = 5;

        /// <summary>
        /// Cached panel reference; it stays null until the first valid frame triggers the lookup.
        /// </summary>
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
            // At least 6 bytes are required so that offset 5 is readable. Shorter messages and
            // messages that are not byte arrays are dropped silently.
            if (null == bytes || bytes.Length <= SYSTEM_STATUS_POSITION)
            {
                return;
            }

            // Car number, read as an unsigned 16-bit big-endian value starting at offset 3.
            int carId = DecoderManage.Instance.GetUnsignedShortBigEndian(CAR_ID_POSITION, bytes);
            int charStatus = bytes[SYSTEM_STATUS_POSITION];

            if (null == panelCarStatus)
            {
                // Looked up by the name "CarStatus", the name under which the menu registers the
                // panel. If the lookup fails, the cast yields null and the next call throws,
                // because nothing here catches.
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

            panelCarStatus.UpdateCurrentPosition(carId, charStatus);
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
