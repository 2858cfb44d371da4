/*
 * Data-free event arguments, the same shape as the connect arguments.
 */
using System;

namespace CalraNor.JsonClient.Eargs
{
    public class EargsClientDisconnect : EventArgs
    {
    }
}
