/*
 * Wraps one string of received data as event arguments; the text is set once in the constructor
 * and is then read through Data.
 */
using System;

namespace BelneVel.RuntimeTools.TelnetClient
{
    public class DataReceivedEventArgs : EventArgs
    {
        #region Properties

        private readonly string data;

        public string Data
        {
            get
            {
                return this.data;
            }
        }

        #endregion

        #region Constructor

        public DataReceivedEventArgs(string data)
        {
            this.data = data;
        }

        #endregion
    }
}
