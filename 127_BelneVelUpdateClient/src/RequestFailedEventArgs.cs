/*
 * Event data naming the method of a failed request and the exception it ended with.
 */
using System;

namespace BelneVel.Update.Client
{
    public class RequestFailedEventArgs : EventArgs
    {
        public RequestFailedEventArgs(string method, Exception error)
        {
            Method = method;
            Error = error;
        }

        public string Method { get; }

        public Exception Error { get; }
    }
}
