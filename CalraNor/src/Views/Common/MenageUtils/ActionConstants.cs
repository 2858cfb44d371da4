namespace CalraNor.Views.Common.MenageUtils
{
    /// <summary>
    /// Screen action codes: the leading digit groups them by screen (1 panel, 2 user details, 3
    /// roles, 4 users, 5 network). Codes are compared as strings, so each value must stay unique.
    /// </summary>
    public class ActionConstants
    {
        /// <summary>
        /// 操作页面-查询
        /// </summary>
        public const string ACTION_PANEL_CONTROL_QUERY = "A101";
        /// <summary>
        /// 操作页面-新增
        /// </summary>
        public const string ACTION_PANEL_CONTROL_ADD = "A102";
        /// <summary>
        /// 操作页面-清空
        /// </summary>
        public const string ACTION_PANEL_CONTROL_CLEAR = "A103";
        /// <summary>
        /// 操作页面-删除
        /// </summary>
        public const string ACTION_PANEL_CONTROL_DELETE = "A104";
        /// <summary>
        /// 操作页面-更新信息
        /// </summary>
        public const string ACTION_PANEL_CONTROL_UPDATE = "A105";
        /// <summary>
        /// 操作页面-导入
        /// </summary>
        public const string ACTION_PANEL_CONTROL_IMPORT = "A106";
        /// <summary>
        /// 操作页面-导出
        /// </summary>
        public const string ACTION_PANEL_CONTROL_EXPORT = "A107";
        /// <summary>
        /// 用户详情-更新用户信息
        /// </summary>
        public const string ACTION_USER_INFO_UPDATE_INFO = "A201";
        /// <summary>
        /// 用户详情-修改密码
        /// </summary>
        public const string ACTION_USER_INFO_UPDATE_PASSWORD = "A202";
        /// <summary>
        /// 角色权限-配置菜单
        /// </summary>
        public const string ACTION_ROLES_SET_MENU = "A301";
        /// <summary>
        /// 角色权限-配置操作按钮
        /// </summary>
        public const string ACTION_ROLES_SET_ACTION = "A302";
        /// <summary>
        /// 角色权限-配置消息
        /// </summary>
        public const string ACTION_ROLES_SET_MESSAGE = "A303";
        /// <summary>
        /// 用户管理-配置角色
        /// </summary>
        public const string ACTION_USERS_SET_ROLE = "A401";

        /// <summary>
        /// Network send action, the only code in the 5xx group.
        /// </summary>
        public const string ACTION_NETWORK_SEND = "A501";


    }
}
