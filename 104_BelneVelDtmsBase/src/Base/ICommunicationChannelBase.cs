/*
 * Contract for a DTM channel that handles communication for child devices. It joins IChannelBase
 * with the FDT communication, sub-topology, scan and function block data interfaces. It adds child
 * added and removed events, child lists, connect and disconnect calls, transactions on fieldbus
 * frames, and callbacks held per communication reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Base
{
    public interface ICommunicationChannelBase : IChannelBase, IFdtCommunication, IFdtChannelSubTopology, IFdtChannelSubTopology2, IFdtChannelScan, IFdtFunctionBlockData
    {
        event EventHandler<DtmEventArgs> ChildAdded;

        event EventHandler<DtmEventArgs> ChildRemoved;

        bool CanConnect { get; }

        bool CanDisconnect { get; }

        ReadOnlyCollection<IDtm> Children { get; }

        ReadOnlyCollection<string> ChildrenSystemTags { get; set; }

        bool IsConnected { get; }

        /// <summary>
        /// AddCallback, GetCallback and RemoveCallback all use a communication reference Guid as
        /// the key, the same type that GetCommunicationReference returns for a frame.
        /// </summary>
        void AddCallback(Guid communicationReference, IFdtCommunicationEvents callback, BusProtocols busProtocol);

        void CancelScan();

        /// <summary>
        /// Connect and Disconnect each have two overloads: one works on a fieldbus frame and
        /// returns a frame, the other takes no frame and returns nothing.
        /// </summary>
        IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference);

        void Connect();

        IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame);

        void Disconnect();

        IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame);

        IFdtCommunicationEvents GetCallback(Guid communicationReference);

        Guid GetCommunicationReference(IXmlSerializable fieldbusFrame);

        IDtm GetDtmBySystemTag(string systemTag);

        IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame);

        void RemoveCallback(Guid communicationReference);

        IXmlSerializable Scan(BusProtocols busProtocol);

        IXmlSerializable Transact(IXmlSerializable fieldbusFrame);
    }
}
