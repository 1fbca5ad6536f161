/*
 * Sequential layouts that mirror the native pcap_if device list node. next links the nodes and
 * name and description are string pointers. flags is marshalled as an unsigned 32-bit value and
 * tested against PcapIfType.Loopback.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    [Flags]
    public enum PcapIfType
    {
        Loopback = 0x00000001
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PcapIf
    {
        public IntPtr next;
        public IntPtr name;
        public IntPtr description;
        public IntPtr addresses;
        [MarshalAs(UnmanagedType.U4)]
        public PcapIfType flags;
    }
}
