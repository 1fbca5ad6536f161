/*
 * Event data carrying one received Ethernet packet, which only this assembly can create through
 * the internal constructor that sets Package.
 */
using System;

namespace BelneVel.Dtms.Base.Ethernet
{
    [CLSCompliant(false)]
    public class NetworkPacketReceivedEventArgs : System.EventArgs
    {
        public IEthernetPacket Package { get; private set; }

        private NetworkPacketReceivedEventArgs()
        {
        }

        internal NetworkPacketReceivedEventArgs(IEthernetPacket package)
        {
            Package = package;
        }
    }
}
