/*
 * Puts the native WinPcap API behind an interface, so callers work with raw IntPtr handles and
 * buffers instead of calling the library directly. A handle returned by Open is used for reading,
 * sending and dispatching, and is released by Close. Device lists from FindAllDevices are freed
 * with FreeAllDevices. Error text comes back through out StringBuilder parameters.
 */
using System;
using System.Text;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    public interface IWinPcapWrapper
    {
        int FreeAllDevices(IntPtr alldevs);
        IntPtr LibraryVersion();
        int MajorVersion(IntPtr handle);
        int MinorVersion(IntPtr handle);
        IntPtr Next(IntPtr handle, IntPtr header);
        NextExtendedResult NextExtended(IntPtr handle, IntPtr header, IntPtr data);
        int SetNonBlock(IntPtr handle, int nonblock, out StringBuilder err);
        int SendPacket(IntPtr handle, IntPtr buffer, int size);
        int Dispatch(IntPtr handle, int cnt, pcap_handler callback, IntPtr user);
        int Loop(IntPtr handle, int cnt, pcap_handler callback, IntPtr user);
        void Close(IntPtr handle);
        FindAllDevicesResult FindAllDevices();
        IntPtr Open(string source, int snaplen, PcapOpenFlags flags, int readTimeout, IntPtr auth, out StringBuilder error);
    }
}
