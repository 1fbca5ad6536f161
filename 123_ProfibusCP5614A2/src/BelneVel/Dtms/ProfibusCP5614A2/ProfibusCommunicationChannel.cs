/*
 * Communication channel of the gateway DTM that only keeps track of child devices. It cannot
 * connect or carry fieldbus traffic, and every communication, frame or scan call throws
 * NotSupportedException. Add and remove permission is delegated to the owning
 * ProfibusCommunicationDtm. Child added and removed events are forwarded to that owner, so it
 * keeps one device-settings entry per child system tag. The owner must be a
 * ProfibusCommunicationDtm, or the cast in CommunicationDtm fails.
 */
using System;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.ProfibusCP5614A2
{
    [BusProtocol(BusProtocols.EtherCat)]
    [BusProtocol(BusProtocols.Profibus)]
    internal class ProfibusCommunicationChannel : CommunicationChannelBase
    {
        #region Properties

        /// <summary>
        /// The cast runs on every access and throws InvalidCastException if the owner is a non-null
        /// DTM of another type.
        /// </summary>
        private ProfibusCommunicationDtm CommunicationDtm
        {
            get { return (ProfibusCommunicationDtm)Owner; }
        }


        /// <summary>
        /// CanConnect, CanDisconnect and IsConnected all report false, in line with Connect and
        /// Disconnect throwing.
        /// </summary>
        public override bool CanConnect
        {
            get { return false; }
        }


        public override bool CanDisconnect
        {
            get { return false; }
        }


        public override bool IsConnected
        {
            get { return false; }
        }


        #endregion

        #region Methods

        public override bool CanAdd(IDtm dtm)
        {
            return CommunicationDtm.CanAdd(dtm);
        }


        public override bool CanRemove(IDtm dtm)
        {
            return CommunicationDtm.CanRemove(dtm);
        }


        /// <summary>
        /// The channel has no transport, so every override from here through Transact throws
        /// NotSupportedException instead of returning a frame or reference.
        /// </summary>
        public override void CancelScan()
        {
            throw new NotSupportedException();
        }


        public override void Connect()
        {
            throw new NotSupportedException();
        }


        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            throw new NotSupportedException();
        }


        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }


        public override void Disconnect()
        {
            throw new NotSupportedException();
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

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribing in the constructor ties the owner's device settings to this channel's child
        /// list from the first child onward. The handlers are not detached anywhere in this class.
        /// </summary>
        public ProfibusCommunicationChannel()
        {
            base.ChildAdded += ProfibusCommunicationChannel_OnChildAdded;
            base.ChildRemoved += ProfibusCommunicationChannel_OnChildRemoved;
        }

        #endregion

        #region Events handling

        /// <summary>
        /// Creates a settings entry in the owner, keyed by the new child's system tag, with the
        /// lowest free device id.
        /// </summary>
        private void ProfibusCommunicationChannel_OnChildAdded(object sender, DtmEventArgs e)
        {
            CommunicationDtm.AddChild(e.SystemTag);
        }


        /// <summary>
        /// Drops the owner's settings entry for the removed child's system tag; an unknown tag is
        /// ignored.
        /// </summary>
        private void ProfibusCommunicationChannel_OnChildRemoved(object sender, DtmEventArgs e)
        {
            CommunicationDtm.RemoveChild(e.SystemTag);
        }

        #endregion
    }
}
