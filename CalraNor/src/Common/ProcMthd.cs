/*
 * Wraps System.Diagnostics.Process calls that find, count, start and kill processes by name or id.
 * Exceptions are caught, written to Debug output and turned into null, false or 0. Names are given
 * without an ".exe" extension, as GetProcessesByName expects. GetPIdByName and HasProcessByName
 * retry with a ".vshost" suffix; GetProcessNum and KillProcessByName match only the exact name, so
 * they can report 0 or kill nothing while the other two find a process.
 */
using System;
using System.Diagnostics;

namespace CalraNor.Common
{
    public class ProcMthd
    {
        /* 根据进程名称获取与之相关的进程ID */
        public static Int32[] GetPIdByName(String pName)
        {
            try
            {
                Process[] localProcessArr = Process.GetProcessesByName(pName);
                // An empty result triggers the ".vshost" retry. If that is empty too, the method
                // returns null rather than an empty array, so callers must test for null.
                if ((null == localProcessArr) || (localProcessArr.Length == 0))
                {
                    localProcessArr = Process.GetProcessesByName(pName + ".vshost");
                    if ((null == localProcessArr) || (localProcessArr.Length == 0))
                    {
                        return null;
                    }
                }

                Int32[] localResult = new Int32[localProcessArr.Length];
                for (int i = 0; i < localProcessArr.Length; i++)
                {
                    Process pItem = localProcessArr[i];
                    localResult[i] = pItem.Id;
                }
                return localResult;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return null;
            }
        }

        /* 根据进程名称判断是否包含指定进程，若有则返回true，反之false */
        public static Boolean HasProcessByName(String pName)
        {
            try
            {
                Process[] localProcessArr = Process.GetProcessesByName(pName);
                if ((null == localProcessArr) || (localProcessArr.Length == 0))
                {
                    localProcessArr = Process.GetProcessesByName(pName + ".vshost");
                    if ((null == localProcessArr) || (localProcessArr.Length == 0))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return false;
            }
        }
        
        /* 获取指定进程的运行实例数 */
        public static Int32 GetProcessNum(String pName)
        {
            try
            {
                Process[] localProcessArr = Process.GetProcessesByName(pName);
                if (null != localProcessArr)
                {
                    return localProcessArr.Length;
                }
                return 0;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return 0;
            }
        }
        /* 启动指定的进程 */
        public static Boolean StartProcess(ref Process proc)
        {
            try
            {
                // Start returns false when no new process resource is started, for example when an
                // existing process is reused, so false does not always mean an error.
                if (proc.Start())
                {
                    return true;
                }
                return false;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return false;
            }
        }

        /* 启动指定的进程 */
        public static Boolean StartProcessByName(String pName)
        {
            Process proc = new Process();
            // FileName is the only setting; other StartInfo fields keep their defaults. The
            // Process object is neither kept nor returned, so the caller gets no id for the
            // started process.
            proc.StartInfo.FileName = pName;
            if (StartProcess(ref proc))
            {
                return true;
            }
            return false;
        }

        /* 关闭进程 */
        public static Boolean KillProcess(ref Process proc)
        {
            try
            {
                // Kill requests termination and returns without waiting for exit. A process that
                // has already exited makes it throw, which ends as false.
                proc.Kill();
                return true;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return false;
            }
        }

        /* 根据进程名称关闭所有相关进程 */
        public static Boolean KillProcessByName(String pName)
        {
            try
            {
                Process[] localProcessArr = Process.GetProcessesByName(pName);
                if ((null == localProcessArr) || (localProcessArr.Length == 0))
                {
                    // Finding no process counts as success, so the method returns true.
                    return true;
                }

                foreach (Process p in localProcessArr)
                {
                    // An exception on one process leaves the loop and returns false. Processes
                    // earlier in the array are already killed; later ones are not.
                    p.Kill();
                }

                return true;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return false;
            }
        }

        /* 根据进程ID号关闭所有相应的进程 */
        public static Boolean KillProcessById(Int32 pId)
        {
            try
            {
                // GetProcessById throws ArgumentException for an id with no running process, and
                // that ends here as false.
                Process.GetProcessById(pId).Kill();
                return true;
            }
            catch (Exception err)
            {
                Debug.WriteLine("Exception Source:" + err.Source + ";Message:" + err.Message);
                return false;
            }
        }

    }
}
