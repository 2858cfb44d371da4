using CalraNor.Views.Common.MenageUtils;

namespace CalraNor.Views.Common.Types
{
    /// <summary>
    /// 角色权限面板的操作码 (值在 ActionConstants 中)
    /// </summary>
    public static class RolePerm
    {
        public const string A301 = ActionConstants.ACTION_ROLES_SET_MENU;
        public const string A302 = ActionConstants.ACTION_ROLES_SET_ACTION;
        public const string A303 = ActionConstants.ACTION_ROLES_SET_MESSAGE;
    }

    /// <summary>
    /// 用户管理面板的操作码 (值在 ActionConstants 中)
    /// </summary>
    public static class UserPerm
    {
        public const string A401 = ActionConstants.ACTION_USERS_SET_ROLE;
    }
}
