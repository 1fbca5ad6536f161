using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCatEni.Resources;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.EtherCatEni
{
    //
    // Type:
    // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel
    //
    // Description:
    // This class represents the EtherCat FDT/DTM-Communication-Channel. 
    // 
    [BusProtocol(BusProtocols.EtherCAT)]
    public class EtherCatEniCommunicationChannel : CommunicationChannelBase
    {
        /// <summary>
        /// The channel never connects, so the framework never reaches the online members below that
        /// all throw NotSupportedException.
        /// </summary>
        public override bool CanConnect
        {
            get { return false; }
        }


        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Connect [Method][Override]
        //
        // Description:
        // Connects the communication-channel to the communication-network.
        // 
        // 
        // May throw exceptions because method is called only if CanConnect==True, see 
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CanConnect[Get] for more information
        //
        public override void Connect()
        {
            // Live bus communication is not offered; this only runs if a caller ignores
            // CanConnect.
            throw new NotSupportedException();
        }




        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Disconnect [Method][Override]
        //
        // Description:
        // Disconnects the communication-channel from the communication-network.
        // 
        // 
        // May throw exceptions because method is called only if CanDisconnect==True, see 
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CanDisconnect[Get] for more information
        //
        public override void Disconnect()
        {
            // Reached only if a caller ignores CanDisconnect, which is always false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always false, matching IsConnected, since no connection can ever be opened.
        /// </summary>
        public override bool CanDisconnect
        {
            get { return false; }
        }



        /// <summary>
        /// No connection is ever made, so this stays false for the whole lifetime of the channel.
        /// </summary>
        public override bool IsConnected
        {
            get { return false; }
        }
        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CanAdd [Method][Override](Jigfdt.Fdt100.IDtm)
        //
        // Description:
        // Checks, if adding a DTM is allowed.
        //
        // 
        // Parameters:
        // "dtm"
        // The DTM which shall be added.
        //
        // 
        // Returns:
        // If adding of the DTM is allowed return true else false.
        //
        public override bool CanAdd(IDtm dtm)
        {
            // Only one device may sit under the channel, because GetContentOfConfigurationFile
            // reads the network file from Children[0] alone; a second add is refused.
            return Children.Count == 0;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CanRemove [Method][Override](Jigfdt.Fdt100.IDtm)
        //
        // Description:
        // Checks, if removing of a DTM is allowed.
        //
        // 
        // Parameters:
        // "dtm"
        // The DTM which shall be removed.
        //
        // 
        // Returns:
        // If removing of the DTM is allowed return true else false.
        //
        public override bool CanRemove(IDtm dtm)
        {
            // Removal is always allowed, which frees the single slot for another device.
            return true;
        }
        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Scan [Method][Override](BelneVel.Dtms.Common.BusProtocols)
        //
        // Description:
        // Scans the communication network for connected devices.
        //
        // 
        // Parameters:
        // "busProtocol"
        // The BelneVel.Dtms.Common.BusProtocols value which specifies the underlying communication network.
        //
        // 
        // Returns:
        // Returns a fieldbus frame including information about all participants in the network.
        //
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            // No bus scan exists, because no live connection can be made.
            throw new NotSupportedException();
        }


        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CancelScan [Method][Override]
        //
        // Description:
        // Cancels the running scan.
        //
        public override void CancelScan()
        {
            // No scan can ever run, so there is nothing to cancel.
            throw new NotSupportedException();
        }


        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.ParseFieldbusFrame [Method][Override](BelneVel.Dtms.Common.BusProtocols,System.String)
        //
        // Description:
        // Creates an instance of the BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot class from a string.
        //
        // 
        // Parameters:
        // "busProtocol"
        // The BelneVel.Dtms.Common.BusProtocols
        //
        // 
        // "fieldbusFrame"
        // The string representation of the BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot
        //
        // 
        // Returns:
        // A new instance of the BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot class
        //
        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            // Fieldbus frames are only used for online traffic, which this channel does not
            // support.
            throw new NotSupportedException();
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.GetCommunicationReference [Method][Override](System.Xml.Serialization.IXmlSerializable)
        //
        // Description:
        // Returns the CommunicationReference from a BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot
        //
        // 
        // Parameters:
        // "fieldbusFrame"
        // The BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot
        //
        // 
        // Returns:
        // A System.Guid with the communication reference
        //
        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            // Never called, because no fieldbus frame is ever produced by this channel.
            throw new NotSupportedException();
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Connect [Method][Override](BelneVel.Dtms.Common.BusProtocols,System.Xml.Serialization.IXmlSerializable,System.Guid)
        //
        // Description:
        // Connects a device with the given fieldbus frame.
        //
        // 
        // Parameters:
        // "busProtocol"
        // The BelneVel.Dtms.Common.BusProtocols value which specifies the underlying communication network.
        //
        // 
        // Returns:
        // Returns a fieldbus frame for connecting
        //
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            // Per-device online connections are not supported; device DTMs report themselves
            // disconnected.
            throw new NotSupportedException();
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Disconnect [Method][Override](System.Xml.Serialization.IXmlSerializable)
        //
        // Description:
        // Disconnects a device with the given fieldbus frame.
        //
        // 
        // Parameters:
        // "fieldbusFrame"
        // The fieldbus frame of the connection.
        //
        // 
        // Returns:
        // Returns a fieldbus frame for Disconnecting
        //
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            // Never reached, because no device connection is ever opened through this channel.
            throw new NotSupportedException();
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.Transact [Method][Override](System.Xml.Serialization.IXmlSerializable)
        //
        // Description:
        // Transact an online function.
        //
        // 
        // Parameters:
        // "fieldbusFrame"
        // The BelneVel.Dtms.Common.Xml.DTMCommunicationFieldbusFrameRootSchema.DTMCommunicationFieldbusFrameRoot
        //
        // 
        // Returns:
        // Returns the result of the transaction
        //
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            // Online functions need a live bus, which this channel never has.
            throw new NotSupportedException();
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniCommunicationChannel.CreateErrorFrame [Method][Override](System.Xml.Serialization.IXmlSerializable)
        //
        // Description:
        // Create an error frame
        //
        // 
        // Parameters:
        // "fieldbusFrame"
        // The fieldbus frame the error belongs to.
        //
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            // No frames are exchanged, so no error frame can be built.
            throw new NotSupportedException();
        }
    }
}
