/*
 * Event data that carries a message together with its key.
 */
using System;

namespace CalraNor.FrameDecoder.Eargs
{
    public class EargsSortMessage : EventArgs
    {
        public EargsSortMessage(string messageKey, string message)
        {
            MessageKey = messageKey;
            Message = message;
        }

        /// <summary>
        /// Both values are set only by the constructor.
        /// </summary>
        public string MessageKey { get; private set; }

        public string Message { get; private set; }
    }
}
