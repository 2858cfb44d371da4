/*
 * Routes received frames to decoders picked by a command byte, and holds shared 16-bit byte-order
 * helpers plus a sort-message event. A subclass supplies the decoder lookup by implementing
 * InitDecoderContainer, which Init calls, and GetDecoderByCommandNum. DecodeFrameCommand reads the
 * command number from the third content byte, asks the lookup for a decoder and passes it the
 * session and content. A single instance lives in a static field: the constructor sets it, and
 * GetInstance returns it.
 */
using System;

using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.FrameServer;

namespace CalraNor.FrameDecoder
{
    /// <summary>
    /// Base for decoder registries; the constructor stores the instance passed in (or, when null,
    /// the one being built) as the static instance, so the last one constructed wins.
    /// </summary>
    public abstract class FrameDecoderManager
    {
        #region 格口包接受命令

        /// <summary>
        /// 建立连接信息接收包结束标志
        /// </summary>
        public const byte CONNECT_MESSGAE_END = 0xEE;
        /// <summary>
        /// 建立连接消息接收包头标识,即包体
        /// </summary>
        public const byte CONNECT_MESSGAE_HEAD = 0xFF;

        /// <summary>
        /// 分隔符
        /// </summary>
        public const String MESSAGE_SEPARATOR = "-";
        #endregion

        #region 事件定义
        /// <summary>
        /// 分拣消息事件
        /// </summary>
        public event EventHandler<Eargs.EargsSortMessage> OnSortMessageEvent;
        #endregion

        #region 数据
        /// <summary>
        /// 实例
        /// </summary>
        private static FrameDecoderManager instance;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="instance">实例，为 null 时取正在构造的对象（子类构造时无法传 this）</param>
        public FrameDecoderManager(FrameDecoderManager instance)
        {
            FrameDecoderManager.instance = instance ?? this;
        }
        #endregion

        /// <summary>
        /// Init is the only caller in the code here, so any setup this does happens when Init runs.
        /// </summary>
        public abstract void InitDecoderContainer();
        /// <summary>
        /// A null return means the frame has no decoder, and DecodeFrameCommand then drops it
        /// without logging.
        /// </summary>
        public abstract IDecoder GetDecoderByCommandNum(byte command);

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            InitDecoderContainer();
        }

        /// <summary>
        /// 获取类实例化对象
        /// </summary>
        /// <returns></returns>
        public static FrameDecoderManager GetInstance()
        {
            // A missing instance is only logged; null is still returned, so callers must check it.
            if(instance == null)
            {
                Logger.LogError("FrameDecoderManager.instance","Instance is null");
            }
            return instance;
        }
        #region

        /// <summary>
        /// 设置一个两字节（大端模式）的值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <param name="array"></param>
        public void SetShortBigEndian(int index, int value, ref byte[] array)
        {
            // The high byte comes first. For example, 0x1234 gives array[index]=0x12 and
            // array[index+1]=0x34. Bits above 16 are lost: 0x12345 shifts to 0x123, and the byte
            // cast keeps 0x23.
            array[index] = (byte)(UnsignedRightShift(value, 8));
            array[index + 1] = (byte)value;
        }

        /// <summary>
        /// 设置一个两字节（小端模式）的值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <param name="array"></param>
        public void SetShortLittleEndian(int index, int value, ref byte[] array)
        {
            // The low byte comes first. For example, 0x1234 gives array[index]=0x34 and
            // array[index+1]=0x12.
            array[index] = (byte)value;
            array[index + 1] = (byte)(UnsignedRightShift(value, 8));
        }

        /// <summary>
        /// 无符号16位解码（大端模式，高位在前）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="array"></param>
        /// <returns></returns>
        public int GetUnsignedShortBigEndian(int index, byte[] array)
        {
            // The mask turns the signed short into its unsigned value. For example, bytes
            // 0xFF,0xFE read as short -2, and -2 & 0xFFFF = 65534.
            return GetShortBigEndian(index, array) & 0xFFFF;
        }

        /// <summary>
        /// 无符号16位解码（小端模式，低位在前）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="array"></param>
        /// <returns></returns>
        public int GetUnsignedShortLittleEndian(int index, byte[] array)
        {
            // Bytes 0xFE,0xFF at index read as short -2, and the mask turns that into 65534.
            return GetShortLittleEndian(index, array) & 0xFFFF;
        }
        #endregion

        #region 帧体解码处理
        /// <summary>
        /// Takes object, not FrameCommand. If a different type is passed, the cast yields null, the
        /// next line throws, and the catch only logs it.
        /// </summary>
        public void DecodeFrameCommand(object commandObj)
        {
            try
            {
                FrameServer.FrameCommand command = commandObj as FrameServer.FrameCommand;
                byte[] content = command.Content;
                FrameServer.FrameAppSession session = command.Session;

                // The index is fixed at 2. Content shorter than three bytes throws
                // IndexOutOfRangeException, which is logged and the frame is dropped.
                byte command_num = content[2];

                IDecoder decoderCommandNum = GetDecoderByCommandNum(command_num);

                if (decoderCommandNum != null)
                {
                    // Name is set only when a decoder is found, so unmatched commands keep their
                    // earlier Name.
                    command.Name = decoderCommandNum.GetName();

                    decoderCommandNum.DoDecode(session, content);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(null, ex.Message);
            }
        }
        #endregion

        #region 分拣信息
        public void TriggerSortMessageEvent(Eargs.EargsSortMessage args)
        {
            // With no subscribers, nothing is raised.
            if (OnSortMessageEvent != null)
            {
                Common.EventHandlerTrigger.TriggerEvent(OnSortMessageEvent, this, args);
            }
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 信息字符生成
        /// </summary>
        /// <param name="messageKey"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public string CreateSortMessage(string messageKey, string message)
        {
            String strSortMessage = "";
            try
            {
                int currentThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                DateTime now = DateTime.Now;
                // For example, key "A", message "B" on thread 7 gives
                // "[<time>]-[Key:A]-B-[Thread:7]". The time text follows the current culture's
                // DateTime.ToString format.
                strSortMessage = "[" + now.ToString() + "]-[Key:" + messageKey + "]-" + message+ "-[Thread:"+currentThreadId+"]";
            }
            catch (Exception ex)
            {
                strSortMessage = "生成分拣信息捕获未知异常" + ex.Message;
            }

            return strSortMessage;
        }

        internal static short GetShortBigEndian(int index, byte[] array)
        {
            // In C#, & binds tighter than |, so the low byte is masked before being ORed in. For
            // example, 0x12,0x34 give 0x1234 = 4660, and 0xFF,0xFE give 0xFFFE, which casts to
            // short -2.
            return (short)((array[index] << 8) | array[index + 1] & 0xFF);
        }

        private short GetShortLittleEndian(int index, byte[] array)
        {
            // The first byte is the low half. For example, 0x34,0x12 give 0x1234.
            return (short)((array[index] & 0xFF) | (array[index + 1] << 8));
        }

        /// <summary>
        /// Each step is an arithmetic shift by one, then the sign bit is cleared, so zeros fill
        /// from the top as in a logical shift. For example, -1 (0xFFFFFFFF) shifted by 8 gives
        /// 0x00FFFFFF. A size of 0 or less returns value unchanged.
        /// </summary>
        private int UnsignedRightShift(int value, int size)
        {
            int result = value;
            int mask = 0x7FFFFFFF;
            for (int i = 0; i < size; i++)
            {
                result >>= 1;
                result = result & mask;
            }
            return result;
        }
        #endregion

        #region 自定义变量
        /// <summary>
        /// 是否走数据库
        /// <param>true : 走数据库,由数据库判断包裹是否光电及路由； false : 不走数据库，直接发送基础格口至摆轮队列进行分拣</param>
        /// </summary>
        private volatile bool isUsingWebService = true;

        /// <summary>
        /// 获取和设置是否走数据库进行分拣方案
        /// </summary>
        public bool IsRequestWebService
        {
            // The backing field is volatile, so a value set on one thread is visible to reads on
            // other threads without a lock.
            get { return isUsingWebService; }
            set { isUsingWebService = value; }
        }
        #endregion
    }
}
