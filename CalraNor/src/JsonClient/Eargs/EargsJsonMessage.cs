/*
 * Carries one received JSON text and the key naming its kind as event data; both are set once in
 * the constructor and only read afterwards.
 */
using System;

namespace CalraNor.JsonClient.Eargs
{
    public class EargsJsonMessage : EventArgs
    {
        private string message;
        public string Message
        {
            get { return message; }
        }
        private string messageKey;
        public string MessageKey
        {
            get { return messageKey; }
        }
        public EargsJsonMessage(string msgKey, string msg)
        {
            this.messageKey = msgKey;
            this.message = msg;
        }
    }
}
