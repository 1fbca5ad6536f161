/*
 * Carries the IP address and type of a device up/down event to subscribers; both values are fixed
 * when the object is built and are exposed read-only.
 */
using System;
using System.Net;


namespace BelneVel.Vrp.KcpControl
{
    /// <summary>
    /// Event args class for the device up/down event.
    /// 
    /// </summary>
    public class KcpControlEventArgs : EventArgs
    {
        private readonly IPAddress address;

        private readonly KcpControlEventType eventType;

        #region Constructor

        /// <summary>
        /// Internal, so only this assembly creates these args; neither value is checked.
        /// </summary>
        internal KcpControlEventArgs(IPAddress address,
                                     KcpControlEventType eventType)
        {
            this.address = address;

            this.eventType = eventType;
        }   // ctor

        #endregion

        public IPAddress Address => address;

        public KcpControlEventType EventType => eventType;
    }
}
