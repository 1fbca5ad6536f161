/*
 * Keeps the safety IDs for the FSoE and PROFIsafe protocols of one controller and writes them back
 * to the object store. Update asks a bus description parser which safety devices exist, overlays
 * any safety ID already stored on the controller, and creates or refreshes one value-data object
 * per protocol. Those objects report edits through the OnFsoeIdChanged/OnProfisafeIdChanged
 * callbacks and the activation handlers, which raise events, mark the solution dirty and add or
 * update change-log entries. SaveChanges then writes changed IDs into the controller's safety
 * description inside a transaction. The generic parameter-access members throw
 * NotSupportedException.
 */
namespace BelneVel.SafetyConfig.ViewModel.DeviceManagementModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Attributes;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Common.BusConfiguration;
    using BelneVel.SafetyConfig.Common.Descriptions;
    using BelneVel.SafetyConfig.Common.Descriptions.Model;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
    using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.ViewModel.Model;
    using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
    using BelneVel.SafetyConfig.ViewModel.ValueData;

    /// <summary>
    /// Used to access and change the parameters regarding the device management. <br />
    /// E.g. SafetyId for FSoE or for Profinet.<br />
    /// The Protocols <see cref="BelneVel.SafetyConfig.ViewModel.ProtocolModel.ProtocolData" />
    /// contains an <see cref="BelneVel.SafetyConfig.ViewModel.DeviceManagementModel.DeviceManagementData" />
    /// object.
    /// </summary>
    /// <seealso cref="BelneVel.SafetyConfig.ViewModel.Model.ParameterDataObject" />
    /// <seealso cref="BelneVel.SafetyConfig.ViewModel.Interfaces.IParameterAccess" />
    /// <seealso cref="BelneVel.SafetyConfig.ViewModel.Interfaces.ISafetyDeviceManagementData" />
    internal class DeviceManagementData : ParameterDataObject, IParameterAccess, ISafetyDeviceManagementData, IDisposable
    {
        /// <summary>
        /// Together with deviceController, this reports which protocols the controller supports as
        /// flags; IsDevice queries it on every call.
        /// </summary>
        private readonly ICommunicationInterface communicationInterface;

        // These fields are reset to null when the devices are saved, so that
        // the next change creates a new change log entry.
        private ProtocolEntry fsoeIdEntry;

        /// <summary>
        /// Does the same job as fsoeIdEntry for PROFIsafe. While it is non-null, logged edits
        /// update this entry instead of adding a new one.
        /// </summary>
        private ProtocolEntry profisafeIdEntry;

        /// <summary>
        /// The controller interface (from SYRITIA).
        /// </summary>
        private readonly IDeviceController deviceController;

        /// <summary>
        /// Supplies the change log, the global LogChanges switch and the service provider that the
        /// object store is resolved from. The unit-test constructor leaves it null, so members that
        /// use it need the first constructor.
        /// </summary>
        private readonly ISafetyConfigMediator mediator;

        /// <summary>
        /// The ObjectStore to save the changes.
        /// </summary>
        private IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceManagementData" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="mediator">The mediator.</param>
        /// <exception cref="System.ArgumentNullException">
        /// mediator or deviceController or communicationInterface must not be null!
        /// </exception>
        public DeviceManagementData(
            ISafetyConfigBaseVM viewModel,
            ISafetyConfigMediator mediator,
            IDeviceController deviceController,
            ICommunicationInterface communicationInterface)
            : base(viewModel)
        {
            // The three checks run before any field is assigned, so a failing call leaves no
            // half-built instance.
            if (mediator == null)
            {
                throw new ArgumentNullException("mediator");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }

            this.mediator = mediator;
            this.deviceController = deviceController;
            this.communicationInterface = communicationInterface;

            // The object acts as its own IParameterAccess for the base class.
            this.ParameterAccess = this;
        }

        /// <summary>
        /// Unit-test constructor: mediator, device controller and communication interface stay
        /// null, and the value data comes only from deviceDict with no change callbacks or
        /// activation handlers attached.
        /// </summary>
        public DeviceManagementData(ISafetyConfigBaseVM viewModel, IDictionary<Guid, ushort> deviceDict)
            : base(viewModel)
        {
            if (deviceDict == null)
            {
                throw new ArgumentNullException("deviceDict");
            }

            this.ParameterAccess = this;
            this.LoadDevicesForUnitTests(deviceDict);
        }

        /// <summary>
        /// Raised at the end of every SaveChanges call. The argument is true only if at least one
        /// protocol was written.
        /// </summary>
        public event EventHandler<EventArgs<bool>> DataSaved;

        /// <summary>
        /// Carries the new FSoE ID, or 0 when Update finds that the FSoE device is no longer in the
        /// bus description.
        /// </summary>
        public event EventHandler<EventArgs<uint>> FsoeIdChanged;

        public event EventHandler<EventArgs<uint>> ProfisafeIdChanged;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Always false. Errors are reported per protocol through GetPlausibilityErrors instead.
        /// </summary>
        public bool ErrorOccurred
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Update sets this to false while it loads, so callbacks raised by loading neither mark
        /// the solution dirty nor log value changes. It stays false after construction until the
        /// first Update completes.
        /// </summary>
        public bool LogChanges { get; set; }

        /// <summary>
        /// Always null; this object is a container for the protocol devices, not a device itself.
        /// </summary>
        public SafetyDevice ParentDevice
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Always false, so the safety IDs stay editable.
        /// </summary>
        public override bool ValuesReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Parameter lookups by id are not supported here. The two safety IDs are reached only
        /// through FsoeId and ProfisafeId.
        /// </summary>
        [Throws(typeof(NotSupportedException))]
        public IParameterInfo GetParameterById(string id, Type parameterType)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        [Throws(typeof(NotSupportedException))]
        public T GetParameterValue<T>(string id)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        /// <summary>
        /// Does nothing. Change notification goes through the value-data callbacks instead.
        /// </summary>
        public void NotifyValuesChanged()
        {
        }

        [Throws(typeof(NotSupportedException))]
        public bool RedoParameterValue(string id)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        /// <summary>
        /// Throws like the other parameter members, but it has no Throws attribute.
        /// </summary>
        public bool SetParameterValue<T>(string id, T value) where T : IConvertible
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        [Throws(typeof(NotSupportedException))]
        public bool UndoParameterValue(string id)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        /// <summary>
        /// Saving goes through SaveChanges; both SaveAll overloads throw.
        /// </summary>
        public void SaveAll()
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        public void SaveAll(IList<IParameterValue> values)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        public IList<IParameterValue> GetAll()
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        public IParameterValue GetParameter(string parameterId)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        public IParameterInfo GetParameterInfo(string parameterId)
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        public void ReloadParameters()
        {
            throw new NotSupportedException("The method is not supported for DeviceManagementData!");
        }

        /// <summary>
        /// Gets the fsoe identifier.
        /// </summary>
        /// <value>
        /// The fsoe identifier.
        /// </value>
        public ISafetyIdValueDataInternal FsoeId { get; private set; }

        /// <summary>
        /// Gets the safetyId object for the profisafe protocol.
        /// </summary>
        /// <value>
        /// The profisafe identifier.
        /// </value>
        public ISafetyIdValueDataInternal ProfisafeId { get; private set; }

        /// <summary>
        /// Gets the safety devices (FSoE and ProfiSafe). This list either contains one or no <see cref="SafetyDevice" />.
        /// </summary>
        /// <returns>The list of <see cref="SafetyDevice" />.</returns>
        public IList<SafetyDevice> GetSafetyDevices()
        {
            // The list can hold up to two items, PROFIsafe first and then FSoE. Each is added only
            // if its value data exists.
            var result = new List<SafetyDevice>();
            if (this.ProfisafeId != null)
            {
                result.Add(this.ProfisafeId.GetSafetyDevice());
            }

            if (this.FsoeId != null)
            {
                result.Add(this.FsoeId.GetSafetyDevice());
            }

            return result;
        }

        /// <summary>
        /// Updates the SafetyIds for the protocols FSoE and ProfiSafe.
        /// </summary>
        /// <param name="busDescriptionParser">The parser of the bus description.</param>
        public void Update(IBusDescriptionParser busDescriptionParser)
        {
            // Loading must not count as a user edit. Without this, creating the value data would
            // mark the solution dirty and write value-change log entries.
            this.LogChanges = false;

            this.LoadOrUpdateFsoeDevice(busDescriptionParser);
            this.LoadOrUpdateProfinetDevice(busDescriptionParser);

            this.LogChanges = true;
        }

        /// <summary>
        /// Saves the changes for the FsoeId and the ProfisafeId to the objectstore.
        /// </summary>
        public void SaveChanges(bool saveSolution)
        {
            // Both saves always run, because the results are stored before they are combined. Each
            // save also clears its open change-log entry.
            var wasFsoeChanged = this.SaveFsoeDevice();
            var wasPsChanged = this.SaveProfiSafeDevice();
            // The whole solution is saved only when the caller asks for it and at least one
            // protocol was actually written.
            if (saveSolution && (wasFsoeChanged || wasPsChanged))
            {
                this.ObjectStore.Solution.Save();
            }

            // Listeners are notified even when nothing was written; in that case they receive
            // false.
            this.DataSaved?.Invoke(this, new EventArgs<bool>(wasFsoeChanged || wasPsChanged));
        }

        public void ResetChanges()
        {
            // Each protocol with a changed value or an error gets UpdateParameters(true, true),
            // the same call Update makes right after creating new value data. A missing protocol
            // is skipped.
            ResetChanges(this.FsoeId);
            ResetChanges(this.ProfisafeId);
        }

        public IList<IPlausibilityResult> GetPlausibilityErrors()
        {
            var result = new List<IPlausibilityResult>();

            // FSoE results come before PROFIsafe results. A protocol without value data adds
            // nothing, so the list can be empty.
            CheckPlausibility(this.FsoeId, result);
            CheckPlausibility(this.ProfisafeId, result);

            return result;
        }

        private static void CheckPlausibility(ISafetyIdValueData deviceData, IList<IPlausibilityResult> result)
        {
            if (deviceData != null)
            {
                // The cast requires the value data to also implement IInternalValueData; otherwise
                // it throws InvalidCastException.
                var errorInfo = ((IInternalValueData)deviceData).GetPlausibilityErrorInfo();
                if (errorInfo != null)
                {
                    result.Add(
                        new PlausibilityResult(
                            errorInfo,
                            PlausibilityType.SingleParameterInvalid));
                }
            }
        }

        private static void ResetChanges(ISafetyIdValueData device)
        {
            // A null device, or one with neither a changed value nor an error, is left untouched.
            if (device != null && (device.ValueHasChanged || device.HasError))
            {
                device.UpdateParameters(true, true);
            }
        }

        /// <summary>
        /// Sets the protocol for ProfiSafe.
        /// </summary>
        /// <returns>
        /// Was the value or the activation state of ProfiSafe changed? <br />
        /// Is false when the value will not be saved (e.g. the controller does not support ProfiSafe) or the value
        /// did not change.
        /// </returns>
        public bool SaveProfiSafeDevice()
        {
            // The entry is cleared before anything else, so even an early return makes the next
            // PROFIsafe edit start a new change-log entry.
            this.profisafeIdEntry = null;

            // If the controller does not support PROFIsafe, only the activation flag is cleared
            // and nothing is written. ValueHasChanged is left as it is, so HasChanges can still
            // report the value.
            if (!this.IsProfiSafeInterface)
            {
                if (this.ProfisafeId != null)
                {
                    this.ProfisafeId.ActivationStateHasChanged = false;
                }

                return false;
            }

            return ApplyAndLogChangesAndSaveDeviceToObjectStore(this.ProfisafeId);
        }

        /// <summary>
        /// Sets the protocol for FSOE.
        /// </summary>
        /// <returns>
        /// Was the value or the activation state of FSoE changed? <br />
        /// Is false when the value will not be saved (e.g. the controller supports not FSOE like EtherCAT) or the value
        /// did not change.
        /// </returns>
        public bool SaveFsoeDevice()
        {
            // The FSoE entry is cleared before the checks, for the same reason as in
            // SaveProfiSafeDevice.
            this.fsoeIdEntry = null;

            // If the controller does not support FSoE, only the activation flag is reset. The
            // value flag stays set and nothing is stored.
            if (!this.IsFsoeInterface)
            {
                if (this.FsoeId != null)
                {
                    this.FsoeId.ActivationStateHasChanged = false;
                }

                return false;
            }

            return ApplyAndLogChangesAndSaveDeviceToObjectStore(this.FsoeId);
        }

        /// <summary>
        /// Checks if Protocol data contains changes which need to be saved.
        /// </summary>
        /// <returns>True if ProtocolData has to be saved, otherwise false.</returns>
        public bool HasChanges
        {
            get
            {
                // True if either protocol exists and has a changed value or a changed activation
                // state. When both are missing, the result is false.
                return this.HasDeviceDataChanges(this.FsoeId) || this.HasDeviceDataChanges(this.ProfisafeId);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is a FSOE interface (<see cref="CommunicationDevices.FSoE"/>).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this interface instance is FSOE; otherwise, <c>false</c>.
        /// </value>
        private bool IsFsoeInterface
        {
            get
            {
                // Evaluated on every access through IsDevice, so a change in what the controller
                // supports shows up without reloading.
                return this.IsDevice(CommunicationDevices.FSoE);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is a ProfiSafe interface (<see cref="CommunicationDevices.ProfiSafe"/>).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this interface instance is ProfiSafe; otherwise, <c>false</c>.
        /// </value>
        private bool IsProfiSafeInterface
        {
            get
            {
                return this.IsDevice(CommunicationDevices.ProfiSafe);
            }
        }

        private IObjectStore ObjectStore
        {
            get
            {
                // The store is resolved lazily and cached. If the mediator is missing or the
                // service is not an IObjectStore, the result is null and is looked up again on the
                // next access.
                return this.objectStore ?? (this.objectStore = this.mediator?.ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore);
            }
        }

        /// <summary>
        /// Unsubscribes the events of FsoId and Profisafe Id
        /// </summary>
        /// <param name="disposing">Parameter is not needed</param>
        protected virtual void Dispose(bool disposing)
        {
            // Each present value-data object has its activation handler detached and is then
            // dropped. After this, GetSafetyDevices returns an empty list. The disposing argument
            // is not read.
            if (this.FsoeId != null)
            {
                this.FsoeId.ActivationChanged -= this.OnFsoeActivationChanged;
                this.FsoeId = null;
            }

            if (this.ProfisafeId != null)
            {
                this.ProfisafeId.ActivationChanged -= this.OnProfisafeActivationChanged;
                this.ProfisafeId = null;
            }
        }

        private bool ApplyAndLogChangesAndSaveDeviceToObjectStore(ISafetyIdValueDataInternal safetyIdValueData)
        {
            // An unchanged or missing protocol returns false before anything is touched: no log
            // entry, no transaction.
            if (!this.HasDeviceDataChanges(safetyIdValueData))
            {
                return false;
            }

            // The edited value becomes the active ID, and the change flags are handled before the
            // store write. A failure later in this method therefore leaves the value data already
            // marked as saved.
            safetyIdValueData.ActiveSafetyId = safetyIdValueData.Value;
            safetyIdValueData.UpdateParameters(false, true);
            safetyIdValueData.ActivationStateHasChanged = false;

            // One change-log entry is written per saved protocol, named by the device.
            this.mediator.Data.ChangeLog.Add("ChangeLog_SafetyId", safetyIdValueData.DeviceName);

            // The key is built from the device name. For example, a device named "FSoEId" gives
            // "SetFSoEId".
            var transactionKey = "Set" + safetyIdValueData.DeviceName;
            var ta = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf(transactionKey);

            ISafetyDeviceDescription safetyDevice = TryGetSafetyDeviceDescriptionFromController(
                safetyIdValueData.DeviceGuid);

            // If the controller holds no description for this GUID yet, a new one is appended and
            // given the GUID, so the next lookup finds it.
            if (safetyDevice == null)
            {
                safetyDevice = this.deviceController.SafetyDescription.SafetyDevices.AddNew();
                safetyDevice.DeviceGuid = safetyIdValueData.DeviceGuid;
            }

            // The uint is cast to int. In the default unchecked context, a value above
            // int.MaxValue becomes negative; for example, 2147483648 is stored as -2147483648. The
            // (uint) cast in TryGetSafetyDeviceFromController turns it back into 2147483648.
            safetyDevice.SafetyId = (int)safetyIdValueData.Value;

            this.ObjectStore.CurrentTransactionDomain.CommitTransaction(ta);
            return true;
        }

        private bool HasDeviceDataChanges(ISafetyIdValueDataInternal data)
        {
            // A missing protocol counts as unchanged.
            return data != null && (data.ValueHasChanged || data.ActivationStateHasChanged);
        }

        private bool IsDevice(CommunicationDevices commInterface)
        {
            // HasFlag tests a single flag within the combined result, so a controller that reports
            // both protocols makes both IsFsoeInterface and IsProfiSafeInterface true.
            return this.communicationInterface.GetCommunicationDevices(this.deviceController)
                .HasFlag(commInterface);
        }

        /// <summary>
        /// Builds value data straight from the dictionary, keyed by the fixed device GUIDs. A
        /// missing key leaves that protocol null, and no callbacks or activation handlers are
        /// attached.
        /// </summary>
        private void LoadDevicesForUnitTests(IDictionary<Guid, ushort> deviceDict)
        {
            if (deviceDict.ContainsKey(SafetyConfigConstants.ProfiNetSafetyDeviceGuid))
            {
                var safetyDevice = new SafetyDevice(
                    "ProfinetSafetyId",
                    SafetyConfigConstants.ProfiNetSafetyDeviceGuid,
                    new DeviceDescription(new VendorClass(0)))
                                       {
                                           // The ushort from the dictionary becomes the device's
                                           // initial safety ID before the value data is created.
                                           SafetyId =
                                               deviceDict[
                                                   SafetyConfigConstants
                                                       .ProfiNetSafetyDeviceGuid]
                                       };
                
                var sIdValueData = new SafetyIdValueData(this, safetyDevice);
                sIdValueData.UpdateParameters(true, true);

                this.ProfisafeId = sIdValueData;
            }

            if (deviceDict.ContainsKey(SafetyConfigConstants.FsoeDeviceGuid))
            {
                var safetyDevice = new SafetyDevice(
                    "FSoEId",
                    SafetyConfigConstants.FsoeDeviceGuid,
                    new DeviceDescription(new VendorClass(0)))
                                       {
                                           SafetyId = deviceDict[SafetyConfigConstants.FsoeDeviceGuid]
                                       };
                var sIdValueData = new FsoEValueData(this, safetyDevice);
                sIdValueData.UpdateParameters(true, true);

                this.FsoeId = sIdValueData;
            }
        }

        /// <summary>
        /// Handles three cases: the device is gone from the bus description (drop the value data),
        /// it appears for the first time (create the value data), or it is already known (refresh
        /// only its active state).
        /// </summary>
        private void LoadOrUpdateFsoeDevice(IBusDescriptionParser busDescriptionParser)
        {
            SafetyDevice safetyDevice = this.TryGetSafetyDeviceFromController(
                SafetyConfigConstants.FsoeDeviceGuid,
                busDescriptionParser);

            // FsoeIdChanged with 0 is raised only when existing value data is dropped. A device
            // that was already absent raises nothing.
            if (safetyDevice == null)
            {
                if (this.FsoeId != null)
                {
                    this.FsoeId = null;
                    this.FsoeIdChanged?.Invoke(this, new EventArgs<uint>(0));
                }

                return;
            }

            if (this.FsoeId == null)
            {
                // The value data receives OnFsoeIdChanged as its change callback and starts active
                // only if the controller supports FSoE. The PROFIsafe counterpart passes true
                // where this passes false.
                this.FsoeId = new FsoEValueData(
                    this,
                    safetyDevice,
                    false,
                    this.OnFsoeIdChanged,
                    this.IsFsoeInterface);
                // The handler is attached before UpdateParameters, so activation changes raised by
                // that call already reach OnFsoeActivationChanged.
                this.FsoeId.ActivationChanged += this.OnFsoeActivationChanged;

                this.FsoeId.UpdateParameters(true, true);
            }
            else
            {
                // Existing value data keeps its current ID. The ID the parser just returned is not
                // applied; only IsActive follows the controller.
                this.FsoeId.IsActive = this.IsFsoeInterface;
            }
        }

        /// <summary>
        /// Same three cases as LoadOrUpdateFsoeDevice, for the PROFIsafe device GUID and the
        /// ProfisafeId property.
        /// </summary>
        private void LoadOrUpdateProfinetDevice(IBusDescriptionParser busDescriptionParser)
        {
            SafetyDevice safetyDevice = this.TryGetSafetyDeviceFromController(
                SafetyConfigConstants.ProfiNetSafetyDeviceGuid,
                busDescriptionParser);

            if (safetyDevice == null)
            {
                if (this.ProfisafeId != null)
                {
                    this.ProfisafeId = null;
                    this.ProfisafeIdChanged?.Invoke(this, new EventArgs<uint>(0));
                }

                return;
            }

            if (this.ProfisafeId == null)
            {
                this.ProfisafeId = new SafetyIdValueData(
                    this,
                    safetyDevice,
                    true,
                    this.OnProfisafeIdChanged,
                    this.IsProfiSafeInterface);
                this.ProfisafeId.ActivationChanged += this.OnProfisafeActivationChanged;

                this.ProfisafeId.UpdateParameters(true, true);
            }
            else
            {
                // Only the active state is refreshed here; the freshly read safety ID is not
                // applied to existing value data.
                this.ProfisafeId.IsActive = this.IsProfiSafeInterface;
            }
        }

        /// <summary>
        /// Marks the solution dirty, then opens an FSoE change-log entry only when the protocol
        /// becomes active and no entry is open. Deactivation never logs. Unlike the PROFIsafe
        /// handler, this one does not check the mediator's LogChanges.
        /// </summary>
        private void OnFsoeActivationChanged(object o, EventArgs<bool> e)
        {
            this.SetObjectStoreDirty();

            if (this.fsoeIdEntry != null || !e.Value)
            {
                return;
            }

            this.fsoeIdEntry = this.ViewModel.AddChangeLogEntry("ChangeLog_FSoEId");
        }

        /// <summary>
        /// Notifications whose sender reports no change are ignored. The sender must implement
        /// ISafetyIdValueDataInternal, or the cast throws.
        /// </summary>
        private void OnFsoeIdChanged(object o, EventArgs e)
        {
            if (!this.HasDeviceDataChanges((ISafetyIdValueDataInternal)o))
            {
                return;
            }

            var value = ((ISafetyIdValueData)o).Value;
            // The event is raised before the logging checks, so listeners hear about every real
            // change, including those made while logging is off.
            this.FsoeIdChanged?.Invoke(this, new EventArgs<uint>(value));
            this.SetObjectStoreDirty();

            // A change is logged only when both the mediator's switch and this object's LogChanges
            // are on.
            if (!this.mediator.ParameterAccess.LogChanges || !this.LogChanges)
            {
                return;
            }

            // The first logged edit after a save creates the entry, and later edits update that
            // same entry. Saving resets the field to null.
            if (this.fsoeIdEntry == null)
            {
                this.fsoeIdEntry = this.ViewModel.AddChangeLogEntry("ChangeLog_FSoEId");
            }
            else
            {
                this.mediator.Data.ChangeLog.Update(this.fsoeIdEntry);
            }
        }

        private void OnProfisafeActivationChanged(object o, EventArgs<bool> e)
        {
            this.SetObjectStoreDirty();
            
            // The mediator's global switch is checked before any PROFIsafe activation is logged.
            // Marking the solution dirty above happens either way.
            if (!this.mediator.ParameterAccess.LogChanges)
            {
                return;
            }

            // Only activation (true) opens an entry, and only if none is open yet.
            if (this.profisafeIdEntry != null || !e.Value)
            {
                return;
            }

            this.profisafeIdEntry = this.ViewModel.AddChangeLogEntry(
                "ChangeLog_SafetyId",
                "Profinet");
        }

        /// <summary>
        /// Works the same way as OnFsoeIdChanged, except that it raises ProfisafeIdChanged and logs
        /// under the "Profinet" entry.
        /// </summary>
        private void OnProfisafeIdChanged(object o, EventArgs e)
        {
            if (!this.HasDeviceDataChanges((ISafetyIdValueDataInternal)o))
            {
                return;
            }

            var value = ((ISafetyIdValueData)o).Value;
            this.ProfisafeIdChanged?.Invoke(this, new EventArgs<uint>(value));

            this.SetObjectStoreDirty();

            if (!this.mediator.ParameterAccess.LogChanges || !this.LogChanges)
            {
                return;
            }

            if (this.profisafeIdEntry == null)
            {
                this.profisafeIdEntry = this.ViewModel.AddChangeLogEntry(
                    "ChangeLog_SafetyId",
                    "Profinet");
            }
            else
            {
                this.mediator.Data.ChangeLog.Update(this.profisafeIdEntry);
            }
        }

        private void SetObjectStoreDirty()
        {
            // Does nothing while LogChanges is false, which covers Update and the time before the
            // first Update.
            if (!this.LogChanges)
            {
                return;
            }

            // A missing store is skipped, and the flag is written only when it is not already set.
            if (this.ObjectStore != null && !this.ObjectStore.Solution.IsDirty)
            {
                this.ObjectStore.Solution.IsDirty = true;
            }
        }

        private ISafetyDeviceDescription TryGetSafetyDeviceDescriptionFromController(Guid deviceGuid)
        {
            IDomainObjectList<ISafetyDeviceDescription> devices = this.deviceController.SafetyDescription.SafetyDevices;
            // Returns the first description whose GUID matches, or null if none matches or the
            // list is null.
            return devices?.FirstOrDefault(sd => sd.DeviceGuid.Equals(deviceGuid));
        }

        private SafetyDevice TryGetSafetyDeviceFromController(Guid deviceGuid, IBusDescriptionParser busDescriptionParser)
        {
            // The bus description decides whether the protocol exists at all; null means the
            // caller drops or skips that protocol.
            SafetyDevice device = busDescriptionParser.GetSafetyDevice(deviceGuid);
            if (device == null)
            {
                return null;
            }

            ISafetyDeviceDescription safeDevice = this.TryGetSafetyDeviceDescriptionFromController(deviceGuid);
            if (safeDevice != null)
            {
                // An ID already stored on the controller overrides the parser's value. For
                // example, a stored -1 is read back as 4294967295.
                device.SafetyId = (uint)safeDevice.SafetyId;
            }

            return device;
        }
    }
}
