/*
 * Event arguments carrying no data beyond the base EventArgs.
 */
using System;

namespace CalraNor.JsonClient.Eargs
{
    public class EargsClientConnect : EventArgs
    {
    }
}
