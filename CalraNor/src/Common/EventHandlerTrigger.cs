using System;

namespace CalraNor.Common
{
    public class EventHandlerTrigger
    {
        /// <summary>
        /// Raises the event on the caller's thread.
        /// </summary>
        public static void TriggerEvent<T>(EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
