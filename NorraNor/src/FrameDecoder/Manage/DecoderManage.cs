/*
 * Maps the command byte of a received frame to the decoder that handles it. The Instance getter
 * builds one shared manager. InitDecoderContainer registers one decoder object per message type
 * under a string key in a private container. GetDecoderByCommandNum turns a command byte into one
 * of those keys and fetches the registered object. The keys are the only link between the two
 * methods, so registration has to happen before lookups, and a decoder is found only when both
 * methods spell its key the same way.
 */
using CalraNor.FrameDecoder;
using CalraNor.Common;
using CalraNor.Common.Log;
using NorraNor.FrameDecoder.Decoders;

namespace NorraNor.FrameDecoder.Manage
{
    class DecoderManage : FrameDecoderManager
    {
        #region 构造方法
        private static DecoderManage instance;

        public static DecoderManage Instance
        {
            get
            {
                // The first access constructs the manager and later accesses return the same
                // object, so every caller shares one decoder container.
                if (instance == null)
                {
                    instance = new DecoderManage();
                }
                return instance;
            }
        }

        /// <summary>
        /// Holds the decoders under the string keys used both in InitDecoderContainer and in
        /// GetDecoderByCommandNum. Each manager object owns its own container.
        /// </summary>
        private IDecoderContainer decoderContainer = new DefaultDecoderContainer();

        /// <summary>
        /// Being private, this constructor can only be reached through Instance. The static field
        /// handed to the base constructor is still null here, because Instance assigns it only
        /// after this constructor returns.
        /// </summary>
        private DecoderManage() : base(instance) { }

        public override void InitDecoderContainer()
        {
            // One pair of locals is reused for every registration. AddDecoder receives the current
            // reference and key at each call, so reassigning the locals afterwards leaves earlier
            // entries untouched.
            IDecoder decoder;
            string decoderKey;

            // Registration order does not matter to lookups, which go by key. A new message type
            // needs both an entry here and a matching case in GetDecoderByCommandNum.
            decoder = new AccessWebServiceDecoder();
            decoderKey = "AccessWebService";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new CarPositionDecoder();
            decoderKey = "CarPosition";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new CarStatusDecoder();
            decoderKey = "CarStatus";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new SlotStatusDecoder();
            decoderKey = "SlotStatus";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new MachineStatus();
            decoderKey = "MachineStatus";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new SupplyStatusDecoder();
            decoderKey = "SupplyStatus";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new StopStatusDecoder();
            decoderKey = "StopStatus";
            decoderContainer.AddDecoder(decoderKey, decoder);

            decoder = new ExceptionStopDecoder();
            decoderKey = "ExceptionStop";
            decoderContainer.AddDecoder(decoderKey, decoder);

        }
        #endregion

        #region GetDecoderByCommandNum
        /// <summary>
        /// 通过命令号获取对应的解码器
        /// </summary>
        public override IDecoder GetDecoderByCommandNum(byte command)
        {
            // Stays null for 0x04, 0x05 and any byte without a case, so callers receive null for
            // every command that is not handled.
            IDecoder decoder = null;

            switch (command)
            {
                case 0x04:                                                  //20-11-20 已弃置
                    break;
                case 0x05:                                                  //20-11-20 已弃置
                    break;
                // For example, a frame whose command byte is 0xFF is routed to the object
                // registered under "AccessWebService" in InitDecoderContainer.
                case 0xFF:
                    decoder = decoderContainer.GetDecoder("AccessWebService");
                    break;
                case 0x14:                                                  //小车位置报文
                    decoder = decoderContainer.GetDecoder("CarPosition");
                    break;
                case 0x15:                                                  //小车状态报文
                    decoder = decoderContainer.GetDecoder("CarStatus");
                    break;
                case 0x17:                                                  //设备状态报文
                    decoder = decoderContainer.GetDecoder("MachineStatus");
                    break;

                case 0x18:                                                  //站台状态报文
                    decoder = decoderContainer.GetDecoder("SlotStatus");
                    break;

                case 0x28:                                                  //供料器状态报文
                    decoder = decoderContainer.GetDecoder("SupplyStatus");
                    break;

                case 0x29:                                                  //取料器状态报文
                    decoder = decoderContainer.GetDecoder("StopStatus");
                    break;

                case 0x30:                                                  //异常停止原因报文
                    decoder = decoderContainer.GetDecoder("ExceptionStop");
                    break;

                default:
                    break;
            }

            return decoder;
        }
        #endregion
    }
}
