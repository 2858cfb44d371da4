/*
 * Extends FileManager with one text log file per business log key. Writes arrive through
 * DoWriteLogMessage, which looks up the key's StreamWriter in businessStreams or opens it on first
 * use. CheckFileDirectory opens the fixed keys up front, PrintInfo reports every open file, and
 * Close shuts them all. Every access to the dictionary goes through a lock on it, so opening,
 * listing and closing files are serialised.
 */
using System.Collections.Generic;
using System.IO;
using CalraNor.Common.Log;
using CalraNor.FileInterface;
using NorraNor.FrameDecoder.Manage;

namespace NorraNor.Bussiness
{
    /// <summary>
    /// 日志文件管理：调试和错误日志由 FileManager 写入 ./Log，其余的业务日志键（分拣消息、FileLogs
    /// 的 SortRequest / DroppedResult 等）每个键写一个文件 ./Log/log_键.txt，按天归档同 FileManager。
    /// </summary>
    public class LogManage : FileManager
    {
        private const string LOG_ROOT_DIRECTORY = "./Log/";
        private const string LOG_FILE_NAME_PREFIX = "log_";

        /// <summary>
        /// 启动时即建立文件的业务日志键，其它键在第一次写入时建立
        /// </summary>
        private static readonly string[] BUSINESS_LOG_KEYS = { "SortRequest", "DroppedResult" };

        /// <summary>
        /// Maps each key to its open writer. An entry exists only after its file was opened
        /// successfully.
        /// </summary>
        private Dictionary<string, StreamWriter> businessStreams = new Dictionary<string, StreamWriter>();

        #region 构造方法
        private static LogManage instance;

        public static LogManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogManage();
                }
                return instance;
            }
        }

        /// <summary>
        /// 分拣消息来自帧解析器管理器的 OnSortMessageEvent
        /// </summary>
        private LogManage() : base(DecoderManage.Instance)
        {
        }
        #endregion

        public override void CheckFileDirectory()
        {
            // Opens the SortRequest and DroppedResult files up front; any other key opens on its
            // first write.
            foreach (string key in BUSINESS_LOG_KEYS)
            {
                GetBusinessStream(key);
            }
        }

        public override void DoWriteLogMessage(string msgKey, string msg)
        {
            // An empty key, or a file that cannot be opened, drops this message.
            StreamWriter writer = GetBusinessStream(msgKey);
            if (writer == null)
            {
                return;
            }
            writer.WriteLine(msg);
            // Flushed after every line, so the file is current even if the process stops without
            // Close.
            writer.Flush();
        }

        public override void PrintInfo()
        {
            lock (businessStreams)
            {
                foreach (string key in businessStreams.Keys)
                {
                    // Prints the absolute path of each open business log, resolved against the
                    // current directory.
                    Logger.LogDebug("PrintInfo", "【FileInterface】： Business Log File : {" + Path.GetFullPath(GetFileName(key)) + "} ");
                }
            }
        }

        public override void Close()
        {
            lock (businessStreams)
            {
                foreach (StreamWriter writer in businessStreams.Values)
                {
                    writer.Close();
                }
                // Clearing afterwards means a later write reopens the file through
                // GetBusinessStream.
                businessStreams.Clear();
            }
        }

        /// <summary>
        /// 取键对应的文件流，没有则建立；失败时返回 null（该条日志丢弃，下次再试）
        /// </summary>
        private StreamWriter GetBusinessStream(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            // Lookup and creation happen under one lock, so two threads cannot open the same key
            // twice.
            lock (businessStreams)
            {
                StreamWriter writer;
                if (!businessStreams.TryGetValue(key, out writer))
                {
                    writer = DoCheckFile(new FileInfo(GetFileName(key)), LOG_ROOT_DIRECTORY, LOG_FILE_NAME_PREFIX + key);
                    // A failed open is not cached, so the next write for that key tries again.
                    if (writer != null)
                    {
                        businessStreams.Add(key, writer);
                    }
                }
                return writer;
            }
        }

        private static string GetFileName(string key)
        {
            // Example: key SortRequest gives ./Log/log_SortRequest.txt.
            return LOG_ROOT_DIRECTORY + LOG_FILE_NAME_PREFIX + key + ".txt";
        }
    }
}
