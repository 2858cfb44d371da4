/*
 * Holds the one-byte command codes used in communication with the server, as constants with no
 * behaviour of their own. The codes are hexadecimal, so 0X14 is 20 and the highest code, 0X30, is
 * 48 rather than 30.
 */
namespace NorraNor.FrameDecoder
{
    /// <summary>
    /// 定义和服务端通讯的命令码，见命令说明
    /// </summary>
    class DecoderCommands
    {
        /// <summary>
        /// Codes 0X01 to 0X0D form the first group. The codes after it start again at 0X14.
        /// </summary>
        public const byte COMMAND_0X01_MACHINE_STATUS_NOTIFY = 0X01;
        public const byte COMMAND_0X02_SYCHRONIZATION_STATISTICS = 0X02;
        public const byte COMMAND_0X03_PACKEAGE_ON = 0X03;
        public const byte COMMAND_0X04_MAIL_SCAN_INFO = 0X04;
        public const byte COMMAND_0X05_SUPPLY_PLATFORM_STATUS = 0X05;
        public const byte COMMAND_0X06_REQUEST_SORT_INFO = 0X06;
        public const byte COMMAND_0X07_MAIL_GET_SLOT_RESPONSE = 0X07;
        public const byte COMMAND_0X08_PACKAGE_OFF = 0X08;
        public const byte COMMAND_0X09_SLOT_EXCEPTION_NOTIFY = 0X09;
        /// <summary>
        /// SLOT_FULL_NOTIFY and SLOT_EMPTY_NOTIFY share 0X0A, so the byte 0X0A alone cannot tell
        /// them apart. C# also rejects both constants as case labels in the same switch.
        /// </summary>
        public const byte COMMAND_0X0A_SLOT_FULL_NOTIFY = 0X0A;
        public const byte COMMAND_0X0A_SLOT_EMPTY_NOTIFY = 0X0A;
        /// <summary>
        /// The sorter-parameter request and response likewise share 0X0B.
        /// </summary>
        public const byte COMMAND_0X0B_SORTER_PARAMS_REQUEST = 0X0B;
        public const byte COMMAND_0X0B_SORTER_PARAMS_RESPONSE = 0X0B;
        public const byte COMMAND_0X0C_SCHEME_CHANGE_NOTIFY = 0X0C;
        public const byte COMMAND_0X0D_TRANSMIT_MESSAGE = 0X0D;

        /// <summary>
        /// 小车实时位置 应答
        /// </summary>
        public const byte COMMAND_0X14_CAR_POSITION = 0X14;
        /// <summary>
        /// 小车状态 回复
        /// </summary>
        public const byte COMMAND_0X15_CAR_STATUS = 0X15;
        /// <summary>
        /// 系统状态控制 回复
        /// </summary>
        public const byte COMMAND_0X16_SYSTEM_STATUS_CONTROL = 0X16;
        /// <summary>
        /// 机构状态 回复
        /// </summary>
        public const byte COMMAND_0X17_MACHINE_STATUS = 0X17;
        /// <summary>
        /// 格口状态 回复
        /// </summary>
        public const byte COMMAND_0X18_SLOT_STATUS = 0X18;
        /// <summary>
        /// 更改速度状态回复
        /// </summary>
        public const byte COMMAND_0X19_UPDATE_SPEED = 0X19;

        /// <summary>
        /// 同步-格口相关应答
        /// </summary>
        public const byte COMMAND_0X20_SYNC_SLOT = 0X20;
        /// <summary>
        /// 同步-小车相关应答
        /// </summary>
        public const byte COMMAND_0X21_SYNC_CAR = 0X21;

        /// <summary>
        /// 供包口状态
        /// </summary>
        public const byte COMMAND_0X28_SUPPLY_STATUS = 0X28;

        /// <summary>
        /// 异常停止格口 回复
        /// </summary>
        public const byte COMMAND_0X29_STOP_STATUS = 0X29;

        /// <summary>
        /// 异常停止原因 应答
        /// </summary>
        public const byte COMMAND_0X30_EXCEPTION_STOP_STATUS = 0X30;

    }
}
