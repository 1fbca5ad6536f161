using System;

namespace BelneVel.Dtms.Base.Invokation
{
    /// <summary>
    /// Receives exceptions
    /// </summary>
    public interface IExceptionLogger
    {
        /// <summary>
        /// An exception has been thrown somewhere, which needs to be propagated
        /// </summary>
        /// <param name="exception">The thrown exception, not null</param>
        void NotifyError(Exception exception);
    }
}
