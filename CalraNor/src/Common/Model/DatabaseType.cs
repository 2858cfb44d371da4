/*
 * Names three database kinds, numbered 0, 1 and 2 in declaration order.
 */
namespace CalraNor.Common.Model
{
    /// <summary>
    /// 数据库的类型枚举
    /// </summary>
    public enum DatabaseType
    {
        Mysql,
        Oracle,
        Sqlserver
    }
}
