using System;
using System.Xml.Serialization;
using BelneVel.Dtms.ArcLink.Resources;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.ErrorHandling;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.ErrorHandling;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.ArcLink
{
    /// <summary>
    /// Simulated ArcLink communication channel without actual bus implementation.
    /// </summary>
    [BusProtocol(BusProtocols.ArcLink)]  // Nur ArcLink
    public class ArcLinkCommunicationChannel : CommunicationChannelBase
    {
        /// <summary>
        /// Inform the FDT framework that no bus communication needs to be established in
        /// order to interact with the devices connected to this communication channel.
        /// </summary>
        /// <remarks>
        /// Since this communication channel is not able to connect, the FDT framework
        /// will take necessary measures to ensure that the Connect and Disconnect
        /// methods will never be called (see <see cref="Connect()"/> and <see cref="Disconnect()"/>).
        /// </remarks>
        public override bool CanConnect
        {
            // Since this is false, the framework never calls Connect or Disconnect, which is why
            // they can simply throw.
            get { return false; }
        }

        /// <summary>
        /// Inform the FDT framework that the connection to the underlying bus system
        /// cannot be torn down. Since this communication channel does not support to
        /// be torn down, getting the value of this flag has no meaning in this
        /// implementation.
        /// </summary>
        /// <remarks>
        /// Since this communication channel is not able to disconnect, the FDT
        /// framework will always call the method <see cref="Connect()"/> prior
        /// performing a bus operation and ignore the implementation of the method
        /// <see cref="Disconnect()"/>.
        /// </remarks>
        /// <exception cref="NotSupportedException">Always.</exception>
        public override bool CanDisconnect
        {
            // Throws rather than returning a value; any code that reads this flag must expect
            // NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Inform the FDT framework whether the communication channel is connected to
        /// the underlying bus system. Since this communication channel does not need
        /// to be connected to interact with the devices this flag is always false.
        /// </summary>
        /// <remarks>
        /// Since no connection needs to be established, it is always assumed that this
        /// communication channel is not connected even though there are device DTMs
        /// connected to it and performing bus operations.
        /// </remarks>
        public override bool IsConnected
        {
            // Always false, even while devices are attached and working.
            get { return false; }
        }

        /// <summary>
        /// Check whether the device DTM described by the given DTM reference may be added.
        /// </summary>
        /// <param name="dtm">DTM reference surrogate object pointing to any kind of DTM.</param>
        /// <remarks>
        /// Only one device DTM may be connected to this communication channel.
        /// </remarks>
        public override bool CanAdd(IDtm dtm)
        {
            // Only one device DTM is supported
            if (Children.Count == 0)
            {
                // An empty channel accepts any DTM; the dtm argument itself is not examined.
                return true;
            }

            // When a child already exists, this does not return false; it throws a localized
            // exception, so the UI gets the "OnlyOneDeviceSupported" message text.
            var message = Helper.CreateLocalizableException(
                "OnlyOneDeviceSupported");

            throw message;
        }

        /// <summary>
        /// Check whether the device DTM given by the specified DTM reference may be removed.
        /// </summary>
        /// <param name="dtm">DTM reference surrogate object pointing to any kind of DTM.</param>
        /// <remarks>This method is called before any device DTM is removed from the network.</remarks>
        public override bool CanRemove(IDtm dtm)
        {
            // nothing to do in this implementation
            return true;
        }

        /// <summary>
        /// Cancel a running bus operation at the first opportunity.
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        public override void CancelScan()
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <summary>
        /// Establish a bus connection.
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        /// <remarks>This method is called as result of a Connect request from the FDT client.</remarks>
        public override void Connect()
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <summary>
        /// Establish a bus connection.
        /// </summary>
        /// <param name="busProtocol">Bus protocol identifier.</param>
        /// <param name="fieldbusFrame">Connect request.</param>
        /// <param name="communicationReference">
        /// An identifier to correlate the connect request with the resulting connect request confirmation frame.
        /// </param>
        /// <returns>Connect request confirmation.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        /// <remarks>This method is called as result of a connect request from a child device DTM.</remarks>
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            // No fieldbus frames are handled, so there are no error frames to create.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Terminate a bus connection.
        /// </summary>
        /// <remarks>This method is only called if the flag <see cref="CanDisconnect"/> is set 'true'.</remarks>
        /// <exception cref="NotSupportedException">Always.</exception>
        public override void Disconnect()
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <summary>
        /// Terminate a bus connection.
        /// </summary>
        /// <param name="fieldbusFrame">fieldbus frame to be sent to the station with the given station address.</param>
        /// <returns>received fieldbus frame.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <inheritdoc />        
        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            // No frames are sent, so there is no reference to correlate.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }

        /// <summary>
        /// Scan the bus for slave stations.
        /// </summary>
        /// <param name="busProtocol">Bus protocol to use.</param>
        /// <returns>Scan request confirmation.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            // Scanning is not offered; the single device is added by hand.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transact a fieldbus frame (send request, receive response).
        /// </summary>
        /// <exception cref="NotSupportedException">Always.</exception>
        /// <param name="fieldbusFrame">fieldbus frame to send.</param>
        /// <returns>received fieldbus frame.</returns>
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            // nothing to do in this implementation
            throw new NotSupportedException();
        }
    }
}
