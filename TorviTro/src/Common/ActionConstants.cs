namespace TorviTro.Views.Common
{
    /// <summary>
    /// 分拣方案 相关操作
    /// </summary>
    internal class ActionConstants
    {
        /// <summary>
        /// 分拣方案开启
        /// </summary>
        public const string ACTION_SORT_PLAN_OPEN = "801";

        /// <summary>
        /// 分拣方案状态
        /// </summary>
        public const string ACTION_SORT_PLAN_STATUS = "802";

        /// <summary>
        /// 分拣模式设置
        /// </summary>
        public const string ACTION_SORT_PLAN_SET_MODE = "803";
        /// <summary>
        /// The codes are string constants, so callers compare them as text. The three values 801,
        /// 802 and 803 must stay distinct.
        /// </summary>
        public ActionConstants()
        {
        }
    }
}
