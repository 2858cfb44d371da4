/*
 * Describes a task with a start and cancel lifecycle: StartTask and CancelTask only request a
 * change, Run holds the work, IsRunning and IsCanceled report state, and an end event notifies
 * listeners.
 */
using System;

namespace CalraNor.Common.Threads 
{
    using CalraNor.Common;

    public interface IServiceTask
    {
        /**
        添加任务执行结束后的回调方法。
        **/
        event EventHandler<ServiceTaskEndEventArgs> OnServiceTaskEndHandler;

        /**
        外部启动任务调用的接口,如果任务开始执行(不一定完成),则返回0.
        **/
        int StartTask();

        /**
        任务执行体
        **/
        void Run();

        /**
        外部要求结束任务的接口,如果结束请求提交成功(不一定成功结束),则返回0.
        **/
        int CancelTask();

        /**
        指示任务是否正在运行的状态。
        **/
        bool IsRunning { get; }

        /**
        指示任务是否被取消的状态。
        **/
        bool IsCanceled { get; }

        string GetTaskName();
        void SetTaskName(string taskName);
    }
}
