/*
 * Event data for one received chunk: a key and a byte payload fixed at construction, plus a
 * settable connection reference. ConnBootStrap uses the key StreamMessage and passes its own copy
 * of the bytes.
 */
using System;

namespace CalraNor.NetClient.Eargs
{
    public class EargsConnectionMessage:EventArgs
    {
        private byte[] message;
        public byte[] Message
        {
            get { return this.message; }
        }
        private string messageKey;
        public string MessageKey
        {
            get { return this.messageKey; }
        }
        private IConnection myConn;
        public IConnection MyConnection
        {
            get { return this.myConn; }
            set { this.myConn = value; }
        }

        public EargsConnectionMessage(string msgKey, byte[] msg)
        {
            this.messageKey = msgKey;
            this.message = msg;
        }
    }
}
