/*
 * Drains a process-wide blocking queue of log records on an executor thread and hands each one to
 * a FileManager for writing. Event handlers add records through the static OfferFileRecord. Each
 * ExecuteTask call blocks on Take until a record is there, then writes it. The task is looked up
 * by its fixed name when shut down.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using CalraNor.Common.Threads;
using System.Diagnostics;
using CalraNor.Common.Log;

namespace CalraNor.FileInterface
{
    public class FileRecordTask : ServiceTaskAdapter
    {
        public const string TASK_NAME = "FileRecordTask";

        private string taskName = TASK_NAME;

        private FileManager manage = null;

        /// <summary>
        /// Static, so every instance and caller shares one unbounded queue, and records come out in
        /// the order they were added.
        /// </summary>
        private static BlockingCollection<FileRecordInfo> fileRecordList = new BlockingCollection<FileRecordInfo>();

        public FileRecordTask(FileManager manage)
        {
            this.manage = manage;
        }

        public override int PreparedTask()
        {
            return 0;
        }

        public override void ExecuteTask()
        {
            try
            {
                FileRecordInfo take = TakeFileRecord();
                if(take != null)
                {
                    // Exceptions from writing are caught and logged below rather than passed to
                    // the executor.
                    manage.WriteLogMessage(take.Key, take.Msg);
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
            catch (Exception e)
            {
                // Logger raises the event FileManager subscribes to, so this error is itself
                // queued as a record.
                Logger.LogError(TASK_NAME, "【FileInterface】： Catch an exception： " + e.Message);
            }
        }

        public override int CleanTask()
        {
            return 0;
        }

        public override void TaskExecutedWatch(Stopwatch watch)
        {
        }

        /// <summary>
        /// Always TASK_NAME, since taskName is never reassigned; ShutDown relies on this name.
        /// </summary>
        public override string GetTaskName()
        {
            return taskName;
        }

        public override void SetTaskName(string taskName)
        {
        }

        public static void OfferFileRecord(FileRecordInfo fileRecord)
        {
            if (fileRecord == null)
                return;
            fileRecordList.Add(fileRecord);
        }

        private static FileRecordInfo TakeFileRecord()
        {
            FileRecordInfo fileRecord = null;
            // Take blocks the calling thread until a record is added.
            fileRecord = fileRecordList.Take();
            return fileRecord;
        }
    }
}
