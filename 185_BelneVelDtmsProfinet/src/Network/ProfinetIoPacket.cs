/*
 * Wraps an Ethernet packet that carries a PROFINET frame: the Ethernet header, a 2-byte frame id
 * and, for ids in the DCP range, a parsed DcpFrame. The public constructor parses received
 * packets. SendDcpRequest assembles outgoing DCP requests, choosing the frame id from the service,
 * and sends them through EthernetHelper.
 */
using System;
using System.Net.NetworkInformation;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Profinet.Network.DeviceProxy;

namespace BelneVel.Dtms.Profinet.Network
{
    public class ProfinetIoPacket : IEthernetPacket
    {
        public ProfinetIoPacket(byte[] data)
        {
            EthernetHeader = new EthernetHeader(data);
            int addr = EthernetHeader.Length;
            // The frame id follows the Ethernet header; the ref overload moves addr past it to
            // where the frame body starts.
            Id = EthernetHelper.ReadUshort(data, ref addr);
            if (FrameType == ProfinetFrameType.DiscoveryAndConfigurationProtocol)
            {
                Frame = new DcpFrame(data, addr);
            }
            else
            {
                // Only DCP frames are parsed; other frame types keep a null Frame, so Length and
                // CopyTo apply to DCP packets.
                Frame = null;
            }
        }

        private ProfinetIoPacket()
        {
        }

        public EthernetHeader EthernetHeader { get; private set; }

        public int Length
        {
            get { return EthernetHeader.Length + 2 + Frame.Length; }
        }

        public void CopyTo(byte[] data)
        {
            EthernetHeader.CopyTo(data, 0);
            int addr = EthernetHeader.Length;
            EthernetHelper.Write(data, ref addr, Id);
            Frame.CopyTo(data, addr);
        }
        public IProfinetFrame Frame { get; private set; }

        public ProfinetFrameType FrameType
        {
            get
            {
                // Ranges are tested in ascending order, so each test only needs an upper bound.
                // For example, 0xFEFE passes every limit up to 0xFEFB and lands in
                // DiscoveryAndConfigurationProtocol.
                if (Id <= 0x00FF)
                {
                    return ProfinetFrameType.TimeSynchronization;
                }
                if (Id <= 0x7FFF)
                {
                    return ProfinetFrameType.RealTimeClass3;
                }
                if (Id <= 0xBFFF)
                {
                    return ProfinetFrameType.RealTimeClass2;
                }
                if (Id <= 0xFBFF)
                {
                    return ProfinetFrameType.RealTimeClass1;
                }
                if (Id <= 0xFCFF)
                {
                    return ProfinetFrameType.AcyclicTransmissionHigh;
                }
                if (Id <= 0xFDFF)
                {
                    return ProfinetFrameType.Unknown;
                }
                if (Id <= 0xFEFB)
                {
                    return ProfinetFrameType.AcyclicTransmissionLow;
                }
                if (Id <= 0xFEFF)
                {
                    return ProfinetFrameType.DiscoveryAndConfigurationProtocol;
                }
                return ProfinetFrameType.Unknown;
            }
        }

        public ushort Id { get; private set; }

        internal static uint SendDcpRequest(INetworkAdapter adapter, PhysicalAddress destination, DcpFrame frame)
        {
            ushort id;
            // Every id chosen here lies in 0xFEFC to 0xFEFF, which FrameType classifies as DCP;
            // any other service or type throws InvalidOperationException.
            switch (frame.Id)
            {
                case DcpFrame.ServiceId.Get:
                case DcpFrame.ServiceId.Set:
                    id = 0xFEFD;
                    break;
                case DcpFrame.ServiceId.Hello:
                    id = 0xFEFC;
                    break;
                case DcpFrame.ServiceId.Identify:
                    switch (frame.Type)
                    {
                        case DcpFrame.ServiceType.Request:
                            id = 0xFEFE;
                            break;
                        case DcpFrame.ServiceType.Response:
                            id = 0xFEFF;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                    break;
                default:
                    throw new InvalidOperationException();
            }
            ProfinetIoPacket packet = new ProfinetIoPacket
            {
                EthernetHeader = new EthernetHeader(adapter.MacAddress, destination, EtherType.Profinet),
                Id = id,
                Frame = frame
            };
            // Returns the frame's Xid on success and 0 if sending failed, and callers treat 0 as
            // not sent.
            if (!EthernetHelper.Send(adapter, packet))
            {
                return 0;
            }
            return frame.Xid;
        }

        private static int ProfinetOui = 0x010ECF;

        /// <summary>
        /// These are fixed destination addresses built from ProfinetOui with different suffixes;
        /// DcpClient sends identify requests to MacDcpIdentify.
        /// </summary>
        public static readonly PhysicalAddress MacDcpHello = EthernetHelper.CreatePhysicalAddress(ProfinetOui, 0x00000001);
        public static readonly PhysicalAddress MacDcpIdentify =
            EthernetHelper.CreatePhysicalAddress(ProfinetOui, 0x00000000);
    }
}
