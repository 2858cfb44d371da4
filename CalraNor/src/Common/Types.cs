/*
 * Holds a three-level exception severity (0 to 2) and a one-method close contract.
 */
namespace CalraNor.Common
{
    /// <summary>
    /// 异常类型
    /// </summary>
    public enum ExceptionType
    {
        Info=0,
        Warn = 1,
        Error = 2
    };

    public interface ICloseInstance
    {
        void Close();
    }
}
