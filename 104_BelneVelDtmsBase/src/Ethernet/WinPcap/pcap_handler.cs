/*
 * Callback signature for Dispatch and Loop, which pass it user, header and data pointers for each
 * packet.
 */
using System;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    public delegate void pcap_handler(IntPtr user, IntPtr header, IntPtr data);
}
