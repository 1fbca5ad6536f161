/*
 * Carries an OnlineServiceFaultException to handlers of an online facade error event. The
 * constructor stores it without a check, and the settable property can replace it later.
 */
using System;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Event argument class for online facade error event
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(OnlineServiceFaultException ex)
        {
            Exception = ex;
        }

        /// <summary>
        /// Occured exception
        /// </summary>
        public OnlineServiceFaultException Exception { get; set; }
    }
}
