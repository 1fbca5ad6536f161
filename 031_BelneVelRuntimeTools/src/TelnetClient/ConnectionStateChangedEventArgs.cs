/*
 * Carries one read-only flag that tells event handlers whether the connection is now open; the
 * value is fixed when the arguments object is built.
 */
using System;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        #region Properties

        private readonly bool connected;

        public bool Connected
        {
            get
            {
                return this.connected;
            }
        }

        #endregion

        #region Constructor

        public ConnectionStateChangedEventArgs(bool connected)
        {
            this.connected = connected;
        }

        #endregion
    }
}
