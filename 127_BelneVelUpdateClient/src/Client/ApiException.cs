using System;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// An error answer of the service that has no more specific exception.
    /// </summary>
    internal class ApiException : Exception
    {
        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
