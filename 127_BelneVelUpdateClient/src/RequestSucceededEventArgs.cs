/*
 * Event data naming the method of a request that succeeded.
 */
using System;

namespace BelneVel.Update.Client
{
    public class RequestSucceededEventArgs : EventArgs
    {
        public RequestSucceededEventArgs(string method)
        {
            Method = method;
        }

        public string Method { get; }
    }
}
