namespace BelneVel.Dtms.EtherCat
{
    using System;
    using System.Xml.Serialization;
    using Base.Attributes;
    using Base.Base;
    using Base.HelperClasses;
    using Base.Interfaces;
    using Base.Invokation;
    using Common;
    using Common.Xml.FDTEtherCATCommunicationSchema;
    using Common.Xml.FDTEtherCATScanIdentSchema;
    using Jigfdt.Fdt100;
    using UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

    /// <summary>
    /// This class represents the Communication over EtherCAT.
    /// </summary>
    [BusProtocol(BusProtocols.EtherCAT, PhysicalLayers.Ethernet)]
    internal class EBusBackPlaneChannel : CommunicationChannelBase
    {
        /// <summary>
        /// Specifies, if this logical channel is connected.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Disconnects the logical channel for the EBusBackPlane.
        /// </summary>
        /// <param name="fieldbusFrame">A frame containing the disconnect command.</param>
        /// <returns>A frame containing the response to the disconnect command.</returns>
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            // The frame must be an FDTEtherCATCommunicationRoot holding a DisconnectRequest,
            // otherwise the cast or the member access below throws.
            FDTEtherCATCommunicationRoot message = (FDTEtherCATCommunicationRoot)fieldbusFrame;

            // Disconnecting a child means asking the owner to drop that child's communication
            // reference, using the reference from the request.
            FDTEtherCATCommunicationRoot response = 
                (FDTEtherCATCommunicationRoot)Owner.Transact(
                    new FDTEtherCATCommunicationRoot
                        {
                            RemoveCommunicationReferenceRequest = new RemoveCommunicationReferenceRequest
                                                                      {
                                communicationReference =
                                    message.DisconnectRequest
                                    .communicationReference
                            }
                        });

            // A null from the owner is passed on as null rather than as a response frame that
            // carries an error.
            if (response == null)
            {
                return null;
            }

            if (response.RemoveCommunicationReferenceResponse == null)
            {
                return CreateErrorFrame(fieldbusFrame);
            }

            // The response echoes the reference from the request and passes on the owner's error,
            // which is null when the removal succeeded.
            return
                new FDTEtherCATCommunicationRoot
                    {
                        DisconnectResponse = new DisconnectResponse
                                                 {
                            communicationReference =
                                message.DisconnectRequest.communicationReference,
                            fdt_CommunicationError =
                                response.RemoveCommunicationReferenceResponse
                                .fdt_CommunicationError
                        }
                    };
        }

        /// <summary>
        /// Implements additional functionality in child classes, which is executed when the
        /// <see cref="CommunicationChannelBase.AddChild(string, IDtm)"/> method is called.
        /// </summary>
        /// <remarks>
        /// The OnDtmChildAdded method is tunneled through to the topology editor of the parent DTM,
        /// if the parent DTM provides one.
        /// </remarks>
        /// <param name="childsystemTag">The SystemTag of the child to be added.</param>
        /// <param name="dtm">The child to be added.</param>
        protected override void OnAddChild(string childsystemTag, IDtm dtm)
        {
            // execute functions in base classes
            base.OnAddChild(childsystemTag, dtm);
            // Only a parent DTM that implements IEtherCatCommunicationDtm gets notified; for any
            // other parent the notification is skipped silently.
            var editor = Owner.ParentDtm as IEtherCatCommunicationDtm;
            if (editor != null)
            {
                // The notification goes through Invoke with this channel's SystemPath, so the
                // editor can find which channel gained the child.
                this.Invoke<string, string>(editor.OnDtmChildAdded, SystemPath, childsystemTag);
            }
        }

        /// <summary>
        /// Implements additional functionality in child classes, which is executed when the
        /// <see cref="IDtmBase.RemoveChild(Jigfdt.Fdt100.IDtm)"/> method is called.
        /// </summary>
        /// <remarks>
        /// The OnDtmChildRemoved method is tunneled through to the topology editor of the parent DTM,
        /// if the parent DTM provides one.
        /// </remarks>
        /// <param name="childsystemTag">The SystemTag of the child to be removed.</param>
        /// <param name="dtm">The child to be removed.</param>
        protected override void OnRemoveChild(string childsystemTag, IDtm dtm)
        {
            // execute functions in base classes
            base.OnRemoveChild(childsystemTag, dtm);
            // Same rule as in OnAddChild: a parent without the EtherCAT editor interface gets no
            // notification.
            var editor = Owner.ParentDtm as IEtherCatCommunicationDtm;
            if (editor != null)
            {
                // The removal is reported only after the base class has handled it.
                this.Invoke<string, string>(editor.OnDtmChildRemoved, SystemPath, childsystemTag);
            }
        }

        /// <summary>
        /// Marks the logical host channel for the EBusBackPlane as connected.
        /// </summary>
        public override void Connect()
        {
            // This only sets the local flag; no frame is exchanged with the owner.
            this.isConnected = true;
        }
        /// <summary>
        /// Marks the logical host channel for the EBusBackPlane as disconnected.
        /// </summary>
        public override void Disconnect()
        {
            // This only clears the local flag; child references registered with the owner stay in
            // place.
            this.isConnected = false;
        }
        /// <summary>
        /// Indicates wether the logical channel can be disconnected.
        /// </summary>
        public override bool CanDisconnect
        {
            get { return true; }
        }
        /// <summary>
        /// Indicates, wether the logical host channel is already connected.
        /// </summary>
        public override bool IsConnected
        {
            get { return this.isConnected; }
        }

        /// <summary>
        /// Determines whether an add command can be executed.
        /// </summary>
        /// <param name="dtm">The object to add.</param>
        /// <returns>
        /// True, if the add command can be executed; false otherwise.
        /// </returns>
        public override bool CanAdd(IDtm dtm)
        {
            // Any DTM is accepted as a child; no type or protocol check is made here.
            return true;
        }

        /// <summary>
        /// Determines whether a remove command can be executed.
        /// </summary>
        /// <param name="dtm">The object to remove.</param>
        /// <returns>
        /// True, if the remove command can be executed; false otherwise.
        /// </returns>
        public override bool CanRemove(IDtm dtm)
        {
            return true;
        }

        /// <summary>
        /// Performs the EBusScan.
        /// </summary>
        /// <param name="busProtocol">The bus protocol to scan for.</param>
        /// <returns>
        /// A frame containing the scan result.
        /// </returns>
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            // The request carries the owner's own communication reference, so the owner must be a
            // GenericEtherCatDeviceDtm; any other owner type makes this cast throw. The
            // busProtocol argument is not used.
            FDTEtherCATCommunicationRoot response = (FDTEtherCATCommunicationRoot)Owner.Transact(
                new FDTEtherCATCommunicationRoot
                    {
                        EBusScanRequest = new EBusScanRequest
                                              {
                                                  communicationReference = ((GenericEtherCatDeviceDtm)Owner).CommunicationReference
                    }
                });

            // A missing response, a response without an EBusScanResponse, or one carrying a
            // communication error all collapse to null, so callers cannot tell a failed scan from
            // a transport failure.
            if ((response == null) || 
                (response.EBusScanResponse == null) ||
                (response.EBusScanResponse.fdt_CommunicationError != null))
            {
                return null;
            }
            // Only the scan identifications are copied into a new scan ident root; the rest of the
            // scan response is dropped.
            return 
                new FDTEtherCATScanIdentRoot
                    {
                        ScanIdentifications = response.EBusScanResponse.ecatscan_ScanIdentifications
                    };
        }

        /// <summary>
        /// Cancels the Scan.
        /// </summary>
        public override void CancelScan()
        {
        }

        /// <summary>
        /// Specifies whether connecting may be requested or not.
        /// </summary>
        public override bool CanConnect
        {
            get { return true; }
        }

        /// <summary>
        /// Connects the logical channel for the EBusBackPlane.
        /// </summary>
        /// <param name="busProtocol">The connection specific bus protocol.</param>
        /// <param name="fieldbusFrame">Parameters for accessing the connected child.</param>
        /// <param name="communicationReference">The key for accessing the EBus.</param>
        /// <returns>A frame containing a communication reference for addressing the connected slave.</returns>
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            // Connecting is attempted only once the owner reports online; if it does not, null is
            // returned and no communication reference is registered.
            if (!Owner.WaitUntilOnline())
            {
                return null;
            }

            // The child's reference is registered with the owner under the owner's own
            // communication reference and the system tag from the connect request. The frame must
            // be an FDTEtherCATCommunicationRoot with a ConnectRequest, or the cast or member
            // access throws.
            FDTEtherCATCommunicationRoot result = (FDTEtherCATCommunicationRoot)Owner.Transact(
                                  new FDTEtherCATCommunicationRoot
                                  {
                                      AddCommunicationReferenceRequest =
                                          new AddCommunicationReferenceRequest
                                          {
                                              communicationReference =
                                                  ((GenericEtherCatDeviceDtm)Owner)
                                                  .CommunicationReference,
                                              childCommunicationReference = communicationReference,
                                              fdt_systemTag = ((FDTEtherCATCommunicationRoot)fieldbusFrame).ConnectRequest.fdt_systemTag
                                          }
                                  });
            if (result == null)
            {
                return null;
            }

            if (result.AddCommunicationReferenceResponse == null)
            {
                return CreateErrorFrame(fieldbusFrame);
            }

            // The response echoes the caller's child reference and passes on any error the owner
            // reported, so a non-null response can still describe a failed connect. The
            // isConnected flag is not touched here.
            return
                new FDTEtherCATCommunicationRoot
                    {
                        ConnectResponse = new ConnectResponse()
                                              {
                                                  communicationReference = communicationReference,
                                                  fdt_CommunicationError = result.AddCommunicationReferenceResponse.fdt_CommunicationError
                                              }
                    };
        }

        /// <summary>
        /// Transacts with the module.
        /// </summary>
        /// <param name="fieldbusFrame">A field bus frame containing possible parameters.</param>
        /// <returns>A frame containing the response.</returns>
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            // Frames are handed to the owner unchanged and its response is returned as is,
            // including null.
            return Owner.Transact(fieldbusFrame);
        }

        /// <summary>
        /// Gets the CommunicationReference from field bus specific frame (e.g. HART, EtherCAT...)
        /// </summary>
        /// <param name="fieldbusFrame">Field bus specific frame.</param>
        /// <returns>The CommunicationReference.</returns>
        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            // The frame itself must supply the reference; this channel adds no EtherCAT-specific
            // lookup.
            return fieldbusFrame.GetCommunicationReference();
        }

        /// <summary>
        /// Parses the fieldbusFrame according to the given BusProtocol.
        /// </summary>
        /// <param name="busProtocol">A BusProtocol according to the underlying physical channel.</param>
        /// <param name="fieldbusFrame">A string to parse the frame from.</param>
        /// <returns>A parsed frame.</returns>
        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            // The busProtocol argument is ignored, and every frame is parsed as EtherCAT
            // communication XML.
            return FDTEtherCATCommunicationRoot.Parse(fieldbusFrame);
        }

        /// <summary>
        /// Creates a default error frame as response to a corrupt receive frame.
        /// </summary>
        /// <param name="fieldbusFrame">The frame with containing the request.</param>
        /// <returns>A default frame containing a default error.</returns>
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            return fieldbusFrame.CreateDefaultErrorFrame();
        }
    }
}
