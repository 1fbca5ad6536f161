/*
 * Communication channel for the programmable focusing bus protocol that accepts any child DTM but
 * never communicates. CanConnect and IsConnected always return false, while reading CanDisconnect
 * throws. Every connect, disconnect, scan, cancel, frame parsing, error frame, reference lookup
 * and transaction member throws NotSupportedException, so callers must check CanConnect or
 * IsConnected before trying to communicate.
 */
using System;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.ProgrammableFocusing
{
    [BusProtocol(BusProtocols.ProgrammableFocusing)]
    public class ProgrammableFocusingChannel : CommunicationChannelBase
    {
        /// <summary>
        /// Accepts any DTM without inspecting it.
        /// </summary>
        public override bool CanAdd(global::Jigfdt.Fdt100.IDtm dtm)
        {
            return true;
        }

        public override bool CanConnect
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reading this property throws, unlike CanConnect, so callers cannot query it safely.
        /// </summary>
        public override bool CanDisconnect
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Allows any DTM to be removed without a check.
        /// </summary>
        public override bool CanRemove(global::Jigfdt.Fdt100.IDtm dtm)
        {
            return true;
        }

        public override void CancelScan()
        {
            throw new NotSupportedException();
        }

        public override void Connect()
        {
            throw new NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable Connect(BusProtocols busProtocol, System.Xml.Serialization.IXmlSerializable fieldbusFrame, System.Guid communicationReference)
        {
            throw new NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable CreateErrorFrame(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override void Disconnect()
        {
            throw new NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable Disconnect(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No communication reference exists, because no connection is ever made.
        /// </summary>
        public override Guid GetCommunicationReference(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override bool IsConnected
        {
            get
            {
                // Always false, which matches CanConnect being false.
                return false;
            }
        }

        public override System.Xml.Serialization.IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable Scan(BusProtocols busProtocol)
        {
            throw new NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable Transact(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }
    }
}
