/*
 * Event data raised when the receive loop ends and the socket is closed; carries the server
 * endpoint.
 */
using System;

namespace CalraNor.NetClient.Eargs
{
    public class EargsConnectionDisconnect: EventArgs
    {
        private System.Net.IPEndPoint eventEndPpoint;
        public System.Net.IPEndPoint EventEndPoint
        {
            get { return this.eventEndPpoint; }
            set { this.eventEndPpoint = value; }
        }
    }
}
