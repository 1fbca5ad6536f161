using System;
using System.Diagnostics;
using System.Net;
using System.Windows.Threading;
using JetBrains.Annotations;
using BelneVel.Common.Attributes;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Represents a device entry, where device information is stored in a
    /// <see cref="MutableDeviceFields"/> instance and accessed via the <see cref="AvailableFields"/>
    /// property.
    /// </summary>
    [UsesAutoNotify]
    public abstract class DeviceEntryBase : PropertyChangedNotifier
    {
        /// <summary>
        /// The minimal software release version which is compatible with VRP.
        /// </summary>
        protected abstract Version MinimalReleaseVersion { get; }

        /// <summary>
        /// Trace source to use.
        /// </summary>
        [NotNull]
        private readonly PrettyTraceSource trace;

        /// <summary>
        /// Dispatcher of the constructing thread; results of background queries are posted to it,
        /// and OnSync* handlers throw unless they run on it.
        /// </summary>
        [NotNull]
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Holds both release type and version; FullReleaseVersionString and ReleaseVersionComparer
        /// read from it.
        /// </summary>
        [NotNull]
        private readonly ReleaseVersion releaseVersion = new ReleaseVersion();

        /// <summary>
        /// Null until Init is called; SetDeviceInfo, ShownName, StartQueryBasicInfos and collection
        /// lookups all need it set.
        /// </summary>
        private IPAddress baseAddress;

        private ComparableIP baseAddressComparer;

        private bool isOnline;

        private string hostName;

        private string deviceName;

        private string serialNumber;

        private bool queryBasicInfosPending;

        /// <summary>
        /// Bit set of fields currently holding a non-empty value.
        /// </summary>
        private MutableDeviceFields availableFields;

        /// <summary>
        /// Bit set of fields delivered by the last device query. It differs from availableFields:
        /// e.g. TakeOverBasicInfos fills values without marking them validated.
        /// </summary>
        private MutableDeviceFields validatedFields;

        /// <summary>
        /// The indexers read the flag fields through lambdas, so they always see the current bits
        /// rather than a copy.
        /// </summary>
        [NotNull]
        private readonly MutableDeviceFieldIndexer availableFieldsIndexer; 
        
        [NotNull]
        private readonly MutableDeviceFieldIndexer validatedFieldsIndexer;

        private string groupName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEntryBase"/> class.
        /// </summary>
        /// <param name="trace">Trace source to use (must not be <c>null</c>).</param>
        protected DeviceEntryBase([NotNull] PrettyTraceSource trace)
        {
            this.trace = trace;
            // Dispatcher.CurrentDispatcher creates a dispatcher if the constructing thread had
            // none, so entries should be built on the UI thread.
            this.dispatcher = Dispatcher.CurrentDispatcher;
            this.availableFieldsIndexer = new MutableDeviceFieldIndexer(() => availableFields);
            this.validatedFieldsIndexer = new MutableDeviceFieldIndexer(() => validatedFields); 
        }

        /// <summary>
        /// Initializes the specified base address.
        /// </summary>
        /// <param name="baseAdr">The base adr.</param>
        protected void Init(IPAddress baseAdr)
        {
            baseAddress = baseAdr;
            // ComparableIP throws for a null or non-IPv4 address, so Init accepts only IPv4.
            baseAddressComparer = new ComparableIP(baseAddress);
        }

        /// <summary>
        /// Sets the device info. Must be called before <see cref="StartQueryBasicInfos">performing
        /// a basic information query</see>.
        /// </summary>
        /// <param name="deviceInfo">
        /// The device information. Can be <c>null</c> to reset the information.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// <b>SetDeviceInfo() must be called with correct base address!</b> - If provided device info
        /// contains a different base address.
        /// </exception>
        public void SetDeviceInfo(FullDeviceInfo deviceInfo)
        {
            if (deviceInfo != null)
            {
                // Compared by string form, so the info must carry the address in the same dotted
                // notation.
                if (deviceInfo.BaseAddress != baseAddress.ToString())
                {
                    throw new InvalidOperationException("SetDeviceInfo() must be called with correct base address!");
                }

                // Each field is taken only when non-null; a null field keeps the previous value
                // and validated flag. An empty string is still taken and marked validated, while
                // its available flag is cleared.
                if (deviceInfo.Name != null)
                {
                    this.DeviceName = deviceInfo.Name;
                    SetFieldValidated(MutableDeviceFields.DeviceName, true);
                }

                if (deviceInfo.HostName != null)
                {
                    this.HostName = deviceInfo.HostName;
                    SetFieldValidated(MutableDeviceFields.HostName, true);
                }

                if (deviceInfo.Serialnumber != null)
                {
                    this.SerialNumber = deviceInfo.Serialnumber;
                    SetFieldValidated(MutableDeviceFields.SerialNumber, true);
                }

                if (deviceInfo.Type != null)
                {
                    this.ReleaseType = deviceInfo.Type;
                    SetFieldValidated(MutableDeviceFields.ReleaseType, true);
                }

                // The version is validated only if it parses; a bad string keeps the previous
                // version and flag.
                if (TrySetReleaseVersionByString(deviceInfo.Version))
                {
                    SetFieldValidated(MutableDeviceFields.ReleaseVersion, true);
                }
            }
            else
            {
                // Only validated flags are cleared; values and available flags stay, so ShownName
                // still shows the last known name.
                SetFieldValidated(MutableDeviceFields.DeviceName, false);
                SetFieldValidated(MutableDeviceFields.HostName, false);
                SetFieldValidated(MutableDeviceFields.SerialNumber, false);
                SetFieldValidated(MutableDeviceFields.ReleaseType, false);
                SetFieldValidated(MutableDeviceFields.ReleaseVersion, false);
            }
        }

        /// <summary>
        /// Takes over the basic infos (device name, host name, serial number and release info) from the supplied 
        /// source device entry.
        /// </summary>
        /// <param name="source">
        /// The source <see cref="DeviceEntryBase"/> instance (must not be <c>null</c>).
        /// </param>
        public void TakeOverBasicInfos([NotNull] DeviceEntryBase source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Only fields available on the source are copied; a field empty there keeps this
            // entry's value. Validated flags are never copied.
            if (source.AvailableFields[MutableDeviceFields.GroupName])
            {
                GroupName = source.GroupName;
            }

            if (source.AvailableFields[MutableDeviceFields.DeviceName])
            {
                DeviceName = source.DeviceName;
            }

            if (source.AvailableFields[MutableDeviceFields.HostName])
            {
                HostName = source.HostName;
            }

            if (source.AvailableFields[MutableDeviceFields.SerialNumber])
            {
                SerialNumber = source.SerialNumber;
            }

            if (source.AvailableFields[MutableDeviceFields.ReleaseType])
            {
                ReleaseType = source.ReleaseType;
            }

            if (source.AvailableFields[MutableDeviceFields.ReleaseVersion])
            {
                ReleaseVersion = source.ReleaseVersion;
            }

            // Online state is always copied, and OnIsOnlineChanged fires if it differs.
            IsOnline = source.IsOnline;
        }

        /// <summary>
        /// Gets the base address.
        /// </summary>
        /// <value>
        /// The base address.
        /// </value>
        public IPAddress BaseAddress
        {
            get
            {
                return baseAddress;
            }
        }

        /// <summary>
        /// Provides comparing functions for comparing IP addresses.
        /// </summary>
        /// <value>
        /// The base address comparer.
        /// </value>
        [PropertyDependsOn("BaseAddress")]
        public ComparableIP BaseAddressComparer
        {
            // Numeric comparer for sorting by address; it stays null until Init.
            get
            {
                return baseAddressComparer;
            }
        }

        /// <summary>
        /// Gets a flag determining if the device is recognized online.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return isOnline;
            }

            set
            {
                // Notification and OnIsOnlineChanged fire only on a real change.
                if (value == isOnline)
                {
                    return;
                }

                isOnline = value;

                FirePropertyChanged("IsOnline");

                // Runs after the property notification, so handlers already see the new value.
                OnIsOnlineChanged();
            }
        }

        /// <summary>
        /// Gets the name that is shown to this device in the user interface.
        /// </summary>
        [PropertyDependsOn(new[] { "DeviceName", "HostName", "AvailableFields" })]
        public string ShownName
        {
            get
            {
                // A device name of "0" counts as unset. The fallback order is device name, then
                // host name, then the dotted base address.
                if (AvailableFields[MutableDeviceFields.DeviceName] && !String.Equals(DeviceName, "0"))
                {
                    return deviceName;
                }

                return AvailableFields[MutableDeviceFields.HostName] ? hostName : baseAddress.ToString();
            }
        }

        /// <summary>
        /// Gets the device group to which this device is assigned to.
        /// </summary>
        public string GroupName
        {
            get
            {
                return groupName;
            }

            set
            {
                // A plain string comparison, so the notification fires only on a changed value.
                if (groupName != value)
                {
                    groupName = value;
                    FirePropertyChanged("GroupName");
                }

                // The available flag is recomputed on every assignment; null and empty both count
                // as no group, which DeviceGroupCollection maps to the default group.
                SetFieldAvailable(MutableDeviceFields.GroupName, !string.IsNullOrEmpty(groupName));
            }
        }

        /// <summary>
        /// Gets the device's host name.
        /// </summary>
        public string HostName
        {
            get
            {
                return hostName;
            }

            protected set
            {
                if (value != hostName)
                {
                    hostName = value;
                    FirePropertyChanged("HostName");
                }

                // The flag follows the stored value, so assigning an empty string clears
                // availability.
                SetFieldAvailable(MutableDeviceFields.HostName, !String.IsNullOrEmpty(hostName));
            }
        }

        /// <summary>
        /// Gets the device's name.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return deviceName;
            }

            protected set
            {
                if (value != deviceName)
                {
                    deviceName = value;
                    FirePropertyChanged("DeviceName");
                }

                SetFieldAvailable(MutableDeviceFields.DeviceName, !String.IsNullOrEmpty(deviceName));
            }
        }

        /// <summary>
        /// Gets the device's serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }

            protected set
            {
                if (value != serialNumber)
                {
                    serialNumber = value;
                    FirePropertyChanged("SerialNumber");
                }

                SetFieldAvailable(MutableDeviceFields.SerialNumber, !String.IsNullOrEmpty(serialNumber));
            }
        }

        /// <summary>
        /// Gets the type of the release.
        /// </summary>
        public string ReleaseType
        {
            get
            {
                return releaseVersion.ReleaseType;
            }

            protected set
            {
                if (value != releaseVersion.ReleaseType)
                {
                    releaseVersion.ReleaseType = value;
                    FirePropertyChanged("ReleaseType");
                }

                // The type is kept inside releaseVersion, so FullReleaseVersionString and the
                // comparer see it.
                SetFieldAvailable(MutableDeviceFields.ReleaseType, !String.IsNullOrEmpty(releaseVersion.ReleaseType));
            }
        }

        /// <summary>
        /// Gets the release version.
        /// </summary>
        public Version ReleaseVersion
        {
            get
            {
                return releaseVersion.Version;
            }

            protected set
            {
                // Version compares by value, so assigning an equal version raises no notification.
                if (value != releaseVersion.Version)
                {
                    releaseVersion.Version = value;
                    FirePropertyChanged("ReleaseVersion");
                }

                // Available whenever any version is set; a null assignment clears it.
                SetFieldAvailable(MutableDeviceFields.ReleaseVersion, releaseVersion.Version != null);
            }
        }

        /// <summary>
        /// Gets the release version including release type.
        /// </summary>
        [PropertyDependsOn(new[] { "ReleaseType", "ReleaseVersion" })]
        public string FullReleaseVersionString
        {
            get
            {
                return releaseVersion.ToString();
            }
        }

        /// <summary>
        /// Gets the release version comparer.
        /// </summary>
        [PropertyDependsOn(new[] { "ReleaseType", "ReleaseVersion" })]
        public IComparable ReleaseVersionComparer
        {
            get
            {
                return releaseVersion;
            }
        }

        /// <summary>
        /// Gets a flag determining if the release version of the device is suitable for VRP.
        /// </summary>
        [PropertyDependsOn("ReleaseVersion")]
        public bool IsReleaseVersionSuitable
        {
            get
            {
                // With the version unknown, the device counts as suitable.
                if (!AvailableFields[MutableDeviceFields.ReleaseVersion])
                {
                    // Unknown release version; take optimistic approach and report it as fine
                    return true;
                }

                // Every 8.5.x version is rejected, even one at or above the minimum.
                if (ReleaseVersion.Major == 8 && ReleaseVersion.Minor == 5)
                {
                    // 8.5 is forbidden
                    return false;
                }

                // Version compares component by component: with minimum 8.3, 8.10 passes (10 > 3).
                // Missing components count as -1, so 8.3 is less than 8.3.0.
                return ReleaseVersion >= MinimalReleaseVersion;
            }
        }

        /// <summary>
        /// Gets a flag determining if the full possible range of device features is available.
        /// </summary>
        [PropertyDependsOn("IsReleaseVersionSuitable")]
        public virtual bool IsSuitableDevice
        {
            get
            {
                // Derived types can narrow suitability further by overriding.
                return IsReleaseVersionSuitable;
            }
        }

        /// <summary>
        /// Gets information about available basic device fields.
        /// </summary>
        public MutableDeviceFieldIndexer AvailableFields
        {
            get
            {
                return availableFieldsIndexer;
            }
        }

        /// <summary>
        /// Gets information about validated (e.g. obtained without communication errors) basic device fields.
        /// </summary>
        public MutableDeviceFieldIndexer ValidatedFields
        {
            get
            {
                return validatedFieldsIndexer;
            }
        }

        /// <summary>
        /// Gets a flag determining whether a separate online value retrieval request is pending.
        /// </summary>
        public bool IsBasicInfosQueryPending
        {
            get
            {
                return queryBasicInfosPending;
            }

            // Private, so the pending state changes only through the query start and the OnSync*
            // handlers.
            private set
            {
                if (value == queryBasicInfosPending)
                {
                    return;
                }

                queryBasicInfosPending = value;

                FirePropertyChanged("IsBasicInfosQueryPending");
            }
        }

        /// <summary>
        /// Initiates an asynchronous query to get the online device basic information (DeviceName, HostName, SerialNumber).
        /// </summary>
        /// <returns>Returns <c>false</c> only if there already was a query pending, otherwise <c>true</c>.</returns>
        public bool StartQueryBasicInfos()
        {
            // Guards against two concurrent queries for the same entry.
            if (IsBasicInfosQueryPending)
            {
                // Do not start two GetDeviceInfo() calls at once

                return false;
            }

            // cannot use using, because pattern is BeginXXX() [asynchronous]
            var facade = new DeviceInfoFacade(new DeviceInfo { BaseAddress = baseAddress.ToString() });
            
            try
            {
                // The facade is passed as AsyncState so the callback can end the call and dispose
                // it.
                facade.BeginGetDeviceInfo(OnDeviceInfoReceived, facade);

                // Set after Begin returns. If called on the UI thread, the reset is posted through
                // the dispatcher, so even an immediate completion cannot clear the flag before
                // this line.
                IsBasicInfosQueryPending = true;

                return true;
            }
            catch (OnlineServiceFaultException)
            {
                // The failure is posted to the dispatcher, which clears validated flags and sets
                // the device offline.
                OnDeviceInfoFailed();
                facade.Dispose();
            }
            catch (Exception e)
            {
                trace.WriteException(e, false, "BeginGetDeviceInfo() failed for device \"{0}\"", this);
                OnDeviceInfoFailed();
                facade.Dispose();
            }

            // Also returned when the query could not be started, not only when one was pending.
            return false;
        }

        protected virtual void OnSyncDeviceInfoReceived(FullDeviceInfo deviceInfo)
        {
            // Throws InvalidOperationException when called off the dispatcher thread.
            dispatcher.VerifyAccess();

            // The info is applied before IsOnline so OnIsOnlineChanged sees the new values; the
            // pending flag is cleared last.
            SetDeviceInfo(deviceInfo);
            IsOnline = true;

            IsBasicInfosQueryPending = false;
        }

        protected virtual void OnSyncDeviceInfoFailed()
        {
            dispatcher.VerifyAccess();

            // Values are kept; only validated flags are cleared and the device goes offline.
            SetDeviceInfo(null);
            IsOnline = false;

            IsBasicInfosQueryPending = false;
        }

        /// <summary>
        /// Hook for derived types, called after the IsOnline notification.
        /// </summary>
        protected virtual void OnIsOnlineChanged()
        {

        }

        /// <summary>
        /// Returns the localized value of the <see cref="ShownName"/> property.
        /// </summary>
        public sealed override string ToString()
        {
            // Sealed so trace messages formatting the entry with {0} always show ShownName.
            return ShownName;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it touches no properties itself and hands every result
        /// to the dispatcher.
        /// </summary>
        private void OnDeviceInfoReceived(IAsyncResult ar)
        {
            FullDeviceInfo info;

            var facade = (DeviceInfoFacade)ar.AsyncState;

            try
            {
                info = facade.EndGetDeviceInfo(ar);
            }
            // catching all exceptions, because otherwise unhandled exceptions will be thrown on the threadpool
            catch (OnlineServiceFaultException)
            {
                OnDeviceInfoFailed();
                return;
            }
            catch (Exception e)
            {
                trace.WriteException(e, false, "EndGetDeviceInfo() failed for device \"{0}\"", this);
                OnDeviceInfoFailed();
                return;
            }
            finally
            {
                // Disposes the facade on every path, including the early returns from the catch
                // blocks.
                facade.Dispose();
            }

            if (info != null)
            {
                dispatcher.BeginInvoke(new Action<FullDeviceInfo>(OnSyncDeviceInfoReceived), info);
            }
            else
            {
                OnDeviceInfoFailed();
            }
        }

        private void OnDeviceInfoFailed()
        {
            // Posted asynchronously, so callers on any thread return at once.
            dispatcher.BeginInvoke(new Action(OnSyncDeviceInfoFailed));
        }

        [NotNull]
        protected Dispatcher Dispatcher
        {
            get
            {
                return dispatcher;
            }
        }

        [NotNull]
        protected PrettyTraceSource Trace
        {
            get
            {
                return trace;
            }
        }

        /// <summary>
        /// Sets the flag denoting if a certain value is available on the device.
        /// </summary>
        protected void SetFieldAvailable(MutableDeviceFields field, bool set)
        {
            // Notifies only when the bit actually changes.
            if (SetFieldFlag(ref availableFields, field, set))
            {
                FirePropertyChanged("AvailableFields");
            }
        }

        /// <summary>
        /// Sets the flag denoting if a certain value was successfully obtained from the device (e.g. without communication
        /// errors).
        /// </summary>
        protected void SetFieldValidated(MutableDeviceFields field, bool set)
        {
            if (SetFieldFlag(ref validatedFields, field, set))
            {
                FirePropertyChanged("ValidatedFields");
            }
        }

        /// <summary>
        /// Tries to set the <see cref="ReleaseVersion"/> property by parsing the passed string.
        /// </summary>
        protected bool TrySetReleaseVersionByString(string version)
        {
            // Null leaves the version untouched and logs nothing.
            if (version == null)
            {
                return false;
            }

            try
            {
                var vstr = version.Trim();

                // An empty or whitespace-only string also returns false, without a warning.
                if (vstr.Length > 0)
                {
                    // Only an uppercase leading 'V' is stripped: "V8.3.1" becomes 8.3.1, while
                    // "v8.3" fails to parse.
                    if (vstr[0] == 'V')
                    {
                        vstr = vstr.Substring(1);
                    }

                    // Version requires at least major.minor, so "8" or non-numeric text throws and
                    // is caught below.
                    ReleaseVersion = new Version(vstr);

                    return true;
                }
            }
            catch (Exception)
            {
                // The previous version stays and false is returned.
                trace.WriteLine(TraceEventType.Warning, "Could not parse version string \"{0}\"!", version);
            }

            return false;
        }

        /// <summary>
        /// Returns whether the flags changed. E.g. clearing HostName from DeviceName|HostName
        /// leaves DeviceName and returns true; clearing it again returns false.
        /// </summary>
        private static bool SetFieldFlag(ref MutableDeviceFields flags, MutableDeviceFields field, bool set)
        {
            var oldFlags = flags;

            if (set)
            {
                flags |= field;
            }
            else
            {
                flags &= ~field;
            }

            return flags != oldFlags;
        }
    }
}
