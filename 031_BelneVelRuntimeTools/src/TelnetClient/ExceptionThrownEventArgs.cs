/*
 * Hands an exception to event handlers as event arguments, storing it once at construction and
 * exposing it read-only through Exception.
 */
using System;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class ExceptionThrownEventArgs : EventArgs
    {
        #region Properties

        private readonly Exception exception;

        public Exception Exception
        {
            get { return this.exception; }
        }

        #endregion

        #region Constructor

        public ExceptionThrownEventArgs(Exception exception)
        {
            this.exception = exception;
        }

        #endregion
    }
}
