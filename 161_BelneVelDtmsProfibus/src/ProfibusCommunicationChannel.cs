using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Profibus
{
    /// <summary>
    /// The PROFIBUS channel of an EtherCAT-PROFIBUS gateway: it holds the PROFIBUS devices of the
    /// gateway and hands additions and removals to the gateway, which maps them into its EtherCAT
    /// configuration. The gateway carries no acyclic device communication of its own.
    /// </summary>
    [BusProtocol(BusProtocols.Profibus)]
    public class ProfibusCommunicationChannel : CommunicationChannelBase
    {
        private bool isConnected;

        /// <summary>
        /// Owner must be an EtherCatProfibusGatewayDtmBase; any other owner makes this cast throw
        /// InvalidCastException.
        /// </summary>
        private EtherCatProfibusGatewayDtmBase GatewayDtm
        {
            get { return (EtherCatProfibusGatewayDtmBase)Owner; }
        }

        public override bool CanConnect
        {
            get { return true; }
        }

        public override bool CanDisconnect
        {
            get { return true; }
        }

        public override bool IsConnected
        {
            get { return isConnected; }
        }

        public override bool CanAdd(IDtm dtm)
        {
            return GatewayDtm.CanAdd(dtm);
        }

        public override bool CanRemove(IDtm dtm)
        {
            return GatewayDtm.CanRemove(dtm);
        }

        /// <summary>
        /// The gateway does not scan its PROFIBUS side, so there is never a running scan to cancel.
        /// </summary>
        public override void CancelScan()
        {
            throw new NotSupportedException();
        }

        public override void Connect()
        {
            isConnected = true;
        }

        /// <summary>
        /// Device connections through the gateway are not offered; the devices' data reaches the
        /// controller through the gateway's process data only.
        /// </summary>
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No frames are parsed by this channel, so there is no frame to answer with an error.
        /// </summary>
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override void Disconnect()
        {
            isConnected = false;
        }

        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            throw new NotSupportedException();
        }

        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The gateway keeps its device settings and PDOs per child, so it is told about each add
        /// and remove.
        /// </summary>
        protected override void OnAddChild(string childsystemTag, IDtm dtm)
        {
            GatewayDtm.AddChild(childsystemTag);
        }

        protected override void OnRemoveChild(string childsystemTag, IDtm dtm)
        {
            GatewayDtm.RemoveChild(childsystemTag);
        }
    }
}
