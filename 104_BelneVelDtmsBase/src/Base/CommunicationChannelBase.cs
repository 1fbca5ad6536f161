namespace BelneVel.Dtms.Base.Base
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Serialization;

    using Syritia.Fdt.Container;

    using JetBrains.Annotations;

    using Jigfdt.Fdt100;

    using BelneVel.Dtms.Base.Actions;
    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Base.Description;
    using BelneVel.Dtms.Base.Enums;
    using BelneVel.Dtms.Base.EventArgs;
    using BelneVel.Dtms.Base.Exceptions;
    using BelneVel.Dtms.Base.HelperClasses;
    using BelneVel.Dtms.Base.Interfaces;
    using BelneVel.Dtms.Base.Invokation;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Xml.DTMDeviceListSchema;
    using BelneVel.Dtms.Common.Xml.DTMProtocolsSchema;
    using BelneVel.Dtms.Common.Xml.FDTBasicChannelParameterSchema;
    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    using BelneVel.Dtms.Common.Xml.FDTTopologyScanRequestSchema;

    /// <summary>
    /// A channel that represents a physical connection of a certain BusProtocol.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class CommunicationChannelBase : ChannelBase, ICommunicationChannelBase
    {
        /// <summary>
        /// Holds a mapping between the communication reference and a certain instance.
        /// </summary>
        private readonly Dictionary<Guid, CommunicationReference> communicationReferences = new Dictionary<Guid, CommunicationReference>();

        /// <summary>
        /// The bus categories.
        /// </summary>
        private BusCategories busCategories;

        /// <summary>
        /// The channel parameters.
        /// </summary>
        private FDTBasicChannelParameterRoot channelParameters;

        /// <summary>
        /// The currently supported protocols.
        /// </summary>
        private string supportedProtocols;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationChannelBase"/> class.
        /// </summary>
        protected CommunicationChannelBase()
        {
            // The channel subscribes to its own ChildRemoved event, so every removal it fires also
            // drops the tag from the children map, even when a subclass or another listener fires
            // the event.
            this.ChildRemoved += this.OnChildRemoved;
        }

        /// <summary>
        /// Is being raised when the parent Dtm received a child Dtm.
        /// </summary>
        public event EventHandler<DtmEventArgs> ChildAdded;

        /// <summary>
        /// Is being raised when the parent Dtm lost a child.
        /// </summary>
        public event EventHandler<DtmEventArgs> ChildRemoved;

        /// <summary>
        /// Gets the child Dtms.
        /// </summary>
        [PublicAPI]
        public ReadOnlyCollection<IDtm> Children
        {
            get
            {
                // Keyed by system tag, so a child reported both by the container and by the local
                // map appears only once in the result.
                var resultChildren = new Dictionary<string, IDtm>();

                // The first pass takes children in the order the container reports them, but only
                // those this channel already tracks; container-only children are not added.
                foreach (var child in FdtHelper.GetChildDtms(this.Owner.Container, this))
                {
                    if (this.children.Keys.Contains(child.Key))
                    {
                        // This lookup can remove the tag from the children map and request a save
                        // when the container no longer knows the DTM.
                        var dtm = this.GetDtmBySystemTag(child.Key);

                        if (dtm != null)
                        {
                            resultChildren.Add(child.Key, dtm);
                        }
                    }
                }

                // ToList takes a snapshot because GetDtmBySystemTag can remove entries from the
                // children map while this loop runs.
                foreach (var child in this.children.ToList())
                {
                    // The second pass appends tracked children the container did not list, after
                    // the container-ordered ones.
                    if (!resultChildren.ContainsKey(child.Key))
                    {
                        var dtm = this.GetDtmBySystemTag(child.Key);

                        if (dtm != null)
                        {
                            resultChildren.Add(child.Key, dtm);
                        }
                    }
                }

                // Children whose DTM cannot be resolved are left out, so the count can be lower
                // than the number of tracked system tags.
                return new ReadOnlyCollection<IDtm>(resultChildren.Values.ToList());
            }
        }

        /// <summary>
        /// Gets or sets the child Dtms.
        /// </summary>
        [DtmPersistency]
        public virtual ReadOnlyCollection<string> ChildrenSystemTags
        {
            get
            {
                var result = new List<string>();

                // Refills an empty children map from the proxy's child list before the tags are
                // read for persistence.
                this.RecoveryChildrenRegistration();

                // Without an owner or container only the local map is used, in dictionary order.
                if (this.Owner != null && this.Owner.Container != null)
                {
                    foreach (var child in FdtHelper.GetChildDtms(this.Owner.Container, this).Keys)
                    {
                        if (this.children.ContainsKey(child))
                        {
                            result.Add(child);
                        }
                    }
                }

                // Tags the container does not report are still persisted, so a child that is not
                // loaded yet is kept across a save.
                foreach (var child in this.children.Keys)
                {
                    if (!result.Contains(child))
                    {
                        result.Add(child);
                    }
                }

                return new ReadOnlyCollection<string>(result);
            }

            set
            {
                // Restoring from persistence keeps only the tags; every DTM is null until
                // GetDtmBySystemTag resolves it from the container on first use.
                this.children.Clear();

                // A duplicate tag in the value throws from Dictionary.Add after the map has
                // already been cleared, which leaves it partly filled.
                foreach (var system in value)
                {
                    this.children.Add(system, null);
                }
            }
        }

        /// <summary>
        /// Gets the dtm by the system tag.
        /// </summary>
        /// <param name="systemTag">The system tag of the dtm.</param>
        /// <returns>The related dtm.</returns>
        /// <exception cref="System.ArgumentNullException">If the system tag is null.</exception>
        public IDtm GetDtmBySystemTag(string systemTag)
        {
            // An empty tag is rejected as well as null, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(systemTag))
            {
                throw new ArgumentNullException("systemTag");
            }

            // Untracked tags give null without asking the container, so only children registered
            // on this channel are resolved.
            if (!this.children.ContainsKey(systemTag))
            {
                return null;
            }

            var result = this.children[systemTag];

            // A null entry means the tag was restored or recovered without an instance; it is
            // resolved from the container on first use.
            if (result == null)
            {
                result = this.GetDtmFromFdtContainer(systemTag);

                if (result == null)
                {
                    // A tag the container cannot resolve is dropped and a save is requested, so
                    // the stale tag is not persisted again.
                    this.children.Remove(systemTag);
                    this.Owner.SaveRequest.Notify();
                }
                else
                {
                    // The resolved instance is cached, so later calls skip the container lookup.
                    this.children[systemTag] = result;
                }
            }

            return result;
        }

        /// <summary>
        /// Controls the sending of unconfirmed MSCI service requests. 
        /// Abort() aborts all pending requests in the bus coupler.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the aborted communication sequence.</param>
        void IFdtCommunication.Abort(string fieldbusFrame)
        {
            // Every FDT entry point locks on the channel instance, so frame calls into this
            // channel run one at a time.
            lock (this)
            {
                this.Invoke(this.Abort, fieldbusFrame);
            }
        }

        /// <summary>
        /// Is called with ConnectRequest to allow the device to provide appropriate data to be included in the connect frame.
        /// </summary>
        /// <param name="callBack">A reference to the FDT_callback-interface implemented by the FDT Frame application.</param>
        /// <param name="invokeId">Identifies the ConnectRequest invocation matching a subsequent ConnectReply.</param>
        /// <param name="protocolId">Identifies the addressed protocol.</param>
        /// <param name="fieldbusFrame">This parameter will be ignored by the addressed device during the request.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            lock (this)
            {
                return this.Invoke(this.ConnectRequest, callBack, invokeId, protocolId, fieldbusFrame);
            }
        }

        /// <summary>
        /// Uses the DisconnectRequest to allow the device to provide appropriate data to be included in the disconnect frame.
        /// </summary>
        /// <param name="invokeId">Identifies the DisconnectRequest invocation matching a subsequent DisconnectReply.</param>
        /// <param name="fieldbusFrame">This parameter will be ignored by the addressed device during the request.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            lock (this)
            {
                return this.Invoke(this.DisconnectRequest, invokeId, fieldbusFrame);
            }
        }

        /// <summary>
        /// Gets the list of protocols currently supported by the device.
        /// </summary>
        /// <returns>The protocols.</returns>
        string IFdtCommunication.GetSupportedProtocols()
        {
            lock (this)
            {
                return this.Invoke(this.GetSupportedProtocols);
            }
        }

        /// <summary>
        /// Called at the beginning of a nested communication sequence.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the communication sequence. Will be filled out by the communication stack of the master.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.SequenceBegin(string fieldbusFrame)
        {
            lock (this)
            {
                return this.Invoke(this.SequenceBegin, fieldbusFrame);
            }
        }

        /// <summary>
        /// Called at the end of a nested communication sequence.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the communication sequence. Will be filled out by the communication stack of the master.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.SequenceEnd(string fieldbusFrame)
        {
            lock (this)
            {
                // This routes to SequenceBegin rather than to an end handler.
                return this.Invoke(this.SequenceBegin, fieldbusFrame);
            }
        }

        /// <summary>
        /// Called at the beginning of a communication sequence with the remote device.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the communication sequence. Will be filled out by the communication stack of the master.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.SequenceStart(string fieldbusFrame)
        {
            lock (this)
            {
                return this.Invoke(this.SequenceStart, fieldbusFrame);
            }
        }

        /// <summary>
        /// Uses the TransactionRequest service to detect if there are any signals to be passed on from the device to the connected signal sharers.
        /// </summary>
        /// <param name="invokeId">Identifies the TransactionRequest invocation matching a subsequent TransactionReply.</param>
        /// <param name="fieldbusFrame">This parameter will be ignored by the addressed device during the request.</param>
        /// <returns>Returns false if the request was denied, true otherwise.</returns>
        bool IFdtCommunication.TransactionRequest(string invokeId, string fieldbusFrame)
        {
            lock (this)
            {
                return this.Invoke(this.TransactionRequest, invokeId, fieldbusFrame);
            }
        }

        /// <summary>
        /// Receives notification that a child object has been added to the FDT topology.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the new child.</param>
        void IFdtChannelSubTopology.OnAddChild(string childsystemTag)
        {
            lock (this)
            {
                this.Invoke(this.OnAddChild, childsystemTag);
            }
        }

        /// <summary>
        /// Receives notification that a child object has been removed from the FDT topology.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the removed child.</param>
        void IFdtChannelSubTopology.OnRemoveChild(string childsystemTag)
        {
            lock (this)
            {
                this.Invoke(this.OnRemoveChild, childsystemTag);
            }
        }

        /// <summary>
        /// Invokes a topology scan.
        /// </summary>
        /// <param name="invokeId">The identifier of the invokation.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        bool IFdtChannelSubTopology.ScanRequest(string invokeId)
        {
            lock (this)
            {
                return this.Invoke(this.ScanRequest, invokeId);
            }
        }

        /// <summary>
        /// Validates the child being added to the channel Dtm.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the child to be added.</param>
        /// <returns>True if the child can be added; Otherwise, false.</returns>
        bool IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
        {
            lock (this)
            {
                return this.Invoke(this.ValidateAddChild, childsystemTag);
            }
        }

        /// <summary>
        /// Validates the child being removed from the channel Dtm.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the child to be removed.</param>
        /// <returns>True if the child can be removed; Otherwise, false.</returns>
        bool IFdtChannelSubTopology.ValidateRemoveChild(string childsystemTag)
        {
            lock (this)
            {
                return this.Invoke(this.ValidateRemoveChild, childsystemTag);
            }
        }

        /// <summary>
        /// This function is used to give the FRAME information about the functionality of the FDT component. 
        /// The FDT component may return an empty string; in that case, the FDT client must evaluate the FDT component with help of Get Interfaces call.
        /// </summary>
        /// <param name="systemTag">The instance.</param>
        /// <returns>The fb instance data.</returns>
        string IFdtFunctionBlockData.GetFBInstanceData(string systemTag)
        {
            lock (this)
            {
                return this.Invoke(this.GetFBInstanceData, systemTag);
            }
        }

        /// <summary>
        /// This function is used to give indication, that the respective instance has to be marked to show that it is active now.
        /// </summary>
        /// <param name="systemTag">The instance.</param>
        /// <returns>True if the instance could be selected; Otherwise, false.</returns>
        bool IFdtFunctionBlockData.SelectFBInstance(string systemTag)
        {
            lock (this)
            {
                return this.Invoke(this.SelectFBInstance, systemTag);
            }
        }

        /// <summary>
        /// This function stops the execution of the method that was called with invokeId.
        /// </summary>
        /// <param name="invokeId">The action identifier.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        bool IFdtChannelScan.CancelAction(string invokeId)
        {
            lock (this)
            {
                return this.Invoke(this.CancelAction, invokeId);
            }
        }

        /// <summary>
        /// FDT_Scan defines the functionality of the FDT component to locate devices which are connected to the fieldbus protocol specified by the request-parameter.
        /// </summary>
        /// <param name="invokeId">An ID identifying the method call. The InvokeID is used by subsequent calls that relate to this invocation.</param>
        /// <param name="request">A string-set that specifies the request parameters. It will be copied from one of the FDT_GetInterface dscrData-values.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        bool IFdtChannelScan.ScanRequest(string invokeId, string request)
        {
            lock (this)
            {
                return this.Invoke(this.ScanRequest, invokeId, request);
            }
        }

        /// <summary>
        /// This function defines how child DTMs can set their addresses (according to their comm profile) as requested by SetChildAddressesRequest() or because of the implementation of the device.
        /// </summary>
        /// <param name="dtmDeviceList">A set of string pairs that contain a DTM_ID and an address per DTM.</param>
        /// <returns>A list of suggested addresses.</returns>
        string IFdtChannelSubTopology2.SetChildrenAdresses(string dtmDeviceList)
        {
            lock (this)
            {
                return this.Owner.Invoke(SetChildrenAddresses, dtmDeviceList);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Dtm is visible within the frame.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the channel information.
        /// </summary>
        public sealed override ChannelInformation Information
        {
            get
            {
                return new ChannelInformation
                {
                    BusCategories = this.BusCategories,
                    ChannelModes = new ChannelModes
                    {
                        ChannelMode = new[] { new ChannelMode { channelMode = channelMode.communication } }
                    }
                };
            }
        }

        /// <summary>
        /// Gets the callback for a certain identifier.
        /// </summary>
        /// <param name="communicationReference">The communication reference.</param>
        /// <returns>The callback for this identifier.</returns>
        public IFdtCommunicationEvents GetCallback(Guid communicationReference)
        {
            // An unknown reference gives null instead of throwing; GetBusProtocol throws for the
            // same case.
            if (!this.communicationReferences.ContainsKey(communicationReference))
            {
                return null;
            }

            return this.communicationReferences[communicationReference].CallBack;
        }

        /// <summary>
        /// Removes the callback for a certain identifier.
        /// </summary>
        /// <param name="communicationReference">The communication reference.</param>
        public void RemoveCallback(Guid communicationReference)
        {
            if (this.communicationReferences.ContainsKey(communicationReference))
            {
                this.communicationReferences.Remove(communicationReference);
            }
        }

        /// <summary>
        /// Adds the callback.
        /// </summary>
        /// <param name="communicationReference">The communication reference.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="busProtocol">The bus protocol.</param>
        public void AddCallback(Guid communicationReference, IFdtCommunicationEvents callback, BusProtocols busProtocol)
        {
            // Dictionary.Add throws when the reference is already registered. Guid.Empty marks a
            // real reference that has no bus-coupler reference behind it.
            this.communicationReferences.Add(communicationReference, new CommunicationReference(callback, busProtocol, Guid.Empty));
        }

        /// <summary>
        /// Gets the children system tags without a client-triggered recovering.
        /// </summary>
        [PublicAPI]
        public ReadOnlyCollection<string> SilentChildrenSystemTags
        {
            get
            {
                return this.children.Keys.ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the bus categories.
        /// </summary>
        [NotNull]
        internal BusCategories BusCategories
        {
            get
            {
                if (this.busCategories == null)
                {
                    // Computed once from the attributes of the concrete type and then cached; the
                    // result feeds both ConnectRequest validation and GetSupportedProtocols.
                    var busProtocols = BusProtocol.Derive(this.GetType(), ChannelTypes.Supported);
                    this.busCategories = busProtocols.ToBusCategories();
                }

                return this.busCategories;
            }
        }

        /// <summary>
        /// Gets the channel parameters.
        /// </summary>
        protected override IXmlSerializable ChannelParameters
        {
            get
            {
                // Built lazily on first read; Id serves as both the id and the tag.
                if (this.channelParameters == null)
                {
                    this.channelParameters = new FDTBasicChannelParameterRoot
                    {
                        FDTBasicChannel = new FDTBasicChannel { fdt_id = this.Id, fdt_tag = this.Id },
                        FDTChannelType = new FDTChannelType { fdt_VersionInformation = new VersionInformation { name = this.DisplayName } }
                    };
                }

                return this.channelParameters;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the bus protocol.
        /// </summary>
        /// <param name="communicationReference">The communication reference.</param>
        /// <returns>The respective <see cref="BusProtocols"/>.</returns>
        public BusProtocols GetBusProtocol(Guid communicationReference)
        {
            if (this.communicationReferences.ContainsKey(communicationReference))
            {
                return this.communicationReferences[communicationReference].BusProtocol;
            }

            // Unlike GetCallback, an unknown reference here is an error.
            throw new InvalidCommunicationReferenceException();
        }

        /// <summary>
        /// Called when the Dtm is initialized.
        /// </summary>
        public override void OnInitialized()
        {
        }

        /// <summary>
        /// Adds a virtual communication reference.
        /// </summary>
        /// <param name="realCommunicationReference">The real.</param>
        /// <param name="virtualCommunicationReference">The virtual.</param>
        /// <exception cref="InvalidCommunicationReferenceException">For invalid communication reference.</exception>
        protected void AddVirtualCommunicationReference(Guid realCommunicationReference, Guid virtualCommunicationReference)
        {
            // A virtual reference inherits the callback and bus protocol of the real one and keeps
            // the real Guid as its bus-coupler reference.
            var callBack = this.GetCallback(realCommunicationReference);

            if (callBack == null)
            {
                throw new InvalidCommunicationReferenceException();
            }

            // Throws if the virtual Guid is already registered.
            this.communicationReferences.Add(virtualCommunicationReference, new CommunicationReference(callBack, this.GetBusProtocol(realCommunicationReference), realCommunicationReference));
        }

        /// <summary>
        /// On add child.
        /// </summary>
        /// <param name="childsystemTag">The child system tag.</param>
        /// <param name="dtm">The child dtm.</param>
        protected virtual void OnAddChild(string childsystemTag, IDtm dtm)
        {
        }

        /// <summary>
        /// On remove child.
        /// </summary>
        /// <param name="childsystemTag">The child system tag.</param>
        /// <param name="dtm">The child dtm.</param>
        protected virtual void OnRemoveChild(string childsystemTag, IDtm dtm)
        {
        }

        /// <summary>
        /// Determines whether [is custom dtm impl] [the specified DTM child].
        /// </summary>
        /// <param name="dtmChild">The DTM child.</param>
        /// <returns>True if the dtm is a "custom" dtm"; Otherwise, false.</returns>
        private static bool IsCustomDtmImpl(IDtmProxy dtmChild)
        {
            // A child that is not in the OK state counts as custom, so it is still registered
            // during recovery, possibly with a null instance.
            if (dtmChild.DtmState != DtmState.OK)
            {
                return true;
            }

            return dtmChild.EncapsulatedObject is IDtmBase;
        }

        /// <summary>
        /// This function defines how child DTMs can set their addresses (according to their comm profile) as requested by SetChildAddressesRequest() or because of the implementation of the device.
        /// </summary>
        /// <param name="dtmDeviceList">A set of string pairs that contain a DTM_ID and an address per DTM.</param>
        /// <returns>A list of suggested addresses.</returns>
        private static string SetChildrenAddresses(string dtmDeviceList)
        {
            // The device list is parsed and written back unchanged, so the addresses suggested are
            // the ones received.
            var result = DTMDeviceListRoot.Parse(dtmDeviceList);

            return result.ToString();
        }

        /// <summary>
        /// Aborts the sending of unconfirmed MSCI services. 
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private void Abort(string fieldbusFrame)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Method is used to cancel the current action which was triggered via ScanRequest.
        /// </summary>
        /// <param name="invokeId">The action identifier</param>
        /// <returns>True if the function was executed successfully, false otherwise.</returns>
        private bool CancelAction(string invokeId)
        {
            // new Guid throws FormatException when invokeId is not a GUID string. Only a running
            // BusScanAction with that id is targeted.
            return this.Owner.CancelAction(new Guid(invokeId), typeof(BusScanAction));
        }

        /// <summary>
        /// Uses the ConnectRequest to Start the connect of a connection on the device bus.
        /// </summary>
        /// <param name="callback">A reference to the FDT_callback-interface implemented by the FDT Frame application.</param>
        /// <param name="invokeId">Identifies the Connect-invocation matching a subsequent ConnReply.</param>
        /// <param name="protocolId">Identifies the addressed protocol.</param>
        /// <param name="fieldbusFrame">This parameter will be ignored by the addressed device during Connect.</param>
        /// <returns>True if the function was executed successfully, false otherwise.</returns>
        private bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            // A missing callback refuses the connect, since replies could not be delivered.
            if (callback == null)
            {
                return false;
            }

            // protocolId has to be a GUID string, or new Guid throws before any check is made.
            var requestedBusProtocol = new Guid(protocolId);
            var busCategoryFound = false;

            // Only protocols listed in this channel's bus categories are accepted; any other
            // protocol is refused with false.
            foreach (var busCategory in this.BusCategories.BusCategory)
            {
                if (busCategory.busCategory.Equals(requestedBusProtocol))
                {
                    busCategoryFound = true;
                    break;
                }
            }

            if (!busCategoryFound)
            {
                return false;
            }

            var action = new ConnectAction(this, invokeId, callback, BusProtocolDescription.Get(requestedBusProtocol), fieldbusFrame);

            // The connect runs as an owner action, so true means only that the action started, not
            // that the connection was made.
            return this.Owner.StartAction(action);
        }

        /// <summary>
        /// Uses the DisconnectRequest to disconnect from the remote device.
        /// </summary>
        /// <param name="invokeId">Identifies the Disconnect-invocation matching a subsequent DisconnReply.</param>
        /// <param name="fieldbusFrame">This parameter will be ignored by the addressed device during Disconnect.</param>
        /// <returns>True if the function was executed successfully, false otherwise.</returns>
        private bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            // The protocol is taken from the frame itself because a disconnect request carries no
            // protocol id.
            var action = new DisconnectAction(this, invokeId, BusProtocolDescription.GetByFieldbusframe(fieldbusFrame), fieldbusFrame);

            return this.Owner.StartAction(action);
        }

        /// <summary>
        /// Gets the dtm from the FDT container.
        /// </summary>
        /// <param name="systemTag">The system tag of the dtm.</param>
        /// <returns>The dtm with the system tag from the dtm.</returns>
        private IDtm GetDtmFromFdtContainer(string systemTag)
        {
            return this.Owner.Container.GetDtmForSystemTag(systemTag);
        }

        /// <summary>
        /// This function is used to give the FRAME information about the functionality of the FDT component. The FDT component may return an empty string; in that case, the FDT client must evaluate the FDT component with help of Get Interfaces call.
        /// </summary>
        /// <param name="systemTag">The instance</param>
        /// <returns>The instance data.</returns>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private string GetFBInstanceData(string systemTag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Provides the supported protocols as xml.
        /// This method can be invoked via the <see cref="IFdtCommunication.GetSupportedProtocols"/> method.
        /// This method doesn't initiate an action.
        /// </summary>
        /// <returns>The DTM_Protocols built from the bus categories of the channel.</returns>
        private string GetSupportedProtocols()
        {
            if (this.supportedProtocols == null)
            {
                // Built once and cached; BusCategories is itself cached, so the string never
                // changes for this instance.
                this.supportedProtocols = new DTMProtocolsRoot { fdt_BusCategories = this.BusCategories }.ToString();
            }

            return this.supportedProtocols;
        }

        /// <summary>
        /// Called when the parent Dtm received a child Dtm.
        /// </summary>
        /// <param name="childsystemTag">The child system tag.</param>
        private void OnAddChild(string childsystemTag)
        {
            // Null or empty tags are ignored silently rather than rejected.
            if (string.IsNullOrEmpty(childsystemTag))
            {
                return;
            }

            // A repeated notification for a known child does nothing, so neither the hook nor the
            // event fires twice.
            if (this.children.ContainsKey(childsystemTag))
            {
                return;
            }

            var dtm = this.GetDtmFromFdtContainer(childsystemTag);
            // The DTM may be null here if the container cannot resolve it yet; GetDtmBySystemTag
            // retries later.
            this.children.Add(childsystemTag, dtm);
            // The subclass hook runs after the map is updated and before the save request and the
            // event, so it already sees the child as registered.
            this.OnAddChild(childsystemTag, dtm);
            this.Owner.SaveRequest.Notify();

            this.Owner.Fire(this.ChildAdded, new DtmEventArgs(childsystemTag, dtm));
        }

        /// <summary>
        /// Called when a child Dtm has been removed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="dtmEventArgs">The dtm event args.</param>
        private void OnChildRemoved(object sender, [NotNull] DtmEventArgs dtmEventArgs)
        {
            // Null args or a null tag are tolerated despite the NotNull annotation.
            var systemTag = dtmEventArgs?.SystemTag;

            // By this point OnRemoveChild has usually removed the tag already, so the check
            // prevents a second removal.
            if (systemTag != null && this.children.ContainsKey(systemTag))
            {
                this.children.Remove(systemTag);
            }
        }

        /// <summary>
        /// Called when the a child Dtm has been removed.
        /// </summary>
        /// <param name="childsystemTag">The child system tag. Can't be null.</param>
        /// <exception cref="DtmException">For invalid child system tags.</exception>
        private void OnRemoveChild(string childsystemTag)
        {
            if (string.IsNullOrEmpty(childsystemTag))
            {
                return;
            }

            // Unlike OnAddChild, an unknown tag here is an error and not ignored.
            if (!this.children.ContainsKey(childsystemTag))
            {
                throw new DtmException("Invalid childsystemTag " + childsystemTag);
            }

            // The instance is resolved before removal so that the hook and the event still receive
            // it.
            var dtm = this.GetDtmBySystemTag(childsystemTag);

            this.children.Remove(childsystemTag);

            this.OnRemoveChild(childsystemTag, dtm);
            this.Owner.SaveRequest.Notify();

            this.Owner.Fire(this.ChildRemoved, new DtmEventArgs(childsystemTag, dtm));
        }

        /// <summary>
        /// Tries to recover children.
        /// </summary>
        private void RecoveryChildrenRegistration()
        {
            // Recovery runs only when the map is empty, so a partly filled map is never topped up
            // from the proxy.
            if (!this.children.Any())
            {
                if (this.Owner?.DtmProxy != null)
                {
                    foreach (var dtmChild in this.Owner.DtmProxy.DtmChildren)
                    {
                        if (IsCustomDtmImpl(dtmChild))
                        {
                            // For a child that is not OK the instance may not be an IDtm, so the
                            // entry can be null and is resolved later through the container.
                            var dtm = dtmChild.EncapsulatedObject as IDtm;
                            // Add throws if the proxy reports the same system tag twice.
                            this.children.Add(dtmChild.SystemTag, dtm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a boolean to indicate whether the function was successfully or not.
        /// </summary>
        /// <param name="invokeId">An ID identifying the method call. The InvokeID is used by subsequent calls that relate to this invocation.</param>
        /// <returns>The result of the invokation.</returns>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private bool ScanRequest(string invokeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a boolean to indicate whether the function was successfully or not.
        /// </summary>
        /// <param name="invokeId">An ID identifying the method call. The InvokeID is used by subsequent calls that relate to this invocation.</param>
        /// <param name="request">A string-set that specifies the request parameters.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        private bool ScanRequest(string invokeId, string request)
        {
            var result = false;

            switch (this.Owner.CurrentState)
            {
                case DtmStates.Offline:

                    // An offline DTM is first brought online; if that action cannot start, the
                    // scan is refused with false.
                    if (!this.Owner.StartAction(new BringDtmOnlineAction(this.Owner, this.Owner.Communication)))
                    {
                        return result;
                    }

                    goto case DtmStates.TryingConnect;

                case DtmStates.TryingConnect:

                    // Blocks the calling thread, which also holds the channel lock, polling every
                    // 100 ms until the state leaves TryingConnect.
                    while (this.Owner.CurrentState == DtmStates.TryingConnect)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    // Goes on to the scan even if the connect attempt ended in a state other than
                    // Online.
                    goto case DtmStates.Online;

                case DtmStates.Online:

                    var scanRequest = FDTTopologyScanRequestRoot.Parse(request);

                    // Only the allAddresses scan mode is accepted; any other mode throws back to
                    // the frame instead of returning false.
                    if (scanRequest.ScanMode.scanMode != scanMode.allAddresses)
                    {
                        throw new InvalidOperationException("Invalid scan type " + scanRequest.ScanMode.scanMode.ToString() + " requested by FDT container. Currently, only 'allAddresses' is supported.");
                    }

                    var busCategory = scanRequest.ScanMode.fdt_busCategory;

                    // invokeId must be a GUID string; the same Guid is used later by CancelAction
                    // to find this scan.
                    result = this.Owner.StartAction(new BusScanAction(this, new Guid(invokeId), busCategory));

                    goto default;

                // Any other state starts no scan and returns false.
                default:
                    return result;
            }
        }

        /// <summary>
        /// Used to give indication, that the respective instance has to be marked to show that it is active now.
        /// </summary>
        /// <param name="systemTag">The instance.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private bool SelectFBInstance(string systemTag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called at the beginning of a nested communication sequence.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the communication sequence. Will be filled out by the communication stack of the master.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private bool SequenceBegin(string fieldbusFrame)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called at the beginning of a communication sequence with the remote device. The fieldbus master calls Sequence_Start immediately before the communication sequence is initiated.
        /// </summary>
        /// <param name="fieldbusFrame">Contains information about the communication sequence. Will be filled out by the communication stack of the master.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        /// <exception cref="System.NotImplementedException">This service is not supported yet.</exception>
        private bool SequenceStart(string fieldbusFrame)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses the TransactionRequest service to detect if there are any data to be passed on from the device to the connected DTMs and to send data from an application to the device.
        /// </summary>
        /// <param name="invokeId">Identifies the TransactionRequest invocation matching a subsequent TransactionReply.</param>
        /// <param name="fieldbusFrame">Optional data to be included in the TransactionRequest, to be interpreted by the addressed device.</param>
        /// <returns>True if the invokation was successful; Otherwise, false.</returns>
        private bool TransactionRequest(string invokeId, string fieldbusFrame)
        {
            // As with disconnect, the protocol is taken from the frame, and the response is
            // produced by the started action.
            return this.Owner.StartAction(new TransactionResponseAction(this, invokeId, BusProtocolDescription.GetByFieldbusframe(fieldbusFrame), fieldbusFrame));
        }

        /// <summary>
        /// Checks whether the child with the given system tag can be added to the channel.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the child to check.</param>
        /// <returns>True if the child can be added; Otherwise, false.</returns>
        private bool ValidateAddChild(string childsystemTag)
        {
            var result = false;

            // A tag the container cannot resolve is never valid, so CanAdd is only asked about
            // live DTMs.
            if (!string.IsNullOrEmpty(childsystemTag))
            {
                var dtm = this.Owner.Container.GetDtmForSystemTag(childsystemTag);

                if (dtm != null)
                {
                    result = this.CanAdd(dtm);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether the child with the given system tag can be removed from the channel.
        /// </summary>
        /// <param name="childsystemTag">The system tag of the child to check.</param>
        /// <returns>True if the child can be removed; Otherwise, false.</returns>
        private bool ValidateRemoveChild(string childsystemTag)
        {
            if (string.IsNullOrEmpty(childsystemTag))
            {
                return false;
            }

            // A tag this channel does not track can always be removed, since there is nothing here
            // to keep.
            if (!this.children.ContainsKey(childsystemTag))
            {
                return true;
            }

            var dtm = this.GetDtmBySystemTag(childsystemTag);

            // GetDtmBySystemTag has already removed an unresolvable tag and requested a save, so
            // this repeats that work; removal is allowed.
            if (dtm == null)
            {
                this.children.Remove(childsystemTag);
                this.Owner.SaveRequest.Notify();
                return true;
            }

            return this.CanRemove(dtm);
        }

        /// <summary>
        /// Returns a Dtm, which can be added to the channel.
        /// </summary>
        /// <param name="dtm">The selected dtm.</param>
        /// <returns>True if the selected dtm can be added as child; Otherwise, false.</returns>
        public abstract bool CanAdd(IDtm dtm);

        /// <summary>
        /// Gets a value indicating whether the Dtm can connect.
        /// </summary>
        public abstract bool CanConnect { get; }

        /// <summary>
        /// Returns a Dtm, which can be removed from the channel.
        /// </summary>
        /// <param name="dtm">The selected dtm.</param>
        /// <returns>True if the selected child dtm can be removed; Otherwise, false.</returns>
        public abstract bool CanRemove(IDtm dtm);

        /// <summary>
        /// Gets a value indicating whether the Dtm can disconnect.
        /// </summary>
        public abstract bool CanDisconnect { get; }

        /// <summary>
        /// Connects to the underlying communication channel.
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// Disconnects from the underlying communication channel.
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Holds the children of the channel.
        /// </summary>
        protected readonly IDictionary<string, IDtm> children = new Dictionary<string, IDtm>();

        /// <summary>
        /// Gets a value indicating whether the Dtm is connected to the underlying communication channel.
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
        /// Scan for child dtms.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <returns>The protocol relative parameters.</returns>
        public abstract IXmlSerializable Scan(BusProtocols busProtocol);

        /// <summary>
        /// Cancels the scan.
        /// </summary>
        public abstract void CancelScan();

        /// <summary>
        /// Parses the fieldbus frame of the given bus protocol.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>The parsed fieldbus frame.</returns>
        public abstract IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame);

        /// <summary>
        /// Gets the communication reference of the fieldbus.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>The communication reference.</returns>
        public abstract Guid GetCommunicationReference(IXmlSerializable fieldbusFrame);

        /// <summary>
        /// Connects the dtm.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <param name="communicationReference">The communication reference.</param>
        public abstract IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference);

        /// <summary>
        /// Disconnects the dtm.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        public abstract IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame);

        /// <summary>
        /// Performs a transaction with the given fieldbus frame.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>The response fieldbus frame.</returns>
        public abstract IXmlSerializable Transact(IXmlSerializable fieldbusFrame);

        /// <summary>
        /// Creates an error frame for the given fieldbus frame.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>The error frame.</returns>
        public abstract IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame);

        /// <summary>
        /// Wrapper class holding communication reference data.
        /// </summary>
        private class CommunicationReference
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationReference"/> class. 
            /// </summary>
            /// <param name="callback">The communications callback.</param>
            /// <param name="protocol">The protocol.</param>
            /// <param name="communicationReferenceOfBuscoupler">The communication reference of buscoupler.</param>
            public CommunicationReference(IFdtCommunicationEvents callback, BusProtocols protocol, Guid communicationReferenceOfBuscoupler)
            {
                this.CallBack = callback;
                this.BusProtocol = protocol;
                // Guid.Empty marks a real reference; any other value is the real reference behind
                // a virtual one.
                this.CommunicationReferenceOfBusCoupler = communicationReferenceOfBuscoupler;
            }

            /// <summary>
            /// Gets the bus protocol of this communication reference.
            /// </summary>
            public BusProtocols BusProtocol { get; private set; }

            /// <summary>
            /// Gets the call back to this communication reference.
            /// </summary>
            public IFdtCommunicationEvents CallBack { get; private set; }

            /// <summary>
            /// Gets the communication reference of bus coupler.
            /// </summary>
            public Guid CommunicationReferenceOfBusCoupler { get; private set; }
        }
    }
}
