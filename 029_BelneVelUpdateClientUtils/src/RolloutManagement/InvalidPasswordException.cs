using System;
using System.Runtime.Serialization;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// A rollout or target list was opened with a password that does not decrypt its credentials.
    /// </summary>
    [Serializable]
    public class InvalidPasswordException : RolloutException
    {
        public InvalidPasswordException()
        {
        }

        public InvalidPasswordException(string message) : base(message)
        {
        }

        public InvalidPasswordException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidPasswordException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
