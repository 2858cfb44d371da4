/*
 * Event data carrying the IServiceTask that ended; its Task property can be read or replaced.
 */
using System;

namespace CalraNor.Common.Threads
{
    public class ServiceTaskEndEventArgs : EventArgs
    {
        private IServiceTask task;

        public ServiceTaskEndEventArgs(IServiceTask _task)
        {
            this.task = _task;
        }

        public IServiceTask Task
        {
            get { return task; }
            set { task = value; }
        }
    }
}
