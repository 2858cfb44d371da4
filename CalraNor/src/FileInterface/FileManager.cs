/*
 * Routes log and sort messages into log files under ./Log/ through a background queue. Init starts
 * a FileRecordTask, subscribes to logger, file-log and decoder sort events, then opens the debug
 * and error writers. Each event becomes a FileRecordInfo on a queue, and the task later passes it
 * back to WriteLogMessage, which picks a writer by key. Opening a writer first moves aside a file
 * created on an earlier day to a dated copy. Subclasses supply directory checks, extra message
 * keys, info printing and closing, and ShutDown cancels the task, unsubscribes and closes the
 * writers before calling Close.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Log.Eargs;
using CalraNor.Common.Threads;
using CalraNor.FrameDecoder;
using CalraNor.FrameDecoder.Eargs;
using System;
using System.Collections.Generic;
using System.IO;

namespace CalraNor.FileInterface
{
    /// <summary>
    /// Holds one debug writer and one error writer from Init until ShutDown; both stay null until
    /// CheckAllFileDirectory runs, or if opening them failed.
    /// </summary>
    public abstract class FileManager
    {
        /// <summary>
        /// Relative to the process working directory, so the log location depends on where the
        /// program is started.
        /// </summary>
        private const string LOG_ROOT_DIRECTORY = "./Log/";
        private const string LOG_DEBUG_FILE_NAME = "log_debug.txt";
        private const string LOG_ERROR_FILE_NAME = "log_error.txt";
        private const string LOG_DEBUG_FILE_NAME_PREFIX = "log_debug";
        private const string LOG_ERROR_FILE_NAME_PREFIX = "log_error";

        private FrameDecoderManager manage;

        private DirectoryInfo currentDirectory = new DirectoryInfo(".");
        private DirectoryInfo logRootDirectory = new DirectoryInfo(LOG_ROOT_DIRECTORY);
        private FileInfo logDebugFile = new FileInfo(LOG_ROOT_DIRECTORY + LOG_DEBUG_FILE_NAME);
        private FileInfo logErrorFile = new FileInfo(LOG_ROOT_DIRECTORY + LOG_ERROR_FILE_NAME);
        /// <summary>
        /// Left null when DoCheckFile fails; every writer method checks for null, so messages are
        /// then skipped without an error.
        /// </summary>
        private StreamWriter debugStream = null;
        private StreamWriter errorStream = null;

        public FileManager(FrameDecoderManager manage)
        {
            this.manage = manage;
        }

        public void Init()
        {
            try
            {
                // A non-zero result from the executor counts as failure, and ShutDown undoes the
                // setup before any subscription is made.
                int result = ServiceManager.Instance.CurrentExecutor.Execute(new FileRecordTask(this));
                if (result != 0)
                {
                    ShutDown();
                    return;
                }
                // The subscriptions come before CheckAllFileDirectory, so a record written in that
                // gap meets null writers and is not stored.
                Logger.Instance.OnLogMessageEvent += LogMessageEventHandler;
                manage.OnSortMessageEvent += SortMessageHandler;
                FileLogs.Instance.OnLogMessageEvent += LogMessageEventHandler;
                CheckAllFileDirectory();
                PrintDirectoryInfo();
            }
            catch (Exception e)
            {
                // Failures are only logged, so the caller gets no exception and the manager may be
                // left partly set up.
                Logger.LogError("FileManager.Init", "【FileInterface】：  FileManager Init Failed : " + e.Message);
            }
        }

        public void ReadConfiguration()
        {

            try
            {

            }
            catch (Exception e)
            {
                Logger.LogError("FileManager.ReadConfiguration", "【FileInterface】：  FileManager Read Configuration Failed : " + e.Message);
            }
        }

        public void ShutDown()
        {
            try
            {
                // The task is found by its fixed name, so this reaches the task Init queued
                // without holding a reference to it.
                if (ServiceManager.Instance.IsTaskRunning(FileRecordTask.TASK_NAME))
                {
                    IServiceTask task = ServiceManager.Instance.CurrentExecutor.GetTaskByName(FileRecordTask.TASK_NAME);
                    if (task != null)
                    {
                        task.CancelTask();
                    }
                }
                Logger.Instance.OnLogMessageEvent -= LogMessageEventHandler;
                manage.OnSortMessageEvent -= SortMessageHandler;
                // Both writers are closed before the subclass Close runs.
                if (debugStream != null)
                    debugStream.Close();
                if (errorStream != null)
                    errorStream.Close();
                Close();
            }
            catch (Exception e)
            {
                Logger.LogError("FileManager.ShutDown", "【FileInterface】：  FileManager ShutDown Failed : " + e.Message);
            }
            
        }

        public void PrintDirectoryInfo()
        {
            Logger.LogDebug("PrintDirectoryInfo", "【FileInterface】： Server Root Directory : {" + currentDirectory.FullName + "} ");
            Logger.LogDebug("PrintDirectoryInfo", "【FileInterface】： Log Root Directory : {" + logRootDirectory.FullName + "} ");
            PrintInfo();
        }

        public void WriteLogMessage(string msgKey, string msg)
        {
            // Called by FileRecordTask for each dequeued record. Debug and Warn share the debug
            // file, Error and Fatal share the error file, and any other key, such as a
            // sort-message key, goes to the subclass's DoWriteLogMessage.
            switch (msgKey) 
     {
                case "Info":
                    DoWriteInfoMessage(msg);
                    break;
                case "Debug":
                    DoWriteDebugMessage(msg);
                    break;
                case "Warn":
                    DOWriteWarnMessage(msg);
                    break;
                case "Error":
                    DoWriteErrorMessage(msg);
                    break;
                case "Fatal":
                    DoWriteErrorMessage(msg);
                    break;
                default:
                    DoWriteLogMessage(msgKey, msg);
                    break;
            }
        }

        private void DOWriteWarnMessage(string msg)
        {
            if (debugStream != null)
            {
                // Flushing after each line keeps the file current even if the process stops
                // without ShutDown.
                debugStream.WriteLine(msg);
                debugStream.Flush();
            }
        }

        private void DoWriteInfoMessage(string msg)
        {

        }

        private void DoWriteErrorMessage(string msg)
        {
            if (errorStream != null)
            {
                errorStream.WriteLine(msg);
                errorStream.Flush();
            }
        }

        private void DoWriteDebugMessage(string msg)
        {
            if (debugStream != null)
            {
                debugStream.WriteLine(msg);
                debugStream.Flush();
            }
        }

        /// <summary>
        /// Does no file I/O on the raising thread; the message is only queued for FileRecordTask.
        /// </summary>
        private void SortMessageHandler(Object sender, EargsSortMessage e)
        {
            if (e == null)
                return;
            string key = e.MessageKey;
            string msg = e.Message;

            FileRecordInfo fileRecord = new FileRecordInfo();
            fileRecord.Key = key;
            fileRecord.Msg = msg;
            FileRecordTask.OfferFileRecord(fileRecord);
        }

        /// <summary>
        /// Shared by the Logger and FileLogs events; key and message pass through unchanged.
        /// </summary>
        private void LogMessageEventHandler(Object sender, EargsLogMessage e)
        {
            if (e == null)
                return;
            string key = e.Key;
            string msg = e.Message;

            FileRecordInfo fileRecord = new FileRecordInfo();
            fileRecord.Key = key;
            fileRecord.Msg = msg;
            FileRecordTask.OfferFileRecord(fileRecord);
        }

        /// <summary>
        ///  Check all File Directory
        /// </summary>
        private void CheckAllFileDirectory()
        {
            // Base log directory and its writers first, then the subclass's own directories.
            CheckLogRootDirectory();
            CheckFileDirectory();
        }

        /// <summary>
        ///  Check Log Root Directory,wheather is exist ;
        ///  create directory if not exist,and create Log files
        /// </summary>
        private void CheckLogRootDirectory()
        {
            // Only IOException is caught here; DoCheckFile handles its own errors, so this mainly
            // covers directory creation.
            try
            {
                if (!logRootDirectory.Exists)
                {
                    logRootDirectory.Create();
                }
                CheckLogDebugFile();
                CheckLogErrorFile();
            }
            catch (IOException e)
            {
                Logger.LogError("CheckLogRootFiles", "【FileInterface】： " + e.Message);
            }
        }

        private void CheckLogDebugFile()
        {
            debugStream = DoCheckFile(logDebugFile, LOG_ROOT_DIRECTORY, LOG_DEBUG_FILE_NAME_PREFIX);
        }

        private void CheckLogErrorFile()
        {
            errorStream = DoCheckFile(logErrorFile, LOG_ROOT_DIRECTORY, LOG_ERROR_FILE_NAME_PREFIX);
        }

        /// <summary>
        /// Returns a writer for the current file. A file whose creation date, in short-date form,
        /// differs from today is first copied to a dated name and removed. Any exception gives
        /// null.
        /// </summary>
        public StreamWriter DoCheckFile(FileInfo fileInfo, string directoryName, string fileNamePrefix)
        {
            StreamWriter writer = null;
            try
            {
                if (fileInfo == null)
                    return writer;

                if (!fileInfo.Exists)
                {
                    writer = fileInfo.CreateText();
                }
                else
                {
                    string createDate = fileInfo.CreationTime.ToString("d");
                    string current = DateTime.Now.ToString("d");
                    if (!createDate.Equals(current))
                    {
                        // Splitting the yyyy-MM-dd text on '-' gives year, month and day, joined
                        // as prefix_YYYY_MM_DD.txt; the date used is today's, not the file's
                        // creation date.
                        string[] tmpArray = DateTime.Now.ToString("yyyy-MM-dd").Split('-');
                        string fileName = "_" + tmpArray[0] + "_" + tmpArray[1] + "_" + tmpArray[2] + ".txt";
                        FileInfo tmpFile = new FileInfo(directoryName + fileNamePrefix + fileName);
                        // If today's dated copy already exists, the old file stays in place and is
                        // appended to.
                        if (!tmpFile.Exists)
                        {
                            fileInfo.CopyTo(directoryName + fileNamePrefix + fileName);
                            fileInfo.Delete();
                            File.Delete(fileInfo.FullName);
                        }
                    }
                    // After a roll-over this creates a fresh file; otherwise the existing one is
                    // appended to.
                    if (fileInfo.Exists)
                    {
                        writer = fileInfo.AppendText();
                    }
                    else
                    {
                        writer = fileInfo.CreateText();
                    }
                }
            }
            catch (Exception  e)
            {
                // The error goes to the console instead of Logger, and the null result leaves that
                // writer disabled.
                Console.WriteLine(e.Message);
                writer = null;
            }
            return writer;
        }
        
        
        #region 抽象方法定义
        /// <summary>
        /// Called last in ShutDown, after both writers are closed.
        /// </summary>
        public abstract void Close();
        public abstract void PrintInfo();

        /// <summary>
        /// Receives every key other than Info, Debug, Warn, Error and Fatal.
        /// </summary>
        public abstract void DoWriteLogMessage(string msgKey, string msg);

        /// <summary>
        /// Runs in Init right after the log root and its writers are set up.
        /// </summary>
        public abstract void CheckFileDirectory();
        #endregion
    }
}
