/*
 * Decodes an exception-stop frame into a stop-reason byte and a 16-bit stop speed, and passes both
 * to the car status panel.
 */
using CalraNor;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.Views.Panels.Controls;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 异常停止返回 0X30
    /// </para>
    /// </summary>
    class ExceptionStopDecoder : IDecoder
    {
        /// <summary>
        /// = ExceptionStop
        /// </summary>
        public const string NAME = "ExceptionStop";

        /// <summary>
        /// 异常停止原因
        /// </summary>
        private const int STOP_REASON_POSITION = 3;
        /// <summary>
        /// 停止速度
        /// </summary>
        private const int STOP_SPEED_POSITION = 5;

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
            // At least 6 bytes are needed, since the speed's low byte sits at offset 5.
            if (null == bytes || bytes.Length <= STOP_SPEED_POSITION)
            {
                return;
            }
            // The reason is a single byte at offset 3; offset 4 belongs to the speed.
            var stopReason = bytes[STOP_REASON_POSITION];
            // Speed is big-endian over offsets 4 and 5: high byte times 256 plus low byte. For
            // example, 0x01 and 0x2C give 256 + 44 = 300.
            var stopSpeed = bytes[STOP_SPEED_POSITION - 1] * 256;
            var stopSpeed1 = bytes[STOP_SPEED_POSITION];

            if (null == panelCarStatus)
            {
                panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName("CarStatus") as PanelCarStatus;
            }

            panelCarStatus.UpdateExceptionStop(stopReason, (stopSpeed + stopSpeed1));
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
