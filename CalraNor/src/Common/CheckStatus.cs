/*
 * Two reachability probes that return a bool instead of throwing: a TCP connect to a host and
 * port, and an ICMP ping. Both make no network call for an address that DataValid.IsIPAddr
 * rejects. Both also replace a timeout outside 0–10000 ms with 100 ms. Failures are logged through
 * Logger, as fatal for the TCP probe and as an error for the ping.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace CalraNor.Common
{
    public class CheckStatus
    {
        #region 网络状态判断

        /// <summary>
        /// 指定ip、port，并检查是否连通
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <returns></returns>
        public static bool IsHostConn(string host, int port, int millisecondsTimeout)
        {
            if (string.IsNullOrEmpty(host) || !DataValid.IsIPAddr(host))
            {
                return false;
            }
            // For example, 20000 or -1 becomes 100, while 0 is kept and gives no wait at all.
            if (millisecondsTimeout < 0 || millisecondsTimeout > 10000)
            {
                millisecondsTimeout = 100;
            }
            using (var client = new TcpClient())
            {
                try
                {
                    var result = client.BeginConnect(host, port, null, null);
                    // The wait result is not checked. Success is judged by Connected, which is
                    // true only if the connect finished within the wait.
                    result.AsyncWaitHandle.WaitOne(millisecondsTimeout);

                    return client.Connected;
                }
                catch (Exception ex)
                {
                    Common.Log.Logger.LogFatal("CheckStatus.IsHostConn", "CheckStatus.IsHostConn()方法捕获致命异常:" + ex.Message);
                    return false;
                }
                finally
                {
                    try
                    {
                        // Close runs on every path, and its own errors are swallowed so that they
                        // cannot replace the return value.
                        client.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 指定ip地址，并检查是否ping通
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="timeout">毫秒</param>
        /// <returns></returns>
        public static bool IsIPConn(string ip, int timeout)
        {
            Ping ping = null;
            PingReply pingreply = null;
            bool isConn = false;
            if (!DataValid.IsIPAddr(ip))
            {
                return false;
            }
            if (timeout < 0 || timeout > 10000)
            {
                timeout = 100;
            }
            using (ping = new Ping())
            {
                try
                {
                    pingreply = ping.Send(ip, timeout); //Ping对方的IP
                }
                catch (Exception ex)
                {
                    Common.Log.Logger.LogError(null, "PING命令异常:" + ex.Message);
                }
                finally
                {
                    // The result is decided in finally so that a thrown Send, which leaves
                    // pingreply null, still yields false. Only IPStatus.Success counts as
                    // reachable.
                    if (pingreply != null && pingreply.Status == IPStatus.Success)
                    {
                        isConn = true;
                    }
                    else
                    {
                        isConn = false;
                    }
                    ping.Dispose();
                }
                return isConn;
            }
        }



        #endregion
    }
}
