/*
 * Runs DCP exchanges over one network adapter: an identify scan that collects every answering
 * device, and unicast set requests for name, IP settings, factory reset and signalling. An adapter
 * event handler parses incoming PROFINET DCP packets and appends them to a shared list, but only
 * while a request has a monitoring window open (the list is non-null). A one-slot semaphore lets
 * just one scan or request run at a time, since all of them share that list and the wake-up event.
 * Reserve and Release keep a count so the adapter stays open across several operations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using Semaphore = System.Threading.Semaphore;

namespace BelneVel.Dtms.Profinet.Network
{
    public class DcpClient : IDcpClient, IDisposable
    {
        /// <summary>
        /// This list is null outside a monitoring window; the receive handler adds packets only
        /// while it is set, and every access goes through dcpFramesLockObject.
        /// </summary>
        private List<ProfinetIoPacket> dcpFrames;
        private readonly object dcpFramesLockObject;
        /// <summary>
        /// The receive handler sets this for each DCP packet, so a waiting request wakes and drains
        /// the list.
        /// </summary>
        private readonly DebugableEvent dcpReceived;
        private readonly INetworkAdapter networkAdapter;
        private readonly Semaphore semaphore;
        /// <summary>
        /// Counts outstanding Reserve calls; the adapter is opened on the first and closed on the
        /// last Release.
        /// </summary>
        private int reservations;

        /// <summary>
        /// A client on the given adapter; it listens to the adapter's packets from now on, and the
        /// adapter is opened by <see cref="Reserve"/> or by the first request.
        /// </summary>
        public DcpClient(INetworkAdapter networkAdapter)
        {
            this.networkAdapter = networkAdapter;
            dcpFramesLockObject = new object();
            dcpReceived = DebugableEvent.CreateAutoResetEvent(false, nameof(dcpReceived));
            semaphore = new Semaphore(1, 1);
            if (networkAdapter != null)
            {
                networkAdapter.PacketReceived += OnNetworkAdapterPacketReceived;
            }
        }

        public DcpResponse Name(PhysicalAddress devicePhysicalAddress, ITopologyNameOfStation deviceEditName)
        {
            // Scans first, and if any online device already carries the requested name, returns
            // UnknownError without sending anything. Otherwise the name goes out in its Punycode
            // form.
            foreach (ProfinetOnlineDeviceInformation onlineDevice in Scan())
            {
                if (onlineDevice.NameOfStation.Equals(deviceEditName))
                {
                    return DcpResponse.UnknownError;
                }
            }
            return SendDcpRequestAndWaitForResponse(devicePhysicalAddress, DcpFrame.CreateSetNameRequest(((IProfinetNameOfStation)deviceEditName).Punycode));
        }

        public bool Release()
        {
            if (networkAdapter == null)
            {
                return false;
            }
            // Trace: with 2 reservations the post-decrement leaves 1 and returns true; with 1 it
            // drops to 0 and the adapter is closed, returning Close's result.
            if (reservations == 0)
            {
                return false;
            }
            if (reservations-- > 1)
            {
                return true;
            }
            bool success = networkAdapter.Close();
            if (success)
            {
                reservations = 0;
            }
            return success;
        }

        public void Reserve()
        {
            if (networkAdapter == null)
            {
                return;
            }
            // Nested reservations only count up; the adapter is opened once, and the count becomes
            // 1 only when Open succeeds.
            if (reservations > 0)
            {
                reservations++;
                return;
            }
            bool success = networkAdapter.Open();
            if (success)
            {
                reservations = 1;
            }
        }

        public DcpResponse ResetToFactoryDefaults(PhysicalAddress devicePhysicalAddress)
        {
            return SendDcpRequestAndWaitForResponse(devicePhysicalAddress, DcpFrame.CreateResetToFactoryDefaultsRequest());
        }

        public ReadOnlyCollection<ProfinetOnlineDeviceInformation> Scan()
        {
            // Any exception during the scan yields an empty collection instead of propagating. The
            // semaphore is released in finally unless its handle has already been closed by
            // Dispose.
            semaphore.WaitOne();
            try
            {
                return ExclusivelyScan();
            }
            catch (Exception)
            {
                return new ReadOnlyCollection<ProfinetOnlineDeviceInformation>(new ProfinetOnlineDeviceInformation[0]);
            }
            finally
            {
                if (!semaphore.SafeWaitHandle.IsClosed)
                {
                    semaphore.Release();
                }
            }
        }

        public DcpResponse SetIpSettings(PhysicalAddress devicePhysicalAddress, IPAddress ip, IPAddress subnet, IPAddress gateway)
        {
            return SendDcpRequestAndWaitForResponse(devicePhysicalAddress, DcpFrame.CreateSetIpRequest(ip, subnet, gateway));
        }

        public bool Signal(PhysicalAddress devicePhysicalAddress)
        {
            // Returns true only for a DcpResponse of Success; timeouts and errors all map to
            // false.
            return SendDcpRequestAndWaitForResponse(devicePhysicalAddress, DcpFrame.CreateSignalRequest(devicePhysicalAddress)) == DcpResponse.Success;
        }

        private static ProfinetOnlineDeviceInformation GetOnlineDeviceInfo(ProfinetIoPacket packet, DcpFrame dcpFrame)
        {
            // The response's source MAC identifies the device. Each field stays unset when its
            // block is missing or too short.
            var deviceInfo = new ProfinetOnlineDeviceInformation
            {
                PhysicalAddress = packet.EthernetHeader.Source
            };
            foreach (DcpBlock dcpBlock in dcpFrame.Blocks)
            {
                switch (dcpBlock.Type)
                {
                    case DcpBlock.DcpBlockType.TypeOfStation:
                        // Block data skips the 4-byte header and two further bytes, so text starts
                        // at offset 6 and a block under 6 bytes is ignored.
                        if (dcpBlock.Length < 6)
                        {
                            break;
                        }
                        deviceInfo.TypeOfStation = EthernetHelper.ReadString(Encoding.ASCII, dcpBlock.Data, 6, dcpBlock.Length - 6);
                        break;
                    case DcpBlock.DcpBlockType.NameOfStation:
                        if (dcpBlock.Length < 6)
                        {
                            break;
                        }
                        var name = EthernetHelper.ReadString(Encoding.ASCII, dcpBlock.Data, 6, dcpBlock.Length - 6);
                        deviceInfo.NameOfStation = ProfinetNameOfStation.FromPunycode(name);
                        break;
                    case DcpBlock.DcpBlockType.DeviceId:
                        // Needs 6 bytes plus two 2-byte values, 10 in all: the manufacturer id
                        // sits at offset 6 and the device id at offset 8.
                        if (dcpBlock.Length < 10)
                        {
                            break;
                        }
                        deviceInfo.ManufacturerId = EthernetHelper.ReadUshort(dcpBlock.Data, 6);
                        deviceInfo.DeviceId = EthernetHelper.ReadUshort(dcpBlock.Data, 8);
                        break;
                    case DcpBlock.DcpBlockType.DeviceRole:
                        if (dcpBlock.Length < 7)
                        {
                            break;
                        }
                        var role = new DeviceRoleDetails(dcpBlock.Data[6]);
                        deviceInfo.Roles = role.GetDeviceRoles();
                        break;
                    case DcpBlock.DcpBlockType.IpParameter:
                        // 18 is 6 bytes plus three 4-byte addresses for IP, mask and gateway.
                        if (dcpBlock.Length < 18)
                        {
                            break;
                        }
                        deviceInfo.IPAddress = EthernetHelper.ReadIPAddress(dcpBlock.Data, 6);
                        deviceInfo.SubnetMask = EthernetHelper.ReadIPAddress(dcpBlock.Data, 10);
                        deviceInfo.Gateway = EthernetHelper.ReadIPAddress(dcpBlock.Data, 14);
                        break;
                }
            }
            return deviceInfo;
        }

        [DebuggerStepThrough]
        private ReadOnlyCollection<ProfinetOnlineDeviceInformation> ExclusivelyScan()
        {
            List<ProfinetOnlineDeviceInformation> list = new List<ProfinetOnlineDeviceInformation>();
            ReadOnlyCollection<ProfinetOnlineDeviceInformation> result = new ReadOnlyCollection<ProfinetOnlineDeviceInformation>(list);
            // Monitoring must start before the identify request goes out, so that fast answers are
            // not lost.
            StartMonitoringOfDcpFrames();
            // Returns 0 when sending failed or the wait was interrupted, which gives an empty
            // result.
            uint xid = SendDcpIdentifyRequest();
            if (xid == 0)
            {
                return result;
            }
            // Keeps only packets carrying this scan's Xid. Of those, each successful Identify
            // response becomes one entry, so a device answering twice is listed twice.
            IEnumerable<ProfinetIoPacket> received = StopMonitoringOfDcpFrames(xid);
            foreach (ProfinetIoPacket packet in received)
            {
                DcpFrame frame = (DcpFrame)packet.Frame;
                if (frame.Id != DcpFrame.ServiceId.Identify || !frame.Success || frame.Type != DcpFrame.ServiceType.Response)
                {
                    continue;
                }
                ProfinetOnlineDeviceInformation deviceInfo = GetOnlineDeviceInfo(packet, frame);
                list.Add(deviceInfo);
            }
            return result;
        }

        private DcpResponse ExclusivelySendDcpRequestAndWaitForResponse(PhysicalAddress destination, DcpFrame frame)
        {
            StartMonitoringOfDcpFrames();
            // Xid 0 means the frame was not sent; the result then stays None and the wait is
            // skipped.
            uint xid = ProfinetIoPacket.SendDcpRequest(networkAdapter, destination, frame);
            DcpFrame responseFrame = null;
            DcpResponse result = DcpResponse.None;
            if (xid != 0)
            {
                // Waits up to 4 s in total for a response with this request's Xid. Frames that do
                // not match are skipped, and no match in time gives Timeout.
                Stopwatch waitTimer = Stopwatch.StartNew();
                while (responseFrame == null)
                {
                    long remaining = 4000 - waitTimer.ElapsedMilliseconds;
                    if (remaining <= 0 || !dcpReceived.WaitOne((int)remaining))
                    {
                        result = DcpResponse.Timeout;
                        break;
                    }
                    IList<ProfinetIoPacket> received;
                    // Swaps the list out and resets the event under the same lock the handler
                    // uses. A packet arriving right after the swap therefore sets the event again
                    // and is seen on the next pass.
                    lock (dcpFramesLockObject)
                    {
                        received = dcpFrames;
                        dcpFrames = new List<ProfinetIoPacket>();
                        dcpReceived.Reset();
                    }
                    foreach (ProfinetIoPacket packet in received)
                    {
                        DcpFrame candidate = (DcpFrame)packet.Frame;
                        if (candidate.Type != DcpFrame.ServiceType.Response || candidate.Xid != xid)
                        {
                            continue;
                        }
                        responseFrame = candidate;
                        break;
                    }
                }
            }
            // Ends the monitoring window so the handler stops collecting.
            lock (dcpFramesLockObject)
            {
                dcpFrames = null;
            }
            if (responseFrame != null)
            {
                // A successful frame counts as Success only if every block is a ControlResponse of
                // at least 7 bytes with a zero byte at offset 6; any other block gives
                // UnknownError. A successful frame with no blocks stays Success.
                if (responseFrame.Success)
                {
                    result = DcpResponse.Success;
                    foreach (var block in responseFrame.Blocks)
                    {
                        if (block.Type != DcpBlock.DcpBlockType.ControlResponse || block.Length < 7 || block.Data[6] != 0)
                        {
                            result = DcpResponse.UnknownError;
                            break;
                        }
                    }
                }
                else
                {
                    result = DcpResponse.UnknownError;
                }
            }
            return result;
        }

        private void OnNetworkAdapterPacketReceived(object sender, RawNetworkPacketReceivedEventArgs eventArgs)
        {
            byte[] packetData = eventArgs.Data;
            // Runs on the adapter's receive path. Non-PROFINET EtherTypes, malformed DCP data and
            // non-DCP frame ids are all dropped before the lock is taken.
            if (EthernetHelper.GetEtherType(packetData) != EtherType.Profinet)
            {
                return;
            }
            ProfinetIoPacket packet;
            try
            {
                packet = new ProfinetIoPacket(packetData);
            }
            catch (ArgumentException)
            {
                return;
            }
            if (packet.FrameType != ProfinetFrameType.DiscoveryAndConfigurationProtocol)
            {
                return;
            }
            lock (dcpFramesLockObject)
            {
                // Outside a window the list is null and the packet is discarded, though the event
                // is still set; StartMonitoringOfDcpFrames resets it before the next use.
                dcpFrames?.Add(packet);
                dcpReceived.Set();
            }
        }

        private uint SendDcpIdentifyRequest()
        {
            // Sent to MacDcpIdentify; the fixed one-second sleep is the window in which all
            // answers are collected.
            uint xid = ProfinetIoPacket.SendDcpRequest(networkAdapter, ProfinetIoPacket.MacDcpIdentify, DcpFrame.CreateIdentRequest());
            try
            {
                Thread.Sleep(1000);
            }
            catch (ThreadInterruptedException)
            {
                xid = 0;
            }
            return xid;
        }

        private DcpResponse SendDcpRequestAndWaitForResponse(PhysicalAddress destination, DcpFrame frame)
        {
            // Unlike Scan, any failure here is reported as UnknownError.
            semaphore.WaitOne();
            try
            {
                return ExclusivelySendDcpRequestAndWaitForResponse(destination, frame);
            }
            catch (Exception)
            {
                return DcpResponse.UnknownError;
            }
            finally
            {
                semaphore.Release();
            }
        }

        private void StartMonitoringOfDcpFrames()
        {
            lock (dcpFramesLockObject)
            {
                // Opens the adapter on demand when no Reserve has done so, without changing the
                // reservation count.
                if (!networkAdapter.IsOpen)
                {
                    networkAdapter.Open();
                }
                // A fresh list and a reset event discard anything left over from earlier traffic.
                dcpFrames = new List<ProfinetIoPacket>();
                dcpReceived.Reset();
            }
        }

        private IEnumerable<ProfinetIoPacket> StopMonitoringOfDcpFrames(uint xid)
        {
            lock (dcpFramesLockObject)
            {
                // Throws if no window is open; Scan turns this into an empty result through its
                // catch.
                if (dcpFrames == null)
                {
                    throw new InvalidOperationException("StartMonitoringOfDcpFrames has not been called.");
                }
                List<ProfinetIoPacket> received = dcpFrames.Where(candidate => ((DcpFrame)candidate.Frame).Xid == xid).ToList();
                dcpFrames = null;
                return received;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Closes the adapter regardless of outstanding reservations.
                semaphore.Dispose();
                networkAdapter.PacketReceived -= OnNetworkAdapterPacketReceived;
                networkAdapter.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
