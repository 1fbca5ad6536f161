/*
 * Captures and sends raw Ethernet frames on one pcap device. Open starts two tasks that share a
 * queue. Monitor polls the device, queues each packet that EthernetHelper.Process accepts, and
 * signals an auto-reset event, while Process waits on that event and raises PacketReceived in
 * arrival order. A continuation closes the native handle once both tasks end, so Close only
 * cancels and waits; a nonzero handle is what IsOpen reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using BelneVel.CoreUtil.IO.Extension;
using BelneVel.Dtms.Base.HelperClasses;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    public class WinPcapNetworkAdapter : INetworkAdapter, IDisposable
    {
        /// <summary>
        /// Monitor sets this after each queued packet and again when it stops, so Process wakes
        /// both to deliver packets and to notice cancellation.
        /// </summary>
        private readonly DebugableEvent received;
        /// <summary>
        /// Monitor fills this list and Process drains it, each under a lock on the list.
        /// </summary>
        private readonly List<byte[]> queue = new List<byte[]>();
        IntPtr handle = IntPtr.Zero;
        private readonly IWinPcapWrapper winPcapWrapper;
        private Task closeHanldeTask;
        private bool disposed;
        /// <summary>
        /// Close cancels this token to stop both tasks, and CloseHandle nulls it; a null token also
        /// ends both loops.
        /// </summary>
        private CancellationTokenSource monitorPacketsToken;

        /// <summary>
        /// Copies the device name, description and loopback flag out of the native pcap entry and
        /// walks its address list until it reaches a null next pointer.
        /// </summary>
        public WinPcapNetworkAdapter(PcapIf description, PhysicalAddress mac, IWinPcapWrapper winPcapWrapper)
        {
            this.winPcapWrapper = winPcapWrapper;
            received = DebugableEvent.CreateAutoResetEvent(false, description.name + " data received");
            Description = Marshal.PtrToStringAnsi(description.description);
            SystemName = Marshal.PtrToStringAnsi(description.name);
            IsLoopback = (description.flags & PcapIfType.Loopback) == PcapIfType.Loopback;
            IntPtr address = description.addresses;
            List<InterfaceAddress> pcapAddresses = new List<InterfaceAddress>();
            while (address.ToInt() != 0)
            {
                PcapAddress addrInfo = Convert<PcapAddress>(address);
                pcapAddresses.Add(new InterfaceAddress(address));
                address = addrInfo.next;
            }

            INetworkAddress[] interfaceAddresses = pcapAddresses.ToArray();
            Addresses = interfaceAddresses;
            MacAddress = mac;
        }

        public event EventHandler<RawNetworkPacketReceivedEventArgs> PacketReceived;

        public void Dispose()
        {
            Dispose(true);
        }

        public string Description { get; }

        public string SystemName { get; }

        public PhysicalAddress MacAddress { get; }

        public bool IsOpen => handle != IntPtr.Zero;

        public bool Open()
        {
            if (winPcapWrapper == null)
            {
                return false;
            }

            if (IsOpen) return true;

            // Clearing the event keeps a signal left over from an earlier session from waking
            // Process before any packet arrives.
            received.Reset();

            // Uses a snapshot length of 65535 bytes, promiscuous mode and a 1000 ms read timeout.
            // On failure the handle stays zero and the error text is dropped.
            handle = winPcapWrapper.Open(SystemName, 65535, PcapOpenFlags.Promiscuous | PcapOpenFlags.MaxResponsiveNess, 1000, IntPtr.Zero, out StringBuilder error);

            if (!IsOpen) return false;
            
            monitorPacketsToken = new CancellationTokenSource();

            var monitorTask = Task.Factory.StartNew(Monitor, monitorPacketsToken.Token);
            var processTask = Task.Factory.StartNew(Process, monitorPacketsToken.Token);
            // Closing the handle only after both tasks end ensures that Monitor never reads from a
            // closed handle.
            closeHanldeTask = Task.Factory.ContinueWhenAll(
                new[] { monitorTask, processTask },
                t => { CloseHandle(); });

            return IsOpen;
        }

        public bool Close()
        {
            if (!IsOpen || monitorPacketsToken == null)
            {
                return true;
            }

            // Monitor sees the cancellation on its next pass. The method returns true even if the
            // 60-second wait runs out.
            monitorPacketsToken.Cancel();
            closeHanldeTask?.Wait(60000);

            return true;
        }

        public bool Send(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (!IsOpen || winPcapWrapper == null)
            {
                return false;
            }

            int size = data.Length;
            // pcap needs the frame in unmanaged memory, so it is copied to a temporary buffer that
            // is freed after sending; the send result is not checked.
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.Copy(data, 0, buffer, size);
            winPcapWrapper.SendPacket(handle, buffer, size);

            Marshal.FreeHGlobal(buffer);

            return true;
        }

        public bool MonitorOutgoingPackets { get; set; }

        public bool MonitorMulticasts { get; set; }

        public bool MonitorForeignPackets { get; set; }

        public System.Collections.Generic.IEnumerable<EtherType> EtherTypesToMonitor { get; set; }

        public INetworkAddress[] Addresses { get; private set; }

        public bool IsLoopback { get; private set; }

        public IPAddress PrimaryAddress { get; private set; }

        public override bool Equals(object obj)
        {
            WinPcapNetworkAdapter other = obj as WinPcapNetworkAdapter;
            if (other == null)
            {
                return false;
            }

            return Description == other.Description && SystemName == other.SystemName && MacAddress.Equals(other.MacAddress);
        }

        public override int GetHashCode()
        {
            return Description.GetHashCode() ^ SystemName.GetHashCode() ^ MacAddress.GetHashCode();
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Closes the adapter and disposes the token; the disposed flag turns later calls into
        /// no-ops.
        /// </summary>
        protected void Dispose(bool dispose)
        {
            if (dispose && !disposed)
            {
                Close();
                monitorPacketsToken?.Dispose();
                monitorPacketsToken = null;
                disposed = true;
            }
        }

        private static T Convert<T>(IntPtr ptr)
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }

        /// <summary>
        /// Runs on the continuation thread after both tasks end, releasing the token and the native
        /// handle and resetting handle so that IsOpen becomes false.
        /// </summary>
        private void CloseHandle()
        {
            monitorPacketsToken.Dispose();
            monitorPacketsToken = null;
            if (winPcapWrapper != null && handle != IntPtr.Zero)
            {
                winPcapWrapper.Close(handle);
            }
            handle = IntPtr.Zero;
        }

        private void Monitor()
        {
            IntPtr header = IntPtr.Zero;
            IntPtr packetData = IntPtr.Zero;
            if (handle == IntPtr.Zero) return;
            while (true)
            {
                if (winPcapWrapper == null || monitorPacketsToken == null || monitorPacketsToken.IsCancellationRequested)
                {
                    received.Set();
                    break;
                }

                var result = winPcapWrapper.NextExtended(handle, header, packetData);
                if (result != null)
                {
                    // Only result 1 carries a packet; other results, such as a timeout, just loop
                    // and recheck the token.
                    if (result.MethodResult == 1)
                    {
                        // Unpack the header into a WinpcapPacketHeader object
                        var h = Convert<PcapPacketHeader>(result.Header);

                        // Copy the data into a managed byte array
                        var data = new byte[h.caplen];
                        // caplen is the number of bytes actually captured, and the data is copied
                        // out before the next read reuses the native buffer.
                        Marshal.Copy(result.Data, data, 0, h.caplen);

                        if (EthernetHelper.Process(this, data))
                        {
                            lock (queue)
                            {
                                queue.Add(data);
                            }

                            received.Set();
                        }
                    }
                }
            }

            received.Set();
        }

        private void Process()
        {
            do
            {
                received.WaitOne();

                while (queue.Count > 0)
                {
                    byte[] packet;
                    lock (queue)
                    {
                        // The head is read under the lock and removed only after the handler
                        // returns, so the handler runs without holding the lock and Monitor can
                        // keep queueing.
                        packet = queue[0];
                    }

                    try
                    {
                        PacketReceived?.Invoke(this, new RawNetworkPacketReceivedEventArgs(packet));
                    }
                    catch (Exception e)
                    {
                        // Handler exceptions are traced and swallowed so that one failure does not
                        // stop delivery of later packets.
                        Trace.WriteLine(e);
                    }

                    lock (queue)
                    {
                        queue.RemoveAt(0);
                    }
                }
            } while (monitorPacketsToken != null && !monitorPacketsToken.IsCancellationRequested);
        }
    }
}
