/*
 * Raises OnServerTimeTickEvent at a fixed interval from a single shared instance. Init creates and
 * starts a repeating timer, and ShutDown stops and releases it. Each tick is raised from the
 * timer's callback, and an exception from a subscriber is logged there.
 */
using System;
using System.Timers;
using CalraNor.Common;
using CalraNor.Common.Eargs;
using CalraNor.Common.Log;

namespace CalraNor.Bussiness
{
    /// <summary>
    /// The process's clock: raises OnServerTimeTickEvent every SYSTEM_TIMER_ELASPED_INTERVAL ms
    /// (reconnects, status icons).
    /// </summary>
    public class ServerTimeTickManager
    {
        private static readonly ServerTimeTickManager instance = new ServerTimeTickManager();

        public event EventHandler<EargsTimeTick> OnServerTimeTickEvent;

        private Timer timer;

        public static ServerTimeTickManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Nothing to read: the interval is the constant SYSTEM_TIMER_ELASPED_INTERVAL.
        /// </summary>
        public void ReadConfiguration()
        {
        }

        public void Init()
        {
            // Init can be called more than once: a second call while the timer exists does
            // nothing. After ShutDown has cleared the timer, Init starts a new one.
            if (timer != null)
            {
                return;
            }
            timer = new Timer(RenbeviaParams.SYSTEM_TIMER_ELASPED_INTERVAL);
            // With AutoReset set, Elapsed fires on every interval. It runs on a thread-pool
            // thread, so a slow subscriber can overlap the next tick.
            timer.AutoReset = true;
            timer.Elapsed += TimerElapsed;
            timer.Start();
        }

        public void ShutDown()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Handlers run on the timer's thread. If one handler throws, the handlers after it
                // miss that tick.
                EventHandlerTrigger.TriggerEvent(OnServerTimeTickEvent, this, new EargsTimeTick());
            }
            catch (Exception ex)
            {
                Logger.LogError("ServerTimeTickManager", "【TimeTick】： Catch an exception : " + ex.Message);
            }
        }
    }
}
