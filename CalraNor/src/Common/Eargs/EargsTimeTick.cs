/*
 * Event data with no fields; raising the event is the whole signal.
 */
using System;

namespace CalraNor.Common.Eargs
{
    public class EargsTimeTick : EventArgs
    {
        public EargsTimeTick()
        {
        }
    }
}
