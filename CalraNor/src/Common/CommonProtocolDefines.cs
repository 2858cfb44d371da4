/*
 * Shared names and numbers for the program's messages. Node names and attribute keys are strings.
 * Cars, slots, the system, the machine, supply and stop have numeric state codes. Binary replies
 * have header bytes and field sizes. Nothing here runs code. Every member is either a compile-time
 * constant or a static byte array, so a change here reaches every place that uses the member
 * instead of a literal. Const values are copied into callers when they compile, so an assembly
 * that uses them must be rebuilt to see a changed value.
 */
namespace CalraNor.Common
{
    /// <summary>
    /// No instance state: all members are const or static, so the class works only as a container
    /// for protocol values.
    /// </summary>
    public class CommonProtocolDefines
    {
        /// <summary>
        /// 节点名字定义
        /// </summary>
        public const string MESSAGE_NAME_SERVER_INFO = "ServerInfo";
        /// <summary>
        /// Each value is case-sensitive text, so in an ordinal comparison UnLockSlot, with its
        /// capital L, is not equal to UnlockSlot.
        /// </summary>
        public const string MESSAGE_NAME_FULL_SLOT = "FullSlot";
        public const string MESSAGE_NAME_EMPTY_SLOT = "EmptySlot";
        public const string MESSAGE_NAME_LOCK_SLOT = "LockSlot";
        public const string MESSAGE_NAME_UNLOCK_SLOT = "UnLockSlot";
        public const string MESSAGE_NAME_DROPPED_INFO = "Dropped";
        public const string MESSAGE_NAME_SORT_INFO = "SortInfo";

        /// <summary>
        /// 属性名字定义
        /// </summary>
        public const string SYSTEM_TIME = "SystemTime";

        /// <summary>
        /// 提供查询所有字段的方式
        /// </summary>
        public const string ALL_FIELD = "*";

        /// <summary>
        /// Both are ordinary text values, so NULL_DEFINE is the four-letter string "null" and not a
        /// null reference.
        /// </summary>
        public const string NONE_DEFINE = "NONE";
        public const string NULL_DEFINE = "null";

        /// <summary>
        /// The constant name says which field is meant, and the string value is the key text
        /// itself. The two do not always match: ATTR_MESSAGE_WORK_SPACE_CODE is "workspace" and
        /// ATTR_MESSAGE_SORTER_CONNECT_STATUS is "sorterConnect".
        /// </summary>
        public const string ATTR_MESSAGE_CAR_ID = "carId";
        public const string ATTR_MESSAGE_BARCODE = "barcode";
        public const string ATTR_MESSAGE_ERROR_INFO = "errorInfo";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT = "physicalSlot";
        public const string ATTR_MESSAGE_LOGIC_SLOT = "logicSlot";
        public const string ATTR_MESSAGE_LOGIC_SLOT_NAME = "logicSlotName";
        public const string ATTR_MESSAGE_MAIL_TYPE = "mailType";
        public const string ATTR_MESSAGE_WORK_SPACE_CODE = "workspace";
        public const string ATTR_MESSAGE_ARRIVE_CODE = "arriveCode";
        public const string ATTR_MESSAGE_SERVER_VERSION = "serverVersion";
        public const string ATTR_MESSAGE_SORTER_CONNECT_STATUS = "sorterConnect";
        public const string ATTR_MESSAGE_CONNECTION_ID = "connId";
        public const string ATTR_MESSAGE_CONTENT_LENGTH = "contentLen";
        /// <summary>
        /// 接收内容
        /// </summary>
        public const string ATTR_MESSAGE_RECEIVE_CONTENT = "content";
        public const string ATTR_MESSAGE_RECEIVE_DATE = "date";
        public const string ATTR_MESSAGE_RESULT = "result";
        /// <summary>
        /// These two hold Chinese message text rather than attribute keys, so a comparison with
        /// them needs the exact characters.
        /// </summary>
        public const string EMPTY_LOGIC_SLOT_ERROR = "空格口错误";
        public const string MULTI_LOGIC_SLOT_ERROR = "多逻辑格口";

        /// <summary>
        /// 物理格口节点的属性定义
        /// </summary>
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_NAME = "slotName";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_MAX_NUM = "maxNum";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_TOTAL_NUM = "totalNum";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_CURRENT_NUM = "currentNum";
        public const string ATTR_MESSAGE_DROPPED_SLOT_ID = "droppedSlot";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_IS_LOCKED = "isLocked";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_TYPE = "slotType";
        public const int PHYSICAL_SLOT_NUMBER = 87;
        /// <summary>
        /// Lock flags are 1 for locked and 0 for unlocked, so 0 is also the value of
        /// EMPTY_PHYSICAL_SLOT_DEFINE below; check which constant a field is meant to be tested
        /// against.
        /// </summary>
        public const int PROTOCOL_SLOT_IS_LOCKED = 1;
        public const int PROTOCOL_SLOT_IS_UNLOCKED = 0;
        public const int PROTOCOL_TRASH_SLOT_ID = 9996;
        /// <summary>
        /// 物理格口节点的属性定义
        /// </summary>
        public const string ATTR_MESSAGE_FACTUAL_SLOT_ID = "factualSlotId";
        public const string ATTR_MESSAGE_PHYSICAL_SLOT_ERROR_CODE = "errorCode";
        public const int EMPTY_PHYSICAL_SLOT_DEFINE = 0;
        /// <summary>
        /// 协议头数据
        /// </summary>
        public static byte[] REPLY_HEADER = new byte[2] { 0x03, 0x01 };
        /// <summary>
        /// 设置格口锁定
        /// </summary>
        public static byte[] REPLY_HEADER_LOCK = new byte[3] { 0x02, 0x01, 0x0a };
        /// <summary>
        /// 回复满格口提示
        /// </summary>
        public const byte REPLAY_FULL_SLOT_NOTIFY = 0x02;
        /// <summary>
        /// Reply headers are static fields because C# constants cannot be arrays. Each field holds
        /// one shared array instance, so writing into its elements changes it for every later user.
        /// REPLY_HEADER has two bytes; the lock, car-mode and car-setting headers have three each
        /// and begin with the same two bytes.
        /// </summary>
        public static byte[] REPLY_HEADER_CAR_MODE = new byte[3] { 0x02, 0x01, 0x1a };
        public static byte[] REPLY_HEADER_CAR_SETTING = new byte[3] { 0x02, 0x01, 0x5b };
        /// <summary>
        /// 协议长度常量
        /// </summary>
        public const int PROTOCOL_BARCODE_LENGTH = 13;
        public const int PROTOCOL_CAR_ID_SIZE = 2;
        public const int PROTOCOL_SLOT_BUFFER_SIZE = 2;
        public const int PROTOCOL_SPEED_BUFFER_SIZE = 2;
        public const int PROTOCOL_SERIAL_NUMBER_BUFFER_SIZE = 1;
        public const string PROTOCOL_BARCODE_APPEND = "                 ";
        /// <summary>
        /// This is a zero-based index, so position 2 is the third byte of a buffer.
        /// </summary>
        public const int PROTOCOL_COMMAND_POSITION = 2;
        /// <summary>
        /// 系统状态定义
        /// </summary>
        /// 系统状态 - 无效
        public const int CAR_STATUS_COLOR_NULL = 1;
        /// 系统状态 - 未读取条码
        public const int CAR_STATUS_COLOR_NO_READ = 2;
        /// 系统状态 - 错误
        public const int CAR_STATUS_COLOR_ERROR = 3;
        /// 系统状态 - 没来件
        public const int CAR_STATUS_COLOR_NO_MESSAGE = 4;
        /// 系统状态 - 格口禁用
        public const int CAR_STATUS_COLOR_SLOT_LOCK = 5;
        /// 系统状态 - 正常
        public const int CAR_STATUS_COLOR_NORMAL = 6;
        /// <summary>
        /// Car status codes run from 1 to 7 and system status codes start at 1, with no 0 entry in
        /// either. The slot, machine and supply codes below start at 0. A default int of 0
        /// therefore matches a normal slot, a waiting machine or supply init, but no car or system
        /// state.
        /// </summary>
        public const int CAR_STATUS_COLOR_UP = 7;
        /// <summary>
        /// 格口状态 - 正常
        /// </summary>
        public const int SLOT_STATUS_COLOR_NORMAL = 0;
        /// 格口状态 - 满格
        public const int SLOT_STATUS_COLOR_FULL = 1;
        /// 格口状态 - 锁定
        public const int SLOT_STATUS_COLOR_LOCK = 2;
        /// <summary>
        /// 格口状态 - 落格
        /// </summary>
        public const int SLOT_STATUS_COLOR_DROPPED = 3;

        /// <summary>
        /// 系统主状态定义
        /// </summary>
        /// 系统状态 - "进入系统"
        public const int SYSTEM_STATUS_INFO_START = 1;
        /// 系统状态 - "关闭系统"
        public const int SYSTEM_STATUS_INFO_SHUTDOWN = 2;
        /// 系统状态 - "停止分拣"
        public const int SYSTEM_STATUS_INFO_STOP = 3;
        /// 系统状态 - "等待来件"
        public const int SYSTEM_STATUS_INFO_WAIT = 4;
        /// 系统状态 - "分拣中"
        public const int SYSTEM_STATUS_INFO_RUN = 5;
        /// 系统状态 - "工作中"
        public const int SYSTEM_STATUS_INFO_LAUNCH = 6;
        /// <summary>
        /// 设备状态
        /// </summary>
        /// 系统 - 等待
        public const int MACHINE_STATUS_WAIT = 0;
        /// 系统 - 运行
        public const int MACHINE_STATUS_RUN = 1;
        /// 系统 - 错误
        public const int MACHINE_STATUS_ERROR = 2;

        /// <summary>
        /// 系统状态 - 上件处理
        /// </summary>
        /// 初始化
        public const int SUPPLY_STATUS_INIT = 0;
        /// 等待
        public const int SUPPLY_STATUS_WAIT = 1;
        /// 运行
        public const int SUPPLY_STATUS_RUN = 2;
        /// 停止
        public const int SUPPLY_STATUS_STOP = 3;
        /// 其他
        public const int SUPPLY_STATUS_OTHER = 4;

        /// <summary>
        /// Two-valued stop flag, 0 for normal and 1 for stop, so a zero test tells them apart.
        /// </summary>
        public const int STOP_STATUS_NORMAL = 0;
        public const int STOP_STATUS_STOP = 1;
        /// <summary>
        /// 时间戳信息长度
        /// </summary>
        public const int TIME_STAMP_LENGTH_LONG = 8;
    }
}
