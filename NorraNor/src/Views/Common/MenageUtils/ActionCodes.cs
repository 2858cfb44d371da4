namespace NorraNor.Views.Common.MenageUtils
{
    /// <summary>
    /// Action codes are four-character strings: B1xx belong to the cart-status view, B2xx to the
    /// control centre.
    /// </summary>
    class ActionCodes
    {
        /// <summary>
        /// 指令码为 【分拣口配置】
        /// </summary>
        public const string ACTION_CAR_STATUS_SORT_PORT_CONF = "B101";
        /// <summary>
        /// 指令码为 【小车状态-状态】【异常补报】
        /// </summary>
        public const string ACTION_CAR_STATUS_ERROR = "B102";
        /// <summary>
        /// 指令码为 【小车状态-启动】
        /// </summary>
        public const string ACTION_CAR_STATUS_START = "B103";
        /// <summary>
        /// 指令码为 【小车状态-停止】
        /// </summary>
        public const string ACTION_CAR_STATUS_STOP = "B104";
        /// <summary>
        /// 指令码为 【小车状态-急停】
        /// </summary>
        public const string ACTION_CAR_STATUS_EMERGENCY_STOP = "B105";
        /// <summary>
        /// 指令码为 【小车状态-格口-同步】
        /// </summary>
        public const string ACTION_CAR_STATUS_SLOT_SYNC = "B106";
        /// <summary>
        /// 指令码为 【小车状态-格口-复位】
        /// </summary>
        public const string ACTION_CAR_STATUS_SLOT_RESET = "B107";
        /// <summary>
        /// 指令码为 【小车状态-小车-同步】
        /// </summary>
        public const string ACTION_CAR_STATUS_CAR_SYNC = "B108";
        /// <summary>
        /// 指令码为 【小车状态-小车-复位】
        /// </summary>
        public const string ACTION_CAR_STATUS_CAR_RESET = "B109";
        /// <summary>
        /// 指令码为 【小车状态-调整速度】
        /// </summary>
        public const string ACTION_CAR_STATUS_SORT_SPEED = "B110";

        /// <summary>
        /// 指令码为 【控制中心-模式设置】
        /// </summary>
        public const string ACTION_SORT_CONTROL_MODE = "B201";
        /// <summary>
        /// 指令码为 【控制中心-无读取信息格口】
        /// </summary>
        public const string ACTION_SORT_CONTROL_GET_NOREAD_SLOT = "B202";
        /// <summary>
        /// 指令码为 【控制中心-无读取信息格口-设置】
        /// </summary>
        public const string ACTION_SORT_CONTROL_SET_NOREAD_SLOT = "B203";
        /// <summary>
        /// 指令码为 【控制中心-超时格口】
        /// </summary>
        public const string ACTION_SORT_CONTROL_GET_OUTTIME_SLOT = "B204";
        /// <summary>
        /// 指令码为 【控制中心-超时格口-设置】
        /// </summary>
        public const string ACTION_SORT_CONTROL_SET_OUTTIME_SLOT = "B205";
        /// <summary>
        /// 指令码为 【控制中心-锁定格口】
        /// </summary>
        public const string ACTION_SORT_CONTROL_LOCK_SLOT = "B206";
        /// <summary>
        /// 指令码为 【控制中心-解锁格口】
        /// </summary>
        public const string ACTION_SORT_CONTROL_UNLOCK_SLOT = "B207";

    }
}
