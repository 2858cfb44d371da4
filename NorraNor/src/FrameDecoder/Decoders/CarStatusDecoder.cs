/*
 * Decodes a car status frame and forwards only changes involving status 3 to CarStatusTask, as
 * "id:status" text. It compares against the status that the car status panel currently holds for
 * that car. Any exception, including a car number outside the panel's table, is caught and logged
 * under NAME.
 */
using CalraNor;
using CalraNor.Common.Log;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using NorraNor.Bussiness;
using NorraNor.FrameDecoder.Manage;
using NorraNor.Views.Panels.Controls;
using System;

namespace NorraNor.FrameDecoder.Decoders
{
    /// <summary>
    /// <para>
    /// 小车状态返回 0X15
    /// </para>
    /// </summary>
    class CarStatusDecoder : IDecoder
    {
        /// <summary>
        /// = CarStatus
        /// </summary>
        public const string NAME = "CarStatus";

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
            try
            {
                byte[] bytes = message as byte[];
                // At least 6 bytes are needed: the car number at offsets 3–4 and the status at
                // offset 5.
                if (null == bytes || bytes.Length < 6)
                {
                    return;
                }
                int carId = DecoderManage.Instance.GetUnsignedShortBigEndian(3, bytes);
                int charStatus = bytes[5];

                if (null == panelCarStatus)
                {
                    // NAME is "CarStatus", the same literal the other decoders pass, so all of
                    // them reach the same panel.
                    panelCarStatus = RenbeviaParams.Instance.AppMainWindow.GetWindowManage().GetControlByName(NAME) as PanelCarStatus;
                }

                // The previous status comes from the panel's table, indexed by car number; this
                // decoder only reads it and never writes it.
                int oldCarStatus = panelCarStatus.GetManage().carStatus[carId];

                // Only transitions into or out of status 3 are reported; for example, old 1 to new
                // 4 produces nothing.
                if (charStatus == 3 ||
                    oldCarStatus == 3)   //  Bettween START
                {

                    if (charStatus == 2)
                    {
                        // Leaving status 3 for 2 is reported as 7. For car 12, going from 3 to 2
                        // yields "12:7", while going from 3 to 4 yields "12:4".
                        charStatus = 7;
                    }

                    CarStatusTask.OfferCarStatus(carId + ":" + charStatus);

                }


            }
            catch(Exception exc)
            {
                Logger.LogError(NAME, "Failed : " + exc.Message);
            }
            
        }

        public string GetName()
        {
            return NAME;
        }
    }
}
