using System.Collections.Generic;

namespace TorviTro
{
    /// <summary>
    /// Process-wide sort state of the program (as RenbeviaParams is for the framework): the sort
    /// mode and type read from tt_sorter_status, the JT plan list from the sort server and the
    /// trash slots shown by the control centre.
    /// </summary>
    public static class TorviTroParams
    {
        /// <summary>
        /// 分拣模式 [Best, JT, Zenlalin, YTO]
        /// </summary>
        public static string CurrentMode { get; set; }

        /// <summary>
        /// 分拣类型 [arrival 到港, departure 出港]
        /// </summary>
        public static string CurrentType { get; set; }

        /// <summary>
        /// 极兔方案列表: 方案号 -> 方案名 (filled from the SortPlanList reply)
        /// </summary>
        public static Dictionary<string, string> JZPlanMap = new Dictionary<string, string>();

        /// <summary>
        /// NoRead 收容格口
        /// </summary>
        public static string noReadSoltId;

        /// <summary>
        /// 无信息 收容格口
        /// </summary>
        public static string noBarCodeSoltId;
    }
}
