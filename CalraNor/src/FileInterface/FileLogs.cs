using System;
using CalraNor.Common;
using CalraNor.Common.Log.Eargs;

namespace CalraNor.FileInterface
{
    /// <summary>
    /// Business log lines: each goes to the FileManager under its key, which names its file.
    /// </summary>
    public class FileLogs
    {
        private static readonly FileLogs instance = new FileLogs();

        public event EventHandler<EargsLogMessage> OnLogMessageEvent;

        public static FileLogs Instance
        {
            get { return instance; }
        }

        public static void LogInfo(string key, string msg)
        {
            string line = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "] " + msg;
            EventHandlerTrigger.TriggerEvent(instance.OnLogMessageEvent, instance, new EargsLogMessage(key, line));
        }
    }
}
