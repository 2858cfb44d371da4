/*
 * Declares the view enums; ColumnType maps many alternative names onto six real members.
 */
using CalraNor.Views.Panels.Chart;
using System.Windows.Controls;

namespace CalraNor.Views.Common.Types
{
    /// <summary>
    ///  动作模式
    /// </summary>
    public enum ActionMode
    {
        MODE_ADD_QUERY,
        MODE_UPDATE
    }

    /// <summary>
    /// 面板错误等级
    /// </summary>
    public enum MessageLevel
    {
        LEVEL_NORMAL,
        LEVEL_ERROR
    }

    /// <summary>
    /// 布局的方式
    /// </summary>
    public enum LayoutMode
    {
        NONE,
        LEFT,
        RIGHT,
        LEFT_AND_RIGHT
    }

    /// <summary>
    /// 列表的数据模块
    /// </summary>
    public enum ColumnType
    {
        TYPE_TEXT_BOX,
        TYPE_BUTTON,
        TYPE_TIME,
        TYPE_ACTIONS,
        TYPE_LIST,
        TYPE_LINK,

        // 其他写法的列类型, 指向上面的成员
        TYPE_STRING = TYPE_TEXT_BOX,
        /// <summary>
        /// Because aliases share values, ToString may return any name with that value, and a switch
        /// cannot list two same-valued names as separate cases.
        /// </summary>
        TYPE_TEXT = TYPE_TEXT_BOX,
        String = TYPE_TEXT_BOX,
        Number = TYPE_TEXT_BOX,
        TEXT_COLUMN = TYPE_TEXT_BOX,
        DateTime = TYPE_TIME,
        DATE = TYPE_TIME,
        TIME = TYPE_TIME,
        DateTimeOnly = TYPE_TIME,
        DATA_COLUMN = TYPE_TIME,
        Button = TYPE_BUTTON,
        /// <summary>
        /// Button maps to TYPE_BUTTON but BUTTON maps to TYPE_ACTIONS, so parsing these names must
        /// stay case-sensitive.
        /// </summary>
        BUTTON = TYPE_ACTIONS,
        BUTTONS = TYPE_ACTIONS,
        CommandStrNoParam = TYPE_ACTIONS,
        ACTION_COLUMN = TYPE_ACTIONS,

        // 其他版本的表格使用的名称, 指向上面的成员
        NONE = TYPE_TEXT_BOX,
        _STRING = TYPE_TEXT_BOX,
        DATE_TIME = TYPE_TIME,
        _DATE = TYPE_TIME,
        /// <summary>
        /// A new member added after ENUM without an initializer would take ENUM plus one, 5, the
        /// same value as TYPE_LINK.
        /// </summary>
        ENUM = TYPE_LIST
    }
}
