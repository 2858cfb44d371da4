/*
 * Looks up the local host name through DNS and returns one of its IPv4 addresses as text.
 */
using System;
using System.Net;

namespace CalraNor.Common.Utils
{
    class NetWorkUtil
    {
        /// <summary>
        /// get the pc's address ip
        /// </summary>
        /// <returns></returns>
        public static string GetAddressIP()
        {
            // Stays empty and is returned as is if the host lists no IPv4 address.
            string addressIP = String.Empty;
            foreach (IPAddress _IPAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // InterNetwork is the IPv4 family; with no break, the last IPv4 address in the
                // list wins.
                if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    addressIP = _IPAddress.ToString();
                }
            }
            return addressIP;
        }
    }
}
