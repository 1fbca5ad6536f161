/*
 * Implements the EtherCAT communication channel of a communication DTM. It opens and closes a
 * master stack connection (EcCtkDiagnosis), answers the FDT connect, disconnect, scan and transact
 * calls with XML frames, and keeps the child device list in step with the topology. Connect
 * creates the wrapper on first use and opens it. The slave-access handlers then resolve a
 * communication reference to a child DTM's EtherCAT address through the connections table and call
 * the wrapper, several of them through TaskCaller so master stack errors come back as
 * MasterStackException. A reference must be registered by a connect frame or by
 * AddCommunicationReference before transact frames use it. Exceptions become a CommunicationError
 * inside the reply via CreateError, and child add, remove and parameter events rebuild the device
 * list under the EcCtk sync object that Disconnect also takes.
 */
namespace BelneVel.Dtms.EtherCat
{
    using Base;
    using Base.Attributes;
    using Base.Base;
    using Base.Exceptions;
    using Base.HelperClasses;
    using Base.Topology.Interfaces;
    using Base.UserInterface.TopologyEditor.Common.Infrastructure;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Common;
    using Common.Xml.FDTDataTypesSchema;
    using Common.Xml.FDTEtherCATCommunicationSchema;
    using Common.Xml.FDTEtherCATIdentSchema;
    using Common.Xml.FDTEtherCATParameterSchema;
    using Common.Xml.FDTEtherCATScanIdentSchema;
    using Configuration;
    using DeviceModel;
    using Base.Ethernet;
    using Interfaces;
    using Syritia.Fdt.Container.TopologyScan.States;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Ctk;
    using Base.UserInterface.TopologyEditor.Common;
    using Syritia.Fdt.Container;
    using EcCore;

    /// <summary>
    /// Contains the ethercat communication helper class.
    /// </summary>
    [BusProtocol(BusProtocols.EtherCAT, PhysicalLayers.Ethernet)]
    public partial class EtherCatCommunicationChannel 
        : CommunicationChannelBase
        , IEtherCatCommunicationChannel
        , ICommunicationChannelValidation
    {
        #region fields

        /// <summary>
        /// Master stack connection. It is null until Connect creates it and null again after
        /// DisconnectInternal closes it successfully. IsConnected reads its IsOpen, and the
        /// transact handlers call through it directly.
        /// </summary>
        private EcCtkDiagnosis masterStackWrapper;

        /// <summary>
        /// Maps each communication reference to its Connection. Connect frames key an entry by
        /// their own reference, AddCommunicationReference by the child reference. The disconnect
        /// and remove handlers shrink it.
        /// </summary>
        private readonly Dictionary<Guid, Connection> connections = new Dictionary<Guid, Connection>();

        #endregion fields

        #region properties

        #region Overrides of CommunicationChannelBase

        /// <summary>
        /// Gets a value indicating whether this instance can connect.
        /// </summary>
        /// <value><c>true</c> if this instance can connect; otherwise, <c>false</c>.</value>
        public override bool CanConnect
        {
            get
            {
                // The cast assumes the owner is an EtherCatCommunicationDtm; any other owner type
                // throws InvalidCastException here.
                EtherCatCommunicationDtm dtm = (EtherCatCommunicationDtm)this.Owner;
                INetworkAdapter networkAdapter = dtm.NetworkAdapter;

                // A diagnosis address equal to Any or None blocks connecting and posts an error
                // message, so merely reading this property can notify the user.
                if (IpUtil.SetDiagnosisIpAddress(dtm).Equals(IPAddress.Any) || IpUtil.SetDiagnosisIpAddress(dtm).Equals(IPAddress.None))
                {
                    dtm.DtmMessageNotifier.NotifyError("ecat_ConnectionUndefined");
                    return false;
                }

                // A null adapter passes this check; only an adapter that exists but has no
                // addresses is rejected.
                if (networkAdapter != null && networkAdapter.Addresses.Length == 0)
                {
                    dtm.DtmMessageNotifier.NotifyError("ecat_NotConnected");
                    return false;
                }

                // With both checks passed, connecting is allowed only while not already connected.
                return !this.IsConnected;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can disconnect.
        /// </summary>
        /// <value><c>true</c> if this instance can disconnect; otherwise, <c>false</c>.</value>
        public override bool CanDisconnect
        {
            // Always true, so Disconnect can be requested even when no connection is open.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
        public override bool IsConnected
        {
            get
            {
                // Before the first Connect, or after a successful DisconnectInternal, there is no
                // wrapper and the channel counts as disconnected.
                if (this.masterStackWrapper == null)
                {
                    return false;
                }

                return this.masterStackWrapper.IsOpen;
            }
        }

        /// <summary>
        /// Check the dtm can be added as child dtm.
        /// </summary>
        /// <param name="dtm">The child dtm.</param>
        /// <returns>True if it can be added, otherwise false.</returns>
        public override bool CanAdd(Jigfdt.Fdt100.IDtm dtm)
        {
            // Only child DTMs implementing IDtmParameter may be added, while CanRemove accepts
            // every child.
            if (!(dtm is Jigfdt.Fdt100.IDtmParameter))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check the dtm can be remove from the list of child dtm.
        /// </summary>
        /// <param name="dtm">the child dtm.</param>
        /// <returns>True if it can be remove, otherwise false.</returns>
        public override bool CanRemove(Jigfdt.Fdt100.IDtm dtm)
        {
            return true;
        }

        /// <summary>
        /// Cancels the scan.
        /// </summary>
        public override void CancelScan()
        {
            // Scans started through Scan(busProtocol) cannot be cancelled; callers get
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        public override void Connect()
        {
            EtherCatCommunicationDtm dtm = (EtherCatCommunicationDtm)this.Owner;

            try
            {
                // The wrapper is created once and reused by later Connect calls. The
                // ConnectionLost handler is attached only at creation, so it is not subscribed
                // twice to the same wrapper.
                if (this.masterStackWrapper == null)
                {
                    EtherCatSegment segment = dtm.Segment;
                    // The wrapper receives the owner DTM, the diagnosis IP address and the
                    // segment's port and instance number.
                    this.masterStackWrapper = new EcCtkDiagnosis(dtm, IpUtil.SetDiagnosisIpAddress(dtm), segment.Port, segment.InstanceNumber);
                    this.masterStackWrapper.ConnectionLost += this.MasterStackWrapperConnectionLost;
                }

                // An already open wrapper is not reopened, so repeated Connect calls leave it as
                // it is.
                if (!this.masterStackWrapper.IsOpen)
                {
                    this.masterStackWrapper.Open();
                }
            }
            catch (MasterStackException e)
            {
                // Only MasterStackException is handled here. It is reported, then the wrapper is
                // closed with onError true, which keeps the stored scan result. If Close succeeds
                // the wrapper is dropped, so the next Connect builds a new one. Other exceptions
                // propagate to the caller.
                this.Report(e);
                this.DisconnectInternal(true);
            }
        }

        /// <summary>
        /// Connects the specified dtm by passing to lower-level device.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <param name="communicationReference">The communication reference.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            // Waits for the owner to reach the online state; if that fails, the caller gets null
            // instead of a response frame.
            if (this.Owner.WaitUntilOnline() == false)
            {
                return null;
            }

            FDTEtherCATCommunicationRoot frame = (FDTEtherCATCommunicationRoot)fieldbusFrame;
            // Finds the child DTM named by the request's system tag; a tag with no matching child
            // yields null.
            var dtm = this.GetDtmBySystemTag(frame.ConnectRequest.fdt_systemTag);

            communicationError error = communicationError.noError;
            // A closed master stack and an unknown child both give noConnection; the second check
            // simply sets the same value again.
            if (!this.IsConnected)
            {
                error = communicationError.noConnection;
            }

            if (dtm == null)
            {
                error = communicationError.noConnection;
            }

            if (error != communicationError.noError)
            {
                // The error reply echoes the requested reference with the error and a fixed error
                // code, and nothing is added to the connections table.
                var responseFrame = new FDTEtherCATCommunicationRoot();
                responseFrame.ConnectResponse = new ConnectResponse()
                {
                    communicationReference = communicationReference,
                    fdt_CommunicationError = error != communicationError.noError ? new CommunicationError
                    {
                        communicationError = error,
                        errorCode = 0x98110180u.ToByteArray()
                    } : null
                };

                return responseFrame;
            }

            // A direct connection is registered under the requested reference, passed as both of
            // the first two Connection arguments, whereas AddCommunicationReference passes the
            // child and parent references there. A reference already in the table makes
            // Dictionary.Add throw ArgumentException.
            this.connections.Add(communicationReference, new Connection(communicationReference, communicationReference, dtm));
            return new FDTEtherCATCommunicationRoot()
            {
                ConnectResponse = new ConnectResponse()
                {
                    communicationReference = communicationReference,
                    fdt_CommunicationError = null
                }
            };
        }

        /// <summary>
        /// Creates an error frame.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            return fieldbusFrame.CreateDefaultErrorFrame();
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public override void Disconnect()
        {
            // Owners of any other type are ignored without a message.
            EtherCatCommunicationDtm dtm = this.Owner as EtherCatCommunicationDtm;
            if (dtm == null)
            {
                return;
            }

            // Takes the same EcCtk sync object as the child add, remove and parameter handlers, so
            // a disconnect cannot interleave with a device list rebuild.
            lock (EcCtk.GetSyncObject(dtm.EcCommDtm.SyncObject))
            {
                // With onError false, the stored scan result is cleared before the wrapper is
                // closed.
                this.DisconnectInternal(false);
            }
        }

        /// <summary>
        /// Disconnects the specified dtm by passing to lower-level device.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            FDTEtherCATCommunicationRoot frame = (FDTEtherCATCommunicationRoot)fieldbusFrame;
            var reference = frame.DisconnectRequest.communicationReference;

            // A reference not in the table gives invalidCommunicationReference without an error
            // code. A known reference is removed, and the reply carries no error.
            var connection = this.GetConnection(reference);
            communicationError error = communicationError.noError;

            if (connection == null)
            {
                error = communicationError.invalidCommunicationReference;
            }
            else
            {
                this.connections.Remove(reference);
            }

            return new FDTEtherCATCommunicationRoot()
            {
                DisconnectResponse = new DisconnectResponse()
                {
                    communicationReference = reference,
                    fdt_CommunicationError = error != communicationError.noError
                        ? new CommunicationError { communicationError = error }
                        : null
                }
            };
        }

        /// <summary>
        /// Gets the communication reference.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>The communication reference.</returns>
        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            return fieldbusFrame.GetCommunicationReference();
        }

        /// <summary>
        /// Parses the given fieldbus Frame into an Xml Data structure.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            return FDTEtherCATCommunicationRoot.Parse(fieldbusFrame);
        }

        /// <summary>
        /// Performs the scan.
        /// </summary>
        /// <param name="busProtocol">The bus protocol.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            List<ScanIdentification> scanIdentifications = new List<ScanIdentification>();

            // Null here means either no wrapper exists yet or the scan raised a
            // MasterStackException. In both cases the caller gets null rather than an empty scan
            // frame.
            var devices = this.ScanDevices();
            if (devices == null)
            {
                return null;
            }

            foreach (EtherCatSlaveInformation slaveInformation in devices)
            {
                // eBus slaves are left out of the top-level result. EBusScanRequest returns them
                // per device from the parent slave's ConnectedEbusSlaves list.
                if (!slaveInformation.IsEBus)
                {
                    scanIdentifications.Add(CreateScanIdentification(slaveInformation));
                }
            }

            // resultState is All however many slaves were found; an empty bus gives an empty
            // ScanIdentification array.
            FDTEtherCATScanIdentRoot returnfieldbusFrame = new FDTEtherCATScanIdentRoot
            {
                ScanIdentifications = new ScanIdentifications
                {
                    fdt_busCategory = Common.BusProtocols.EtherCAT.ToGuid(),
                    resultState = resultState.All,
                    ScanIdentification = scanIdentifications.ToArray()
                }
            };

            return returnfieldbusFrame;
        }

        /// <summary>
        /// Transacts the specified fieldbus frame.
        /// </summary>
        /// <param name="fieldbusFrame">The fieldbus frame.</param>
        /// <returns>An Xml data structure.</returns>
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            // The cast throws InvalidCastException for any frame that is not an
            // FDTEtherCATCommunicationRoot.
            FDTEtherCATCommunicationRoot request = (FDTEtherCATCommunicationRoot)fieldbusFrame;

            // Only one request member is handled: the first non-null one in this fixed order. A
            // frame carrying several requests is answered only for the earliest of them.
            if (request.EBusScanRequest != null)
            {
                return this.EBusScanRequest(request.EBusScanRequest);
            }

            if (request.AddCommunicationReferenceRequest != null)
            {
                return this.AddCommunicationReference(request.AddCommunicationReferenceRequest);
            }

            if (request.RemoveCommunicationReferenceRequest != null)
            {
                return this.RemoveCommunicationReference(request.RemoveCommunicationReferenceRequest);
            }

            if (request.SdoListRequest != null)
            {
                return this.SdoList(request.SdoListRequest);
            }

            if (request.SdoDownloadRequest != null)
            {
                return this.SdoDownload(request.SdoDownloadRequest);
            }

            if (request.SdoUploadRequest != null)
            {
                return this.SdoUpload(request.SdoUploadRequest);
            }

            if (request.SdoObjectDescriptionRequest != null)
            {
                return this.SdoObjectDescription(request.SdoObjectDescriptionRequest);
            }

            if (request.SdoEntryDescriptionRequest != null)
            {
                return this.SdoEntryDescription(request.SdoEntryDescriptionRequest);
            }

            if (request.FileDownloadRequest != null)
            {
                return this.FileDownload(request.FileDownloadRequest);
            }

            if (request.FileUploadRequest != null)
            {
                return this.FileUpload(request.FileUploadRequest);
            }

            if (request.GetSlaveStateRequest != null)
            {
                return this.GetSlaveStateRequest(request.GetSlaveStateRequest);
            }

            if (request.SetSlaveStateRequest != null)
            {
                return this.SetSlaveStateRequest(request.SetSlaveStateRequest);
            }

            if (request.AoeReadRequest != null)
            {
                return this.AoeRead(request.AoeReadRequest);
            }

            if (request.AoeWriteRequest != null)
            {
                return this.AoeWrite(request.AoeWriteRequest);
            }

            if (request.AoeReadWriteRequest != null)
            {
                return this.AoeReadWrite(request.AoeReadWriteRequest);
            }

            // A frame with none of the listed requests set is rejected with NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Scans this instance.
        /// </summary>
        /// <returns>Result of scan.</returns>
        public IEnumerable<IDeviceOnlineProxy> Scan()
        {
            // Returns a new empty list on every call; no proxies are built.
            return new List<IDeviceOnlineProxy>();
        }

        #endregion Overrides of CommunicationChannelBase

        #region Interface IValidation

        /// <summary>
        /// Validates the children.
        /// </summary>
        /// <returns>False for now.</returns>
        public bool ValidateChildren()
        {
            // EtherCatDevice.Create(this) is called first => conflicts are in device dtms.
            return false;
        }

        /// <summary>
        /// To check the Ethercat Communication Channel to detect if any Reduction Time mismatch exists.
        /// </summary>
        /// <param name="considerDeviceToAdd">Whether to consider virtual device or not with Reduction Time mismatch.</param>
        /// <returns>Reduction Time mismatch.</returns>
        public bool ValidateReductionTime(bool considerDeviceToAdd)
        {
            return false;
        }

        /// <summary>
        /// Validates the Station name of the EtherCat Communication Channel.
        /// </summary>
        /// <param name="stationName">name of station.</param>
        /// <param name="systemTag">unique key of dtm.</param>
        /// <returns>Validation result.</returns>
        public IValidationResult ValidateStationName(ITopologyNameOfStation stationName, string systemTag)
        {
            var vr = stationName.ValidationResult;

            if (vr.IsValid)
            {
                return new ValidationResult("error to define");
            }

            // return default error
            return vr;
        }

        #endregion Interface IValidation 

        #endregion properties

        #region methods

        /// <summary>
        /// Runs a full bus scan through the master stack, but only when a wrapper exists. The
        /// parent's stored scan result is cleared first, so a failed scan leaves no earlier result
        /// behind for GetScannedSlaveForDtm. The scan may wait up to 60000 ms, against 1000 ms for
        /// single transfers.
        /// </summary>
        private IList<EtherCatSlaveInformation> ScanDevices()
        {
            if (this.masterStackWrapper != null)
            {
                var dtm = (EtherCatCommunicationDtm)this.Owner;
                dtm.EcCommDtm.SetScanResult(null);

                // The cast assumes an ISyritiaFdtContainer; its TopologyScanState is handed to the
                // master stack scan.
                var container = (ISyritiaFdtContainer)this.Owner.Container;
                IScanState scanState = container.TopologyScanState;

                try
                {
                    return TaskCaller(() =>
                    {
                        return this.masterStackWrapper.Scan(scanState);
                    }, 60000);
                }
                catch (MasterStackException e)
                {
                    // A MasterStackException is reported and turned into null. Other exceptions,
                    // which TaskCaller rethrows as AggregateException, leave this method.
                    this.Report(e);
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the action on a new task and waits up to timeout milliseconds. An exception in the
        /// task arrives as AggregateException, and only its first inner exception is examined,
        /// because every branch of the loop throws. A MasterStackException is rethrown on its own
        /// so callers can catch it by type; any other keeps the AggregateException.
        /// </summary>
        private void TaskCaller(Action action, int timeout)
        {
            Task task = new Task(action);
            try
            {
                task.Start();
                task.Wait(timeout);
            }
            catch (AggregateException e)
            {
                foreach (Exception inner in e.InnerExceptions)
                {
                    MasterStackException mse = inner as MasterStackException;

                    if (mse != null)
                    {
                        throw mse;
                    }
                    else
                    {
                        // A bare throw rethrows the whole AggregateException at the first inner
                        // exception that is not a MasterStackException.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Result-returning form of TaskCaller. It starts func on a task, waits up to timeout ms
        /// and returns the task's Result. A MasterStackException is unwrapped from the
        /// AggregateException as in the Action form, and the using block disposes the task on every
        /// exit.
        /// </summary>
        private T TaskCaller<T>(Func<T> func, int timeout)
        {
            using (Task<T> t = new Task<T>(func))
            {
                try
                {
                    t.Start();
                    t.Wait(timeout);
                    return t.Result;
                }
                catch (AggregateException e)
                {
                    foreach (Exception inner in e.InnerExceptions)
                    {
                        MasterStackException mse = inner as MasterStackException;

                        if (mse != null)
                        {
                            throw mse;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // This is reached only when the fault carried no inner exception, so callers get
                // default(T) and no exception. For array results that default is null.
                return default(T);
            }
        }

        /// <summary>
        /// Called when a dtm child has been added.
        /// </summary>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="childSystemTag">The child dtm system tag.</param>
        internal void OnDtmChildAdded(string channelPath, string childSystemTag)
        {
            EtherCatCommunicationDtm dtm = this.Owner as EtherCatCommunicationDtm;

            if (dtm == null)
            {
                return;
            }

            // Rebuilds the detached device list from the current children and reinitializes it
            // under the sync object shared with Disconnect and the other child handlers.
            lock (EcCtk.GetSyncObject(dtm.EcCommDtm.SyncObject))
            {
                List<EtherCatDevice> detachedDevices = EtherCatDevice.Create(this);
                bool found = false;

                foreach (EtherCatDevice device in detachedDevices)
                {
                    // Matching is by system tag. If the child is already in the rebuilt list, its
                    // identity's PreviousPort is cleared and no second entry is added.
                    if (device.SystemTag == childSystemTag)
                    {
                        found = true;
                        var parameters = device.Parameters.GetEtherCatParameters();
                        parameters.EtherCATDeviceIdentity.PreviousPort = null;
                        break;
                    }
                }

                // A child missing from the list is appended as a new EtherCatDevice. It is built
                // from the entry EtherCatDevice.Get returns for the channel path, plus the system
                // tag and the child DTM looked up in the container.
                if (!found)
                {
                    Jigfdt.Fdt100.IDtm childDtm = ((Jigfdt.Fdt100.IFdtTopology)this.Owner.Container).GetDtmForSystemTag(childSystemTag);
                    detachedDevices.Add(new EtherCatDevice(EtherCatDevice.Get(detachedDevices, channelPath), childSystemTag, childDtm));
                }

                // InitializeDevices gets the complete list, so existing devices are reinitialized
                // along with the new one.
                EtherCatDevice.InitializeDevices(this, detachedDevices);

                // Only children of type GenericEtherCatDeviceDtm are registered with the EcCtk
                // instance; other DTM types are in the list but not registered.
                var child = ((Jigfdt.Fdt100.IFdtTopology)this.Owner.Container).GetDtmForSystemTag(childSystemTag) as GenericEtherCatDeviceDtm;
                if (child != null)
                {
                    EcCtk.Instance.AddDtm(child);
                }
            }
        }

        /// <summary>
        /// Called when [DTM child parameter changed].
        /// </summary>
        internal void OnDtmChildParameterChanged()
        {
            EtherCatCommunicationDtm dtm = this.Owner as EtherCatCommunicationDtm;

            // Nothing happens before the owner is ready for use, or when the owner is not an
            // EtherCatCommunicationDtm.
            if (dtm == null || !dtm.IsReadForUse)
            {
                return;
            }

            lock (EcCtk.GetSyncObject(dtm.EcCommDtm.SyncObject))
            {
                // No per-child work is done; the list is rebuilt from the topology and
                // reinitialized as a whole.
                List<EtherCatDevice> detachedDevices = EtherCatDevice.Create(this);
                EtherCatDevice.InitializeDevices(this, detachedDevices);
            }
        }

        /// <summary>
        /// Called when a dtm child has been removed.
        /// </summary>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="childSystemTag">The child dtm system tag.</param>
        internal void OnDtmChildRemoved(string channelPath, string childSystemTag)
        {
            EtherCatCommunicationDtm dtm = this.Owner as EtherCatCommunicationDtm;

            if (dtm == null)
            {
                return;
            }

            lock (EcCtk.GetSyncObject(dtm.EcCommDtm.SyncObject))
            {
                List<EtherCatDevice> detachedDevices = EtherCatDevice.Create(this);

                // get rid of [old] ethercat device belonging to this dtm
                foreach (EtherCatDevice device in detachedDevices)
                {
                    // The break is required, because removing from the list inside foreach makes
                    // the next enumeration step throw InvalidOperationException. Only the first
                    // entry with the tag is removed.
                    if (device.SystemTag == childSystemTag)
                    {
                        detachedDevices.Remove(device);
                        break;
                    }
                }

                // The remaining devices are reinitialized without the removed child. If no entry
                // matched, the list is reinitialized unchanged.
                EtherCatDevice.InitializeDevices(this, detachedDevices);
            }
        }

        /// <summary>
        /// Instance was added to DTM master tree.
        /// </summary>
        /// <param name="childsystemTag">child instance</param>
        /// <param name="dtm">added child instance</param>
        protected override void OnAddChild(string childsystemTag, Jigfdt.Fdt100.IDtm dtm)
        {
            // The channel's own SystemPath is passed as the channel path.
            this.OnDtmChildAdded(this.SystemPath, childsystemTag);
        }

        /// <summary>
        /// Counterpart of OnAddChild: forwards removals to OnDtmChildRemoved with this channel's
        /// SystemPath.
        /// </summary>
        protected override void OnRemoveChild(string childsystemTag, Jigfdt.Fdt100.IDtm dtm)
        {
            this.OnDtmChildRemoved(this.SystemPath, childsystemTag);
        }

        /// <summary>
        /// Turns one scanned slave into an FDT scan identification and serves both top-level scans
        /// and eBus scans. The configured station address is always 0, flagged AddressValid and
        /// AddressSet. Product code, revision, serial number and vendor id are written as text with
        /// the invariant culture, so the result does not depend on the machine's locale.
        /// </summary>
        private static ScanIdentification CreateScanIdentification(EtherCatSlaveInformation slaveInformation)
        {
            return new ScanIdentification()
            {
                BusProtocol = new BusProtocol()
                {
                    ethercatident_busProtocol = busProtocol.EtherCAT
                },
                configuredState = configuredState.AddressValid | configuredState.AddressSet,
                configuredStateSpecified = true,
                ConfiguredStationAddress = new ConfiguredStationAddress()
                {
                    configuredStationAddress = 0
                },
                ProductCode = new ProductCode()
                {
                    ethercatident_productCode = slaveInformation.ProductCode.ToString(CultureInfo.InvariantCulture)
                },
                RevisionNo = new RevisionNo()
                {
                    ethercatident_revisionNo = slaveInformation.RevisionNumber.ToString(CultureInfo.InvariantCulture)
                },
                SerialNumber = new SerialNumber()
                {
                    serialNumber = slaveInformation.SerialNumber.ToString(CultureInfo.InvariantCulture)
                },
                VendorId = new VendorId()
                {
                    ethercatident_vendorID = slaveInformation.VendorId.ToString(CultureInfo.InvariantCulture)
                }
            };
        }

        /// <summary>
        /// Registers a virtual connection keyed by the child reference, holding the child
        /// reference, the parent reference and the DTM for the request's system tag. It then
        /// records the pair through AddVirtualCommunicationReference. A child reference already in
        /// the table makes Dictionary.Add throw before that second step, and the exception leaves
        /// Transact. The reply carries the parent reference and never an error.
        /// </summary>
        private FDTEtherCATCommunicationRoot AddCommunicationReference(AddCommunicationReferenceRequest request)
        {
            Jigfdt.Fdt100.IFdtTopology topology = this.Owner.Container;
            Connection virtualReference = new Connection(
                request.childCommunicationReference,
                request.communicationReference,
                topology.GetDtmForSystemTag(request.fdt_systemTag));

            this.connections.Add(request.childCommunicationReference, virtualReference);
            this.AddVirtualCommunicationReference(request.communicationReference, request.childCommunicationReference);

            return new FDTEtherCATCommunicationRoot
            {
                AddCommunicationReferenceResponse = new AddCommunicationReferenceResponse()
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = null
                }
            };
        }

        /// <summary>
        /// Performs an AoE read on the slave at the address resolved from the reference, waiting up
        /// to 1000 ms. The reply echoes the request's port, index group, offset and length. On
        /// failure it carries the error with an empty data array.
        /// </summary>
        private FDTEtherCATCommunicationRoot AoeRead(AoeReadRequest request)
        {
            CommunicationError error = null;
            byte[] data = new byte[0];
            UInt16 portIndex = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                // If the master stack fails inside TaskCaller, the exception reaches the catch
                // below and data stays the empty array it started as.
                data = this.TaskCaller(() =>
                {
                    return this.masterStackWrapper.AoeRead(portIndex, request.port, request.indexGroup, request.indexOffset, request.fdt_byteLength);
                }, 1000);
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                AoeReadResponse = new AoeReadResponse
                {
                    communicationReference = request.communicationReference,
                    port = request.port,
                    indexGroup = request.indexGroup,
                    indexOffset = request.indexOffset,
                    fdt_byteLength = request.fdt_byteLength,
                    fdt_CommunicationData = new Common.Xml.FDTDataTypesSchema.CommunicationData
                    {
                        byteArray = data
                    },
                    fdt_CommunicationError = error
                }
            };
        }

        /// <summary>
        /// Combined AoE write and read: sends the request's data and returns the bytes read.
        /// Echoing, the 1000 ms wait and the empty array on error follow AoeRead.
        /// </summary>
        private FDTEtherCATCommunicationRoot AoeReadWrite(AoeReadWriteRequest request)
        {
            CommunicationError error = null;
            byte[] data = new byte[0];
            UInt16 portIndex = this.GetPhysicalAddress(request.communicationReference);
            try
            {
                data = this.TaskCaller(() =>
                {
                    return this.masterStackWrapper.AoeReadWrite(
                    portIndex,
                    request.port,
                    request.indexGroup,
                    request.indexOffset,
                    request.fdt_byteLength,
                    request.fdt_CommunicationData.byteArray);
                }, 1000);
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                AoeReadWriteResponse = new AoeReadWriteResponse
                {
                    communicationReference = request.communicationReference,
                    port = request.port,
                    indexGroup = request.indexGroup,
                    indexOffset = request.indexOffset,
                    fdt_byteLength = request.fdt_byteLength,
                    fdt_CommunicationData = new Common.Xml.FDTDataTypesSchema.CommunicationData
                    {
                        byteArray = data
                    },
                    fdt_CommunicationError = error
                }
            };
        }

        /// <summary>
        /// AoE write with no read data. The reply echoes the addressing fields only, plus an error
        /// when the write failed.
        /// </summary>
        private FDTEtherCATCommunicationRoot AoeWrite(AoeWriteRequest request)
        {
            CommunicationError error = null;
            UInt16 portIndex = GetPhysicalAddress(request.communicationReference);
            try
            {
                this.TaskCaller(() =>
                {
                    this.masterStackWrapper.AoeWrite(
                    portIndex,
                    request.port,
                    request.indexGroup,
                    request.indexOffset,
                    request.fdt_CommunicationData.byteArray);
                }, 1000);
            }
            catch (Exception e)
            {
                error = CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                AoeWriteResponse = new AoeWriteResponse
                {
                    communicationReference = request.communicationReference,
                    port = request.port,
                    indexGroup = request.indexGroup,
                    indexOffset = request.indexOffset,
                    fdt_CommunicationError = error
                }
            };
        }

        /// <summary>
        /// Passes a lost master stack connection to the owner only while the owner is Online; a
        /// loss in any other state has no effect here.
        /// </summary>
        private void ConnectionLost(object sender, EventArgs e)
        {
            if (this.Owner.CurrentState == DtmStates.Online)
            {
                this.Owner.OnConnectionLost();
            }
        }

        /// <summary>
        /// Maps an exception to the FDT error element and reports it first through Report.
        /// InvalidCommunicationReferenceException becomes invalidCommunicationReference, and any
        /// non-master-stack exception becomes noConnection, both with the same fixed code. Master
        /// stack errors for which IsSpocError is true become dtmSpecific with their own code. Other
        /// master stack codes give timeout for 0x98110010u and noConnection otherwise. Example:
        /// code 0x9811002Eu, not a SPOC error, gives noConnection with that code's bytes.
        /// </summary>
        private CommunicationError CreateError(Exception x)
        {
            this.Report(x);

            communicationError errorId;
            byte[] errorCode;

            if (x is InvalidCommunicationReferenceException)
            {
                errorId = communicationError.invalidCommunicationReference;
                errorCode = 0x98110180u.ToByteArray();
            }
            else
            {
                MasterStackException exception = x as MasterStackException;
                if (exception == null)
                {
                    errorId = communicationError.noConnection;
                    errorCode = 0x98110180u.ToByteArray();
                }
                else if (MasterStackException.IsSpocError(exception.ErrorCode))
                {
                    errorId = communicationError.dtmSpecific;
                    errorCode = exception.ErrorCode.ToByteArray();
                }
                else
                {
                    switch (exception.ErrorCode)
                    {
                        case 0x98110010u:
                            errorId = communicationError.timeout;
                            break;

                        // This case and the default give the same identifier.
                        case 0x9811002Eu:
                            errorId = communicationError.noConnection;
                            break;

                        default:
                            errorId = communicationError.noConnection;
                            break;
                    }

                    errorCode = exception.ErrorCode.ToByteArray();
                }
            }

            // The exception message becomes the descriptor in every case.
            return new CommunicationError
            {
                communicationError = errorId,
                descriptor = x.Message,
                errorCode = errorCode
            };
        }

        /// <summary>
        /// Closes the master stack with a 1000 ms wait. onError true, used after a failed Connect,
        /// keeps the stored scan result. The field is nulled only when Close returns normally. On
        /// any exception the error is reported and the wrapper is kept, so IsConnected still reads
        /// its IsOpen.
        /// </summary>
        private void DisconnectInternal(bool onError)
        {
            if (!onError)
            {
                // Reset scan result to delete error memory from the last cyclic scan.
                EtherCatCommunicationDtm dtm = (EtherCatCommunicationDtm)this.Owner;
                dtm.EcCommDtm.SetScanResult(null);
            }

            try
            {
                this.TaskCaller(() =>
                {
                    this.masterStackWrapper.Close();
                }, 1000);

                this.masterStackWrapper = null;
            }
            catch (Exception e)
            {
                this.Report(e);
            }
        }

        /// <summary>
        /// Answers with the eBus slaves attached to the requesting device, taken from the parent's
        /// stored scan result rather than a fresh bus scan. A slave absent from that result, or one
        /// without eBus children, gives an empty list and no error.
        /// </summary>
        private FDTEtherCATCommunicationRoot EBusScanRequest(EBusScanRequest request)
        {
            CommunicationError result = null;

            List<ScanIdentification> scanIdentifications = new List<ScanIdentification>();
            try
            {
                // An unknown reference gives a null connection, so reading its Dtm throws and the
                // catch returns an error with an empty list. A DTM that is not a
                // GenericEtherCatDeviceDtm fails the cast in GetScannedSlaveForDtm and ends the
                // same way.
                Connection connection = this.GetConnection(request.communicationReference);
                EtherCatSlaveInformation slave = this.GetScannedSlaveForDtm(connection.Dtm);

                if (slave != null && slave.ConnectedEbusSlaves != null)
                {
                    foreach (EtherCatSlaveInformation slaveInformation in slave.ConnectedEbusSlaves)
                    {
                        scanIdentifications.Add(CreateScanIdentification(slaveInformation));
                    }
                }
            }
            catch (Exception e)
            {
                result = this.CreateError(e);
            }


            return new FDTEtherCATCommunicationRoot
            {
                EBusScanResponse = new EBusScanResponse
                {
                    communicationReference = request.communicationReference,
                    ecatscan_ScanIdentifications = new ScanIdentifications
                    {
                        fdt_busCategory = Common.BusProtocols.EtherCAT.ToGuid(),
                        resultState = resultState.All,
                        ScanIdentification = scanIdentifications.ToArray()
                    },
                    fdt_CommunicationError = result
                }
            };
        }

        /// <summary>
        /// Downloads a file by calling the wrapper directly, not through TaskCaller, so it runs on
        /// the caller's thread with no timeout of its own. The length passed is that of the whole
        /// request array.
        /// </summary>
        private FDTEtherCATCommunicationRoot FileDownload(FileDownloadRequest request)
        {
            CommunicationError error = null;

            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);
            byte[] data = request.fdt_CommunicationData.byteArray;

            try
            {
                this.masterStackWrapper.FileDownload(
                    physAddress,
                    request.fileName,
                    request.password,
                    data,
                    data.Length);
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                FileDownloadResponse = new FileDownloadResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = error,
                    fileName = request.fileName
                }
            };
        }

        /// <summary>
        /// Uploads a file into a 65536-byte buffer. The master stack returns the byte count, and
        /// only that many bytes are copied to the reply. On failure the reply has no data element
        /// at all, unlike SdoUpload, which sends an empty array.
        /// </summary>
        private FDTEtherCATCommunicationRoot FileUpload(FileUploadRequest request)
        {
            CommunicationError result = null;
            byte[] dataCopy;
            int numberOfBytes;
            byte[] data = new byte[65536];

            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                numberOfBytes = this.masterStackWrapper.FileUpload(
                    physAddress,
                    request.fileName,
                    request.password,
                    data);
            }
            catch (Exception e)
            {
                numberOfBytes = 0;
                result = this.CreateError(e);
            }

            // Example: 300 bytes returned gives a 300-byte copy. A failure sets the count to 0, so
            // an empty array is built but not sent.
            dataCopy = new byte[numberOfBytes];
            if (numberOfBytes > 0)
            {
                Array.Copy(data, dataCopy, numberOfBytes);
            }

            return new FDTEtherCATCommunicationRoot
            {
                FileUploadResponse = new FileUploadResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = result,
                    fdt_CommunicationData = result == null ? new Common.Xml.FDTDataTypesSchema.CommunicationData
                    {
                        byteArray = dataCopy
                    } : null,
                    fileName = request.fileName
                }
            };
        }

        /// <summary>
        /// Returns null for an unknown reference instead of throwing; Disconnect(frame) turns that
        /// null into invalidCommunicationReference.
        /// </summary>
        private Connection GetConnection(Guid reference)
        {
            if (!this.connections.ContainsKey(reference))
            {
                return null;
            }

            return this.connections[reference];
        }

        /// <summary>
        /// Resolves a reference to the EtherCAT address stored in its child DTM's parameters. The
        /// dictionary indexer is used, so an unregistered reference throws KeyNotFoundException,
        /// and the handlers call this before their try blocks.
        /// </summary>
        private UInt16 GetPhysicalAddress(Guid communicationReference)
        {
            Jigfdt.Fdt100.IDtm device = this.connections[communicationReference].Dtm;

            return device.GetEtherCatParameters().GetEtherCatAddress();
        }

        /// <summary>
        /// Both casts throw InvalidCastException when the owner or the child has another type. The
        /// slave is looked up in the parent's stored scan result through the child's EcDeviceDtm.
        /// </summary>
        private EtherCatSlaveInformation GetScannedSlaveForDtm(Jigfdt.Fdt100.IDtm dtm)
        {
            EtherCatCommunicationDtm parent = (EtherCatCommunicationDtm)this.Owner;
            GenericEtherCatDeviceDtm child = (GenericEtherCatDeviceDtm)dtm;
            return parent.EcCommDtm.GetScannedSlave(child.EcDeviceDtm);
        }

        /// <summary>
        /// Reads a slave's state directly from the wrapper. On failure the reply carries unknown as
        /// the state along with the error, and the node id is echoed from the request.
        /// </summary>
        private FDTEtherCATCommunicationRoot GetSlaveStateRequest(GetSlaveStateRequest request)
        {
            CommunicationError result = null;
            slaveState slaveState = slaveState.unknown;
            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                slaveState = this.masterStackWrapper.GetSlaveState(physAddress);
            }
            catch (Exception e)
            {
                result = CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                GetSlaveStateResponse = new GetSlaveStateResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_nodeId = request.fdt_nodeId,
                    fdt_CommunicationError = result,
                    slaveState = slaveState
                }
            };
        }

        /// <summary>
        /// Runs the handling on the thread pool, so the wrapper's event raiser returns without
        /// waiting for OnConnectionLost. The task is not awaited, so exceptions inside it are not
        /// observed here.
        /// </summary>
        private void MasterStackWrapperConnectionLost(object sender, EventArgs e)
        {
            Task.Run(() => { this.ConnectionLost(sender, e); });
        }

        /// <summary>
        /// Dictionary.Remove returns false for a missing key rather than throwing, so an unknown
        /// reference is answered without an error.
        /// </summary>
        private FDTEtherCATCommunicationRoot RemoveCommunicationReference(RemoveCommunicationReferenceRequest request)
        {
            CommunicationError result = null;
            try
            {
                this.connections.Remove(request.communicationReference);
            }
            catch (Exception e)
            {
                result = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                RemoveCommunicationReferenceResponse = new RemoveCommunicationReferenceResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = result
                }
            };
        }

        /// <summary>
        /// Chooses how an exception reaches the user. Non-master-stack exceptions go to the
        /// notifier as they are. Master stack errors for which IsSpocError is true become a fixed
        /// message key, and those with a specialized message become a key with code and text. All
        /// others go to the container's OnErrorMessage with the owner's system tag.
        /// </summary>
        private void Report(Exception exception)
        {
            MasterStackException mse = exception as MasterStackException;

            if (mse == null)
            {
                this.Owner.DtmMessageNotifier.NotifyError(exception);
                return;
            }

            if (MasterStackException.IsSpocError(mse.ErrorCode))
            {
                this.Owner.DtmMessageNotifier.NotifyError("ecat_ErrorSpocActive");
            }
            else if (mse.MessageIsSpecialized)
            {
                this.Owner.DtmMessageNotifier.NotifyError("ecat_MasterstackException", mse.ErrorCode, mse.Message);
            }
            else
            {
                ((Jigfdt.Fdt100.IDtmEvents)this.Owner.Container).OnErrorMessage(this.Owner.SystemTag, mse.Message);
            }
        }

        /// <summary>
        /// Writes an SDO entry through the subindex overload when odSubIndexSpecified is set,
        /// otherwise through the index-only overload, each with a 1000 ms wait. The reply echoes
        /// index, subindex and the flag whichever path was taken.
        /// </summary>
        private FDTEtherCATCommunicationRoot SdoDownload(SdoDownloadRequest request)
        {
            CommunicationError error = null;
            byte[] data;
            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                data = request.fdt_CommunicationData.byteArray;
                if (request.odSubIndexSpecified)
                {
                    // Both overloads receive data.Length, the size of the whole request array.
                    this.TaskCaller(() =>
                        this.masterStackWrapper.SdoDownload(physAddress, request.odIndex, request.odSubIndex, data, data.Length), 1000);
                }
                else
                {
                    this.TaskCaller(() =>
                        this.masterStackWrapper.SdoDownload(physAddress, request.odIndex, data, data.Length), 1000);
                }
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                SdoDownloadResponse = new SdoDownloadResponse
                {
                    communicationReference = request.communicationReference,
                    odIndex = request.odIndex,
                    odSubIndex = request.odSubIndex,
                    odSubIndexSpecified = request.odSubIndexSpecified,
                    fdt_CommunicationError = error
                }
            };
        }

        /// <summary>
        /// Lists the object dictionary indexes of a slave, each wrapped in an SdoObject that
        /// carries only odIndex. A three-entry list gives three SdoObjects in the same order.
        /// </summary>
        private FDTEtherCATCommunicationRoot SdoList(SdoListRequest request)
        {
            CommunicationError error = null;

            ushort[] sdoList;
            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                // A master stack error inside TaskCaller reaches the catch below, which sets
                // sdoList to an empty array.
                sdoList = TaskCaller(() =>
                    {
                        return this.masterStackWrapper.GetObjectDictionary(physAddress);
                    }, 1000);
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
                sdoList = new UInt16[0];
            }

            // An unknown slave or a failed dictionary read gives null, replied as an empty list.
            int numberOfSdos = sdoList == null ? 0 : sdoList.Length;
            SdoObject[] sdoObjects = new SdoObject[numberOfSdos];
            for (int i = 0; i < numberOfSdos; i++)
            {
                sdoObjects[i] = new SdoObject
                {
                    odIndex = sdoList[i]
                };
            }

            return new FDTEtherCATCommunicationRoot
            {
                SdoListResponse = new SdoListResponse
                {
                    communicationReference = request.communicationReference,
                    SdoObject = sdoObjects,
                    fdt_CommunicationError = error
                }
            };
        }

        /// <summary>
        /// Reads an SDO entry into a 1024-byte buffer through the subindex or index-only overload,
        /// waiting up to 1000 ms. The returned count decides how many bytes are copied: 4 bytes
        /// uploaded gives a 4-byte array. A failure sets the count to 0, so the reply carries an
        /// empty array with the error.
        /// </summary>
        private FDTEtherCATCommunicationRoot SdoUpload(SdoUploadRequest request)
        {
            CommunicationError error = null;
            byte[] buffer = new byte[1024];
            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);
            byte[] data;
            int bytesUploaded;

            try
            {
                if (request.odSubIndexSpecified)
                {
                    // A MasterStackException thrown inside the task is rethrown by TaskCaller and
                    // turned into an error by the catch below.
                    bytesUploaded = this.TaskCaller(() => { return this.masterStackWrapper.SdoUpload(physAddress, request.odIndex, request.odSubIndex, buffer); }, 1000);
                }
                else
                {
                    bytesUploaded = this.TaskCaller(() => { return this.masterStackWrapper.SdoUpload(physAddress, request.odIndex, buffer); }, 1000);
                }
            }
            catch (Exception e)
            {
                bytesUploaded = 0;
                error = this.CreateError(e);
            }

            data = new byte[bytesUploaded];
            if (bytesUploaded > 0)
            {
                Array.Copy(buffer, 0, data, 0, bytesUploaded);
            }

            return new FDTEtherCATCommunicationRoot
            {
                SdoUploadResponse = new SdoUploadResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationData = new Common.Xml.FDTDataTypesSchema.CommunicationData
                    {
                        byteArray = data
                    },
                    fdt_CommunicationError = error,
                    odIndex = request.odIndex,
                    odSubIndex = request.odSubIndex,
                    odSubIndexSpecified = request.odSubIndexSpecified
                }
            };
        }

        /// <summary>
        /// Requests a state change directly on the wrapper, without TaskCaller. The reply echoes
        /// the requested state, not a state read back, and does so even when the call failed.
        /// </summary>
        private FDTEtherCATCommunicationRoot SetSlaveStateRequest(SetSlaveStateRequest request)
        {
            CommunicationError result = null;
            UInt16 physAddress = this.GetPhysicalAddress(request.communicationReference);

            try
            {
                this.masterStackWrapper.SetSlaveState(physAddress, request.slaveState);
            }
            catch (Exception e)
            {
                result = CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                SetSlaveStateResponse = new SetSlaveStateResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_nodeId = request.fdt_nodeId,
                    fdt_CommunicationError = result,
                    slaveState = request.slaveState
                }
            };
        }

        #endregion methods
    }
}
