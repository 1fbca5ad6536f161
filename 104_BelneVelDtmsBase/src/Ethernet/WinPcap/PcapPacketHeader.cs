/*
 * Mirrors the native pcap packet header: a capture timestamp in seconds and microseconds, then the
 * captured length and the original frame length.
 */
using System.Runtime.InteropServices;
// ReSharper disable InconsistentNaming

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PcapPacketHeader
    {
        public int timeval;

        public int timeval_usec;

        public int caplen;

        public int length;
    }
}
