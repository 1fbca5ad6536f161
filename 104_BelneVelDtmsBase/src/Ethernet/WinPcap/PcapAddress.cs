/*
 * Sequential layout that mirrors the native pcap_addr list node. next points to the following
 * node; the other fields point to socket addresses.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PcapAddress
    {
        public IntPtr next;
        public IntPtr addr;
        public IntPtr netmask;
        public IntPtr broadaddr;
        public IntPtr dstaddr;
    }
}
