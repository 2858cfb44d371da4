/*
 * Declares the single entry point that hands an IServiceTask to an executor.
 */
namespace CalraNor.Common.Threads 
{
    using CalraNor.Common;
    
    public interface IServiceExecutor
    {
        /**
        提交服务任务,如果任务按照指定方式成功发布(不一定成功执行),则返回0.
        **/
        int Execute(IServiceTask task);

    }
}
