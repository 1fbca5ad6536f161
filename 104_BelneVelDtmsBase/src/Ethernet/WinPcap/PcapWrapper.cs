/*
 * P/Invoke layer over the pcap C library that implements IWinPcapWrapper, so callers reach device
 * listing, capture, sending and version queries through an interface. Each public method forwards
 * to one native entry point. Where the native call fills an error buffer, the method allocates a
 * 256-character StringBuilder and returns its text, either through an out parameter or in a result
 * object together with the native return code and any output pointers. Callers own the handles and
 * lists and must pair Open with Close and FindAllDevices with FreeAllDevices.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    internal class PcapWrapper : IWinPcapWrapper
    {
        /// <summary>
        /// Every import binds to this library by name, so a missing library surfaces as
        /// DllNotFoundException on the first call.
        /// </summary>
        private const string WinPcapApi = "wpcap.dll";

        [DllImport(WinPcapApi, EntryPoint = "pcap_findalldevs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_findalldevs(out IntPtr alldevs, StringBuilder err);

        [DllImport(WinPcapApi, EntryPoint = "pcap_freealldevs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_freealldevs(IntPtr alldevs);

        [DllImport(WinPcapApi, EntryPoint = "pcap_loop", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_loop(IntPtr handle, int cnt, pcap_handler callback, IntPtr user);

        [DllImport(WinPcapApi, EntryPoint = "pcap_dispatch", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_dispatch(IntPtr handle, int cnt, pcap_handler callback, IntPtr user);

        [DllImport(WinPcapApi, EntryPoint = "pcap_setnonblock", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_setnonblock(IntPtr handle, int nonblock, StringBuilder err);

        [DllImport(WinPcapApi, EntryPoint = "pcap_open_live", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete(
            "Usage of this function is discouraged, as it is faultprone. There are reported errors with blocking the network interface on read operations, until pcap_close() is called. Use pcap_open() instead.")]
        private static extern IntPtr pcap_open_live(string device, int snapLen, int promisc, int timeout, StringBuilder err);

        [DllImport(WinPcapApi, EntryPoint = "pcap_close", CallingConvention = CallingConvention.Cdecl)]
        private static extern void pcap_close(IntPtr handle);

        [DllImport(WinPcapApi, EntryPoint = "pcap_sendpacket", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_sendpacket(IntPtr handle, IntPtr buffer, int size);

        [DllImport(WinPcapApi, EntryPoint = "pcap_next", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr pcap_next(IntPtr handle, IntPtr header);

        [DllImport(WinPcapApi, EntryPoint = "pcap_next_ex", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_next_ex(IntPtr handle, ref IntPtr header, ref IntPtr data, StringBuilder err);

        [DllImport(WinPcapApi, EntryPoint = "pcap_open", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr pcap_open(
            string source,
            int snaplen,
            [MarshalAs(UnmanagedType.I4)]PcapOpenFlags flags,
            int read_timeout,
            IntPtr auth,
            StringBuilder err);

        [DllImport(WinPcapApi, EntryPoint = "pcap_major_version", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_major_version(IntPtr handle);

        [DllImport(WinPcapApi, EntryPoint = "pcap_minor_version", CallingConvention = CallingConvention.Cdecl)]
        private static extern int pcap_minor_version(IntPtr handle);

        [DllImport(WinPcapApi, EntryPoint = "pcap_lib_version", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr pcap_lib_version();

        public void Close(IntPtr handle)
        {
            pcap_close(handle);
        }

        /// <summary>
        /// Handles at most cnt packets from one read buffer, calling callback for each, and returns
        /// the number handled.
        /// </summary>
        public int Dispatch(IntPtr handle, int cnt, pcap_handler callback, IntPtr user)
        {
            return pcap_dispatch(handle, cnt, callback, user);
        }

        /// <summary>
        /// MethodResult is -1 on failure, with the reason in Error. On success AllDevices heads a
        /// native linked list that stays valid until it is passed to FreeAllDevices.
        /// </summary>
        public FindAllDevicesResult FindAllDevices()
        {
            IntPtr alldevs;
            StringBuilder err = new StringBuilder(256);
            int result = pcap_findalldevs(out alldevs, err);

            return new FindAllDevicesResult
                   {
                       AllDevices = alldevs,
                       Error = err.ToString(),
                       MethodResult = result,
                   };
        }

        public int FreeAllDevices(IntPtr alldevs)
        {
            return pcap_freealldevs(alldevs);
        }

        /// <summary>
        /// The pointer refers to a string owned by the library; callers read it with
        /// PtrToStringAnsi and do not free it.
        /// </summary>
        public IntPtr LibraryVersion()
        {
            return pcap_lib_version();
        }

        /// <summary>
        /// Keeps reading until cnt packets are handled or an error or break occurs, calling
        /// callback for each packet.
        /// </summary>
        public int Loop(IntPtr handle, int cnt, pcap_handler callback, IntPtr user)
        {
            return pcap_loop(handle, cnt, callback, user);
        }

        public int MajorVersion(IntPtr handle)
        {
            return pcap_major_version(handle);
        }

        public int MinorVersion(IntPtr handle)
        {
            return pcap_minor_version(handle);
        }

        public IntPtr Next(IntPtr handle, IntPtr header)
        {
            return pcap_next(handle, header);
        }

        /// <summary>
        /// The native call overwrites the header and data pointers, so the result carries the new
        /// values. MethodResult 1 means a packet was read and 0 means the read timeout expired. The
        /// data is only valid until the next read on the handle.
        /// </summary>
        public NextExtendedResult NextExtended(IntPtr handle, IntPtr header, IntPtr data)
        {
            StringBuilder error = new StringBuilder(256);
            int result = pcap_next_ex(handle, ref header, ref data, error);

            return new NextExtendedResult
                   {
                       Header = header,
                       Data = data,
                       Error = error.ToString(),
                       MethodResult = result,
                   };
        }

        /// <summary>
        /// Returns IntPtr.Zero on failure, with the reason left in error; a nonzero handle must
        /// later be released with Close.
        /// </summary>
        public IntPtr Open(
            string source,
            int snaplen,
            PcapOpenFlags flags,
            int read_timeout,
            IntPtr auth,
            out StringBuilder error)
        {
            error = new StringBuilder(256);
            return pcap_open(source, snaplen, flags, read_timeout, auth, error);
        }

        public int SendPacket(IntPtr handle, IntPtr buffer, int size)
        {
            return pcap_sendpacket(handle, buffer, size);
        }

        /// <summary>
        /// A nonzero nonblock switches the handle to non-blocking reads; -1 signals failure, with
        /// the reason in err.
        /// </summary>
        public int SetNonBlock(IntPtr handle, int nonblock, out StringBuilder err)
        {
            err = new StringBuilder(256);
            return pcap_setnonblock(handle, nonblock, err);
        }
    }

    /// <summary>
    /// Bundles the outputs of pcap_findalldevs: the list head, the error text and the native return
    /// code.
    /// </summary>
    public class FindAllDevicesResult
    {
        public IntPtr AllDevices { get; set; }

        public string Error { get; set; }

        public int MethodResult { get; set; }
    }

    /// <summary>
    /// Bundles the outputs of pcap_next_ex: the data and header pointers, the error text and the
    /// native return code.
    /// </summary>
    public class NextExtendedResult
    {
        public IntPtr Data { get; set; }

        public string Error { get; set; }

        public IntPtr Header { get; set; }

        public int MethodResult { get; set; }
    }
}
