using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Base.Actions;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.Persistency;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMEnvironmentSchema;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.DTMInitSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.DTMSystemGuiLabelSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTUserInformationSchema;
using BelneVel.Dtms.Common.Xml.FDTUserMessageSchema;
using BelneVel.Dtms.Common.Xml.TypeRequestSchema;
using Profinet = BelneVel.Dtms.Common.Interfaces.Profinet;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// This is the base class for all DTMs.
    /// </summary>
    [ComVisible(true)]
    [CLSCompliant(false)]
    public abstract partial class DtmBase : IDtmBase, BelneVel.Dtms.Common.Interfaces.Common.IControllerData, IResourceAccessor,
        IDtm, IDtm2, IDtmActiveXInformation, IDtmChannel, IDtmDocumentation, IDtmDiagnosis, IDtmInformation, IDtmInformation2,
        IDtmOnlineDiagnosis, IDtmParameter, IDtmSingleInstanceDataAccess, IFdtCommunicationEvents, IFdtCommunicationEvents2,
        IFdtEvents, UCOMIPersistStreamInit, UCOMIPersist
    {
        #region Fields

        private static readonly Version FdtVersion = new Version("1.2.1.1");

        public static readonly Guid DtmCategory = new Guid("036d1490-387b-11d4-86e1-00e0987270b9");

        public static readonly Guid DeviceDtmCategory = new Guid("036d1491-387b-11d4-86e1-00e0987270b9");

        public static readonly Guid CommunicationDtmCategory = new Guid(
            "{036D1494-387B-11D4-86E1-00E0987270B9}");

        private readonly IDictionary<string, string> localizedStrings
            = new Dictionary<string, string>();

        private DateTime assemblyDate = DateTime.MinValue;

        private string controllerType = string.Empty;

        private long NotificationSupressionLevel;

        public Version ControllerVersion { get; private set; } = new Version(8, 1, 0);

        private IPAddress remoteIp = IPAddress.Any;

        private readonly List<UserInterface.DtmUserInterfaceBase> openUserInterfaces = new List<UserInterface.DtmUserInterfaceBase>();

        private CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        private readonly IDictionary<Guid, Interfaces.IAction> actions
            = new Dictionary<Guid, Interfaces.IAction>();

        private readonly INotifier PreparedToRelease;
        private readonly StateChangedNotifier stateChangedNotifier;

        private IDtmProxy dtmProxy;

        private ResourceManager[] resourceManagers;

        private readonly object parameterAccessLockObject = new object();

        private DebugableEvent dataSetUnlockedEvent;

        private Assembly assembly;

        private int ParameterAccessLevel;

        private bool ParametersHaveChanged;

        private DataSetStates DataSetState;

        #endregion Fields

        /// <summary>
        /// Creates the channels, functions and notifiers of the DTM.
        /// </summary>
        protected DtmBase()
        {
            Channels = new ChannelCollection(this);
            Functions = new FunctionCollection(this);
            DataSetState = DataSetStates.Default;
            SaveRequest = new SaveRequestNotifier(this);
            ParameterChanged = new ParameterChangedNotifier(this);
            PreparedToRelease = new PreparedToReleaseNotifier(this);
            PreparedToReleaseCommunication = new PreparedToReleaseCommunicationNotifier(this);
            DtmMessageNotifier = new DtmMessageNotifier(this);
            ApplicationClosedNotifier = new ApplicationClosedNotifier(this);
            OnlineStateChangedNotifier = new OnlineStateChangedNotifier(this);
            stateChangedNotifier = new StateChangedNotifier(this);
        }

        #region Abstract members

        /// <summary>
        /// Creates the identification information of the <paramref name="description"/> for the bus protocol <paramref name="busProtocolId"/>.
        /// </summary>
        protected abstract IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, Guid busProtocolId);

        public abstract bool Connected(IXmlSerializable fieldbusFrame);

        public abstract bool Disconnected(IXmlSerializable fieldbusFrame);

        public abstract IXmlSerializable CreateConnectRequest();

        public abstract IXmlSerializable ParseFieldbusFrame(string fieldbusFrame);

        public abstract IXmlSerializable CreateDisconnectRequest();

        #endregion Abstract members

        #region Notifiers

        /// <summary>
        /// The notifier for SaveRequest.
        /// </summary>
        public INotifier SaveRequest { get; private set; }

        /// <summary>
        /// The notifier for ParameterChanged.
        /// </summary>
        public INotifier ParameterChanged { get; private set; }

        /// <summary>
        /// The notifier for PreparedToReleaseCommunication.
        /// </summary>
        public INotifier PreparedToReleaseCommunication { get; private set; }

        /// <summary>
        /// The notifier for the ErrorMessage.
        /// </summary>
        public DtmMessageNotifier DtmMessageNotifier { get; private set; }

        /// <summary>
        /// The notifier for ScanResponse.
        /// </summary>
        public ScanResponseNotifier ScanResponseNotifier { get; set; }

        /// <summary>
        /// The notifier for closing an ActiveX-Control.
        /// </summary>
        public CloseActiveXControlNotifier CloseActiveXControlNotifier { get; set; }

        /// <summary>
        /// The notifier for ApplicationClosed.
        /// </summary>
        public ApplicationClosedNotifier ApplicationClosedNotifier { get; private set; }

        /// <summary>
        /// The notifier for the Online-State.
        /// </summary>
        public OnlineStateChangedNotifier OnlineStateChangedNotifier { get; private set; }

        #endregion Notifiers

        #region OServices - IOPC

        /// <summary>
        /// Gets or sets the DTM-Proxy from the current container.
        /// </summary>
        public IDtmProxy DtmProxy
        {
            get
            {
                if (dtmProxy != null)
                    return dtmProxy;
                dtmProxy = ((ISyritiaFdtContainer) Container).GetDtmProxyBySystemTag(SystemTag);
                return dtmProxy;
            }
            set { dtmProxy = value; }
        }


        /// <summary>
        /// Creates the resource managers. This method can be overridden by developers to provide DTM-specific resource managers.
        /// </summary>
        public virtual ResourceManager[] CreateResourceManagers()
        {
            //Create DTM-specific resource managers for resources.
            List<ResourceManager> managers = new List<ResourceManager>();
            foreach (Type resource in AttributeHelper.GetAttributeProperties<Type, ResourcesAttribute>(GetType(),
                "ResourceClass"))
            {
                managers.Add(new ResourceManager(resource));
            }
            return managers.ToArray();
        }

        internal ResourceManager[] ResourceManagers
        {
            get
            {
                if (resourceManagers != null) return resourceManagers;
                resourceManagers = CreateResourceManagers();
                return resourceManagers;
            }
        }


        private string GetLocalizedString(string resourceName, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(resourceName)) return resourceName;
            string localizedString = null;

            try
            {
                // The first manager that has the name wins, so the order of the ResourcesAttribute
                // types sets precedence. The base Resources manager is used only when none of them
                // has it.
                foreach (ResourceManager resourceManager in ResourceManagers)
                {
                    localizedString = resourceManager.GetString(resourceName, culture);
                    if (localizedString != null) break;
                }
            }
            catch (MissingManifestResourceException e)
            {
                DtmMessageNotifier.NotifyError(e);
            }

            // A MissingManifestResourceException is reported and then handled like a miss, so the
            // lookup still falls back to the base resources.
            return localizedString ?? Resources.Resources.ResourceManager.GetString(resourceName, culture);
        }

        /// <summary>
        /// Gets <paramref name="resourceName"/> in the invariant culture.
        /// </summary>
        public string GetNeutralString(string resourceName)
        {
            return GetLocalizedString(resourceName, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets <paramref name="resourceName"/> in the <see cref="CurrentCulture"/>.
        /// </summary>
        public string GetLocalizedString(string resourceName)
        {
            return GetLocalizedString(resourceName, true, true);
        }

        /// <summary>
        /// Gets <paramref name="resourceName"/> in the <see cref="CurrentCulture"/>.
        /// </summary>
        private string GetLocalizedString(string resourceName, bool log, bool isCustomText)
        {
            if (string.IsNullOrEmpty(resourceName))
                return resourceName;

            // The cache holds only names that were not found, each stored under its own name by
            // ResourceNotFound. Found strings are looked up again on every call.
            lock (localizedStrings)
            {
                if (localizedStrings.ContainsKey(resourceName))
                    return localizedStrings[resourceName];
            }

            string localizedString = GetLocalizedString(resourceName, CurrentCulture);

            if (localizedString == null && isCustomText)
            {
                Profinet.IProvideLocalizableStrings provideLocalizableStrings = this as Profinet.IProvideLocalizableStrings;
                if (provideLocalizableStrings != null)
                {
                    localizedString = provideLocalizableStrings.GetLocalizableString(resourceName, CurrentCulture);
                }
            }

            if (localizedString == null && log)
                localizedString = ResourceNotFound(resourceName);

            return localizedString;
        }

        /// <summary>
        /// Gets <paramref name="resourceName"/> in the <see cref="CurrentCulture"/> from DTM with the specified system tag.
        /// </summary>
        /// <param name="systemTag">If <c>null</c>, this DTM is used as fallback.</param>
        /// <param name="resourceName">The name of the resource.</param>
        public string GetLocalizedString(string systemTag, string resourceName)
        {
            // When a system tag is given, the local lookup neither logs nor asks
            // IProvideLocalizableStrings, so a miss moves on to the child search instead of
            // caching the name as not found.
            string localizedString = GetLocalizedString(resourceName, systemTag == null, systemTag == null);
            if (localizedString != null || systemTag == null)
                return localizedString;

            //Look for resource in child-dtms, if they are specified.
            Queue<IDtmBase> ownedDtms = new Queue<IDtmBase>();
            ownedDtms.Enqueue(this);
            while (ownedDtms.Count != 0)
            {
                IDtmBase dtm = ownedDtms.Dequeue();
                //Found the dtm.
                if (dtm.SystemTag.Equals(systemTag, StringComparison.InvariantCultureIgnoreCase))
                    return dtm.GetLocalizedString(resourceName);

                foreach (IDtmBase childDtm in dtm.CommunicationChannels.SelectMany(channel => channel.Children).OfType<IDtmBase>())
                {
                    ownedDtms.Enqueue(childDtm);
                }
            }
            return ResourceNotFound(resourceName);
        }

        private string ResourceNotFound(string resourceName)
        {
            // The "not found" message text is itself a resource. This check stops a missing
            // message text from reporting itself over and over.
            if (resourceName != "Base_ResourceNotFound")
                DtmMessageNotifier.NotifyError("Base_ResourceNotFound", resourceName, CurrentCulture);
            lock (localizedStrings)
            {
                if (!localizedStrings.ContainsKey(resourceName))
                    localizedStrings.Add(resourceName, resourceName);
            }
            return resourceName;
        }


        #endregion OServices - IOPC

        #region IDtmBase

        #region Events

        /// <summary>
        /// Gets fired if the value of <see cref="DisplayName"/> has changed.
        /// </summary>
        public event EventHandler DisplayNameChanged;

        /// <summary>
        /// Gets fired if <see cref="CurrentCulture"/> has changed.
        /// </summary>
        public event EventHandler<EventArgs.CultureInfoEventArgs> CultureChanged;

        /// <summary>
        /// Gets fired whenever the DTM locked the data set of itself or any other DTM in a probject.
        /// </summary>
        public event EventHandler<EventArgs.DataSetLockChangedEventArgs> DataSetLocked;

        /// <summary>
        /// Gets fired whenever the DTM unlocked the data set of itself or any other DTM in a probject.
        /// </summary>
        public event EventHandler<EventArgs.DataSetLockChangedEventArgs> DataSetUnlocked;

        /// <summary>
        /// Gets fired whenever the value of <see cref="PrivateDialogEnabled"/> has changed.
        /// </summary>
        public event EventHandler PrivateDialogEnabledChanged;

        /// <summary>
        /// Gets fired when the notifications are resumed.
        /// Each event should be execute separately.
        /// </summary>
        public event EventHandler FireCachedEvents;

        /// <summary>
        /// Gets fired if the <see cref="CurrentState"/> has changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets fired whenever a <see cref="IFdtContainer"/> is set.
        /// </summary>
        public event EventHandler ContainerChanged;

        /// <summary>
        /// Gets fired whenever the parameters of a ChildDtm have changed.
        /// </summary>
        public event EventHandler<EventArgs.DtmEventArgs> ChildParameterChanged;

        /// <summary>
        /// Occurs when the dtm wants to announce a full transaction with respect to the currently used process protocol.
        /// </summary>
        public event EventHandler<EventArgs.FieldbusFrameEventArgs> Transacted;

        /// <summary>
        /// Occurs when a user interface is being attached.
        /// </summary>
        public event EventHandler<EventArgs.DtmUserInterfaceEventArgs> UserInterfaceAttached;

        /// <summary>
        /// Occurs when a user interface is being detached.
        /// </summary>
        public event EventHandler<EventArgs.DtmUserInterfaceEventArgs> UserInterfaceDetached;

        public void FireTransacted(Guid invocationId, IXmlSerializable fieldbusFrame)
        {
            this.Fire(Transacted, new EventArgs.FieldbusFrameEventArgs(invocationId, fieldbusFrame));
        }

        #endregion Events

        #region Alias & Information

        /// <summary>
        /// Gets the assembly of the DTM.
        /// </summary>
        private Assembly Assembly
        {
            get
            {
                if (assembly == null) { assembly = GetType().Assembly; }

                return assembly;
            }
        }

        /// <summary>
        /// Gets the name of the AssemblyCompany.
        /// </summary>
        public string AssemblyCompany
        {
            get
            {
                if (assemblyCompany == null)
                {
                    AssemblyCompanyAttribute assemblyCompanyAttribute = Assembly.GetOptionalAttribute<AssemblyCompanyAttribute>();
                    assemblyCompany = assemblyCompanyAttribute == null ? string.Empty : assemblyCompanyAttribute.Company;
                }
                return assemblyCompany;
            }
        }

        private string assemblyCompany;

        /// <summary>
        /// Gets the version of the assembly.
        /// </summary>
        protected string AssemblyVersion
        {
            get
            {
                if (assemblyVersion == null)
                {
                    var attribute = Assembly.GetOptionalAttribute<AssemblyFileVersionAttribute>();
                    if (attribute == null)
                        assemblyVersion = "?.?";
                    else
                    {
                        var versionStrings = attribute.Version.Split('.');
                        if (versionStrings.Length < 3)
                            assemblyVersion = attribute.Version;
                        else
                            assemblyVersion = versionStrings[0] + '.' + versionStrings[1] + '.' + versionStrings[2];
                    }
                }
                return assemblyVersion;
            }
        }

        private string assemblyVersion;

        /// <summary>
        /// Gets the description of the assembly.
        /// </summary>
        private string Description
        {
            get
            {
                if (description == null)
                {
                    AssemblyDescriptionAttribute assemblyDescriptionAttribute = Assembly.GetOptionalAttribute<AssemblyDescriptionAttribute>();
                    description = assemblyDescriptionAttribute == null ? string.Empty : assemblyDescriptionAttribute.Description;
                }
                return description;
            }
        }

        private string description;

        /// <summary>
        /// Gets the trademark of the assembly, or the full name of the DTM type if none is given.
        /// </summary>
        protected string AssemblyTrademark
        {
            get
            {
                if (assemblyTrademark == null)
                {
                    AssemblyTrademarkAttribute assemblyTrademarkAttribute = Assembly.GetOptionalAttribute<AssemblyTrademarkAttribute>();
                    assemblyTrademark = assemblyTrademarkAttribute == null ? GetType().FullName : assemblyTrademarkAttribute.Trademark;
                }
                return assemblyTrademark;
            }
        }

        private string assemblyTrademark;

        protected DateTime AssemblyDate
        {
            get
            {
                // MinValue means not yet read. The creation time of the assembly file stands in
                // for the build date.
                if (assemblyDate.Equals(DateTime.MinValue))
                {
                    assemblyDate = System.IO.File.GetCreationTime(Assembly.Location);
                }
                return assemblyDate;
            }
        }

        /// <summary>
        /// Creates the VersionInformation data of the DTM.
        /// </summary>
        /// <param name="name">Name of the DTM.</param>
        /// <returns>The DTM's VersionInformation data.</returns>
        public VersionInformation CreateVersionInformation(string name)
        {
            return new VersionInformation
            {
                vendor = AssemblyCompany,
                version = AssemblyVersion,
                name = name,
                descriptor = Description,
                date = AssemblyDate,
                dateSpecified = true
            };
        }

        private System.Drawing.Image deviceImage;

        /// <summary>
        /// Gets the device image.
        /// </summary>
        public System.Drawing.Image DeviceImage
        {
            // The proxy icon is used only when no image is created. A null result is computed
            // again on each access.
            get { return deviceImage ?? (deviceImage = CreateDeviceImage() ?? DtmProxy?.Icon?.ToBitmap()); }
        }

        private System.Drawing.Image topologyImage;

        /// <summary>
        /// Gets the topology image.
        /// </summary>
        public System.Drawing.Image TopologyImage
        {
            get { return topologyImage ?? (topologyImage = CreateTopologyImage() ?? DtmProxy?.Icon?.ToBitmap()); }
        }

        private DtmSchemaPaths CreateBusProtocolSchemaPaths()
        {
            List<DtmSchemaPath> paths = new List<DtmSchemaPath>();
            Type type = GetType();
            foreach (SchemaPathAttribute schemaPathAttribute in type.GetAttributes<SchemaPathAttribute>())
            {
                string path = schemaPathAttribute.Path;
                if (string.IsNullOrEmpty(path))
                    continue;
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(Path.GetDirectoryName(type.Assembly.Location), path);
                if (!Directory.Exists(path))
                    continue;
                paths.Add(new DtmSchemaPath
                {
                    fdt_busCategory = schemaPathAttribute.BusProtocol.ToGuid(),
                    fdt_path = path
                });
            }
            // Null is returned when no schema path exists, so the element is left out of the
            // information document.
            return paths.Count == 0
                ? null
                : new DtmSchemaPaths { DtmSchemaPath = paths.ToArray() };
        }

        /// <summary>
        /// Gets or sets the current state of the DTM.
        /// </summary>
        public DtmStates CurrentState
        {
            get { return currentState; }
            set
            {
                if (currentState == value) return;
                currentState = value;
                stateChangedNotifier.Notify(value);
                this.Fire(StateChanged);
            }
        }

        private DtmStates currentState = DtmStates.Created;

        /// <summary>
        /// Gets the name of the DTM.
        /// </summary>
        /// <returns>The name of the DTM.</returns>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(DisplayName))
                return DisplayName;

            if (DeviceDescription != null && !string.IsNullOrEmpty(DeviceDescription.Name))
                return DeviceDescription.Name;

            return base.ToString();
        }

        /// <summary>
        /// Sets specific controller data.
        /// </summary>
        /// <param name="controllerType">Type of the controller (IWTF/V4..., V8...).</param>
        /// <param name="firmwareVersion">Firmware version of the controller (WTF 4.x, V4 3.1.1, V8 8.1.0).</param>
        /// <param name="remoteIp">The remote IP address to connect to in string format.</param>
        /// <returns>The success. You should check this value before proceeding.</returns>
        public virtual bool SetControllerData(string controllerType, string firmwareVersion, string remoteIp)
        {
            ControllerType = controllerType;

            // Every controller type starting with "V" counts as VKRC, including names such as
            // "V4..." and "V8...". A null controllerType throws here, after ControllerType has
            // already been set.
            IsVKRC = controllerType.StartsWith("V");

            FirmwareVersion = firmwareVersion;

            IPAddress ip;
            // An address that cannot be parsed leaves RemoteIp unchanged. The method still returns
            // true.
            if (IPAddress.TryParse(remoteIp, out ip))
            {
                RemoteIp = ip;
            }
            return true;
        }

        #endregion Alias & Information

        /// <summary>
        /// Gets or sets the controller type (IWTF/V4..., V8...).
        /// </summary>
        [DtmVariable]
        public string ControllerType
        {
            get
            {
                return controllerType;
            }
            set
            {
                // The lock is taken only for a real change, so assigning the same value never
                // blocks on the container.
                if (controllerType == value) return;
                //This is a change of parameter-data: It has to be guarded.
                WaitForParameterAccess();

                controllerType = value;

                ReleaseParameterAccess(true);
                OnControllerTypeChanged(value);
            }
        }

        /// <summary>
        /// Called when <see cref="ControllerType"/> has changed.
        /// </summary>
        public virtual void OnControllerTypeChanged(string controllerType)
        {
        }

        /// <summary>
        /// Gets or sets whether the controller is a KRC V4 or a KRC V8.
        /// </summary>
        [DtmVariable]
        public bool IsVKRC
        {
            get
            {
                return isVKRC;
            }
            set
            {
                if (isVKRC == value) return;
                //This is a change of parameter-data: It has to be guarded.
                WaitForParameterAccess();
                isVKRC = value;
                ReleaseParameterAccess(true);
                OnIsVKRCChanged(value);
            }
        }

        private bool isVKRC;

        /// <summary>
        /// Called when <see cref="IsVKRC"/> has changed.
        /// </summary>
        public virtual void OnIsVKRCChanged(bool isVKRC)
        {
        }

        /// <summary>
        /// Gets how to interpret the device firmware version number of the controller (WTF 4.x, V4 3.1.1, V8 8.1.0).
        /// </summary>
        [DtmVariable]
        public string FirmwareVersion
        {
            get { return ControllerVersion.ToString(); }
            set
            {
                // new Version throws for null or for text such as "4.x". A value like "8.1.0"
                // compares as equal to 8.1.0, so the lock is not taken.
                var version = new Version(value);
                if (ControllerVersion == version) return;
                //This is a change of parameter-data: It has to be guarded.
                WaitForParameterAccess();
                ControllerVersion = version;
                ReleaseParameterAccess(true);
                OnControllerVersionChanged(ControllerVersion);
            }
        }

        /// <summary>
        /// Called when <see cref="FirmwareVersion"/> has changed.
        /// </summary>
        public virtual void OnControllerVersionChanged(Version controllerVersion)
        {
        }

        /// <summary>
        /// The remote IP-Address of the KRC to connect to.
        /// </summary>
        [DtmVariable]
        public IPAddress RemoteIp
        {
            get { return remoteIp; }
            set
            {
                // The new value counts as a change when exactly one side is null or the addresses
                // differ. When nothing changed, the data set is not locked.
                if (((value == null) && (remoteIp != null)) || ((value != null) && (!value.Equals(remoteIp))))
                {
                    //This is a change of parameter-data: It has to be guarded.
                    WaitForParameterAccess();
                    remoteIp = value;
                    ReleaseParameterAccess(true);
                    OnRemoteIpChanged(value);
                }
            }
        }

        /// <summary>
        /// Called when <see cref="RemoteIp"/> has changed.
        /// </summary>
        public virtual void OnRemoteIpChanged(IPAddress newRemoteIp)
        {
        }

        /// <summary>
        /// Returns a list of all open user interfaces matching the generic type.
        /// </summary>
        public IEnumerable<T> GetOpenUserInterfaces<T>() where T : UserInterface.DtmUserInterfaceBase
        {
            var result = new List<T>();
            foreach (UserInterface.DtmUserInterfaceBase userInterfaceBase in openUserInterfaces)
            {
                var type = userInterfaceBase as T;
                if (type != null)
                    result.Add(type);
            }
            return result;
        }

        /// <summary>
        /// Creates the device image. It is shown in FDT-Frames.
        /// </summary>
        protected virtual System.Drawing.Image CreateDeviceImage()
        {
            return null;
        }

        /// <summary>
        /// Creates the topology image. It is shown in FDT-Topology.
        /// </summary>
        protected virtual System.Drawing.Image CreateTopologyImage()
        {
            return null;
        }

        private static string KeyPath(Type t, Guid guid)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"CLSID\{");
            sb.Append(t.GUID.ToString());
            sb.Append(@"}\Implemented Categories\{");
            sb.Append(guid.ToString());
            sb.Append('}');
            return sb.ToString();
        }

        private static IEnumerable<string> GetKeyNames(Type t)
        {
            IList<string> names = new List<string>();
            // A type without a CommunicationChannelAttribute is registered as a device DTM. Every
            // type also gets one category per bus protocol, taken from both its own attributes and
            // its channels' attributes.
            if (t.GetCustomAttributes(typeof(CommunicationChannelAttribute), true).Length == 0)
                names.Add(KeyPath(t, DeviceDtmCategory)); // Device-Dtm
            foreach (BusProtocolAttribute busProtocolAttribute in t.GetCustomAttributes(typeof(BusProtocolAttribute), true))
            {
                names.Add(KeyPath(t, BusProtocolDescription.Get(busProtocolAttribute.Protocol).Guid));
            }
            foreach (CommunicationChannelAttribute communicationChannelAttribute in t.GetCustomAttributes(typeof(CommunicationChannelAttribute), true))
            {
                foreach (BusProtocolAttribute busProtocolAttribute in communicationChannelAttribute.Type.GetCustomAttributes(typeof(BusProtocolAttribute), true))
                {
                    names.Add(KeyPath(t, BusProtocolDescription.Get(busProtocolAttribute.Protocol).Guid));
                }
            }
            // The communication category is added when CommunicationDtmBase appears anywhere in
            // the base-type chain, not only for direct subclasses.
            if (IsCommunicationDtm(t)) names.Add(KeyPath(t, CommunicationDtmCategory)); // Communication-Dtm
            names.Add(KeyPath(t, DtmCategory)); // All Dtms
            return names;
        }

        private static bool IsCommunicationDtm(Type type)
        {
            if (type == null) return false;
            if (type == typeof(CommunicationDtmBase)) return true;
            return IsCommunicationDtm(type.BaseType);
        }

        [ComRegisterFunction]
        private static void RegisterFunction(Type t)
        {
            Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.ClassesRoot;
            foreach (string keyName in GetKeyNames(t))
            {
                rootKey.CreateSubKey(keyName).Close();
            }
            MarkDtmInstallationInRegistry();
        }

        [ComUnregisterFunction]
        private static void UnregisterFunction(Type t)
        {
            Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.ClassesRoot;
            foreach (string keyName in GetKeyNames(t))
            {
                // DeleteSubKey throws if a key is missing, so unregistering stops at the first
                // category key that was never registered.
                rootKey.DeleteSubKey(keyName);
            }
            MarkDtmInstallationInRegistry();
        }

        /// <summary>
        /// A fresh GUID is written on every register and unregister, so the flag value always
        /// changes. Frames reading this key can see that the installed DTM catalog changed.
        /// </summary>
        private static void MarkDtmInstallationInRegistry()
        {
            Microsoft.Win32.RegistryKey key =
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FDT\DTMCatalogUpdates");
            key.SetValue("ModificationComment", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            key.SetValue("ModificationFlag", "{" + Guid.NewGuid().ToString() + "}");
            key.Close();
        }

        #region IDTM

        public IDtm ParentDtm
        {
            get
            {
                if (parentDtm == null)
                {
                    parentDtm = FdtHelper.GetParentForDtm(Container, SystemTag);
                }
                return parentDtm;
            }
        }

        private IDtm parentDtm;

        /// <summary>
        /// This method may be used by the FDT frame application to transact a request to the device and return the responses.
        /// </summary>
        /// <param name="request">The request data to be transmitted.</param>
        /// <returns>The response from the device. The actual structure is dependant upon the process protocol structure.</returns>
        public IXmlSerializable Transact(IXmlSerializable request)
        {
            if (Communication == null) return null;
            TransactionAction transactionAction = new TransactionAction(this, request);
            if (!StartAction(transactionAction)) return null;
            // This blocks until the action finishes. A failed or cancelled wait returns null, just
            // as no communication does.
            return !transactionAction.Wait() ? null : transactionAction.Response;
        }

        /// <summary>
        /// For asynchronous send/receive handling.  Invocation id will be sent when a frame is transmitted and received on a
        /// different thread.Send can be cancelled using the Cancel method provided by this interface.
        /// </summary>
        public Guid Send(IXmlSerializable request)
        {
            // Unlike Transact, this throws instead of returning a value, because no invocation Id
            // exists for a request that was not started.
            if (Communication == null) throw new InvalidOperationException();
            TransactionAction transactionAction = new TransactionAction(this, request);
            if (!StartAction(transactionAction)) throw new InvalidOperationException();
            return transactionAction.Id;
        }

        #endregion IDTM

        public virtual Guid CurrentProtocolId
        {
            get
            {
                // The first required protocol is used. A description without one throws, and a
                // null DeviceDescription throws too.
                foreach (BusProtocol busProtocol in DeviceDescription.BusProtocols)
                {
                    if (busProtocol.ChannelType == Enums.ChannelTypes.Required)
                    {
                        return busProtocol.Protocol.ToGuid();
                    }
                }
                throw new InvalidOperationException();
            }
        }

        #region Devices

        /// <summary>
        /// Gets the specific description of the device that is emulated by this DTM.
        /// </summary>
        public DeviceDescription DeviceDescription { get; protected internal set; }

        /// <summary>
        /// Gets the list of device types that are supported by this DTM. Each DTM may only support one single type of device for each extension, but may provide several extensions. Also each device (extension) may have more than one BusProtocol.
        /// </summary>
        protected IEnumerable<DeviceDescription> Devices
        {
            get
            {
                if (devices == null)
                    devices = IsUseable ? GetSupportedDevices() : new List<DeviceDescription>();
                return devices;
            }
        }

        private IEnumerable<DeviceDescription> devices;

        private bool IsUseable
        {
            get
            {
                // Computed once. Types without DeveloperUseOnlyAttribute are always usable, and
                // the rest depend on Extensions.IsUseable.
                if (!isUseable.HasValue)
                {
                    if (GetType().GetOptionalAttribute<DeveloperUseOnlyAttribute>() == null)
                        isUseable = true;
                    else
                        isUseable = HelperClasses.Extensions.IsUseable;
                }

                return isUseable.Value;
            }
        }

        private bool? isUseable;


        /// <summary>
        /// Enumerates all <see cref="Description.DeviceDescription"/>s that this DTM supports.
        /// </summary>
        /// <returns>Converts each attribute of type <see cref="SupportsDeviceAttribute"/>
        /// to a <see cref="Description.DeviceDescription"/>.</returns>
        protected virtual IEnumerable<DeviceDescription> GetSupportedDevices()
        {
            Type t = GetType();

            List<BusProtocol> protocols = new List<BusProtocol>();
            ReadOnlyCollection<BusProtocol> tempprotocols = BusProtocol.Derive(t, Enums.ChannelTypes.Required);

            protocols.AddRange(tempprotocols);

            foreach (CommunicationChannelAttribute communicationChannel in t.GetAttributes<CommunicationChannelAttribute>())
            {
                protocols.AddRange(BusProtocol.Derive(communicationChannel.Type, Enums.ChannelTypes.Supported));
            }
            foreach (BusProtocolAttribute busProtocolAttribute in GetType().GetAttributes<BusProtocolAttribute>())
                protocols.Add(new BusProtocol(busProtocolAttribute.Protocol, Enums.ChannelTypes.Required));

            // Merge
            int count = protocols.Count;
            // Entries with the same protocol and channel type are folded into the first one. j--
            // and --count keep the indexes right after RemoveAt; for example, [A,B,A] becomes
            // [A',B].
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    if (protocols[i].Protocol == protocols[j].Protocol && protocols[i].ChannelType == protocols[j].ChannelType)
                    {
                        protocols[i] = BusProtocol.Combine(protocols[i], protocols[j]);
                        protocols.RemoveAt(j--);
                        --count;
                    }
                }
            }
            List<DeviceDescription> result = new List<DeviceDescription>();
            foreach (SupportsDeviceAttribute supportsDeviceAttribute in t.GetAttributes<SupportsDeviceAttribute>())
            {
                // Every supported device shares the same merged protocol list instance.
                result.Add(new DeviceDescription
                {
                    BusProtocols = protocols,
                    Date = AssemblyDate,
                    DeviceDescriptionFile = null,
                    DeviceIcon = DtmIconFactory.GetDtmIcon(protocols),
                    DtmSpecificData = null,
                    ManufacturerId = supportsDeviceAttribute.VendorId,
                    DeviceTypeId = supportsDeviceAttribute.DeviceId,
                    SubDeviceTypeId = supportsDeviceAttribute.SubDeviceId,
                    Name = supportsDeviceAttribute.Name,
                    Vendor = AssemblyCompany,
                    Version = AssemblyVersion
                });
            }
            return result;
        }

        /// <summary>
        /// This method may be overridden by any DTM which provides more than one extension or requires any special implementation for the devices specified
        /// by the <paramref name="device"/> (i.e. the initial values of parameters or channels).
        /// </summary>
        /// <remarks>
        /// This method is called after <see cref="BelneVel.Dtms.Base.Base.DtmBase.DeviceDescription"/> is set to <paramref name="device"/>,
        /// but before parameters are loaded or the <see cref="BelneVel.Dtms.Base.Base.DtmBase.Container"/>
        /// is set or <see cref="BelneVel.Dtms.Base.Base.DtmBase.SystemTag"/> is set. If possible you should always derive from
        /// the parent classes implementation of this method, e.g. by calling <c>base.Initialize(device)</c> at the beginning of your
        /// implementation of <see cref="Initialize(DeviceDescription)"/>.
        /// </remarks>
        /// <param name="device">The <see cref="DeviceDescription"/> used to initialize this instance.</param>
        /// <returns>Returns <c>true</c> if initialization was successful, otherwise <c>false</c>.</returns>
        protected virtual bool Initialize(DeviceDescription device)
        {
            foreach (CommunicationChannelAttribute communicationChannelAttribute in GetType().GetAttributes<CommunicationChannelAttribute>())
            {
                Channels.CreateChannel(communicationChannelAttribute.Type, communicationChannelAttribute.DisplayName);
            }
            return true;
        }

        /// <summary>
        /// Initializes the DTM based on the information in the <paramref name="deviceType"/>, in the emulation mode.
        /// </summary>
        /// <param name="deviceType">The specific device type which should be used to initialize this instance.</param>
        /// <returns>Returns <c>true</c> if initialization was successful, otherwise <c>false</c>.</returns>
        /// <exception cref="DtmException">
        /// Thrown if <see cref="IsUseable"/> is <c>false</c>.
        /// </exception>
        public bool Initialize(DtmDeviceType deviceType)
        {
            if (!IsUseable)
                throw new DtmException("Only for developer use");
            DeviceDescription = deviceType.ToDeviceDescription();
            return Initialize(DeviceDescription);
        }

        #endregion Devices

        /// <summary>
        /// Called when the connection to the physical device is lost.
        /// </summary>
        /// <exception cref="DtmException">
        /// Thrown if the <see cref="IDtmBase.CurrentState"/> isn't Online.
        /// </exception>
        public void OnConnectionLost()
        {
            // This applies only while Online. Channels that are still connected are disconnected
            // before the state drops to BusOffline and the frame is told.
            if (CurrentState != DtmStates.Online)
                throw new DtmException("OnConnectionLost must be called in the state Online.");
            foreach (ICommunicationChannelBase communicationChannelBase in CommunicationChannels)
            {
                if (communicationChannelBase.IsConnected)
                {
                    communicationChannelBase.Disconnect();
                }
            }
            CurrentState = DtmStates.BusOffline;
            OnlineStateChangedNotifier.Notify(false);
            PreparedToReleaseCommunication.Notify();
            DtmMessageNotifier.NotifyError("Base_ConnectionLost");
        }

        /// <summary>
        /// Gets whether this instance can be disconnected according to part 3 to 5.5 of the FDT standard.
        /// </summary>
        public virtual bool CanDisconnect
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether this instance can be connected according to part 3 to 5.5 of the FDT standard.
        /// </summary>
        public virtual bool CanConnect
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the <see cref="IFdtCommunication"/>, with which this instance is Online (or <c>null</c> if never been Online).
        /// </summary>
        public IFdtCommunication Communication { get; set; }

        public bool PrivateDialogEnabled
        {
            get
            {
                return privateDialogEnabled;
            }
            private set
            {
                if (privateDialogEnabled == value)
                    return;
                privateDialogEnabled = value;
                this.Fire(PrivateDialogEnabledChanged);
            }
        }

        private bool privateDialogEnabled;

        /// <summary>
        /// Indicates if the user has administrator rights.
        /// </summary>
        public bool IsAdministrator { get; internal set; }

        /// <summary>
        /// Gets the login location (typically a host name or IP address string).
        /// </summary>
        public string LoginLocation { get; internal set; }

        /// <summary>
        /// Gets the time of login.
        /// </summary>
        public DateTime LoginTime { get; internal set; }

        /// <summary>
        /// Indicates if the user has administrator rights without password necessity.
        /// </summary>
        public bool IsOemService { get; internal set; }

        /// <summary>
        /// Gets the name of the project.
        /// </summary>
        public string ProjectName { get; internal set; }

        /// <summary>
        /// Gets a session description.
        /// </summary>
        public string SessionDescription { get; internal set; }

        /// <summary>
        /// Gets the general user level of access rights.
        /// </summary>
        public UserLevels UserLevel { get; internal set; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        public string UserName { get; internal set; }

        #region IDTM2

        /// <summary>
        /// Gets or sets the system tag under which the DTM was added to the project.
        /// </summary>
        public string SystemTag { get; private set; }

        /// <summary>
        /// Gets the name of the DTM as it is displayed in FDT frames.
        /// </summary>
        [DtmPersistency]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            internal set
            {
                if (displayName == value) { return; }

                displayName = value;
                this.Fire(DisplayNameChanged);
            }
        }
        private string displayName;

        /// <summary>
        /// Gets the locked system tag.
        /// </summary>
        public string LockedBySystemTag { get; internal set; }

        /// <summary>
        /// Gets the locked user name.
        /// </summary>
        public string LockedByUserName { get; internal set; }

        #endregion IDTM2

        /// <summary>
        /// Gets the locale information.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return currentCulture; }
        }

        /// <summary>
        /// Gets the locale identifier. This value does not change during a session. Each locale has an unique identifier,
        /// with this identifier it is possible to get further information's from the class <code>System.Globalization.CultureInfo</code>.
        /// </summary>
        public int LCID
        {
            get { return currentCulture.LCID; }
            internal set
            {
                // Setting the same LCID does nothing. Any real change clears the cache and tells
                // functions and parameters to reload their texts.
                if (value == currentCulture.LCID) { return; }

                currentCulture = new CultureInfo(value);
                this.Fire(CultureChanged, new EventArgs.CultureInfoEventArgs(currentCulture));
                ResetLocalizedStrings();
                Functions.Changed.Notify();
                ParameterChanged.Notify();
            }
        }

        internal void ResetLocalizedStrings()
        {
            localizedStrings.Clear();
        }

        public bool NotificationsSuppressed
        {
            // A level above zero means notifications are held back until ResumeNotifications or
            // ForceToResumeNotifications.
            get { return Interlocked.Read(ref NotificationSupressionLevel) > 0; }
        }

        public void SuspendNotifications()
        {
            Interlocked.Increment(ref NotificationSupressionLevel);
        }

        public void ResumeNotifications()
        {
            // Extra resumes are ignored once the level is zero, so the counter never goes
            // negative. Cached events fire only on the step from 1 to 0.
            if (Interlocked.Read(ref NotificationSupressionLevel) == 0)
                return;
            if (Interlocked.Decrement(ref NotificationSupressionLevel) == 0)
                this.Fire(FireCachedEvents);
        }

        public void ForceToResumeNotifications()
        {
            // This clears any number of nested suspends at once. It fires only if something was
            // actually suspended.
            if (Interlocked.Exchange(ref NotificationSupressionLevel, 0) == 0)
                return;
            this.Fire(FireCachedEvents);
        }

        /// <summary>
        /// Gets or sets the <see cref="IFdtContainer"/> in which the IDtm has been integrated, or <c>null</c> if it
        /// isn't part of a project.
        /// </summary>
        public IFdtContainer Container
        {
            get { return container; }
            private set
            {
                if (container == value) return;

                if (value == null)
                {
                    // Moving the DTM out of its container hands back a data-set lock that is still
                    // held and drops the access level, since no container remains to unlock later.
                    if (ParameterAccessLevel > 0)
                    {
                        Container.UnlockDataSet(SystemTag);
                        ParameterAccessLevel = 0;
                    }
                }
                else
                {
                    // When a new container is set while parameter access is held, that container's
                    // data set is locked first, blocking until it becomes free, so the access
                    // level stays backed by a real lock.
                    if (ParameterAccessLevel > 0)
                    {
                        dataSetUnlockedEvent?.Reset();
                        while (!value.LockDataSet(SystemTag))
                        {
                            dataSetUnlockedEvent.WaitOne();
                            dataSetUnlockedEvent.Reset();
                        }
                    }
                }
                container = value;
                Functions.ContainerChanged();

                // Both notifiers are created again for each container, because they depend on the
                // container that has just been assigned.
                ScanResponseNotifier = ScanResponseNotifier.Create(this);
                CloseActiveXControlNotifier = CloseActiveXControlNotifier.Create(this);
                this.Fire(ContainerChanged);
            }
        }

        private IFdtContainer container;

        /// <summary>
        /// Gets the path to the .xsd schema files with which the DTM was installed.
        /// </summary>
        public string SchemaPath
        {
            get
            {
                if (schemaPath == null && Container != null)
                {
                    schemaPath = Container.GetXmlSchemaPath();
                    // A trailing backslash is guaranteed, so file names can be appended directly.
                    if (!schemaPath.EndsWith("\\"))
                        schemaPath = schemaPath + '\\';
                }

                return schemaPath;
            }
        }

        private string schemaPath;

        /// <summary>
        /// Gets the version of the FDT-Frame Application interface in use by the FDT frame application.
        /// </summary>
        public Version FrameVersion { get; private set; }

        #endregion IDtmBase

        #region IDtmBase2

        /// <summary>
        /// Gets the communication channels provided by this DTM with respect to a specific <see cref="Description.BusProtocol"/> and the services for accessing the channel.
        /// </summary>
        public ChannelCollection Channels { get; private set; }

        /// <summary>
        /// Gets all channels in <see cref="Channels"/> that are <see cref="ICommunicationChannelBase"/>.
        /// </summary>
        public ReadOnlyCollection<ICommunicationChannelBase> CommunicationChannels
        {
            get
            {
                lock (Channels.SyncRoot)
                {
                    return Channels.OfType<ICommunicationChannelBase>().ToList().AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Gets all channels in <see cref="Channels"/> that are <see cref="IIoChannelBase"/>.
        /// </summary>
        public ReadOnlyCollection<IIoChannelBase> IoChannels
        {
            get
            {
                lock (Channels.SyncRoot)
                {
                    return Channels.OfType<IIoChannelBase>().ToList().AsReadOnly();
                }
            }
        }

        #endregion IDtmBase2

        #region IAction

        public void ActionCompleted(Interfaces.IAction action)
        {
            lock (actions)
            {
                actions.Remove(action.Id);
            }
        }

        public bool StartAction(Interfaces.IAction action)
        {
            if (action == null) return false;
            lock (actions)
            {
                // Dictionary.Add throws on a duplicate Id, so an Id must not be started twice
                // while the action is still registered.
                actions.Add(action.Id, action);
            }
            action.Start();
            return true;
        }

        public bool CancelAction(Guid invokeId, Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (!typeof(Interfaces.IAction).IsAssignableFrom(type))
                throw new InvalidCastException(type.FullName + " does not implement IAction");
            Interfaces.IAction action;
            lock (actions)
            {
                if (!actions.ContainsKey(invokeId)) return false;
                action = actions[invokeId];
            }
            // The check matches when the stored action's type is the requested type or a base type
            // of it. A cancel that succeeds removes the action right away.
            if (!action.GetType().IsAssignableFrom(type)) return false;
            bool result = action.Cancel();
            if (result)
                ActionCompleted(action);
            return result;
        }

        #endregion IAction

        #region Parameters

        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> of all properties in this DTM, that are marked with <see cref="DtmVariableAttribute"/>, with their property names.
        /// </summary>
        internal IDictionary<string, PropertyInfo> DtmVariables
        {
            get
            {
                return dtmVariables
                       ?? (dtmVariables = GetType().GetPropertiesWithAttribute(typeof(DtmVariableAttribute)));
            }
        }

        private IDictionary<string, PropertyInfo> dtmVariables;

        private IDictionary<string, PropertyInfo> DtmAlternativeVariables
        {
            get
            {
                return dtmAlternativeVariables
                       ?? (dtmAlternativeVariables = DtmVariables.Values.GetDictionaryOfAlternativePropertyNames());
            }
        }

        private IDictionary<string, PropertyInfo> dtmAlternativeVariables;

        /// <summary>
        /// Gets or sets the parameters of the DTM.
        /// This is a LANDALIA specific version of the method, according to the FDT standard.
        /// </summary>
        public DTMParameterRoot Parameters
        {
            get
            {
                ChannelReference[] channelReferences;
                lock (Channels.SyncRoot)
                {
                    // Only visible channels are exported. An empty result is written as null
                    // instead of an empty element.
                    channelReferences = Channels.Where(c => c.Visible).Select(c => new ChannelReference
                    {
                        idref = c.Id,
                        ChannelInformation = c.Information
                    }).ToArray();
                }
                DtmVariable[] variables = DtmVariables.Select(p => new DtmVariable
                {
                    name = p.Key,
                    descriptor = p.Value.PropertyType.FullName,
                    Value = new Value { Variant = p.Value.GetValueForParameterDocument(this) }
                }).ToArray();
                return new DTMParameterRoot
                {
                    fdt_DtmDeviceType = DeviceDescription.ToDtmDeviceType(this),
                    fdt_dataSetState = DataSetState.ToDataSetState(),
                    fdt_storageState = ParametersAreDirty ? storageState.transient : storageState.persistent,
                    DtmDevice = new DtmDevice
                    {
                        BusInformation = new BusInformation[]
                        {
                            new BusInformation
                            {
                                UserDefinedBus = UserDefinedBus
                            }
                        },
                        fdt_tag = SystemTag,
                        fdt_ChannelReferences = channelReferences.Length == 0 ? null : new ChannelReferences { ChannelReference = channelReferences },
                        ExportedVariables = variables.Length == 0
                            ? null
                            : new ExportedVariables
                            {
                                fdt_DtmVariables = new DtmVariables
                                {
                                    name = "DtmVariables",
                                    DtmVariable = variables
                                }
                            },
                        InternalTopology = InternalTopology
                    }
                };
            }
            set
            {
                // The whole document is applied under one parameter access. Any variable, known by
                // its own name or an alternative name, is written, and unknown names are skipped.
                WaitForParameterAccess();
                // ToDictionary throws if an alternative name equals a variable name.
                var propertiesDictionary = DtmVariables.Concat(DtmAlternativeVariables)
                    .ToDictionary(x => x.Key, x => x.Value);
                if (value.DtmDevice.ExportedVariables != null)
                {
                    foreach (DtmVariable variable in value.DtmDevice.ExportedVariables.fdt_DtmVariables.DtmVariable
                        .Where(variable => propertiesDictionary.ContainsKey(variable.name)))
                    {
                        propertiesDictionary[variable.name].SetValueFromParameterDocument(this, variable
                            .Value.Variant);
                    }
                }

                // Only the first BusInformation entry is read. The document must contain at least
                // one, or this throws.
                BusInformation[] busInformations = value.DtmDevice.BusInformation;
                UserDefinedBus = busInformations[0].UserDefinedBus;
                InternalTopology = value.DtmDevice.InternalTopology;

                ReleaseParameterAccess(true);
            }
        }

        public abstract UserDefinedBus UserDefinedBus { get; set; }

        protected virtual InternalTopology InternalTopology
        {
            get { return null; }
            set
            {
                // The base supports no internal topology. Setting anything other than null is
                // rejected, so a derived DTM that uses a topology must override this.
                if (value != null) throw new ArgumentException();
            }
        }

        public bool ParametersAreDirty { get; set; }

        /// <summary>
        /// Provides preparation and handling for multithreaded read-write-accesses to parameter-data (like GetParameters, SetParameters, Parameters, ControllerType, ...).
        /// You often lock the <see cref="Channels.SyncRoot">Channels.SyncRoot</see> additionally, if you need to do changes to the <see cref="Parameters">Parameters</see>.
        /// To allow multiple reads and ensure, only one write is done at the time, <see cref="RequestParameterAccess()">RequestParameterAccess</see> must
        /// be called before any operation, that reads or writes the parameter-data. The operation can be done if <c>true</c> is returned.
        /// If <c>false</c> is returned, the data cannot be accessed at the moment, you have to wait and try again.
        /// Call <see cref="ReleaseParameterAccess(bool)">ReleaseParameterAccess</see> to tell, the operations have been done.
        /// </summary>
        /// <returns><c>true</c>, if the data can be accessed now, otherwise <c>false</c> and you have to wait and try again.</returns>
        public bool RequestParameterAccess()
        {
            lock (parameterAccessLockObject)
            {
                // Only the outermost request locks the data set in the container; nested requests
                // just raise the level, so one lock covers any depth of nesting. Without a
                // container no lock is taken and access is always granted.
                if (Container != null && ParameterAccessLevel == 0 && !Container.LockDataSet(SystemTag))
                    return false;
                ++ParameterAccessLevel;
                return true;
            }
        }

        public void WaitForParameterAccess()
        {
            // The manual-reset event is reset before each attempt, so an unlock that comes after
            // the attempt, even before the wait starts, wakes the loop. The loop then asks again,
            // because another DTM may have taken the lock first. If the event was never created
            // by InitNew or Load, a refused request throws.
            dataSetUnlockedEvent?.Reset();
            while (!RequestParameterAccess())
            {
                dataSetUnlockedEvent.WaitOne();
                dataSetUnlockedEvent.Reset();
            }
        }

        /// <summary>
        /// Tell, that <see cref="RequestParameterAccess">RequestParameterAccess</see> doesn't need to be kept and all further
        /// read-write operations are done. The read-write-lock is released and other DTMs may write next.
        /// </summary>
        /// <param name="parametersHaveChanged"><c>true</c> to tell, that the parameter-data has been modified, <c>false</c> otherwise.
        /// If you call RequestParameterAccess multiple times in a row, the changes are reported after the last call to
        /// ReleaseParameterAccess, if any call was made with <paramref name="parametersHaveChanged"/> set to <c>true</c>.</param>
        /// <exception cref="DtmException">
        /// Thrown if you didn't ask for write access and try to tell the access and the changes have been finished.
        /// </exception>
        public bool ReleaseParameterAccess(bool parametersHaveChanged = true)
        {
            lock (parameterAccessLockObject)
            {
                // With no container there is no data-set lock to hand back, so the level is reset
                // and the call succeeds, even without a matching request.
                if (Container == null)
                {
                    ParameterAccessLevel = 0;
                    return true;
                }

                if (ParameterAccessLevel <= 0)
                {
                    throw new DtmException("Changed parameters, although write permission has not formerly been granted by RequestParameterAccess()");
                }

                // Changes from any nested release are kept until the outermost release, so a
                // single true among several false releases still reports the change.
                ParametersHaveChanged |= parametersHaveChanged;

                // Nested releases only lower the level. The container unlock, validation and
                // notifications run once, when the outermost access ends.
                if (ParameterAccessLevel > 1)
                {
                    --ParameterAccessLevel;
                    return true;
                }

                // If unlocking fails, the level stays at its current value and the pending change
                // flag is kept, so a later release can retry the unlock and still report the
                // changes.
                if (!Container.UnlockDataSet(SystemTag))
                {
                    DtmMessageNotifier.NotifyError("Base_UnlockDataSetFailed");
                    return false;
                }
                ParameterAccessLevel = 0;
                if (ParametersHaveChanged)
                {
                    DataSetState = ValidateParameters()
                        ? DataSetStates.ValidModified
                        : DataSetStates.InvalidModified;
                    ParameterChanged.Notify();
                    SaveRequest.Notify();
                    ParametersHaveChanged = false;
                }
                return true;
            }
        }

        /// <summary>
        /// Validates the parameters.
        /// </summary>
        protected virtual bool ValidateParameters()
        {
            return true;
        }

        #endregion Parameters

        #region FDT interfaces

        bool IDtm.Config(string userInfo)
        {
            return this.Invoke(new Func<string, bool>(Config), userInfo);
        }

        bool IDtm.Environment(string systemTag, IFdtContainer container)
        {
            return this.Invoke(new Func<string, IFdtContainer, bool>(Environment), systemTag, container);
        }

        string IDtm.GetFunctions(string operationState)
        {
            return this.Invoke(new Func<string, string>(GetFunctions), operationState);
        }

        bool IDtm.InitNew(string deviceType)
        {
            return this.Invoke(new Func<string, bool>(InitNew), deviceType);
        }

        bool IDtm.InvokeFunctionRequest(string invokeId, string functionCall)
        {
            return this.Invoke(new Func<string, string, bool>(InvokeFunctionRequest), invokeId, functionCall);
        }

        bool IDtm.PrepareToDelete()
        {
            return this.Invoke(new Func<bool>(PrepareToDelete));
        }

        bool IDtm.PrepareToRelease()
        {
            return this.Invoke(new Func<bool>(PrepareToRelease));
        }

        bool IDtm.PrepareToReleaseCommunication()
        {
            return this.Invoke(new Func<bool>(PrepareToReleaseCommunication));
        }

        bool IDtm.PrivateDialogEnabled(bool enabled)
        {
            return this.Invoke(new Func<bool, bool>(SetPrivateDialogEnabled), enabled);
        }

        bool IDtm.ReleaseCommunication()
        {
            return this.Invoke(new Func<bool>(ReleaseCommunication));
        }

        bool IDtm.SetCommunication(IFdtCommunication communication)
        {
            return this.Invoke(new Func<IFdtCommunication, bool>(SetCommunication), communication);
        }

        bool IDtm.SetLanguage(int languageId)
        {
            return this.Invoke(new Func<int, bool>(SetLanguage), languageId);
        }

        IFdtChannelCollection IDtmChannel.GetChannels()
        {
            return this.Invoke(new Func<IFdtChannelCollection>(GetChannels));
        }

        string IDtmDocumentation.GetDocumentation(string functionCall)
        {
            return this.Invoke(new Func<string, string>(GetDocumentation), functionCall);
        }

        bool IDtmDiagnosis.Compare()
        {
            return this.Invoke(new Func<bool>(Compare));
        }

        bool IDtmDiagnosis.InitCompare(string systemTag)
        {
            return this.Invoke(new Func<string, bool>(InitCompare), systemTag);
        }

        bool IDtmDiagnosis.ReleaseCompare()
        {
            return this.Invoke(new Func<bool>(ReleaseCompare));
        }

        bool IDtmDiagnosis.Verify()
        {
            return this.Invoke(new Func<bool>(Verify));
        }

        string IDtmInformation.GetInformation()
        {
            return this.Invoke(new Func<string>(GetInformation));
        }

        string IDtmOnlineDiagnosis.Compare()
        {
            return this.Invoke(new Func<string>(CompareOnline));
        }

        string IDtmOnlineDiagnosis.GetDeviceStatus()
        {
            return this.Invoke(new Func<string>(GetDeviceStatus));
        }

        string IDtmParameter.GetParameters(string parameterPath)
        {
            return this.Invoke(new Func<string, string>(GetParameters), parameterPath);
        }

        bool IDtmParameter.SetParameters(string parameterPath, string FdtXmlDocument)
        {
            return this.Invoke(new Func<string, string, bool>(SetParameters), parameterPath, FdtXmlDocument);
        }

        string IDtmSingleInstanceDataAccess.GetItemList()
        {
            return this.Invoke(new Func<string>(GetItemList));
        }

        string IDtmSingleInstanceDataAccess.Read(string itemSelectionList)
        {
            return this.Invoke(new Func<string, string>(Read), itemSelectionList);
        }

        string IDtmSingleInstanceDataAccess.Write(string itemList)
        {
            return this.Invoke(new Func<string, string>(Write), itemList);
        }

        void IFdtEvents.OnChildParameterChanged(string systemTag)
        {
            this.Invoke(new System.Action<string>(FireOnChildParameterChanged), systemTag);
        }

        void IFdtEvents.OnLockDataSet(string systemTag, string userName)
        {
            this.Invoke(new System.Action<string, string>(OnLockDataSet), systemTag, userName);
        }

        void IFdtEvents.OnParameterChanged(string systemTag, string parameter)
        {
            this.Invoke(new System.Action<string, string>(OnParameterChanged), systemTag, parameter);
        }

        bool IFdtEvents.OnUnlockDataSet(string systemTag, string userName)
        {
            return this.Invoke(new Func<string, string, bool>(OnUnlockDataSet), systemTag, userName);
        }

        void UCOMIPersistStreamInit.InitNew()
        {
            this.Invoke(new System.Action(InitNew));
        }

        int UCOMIPersistStreamInit.IsDirty()
        {
            return this.Invoke(new Func<int>(IsDirty));
        }

        void UCOMIPersist.GetClassID(out Guid pClassID)
        {
            pClassID = this.Invoke(new Func<Guid>(GetClassID));
        }

        void UCOMIPersistStreamInit.GetClassID(out Guid pClassID)
        {
            pClassID = this.Invoke(new Func<Guid>(GetClassID));
        }

        void UCOMIPersistStreamInit.GetSizeMax(out long pcbSize)
        {
            pcbSize = this.Invoke(new Func<long>(GetSizeMax));
        }

        void UCOMIPersistStreamInit.Load(UCOMIStream pStm)
        {
            this.Invoke(new System.Action<UCOMIStream>(Load), pStm);
        }

        /// <summary>
        /// Reads the persisted parameter string from the <paramref name="container"/>.
        /// </summary>
        public static string ParameterString(IPersistenceContainer container)
        {
            ParameterCollector<string> collector = new ParameterCollector<string>();
            container.Seek(0, 0, IntPtr.Zero);
            using (StreamWrapper stream = new StreamWrapper(container))
            {
                DtmPersistency.LoadDTM(null, stream, collector);
            }
            return collector.Parameter;
        }

        void UCOMIPersistStreamInit.Save(UCOMIStream pStm, bool fClearDirty)
        {
            try
            {
                Save(pStm, fClearDirty);
            }
            catch (Exception e)
            {
                ((IDtmEvents)Container).OnErrorMessage(SystemTag,
                    string.Format(CurrentCulture, GetLocalizedString("Base_UnhandeledException"), e.GetType().Name, e.Message));
            }
        }

        string IDtmActiveXInformation.GetActiveXGuid(string functionCall)
        {
            return this.Invoke(new Func<string, string>(GetActiveXGuid), functionCall);
        }

        string IDtmActiveXInformation.GetActiveXProgId(string functionCall)
        {
            return this.Invoke(new Func<string, string>(GetActiveXProgId), functionCall);
        }

        bool IDtm2.Environment2(string systemTag, IFdtContainer container, string frameInfo)
        {
            return this.Invoke(new Func<string, IFdtContainer, string, bool>(Environment2), systemTag, container, frameInfo);
        }

        bool IDtm2.SetSystemGuiLabel(string systemGuiLabel)
        {
            return this.Invoke(new Func<string, bool>(SetSystemGuiLabel), systemGuiLabel);
        }

        string IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
        {
            return this.Invoke(new Func<string, string, string>(GetDeviceIdentificationInformation), request, protocolId);
        }

        void IFdtCommunicationEvents.OnAbort(string communicationReference)
        {
            this.Invoke(new System.Action<string>(OnAbort), communicationReference);
        }

        void IFdtCommunicationEvents.OnConnectResponse(string invokeId, string response)
        {
            this.Invoke(new System.Action<string, string>(OnConnectResponse), invokeId, response);
        }

        void IFdtCommunicationEvents.OnDisconnectResponse(string invokeId, string response)
        {
            this.Invoke(new System.Action<string, string>(OnDisconnectResponse), invokeId, response);
        }

        void IFdtCommunicationEvents.OnTransactionResponse(string invokeId, string response)
        {
            this.Invoke(new System.Action<string, string>(OnTransactionResponse), invokeId, response);
        }

        void IFdtCommunicationEvents2.OnConnectResponse2(string invokeId, string parentInformation, string response)
        {
            this.Invoke(new System.Action<string, string, string>(OnConnectResponse2), invokeId, parentInformation, response);
        }

        #endregion FDT interfaces

        #region FDT implementation

        private bool Config(string userInfo)
        {
            bool result = false;
            // This applies only in state Initialized. The call succeeds only if a device
            // description exists, yet the state moves to Configured in either case.
            if (CurrentState == DtmStates.Initialized)
            {
                SuspendNotifications();
                FDTUserInformation userInformation = FDTUserInformationRoot.Parse(userInfo).FDTUserInformation;
                IsAdministrator = userInformation.administrator;
                LoginLocation = userInformation.loginLocation;
                LoginTime = userInformation.loginTime;
                IsOemService = userInformation.oemService;
                ProjectName = userInformation.projectName;
                SessionDescription = userInformation.sessionDescription;
                UserLevel = Conversions.ToUserLevels(userInformation.userLevel);
                UserName = userInformation.userName;
                CurrentState = DtmStates.Configured;
                result = DeviceDescription != null;
                ResumeNotifications();
            }
            return result;
        }

        private bool Environment(string systemTag, IFdtContainer container)
        {
            bool result = false;
            SuspendNotifications();
            // SystemTag and Container are set even when the state or the arguments are invalid.
            // Only the result reports whether the state changed.
            SystemTag = systemTag;
            if (container != null && !string.IsNullOrEmpty(systemTag))
            {
                switch (CurrentState)
                {
                    case DtmStates.Created:
                        CurrentState = DtmStates.EnvironmentSet;
                        result = true;
                        break;
                    case DtmStates.Loaded:
                        CurrentState = DtmStates.Initialized;
                        result = true;
                        break;
                }
            }
            // Container is assigned last, after the state change, so ContainerChanged handlers
            // already see the new state.
            Container = container;
            return result;
        }

        private string GetFunctions(string operationState)
        {
            return Functions.GetFunctions(operationState);
        }

        private bool InitNew(string deviceType)
        {
            bool result = false;
            if (CurrentState == DtmStates.EnvironmentSet)
            {
                result = Initialize(DTMInitRoot.Parse(deviceType).fdt_DtmDeviceType);
                if (result)
                {
                    // The unlock event is created here or in Load. The parameter-access waits need
                    // it.
                    dataSetUnlockedEvent = DebugableEvent.CreateManualResetEvent(false, ToString() + " data set unlocked");
                    CurrentState = DtmStates.Initialized;
                }
            }
            return result;
        }

        private bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            return Functions.Invoke(new Guid(invokeId), functionCall);
        }

        private bool PrepareToDelete()
        {
            bool result = false;
            if (CurrentState == DtmStates.Configured)
            {
                CurrentState = DtmStates.PreparedToDelete;
                result = true;
            }
            ForceToResumeNotifications();
            return result;
        }

        private bool PrepareToRelease()
        {
            bool result = false;
            // From this point the DTM cannot be used again. The order matters: channels and
            // actions are disposed before PreparedToRelease is sent, and the container is detached
            // after it, which hands back any lock still held.
            if (CurrentState == DtmStates.Configured || CurrentState == DtmStates.PreparedToDelete || CurrentState == DtmStates.EnvironmentSet)
            {
                IsAdministrator = false;
                LoginLocation = null;
                LoginTime = DateTime.MinValue;
                IsOemService = false;
                ProjectName = null;
                SessionDescription = null;
                UserLevel = default(UserLevels);
                UserName = null;
                schemaPath = null;
                CurrentState = DtmStates.Released;
                DeviceDescription?.Dispose();
                DeviceDescription = null;
                ResetLocalizedStrings();
                DataSetState = DataSetStates.Default;
                DisposeChannels(Channels);
                DisposeActions(actions);
                PreparedToRelease.Notify();
                Container = null;
                SystemTag = null;
                result = true;
                // The images may already be disposed elsewhere, for example when a bitmap came
                // from the proxy icon. That error is ignored, and other errors are only logged.
                try
                {
                    deviceImage?.Dispose();
                    topologyImage?.Dispose();
                    deviceImage = null;
                    topologyImage = null;
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception e)
                {
                    DebugLogger.WriteError(e);
                }
            }
            ForceToResumeNotifications();
            return result;
        }

        private void DisposeActions(IDictionary<Guid, Interfaces.IAction> actionsToDispose)
        {
            foreach (Interfaces.IAction action in actionsToDispose.Values)
            {
                action.Dispose();
            }
            actionsToDispose.Clear();
        }

        private void DisposeChannels(ChannelCollection channels)
        {
            lock (channels.SyncRoot)
            {
                foreach (IChannelBase channel in channels)
                {
                    channel.Dispose();
                }
                channels.Clear();
            }
        }

        private bool PrepareToReleaseCommunication()
        {
            bool result = false;
            switch (CurrentState)
            {
                case DtmStates.BusOffline:
                    result = PreparedToReleaseCommunication.Notify();
                    break;
                case DtmStates.GoingOnline:
                case DtmStates.Online:
                {
                    bool canDisconnect = true;
                    // CanDisconnect on the DTM is asked only once communication exists. Each
                    // channel must also agree before the offline action starts.
                    if (Communication != null)
                        canDisconnect = CanDisconnect;
                    foreach (ICommunicationChannelBase channel in CommunicationChannels)
                    {
                        lock (channel)
                        {
                            canDisconnect &= channel.CanDisconnect;
                        }
                    }
                    if (canDisconnect)
                        result = StartAction(new BringDtmOfflineAction(this));
                    break;
                }
            }
            ForceToResumeNotifications();
            return result;
        }

        private bool SetPrivateDialogEnabled(bool enabled)
        {
            if (PrivateDialogEnabled != enabled)
            {
                // The setter already fires PrivateDialogEnabledChanged, so this second Fire makes
                // handlers see two events for one change.
                PrivateDialogEnabled = enabled;
                this.Fire(PrivateDialogEnabledChanged);
            }
            ForceToResumeNotifications();
            return true;
        }

        private bool ReleaseCommunication()
        {
            bool result = false;
            if (CurrentState == DtmStates.BusOffline)
            {
                CurrentState = DtmStates.Configured;
                result = true;
                Communication = null;
            }
            ForceToResumeNotifications();
            return result;
        }

        private bool SetCommunication(IFdtCommunication communication)
        {
            if (!CanConnect)
                return false;
            if (CurrentState != DtmStates.Configured && CurrentState != DtmStates.BusOffline)
                return false;
            if (DeviceDescription == null)
                return false;
            foreach (ICommunicationChannelBase channel in CommunicationChannels)
            {
                lock (channel)
                {
                    if (!channel.CanConnect)
                        return false;
                }
            }
            // The state moves to BusOffline before the online action starts. A refused start
            // therefore still leaves the state moved on from Configured.
            CurrentState = DtmStates.BusOffline;
            bool result = StartAction(new BringDtmOnlineAction(this, communication));
            ForceToResumeNotifications();
            return result;
        }

        private bool SetLanguage(int languageId)
        {
            LCID = languageId;
            return true;
        }

        private IFdtChannelCollection GetChannels()
        {
            return new ChannelCollection(Channels);
        }

        private string GetInformation()
        {
            List<DtmDeviceType> deviceTypes = new List<DtmDeviceType>();
            foreach (DeviceDescription device in Devices)
            {
                deviceTypes.Add(device.ToDtmDeviceType(this));
            }
            ForceToResumeNotifications();
            DTMInformationRoot information = new DTMInformationRoot
            {
                DtmInfo = new DtmInfo
                {
                    DtmDeviceTypes = new DtmDeviceTypes[]
                    {
                        new DtmDeviceTypes { fdt_DtmDeviceType = deviceTypes.ToArray() }
                    },
                    FDTVersion = FdtVersion.ToFdtVersion(),
                    DtmSchemaPaths = CreateBusProtocolSchemaPaths(),
                    fdt_VersionInformation = CreateVersionInformation(AssemblyTrademark)
                }
            };
            return information.ToString();
        }

        private string GetParameters(string parameterPath)
        {
            string result = null;
            // Only the path "FDT" is supported. Any other path returns null.
            if (parameterPath == "FDT")
                result = Parameters.ToString();
            return result;
        }

        protected virtual bool SetParameters(string parameterPath, string FdtXmlDocument)
        {
            bool result = false;
            if (parameterPath == "FDT")
            {
                // Suspending batches the notifications from the Parameters setter. The final
                // ForceToResumeNotifications also clears any suspend level left by the frame.
                SuspendNotifications();
                Parameters = DTMParameterRoot.Parse(FdtXmlDocument);
                ParameterChanged.Notify();
                ResumeNotifications();
                result = true;
            }
            ForceToResumeNotifications();
            return result;
        }

        private void FireOnChildParameterChanged(string systemTag)
        {
            IDtm dtm = ((IFdtTopology)Container).GetDtmForSystemTag(systemTag);
            this.Fire(ChildParameterChanged, new EventArgs.DtmEventArgs(systemTag, dtm));
        }

        private void OnLockDataSet(string systemTag, string userName)
        {
            lock (parameterAccessLockObject)
            {
                if (string.IsNullOrEmpty(systemTag))
                    throw new ArgumentNullException("systemTag");
                if (string.IsNullOrEmpty(userName))
                    throw new ArgumentNullException("userName");
                // Only one lock is recorded at a time. A second lock before the unlock throws.
                if (LockedBySystemTag != null || LockedByUserName != null)
                    throw new DtmException("Data set already locked.");
                LockedBySystemTag = systemTag;
                LockedByUserName = userName;
                this.Fire(DataSetLocked, new EventArgs.DataSetLockChangedEventArgs(systemTag, userName));
            }
        }

        private void OnParameterChanged(string systemTag, string parameter)
        {
            if (!((IDtmParameter)this).SetParameters("FDT", parameter))
                throw new DtmException("Failed to update parameters.");
        }

        private bool OnUnlockDataSet(string systemTag, string userName)
        {
            lock (parameterAccessLockObject)
            {
                if (string.IsNullOrEmpty(systemTag))
                    throw new ArgumentNullException("systemTag");
                if (string.IsNullOrEmpty(userName))
                    throw new ArgumentNullException("userName");
                // The unlock must come from the same user and tag that hold the lock, otherwise it
                // is refused. Success wakes every thread waiting in WaitForParameterAccess.
                if (userName != LockedByUserName || systemTag != LockedBySystemTag)
                    return false;
                LockedBySystemTag = null;
                LockedByUserName = null;
                this.Fire(DataSetUnlocked, new EventArgs.DataSetLockChangedEventArgs(systemTag, userName));
                if (dataSetUnlockedEvent != null)
                    dataSetUnlockedEvent.Set();
                return true;
            }
        }

        private Guid GetClassID()
        {
            return GetType().GUID;
        }

        private long GetSizeMax()
        {
            // The largest size reported is int.MaxValue bytes, not the long maximum.
            return int.MaxValue;
        }

        private void InitNew()
        {
            CurrentState = DtmStates.Created;
        }

        private int IsDirty()
        {
            return ParametersAreDirty ? 1 : 0;
        }

        private void Load(UCOMIStream pStm)
        {
            using (StreamWrapper stream = new StreamWrapper(pStm))
            {
                // A load that fails clears DeviceDescription, and the state still becomes Loaded.
                // Data that is corrupt but initialized counts as loaded.
                switch (DtmPersistency.Load(this, stream))
                {
                    case LoadError.None:
                        DataSetState = DataSetStates.AllDataLoaded;
                        break;
                    case LoadError.DataCorrupt:
                        DtmMessageNotifier.NotifyError("Base_Load_Data");
                        DeviceDescription = null;
                        break;
                    case LoadError.InvalidVersion:
                        DtmMessageNotifier.NotifyError("Base_Load_Version");
                        DeviceDescription = null;
                        break;
                    case LoadError.DataCorruptButInitialized:
                        DtmMessageNotifier.NotifyError("Base_Load_SomeData");
                        DataSetState = DataSetStates.AllDataLoaded;
                        break;
                    default:
                        DtmMessageNotifier.NotifyError("Base_Load_Unknown");
                        DeviceDescription = null;
                        break;
                }
                stream.Close();
            }
            CurrentState = DtmStates.Loaded;
            dataSetUnlockedEvent = DebugableEvent.CreateManualResetEvent(false, ToString() + " data set unlocked");
        }

        private void Save(UCOMIStream pStm, bool fClearDirty)
        {
            using (StreamWrapper stream = new StreamWrapper(pStm))
            {
                DtmPersistency.Save(this, stream);
                stream.Close();
            }
            if (fClearDirty)
                ParametersAreDirty = false;
        }

        private string GetActiveXGuid(string functionCall)
        {
            return Functions.GetGuiForFunction(functionCall).GUID.ToString();
        }

        private string GetActiveXProgId(string functionCall)
        {
            return Functions.GetGuiForFunction(functionCall).FullName;
        }

        private void OnConnectResponse(string invokeId, string response)
        {
            ((BringDtmOnlineAction)actions[new Guid(invokeId)]).Continue(response);
        }

        private void OnDisconnectResponse(string invokeId, string response)
        {
            ((BringDtmOfflineAction)actions[new Guid(invokeId)]).Continue(response);
        }

        private void OnTransactionResponse(string invokeId, string response)
        {
            ((TransactionAction)actions[new Guid(invokeId)]).Continue(response);
        }

        private void OnConnectResponse2(string invokeId, string parentInformation, string response)
        {
            OnConnectResponse(invokeId, response);
        }

        private bool Environment2(string systemTag, IFdtContainer container, string frameInfo)
        {
            DTMEnvironmentRoot environment = DTMEnvironmentRoot.Parse(frameInfo);
            FrameVersion = environment.FrameVersion.fdtvers_FDTVersion.ToVersion();
            return ((IDtm)this).Environment(systemTag, container);
        }

        private bool SetSystemGuiLabel(string systemGuiLabel)
        {
            DTMSystemGuiLabelRoot label = DTMSystemGuiLabelRoot.Parse(systemGuiLabel);
            DisplayName = label.SystemGuiLabel.fdt_systemGuiLabel;
            return true;
        }

        private string GetDeviceIdentificationInformation(string request, string protocolId)
        {
            DeviceDescription requested = TypeRequestRoot.Parse(request).fdt_DtmDeviceType.ToDeviceDescription();
            DeviceDescription found = null;
            // The requested type must match exactly one supported device. No match, or more than
            // one, throws.
            foreach (DeviceDescription device in Devices)
            {
                if (!EqualsEx(device, requested))
                    continue;
                if (found != null)
                    throw new DtmException("Device cannot be uniquely identified.");
                found = device;
            }
            if (found == null)
                throw new DtmException("Device not found.");
            ForceToResumeNotifications();
            Guid busProtocolId = new Guid(protocolId);
            return SerializerHelper.ToString(GetDeviceIdentificationInformation(found, busProtocolId));
        }

        /// <summary>
        /// Compares two device descriptions by their identifying data.
        /// </summary>
        public virtual bool EqualsEx(DeviceDescription first, DeviceDescription second)
        {
            if (first == null)
                return second == null;
            if (second == null)
                return false;
            // Identity includes Vendor and Version, so one device id from another assembly version
            // does not match.
            return first.DeviceTypeId == second.DeviceTypeId
                   && first.ManufacturerId == second.ManufacturerId
                   && first.Name == second.Name
                   && first.SubDeviceTypeId == second.SubDeviceTypeId
                   && first.Vendor == second.Vendor
                   && first.Version == second.Version;
        }

        #endregion FDT implementation

        /// <summary>
        /// Gets the functions provided by this DTM.
        /// </summary>
        public IFunctionCollection Functions { get; private set; }

        public void OnUserInterfaceAttached(UserInterface.DtmUserInterfaceBase userInterface)
        {
            openUserInterfaces.Add(userInterface);
            this.Fire(UserInterfaceAttached, new EventArgs.DtmUserInterfaceEventArgs(userInterface));
        }

        public void OnUserInterfaceDetached(UserInterface.DtmUserInterfaceBase userInterface)
        {
            // Removing an interface that was never attached still raises the event.
            openUserInterfaces.Remove(userInterface);
            this.Fire(UserInterfaceDetached, new EventArgs.DtmUserInterfaceEventArgs(userInterface));
        }

        /// <summary>
        /// Shows a message to the user via the frame application and returns the user's choice.
        /// </summary>
        public System.Windows.Forms.DialogResult MessageBox(string textResource, string titleResource,
            System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxButtons buttons,
            System.Windows.Forms.MessageBoxDefaultButton defaultButton, params object[] parameters)
        {
            switch (UserMessage(textResource, titleResource, icon, buttons, defaultButton, parameters).resultMessage)
            {
                case resultMessage.buttonAbort:
                    return System.Windows.Forms.DialogResult.Abort;
                case resultMessage.buttonCancel:
                    return System.Windows.Forms.DialogResult.Cancel;
                case resultMessage.buttonIgnore:
                    return System.Windows.Forms.DialogResult.Ignore;
                case resultMessage.buttonNo:
                    return System.Windows.Forms.DialogResult.No;
                case resultMessage.buttonOk:
                    return System.Windows.Forms.DialogResult.OK;
                case resultMessage.buttonRetry:
                    return System.Windows.Forms.DialogResult.Retry;
                case resultMessage.buttonYes:
                    return System.Windows.Forms.DialogResult.Yes;
                case resultMessage.nobutton:
                    return System.Windows.Forms.DialogResult.None;
                // Results outside the known set throw instead of being mapped.
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Reads the content of the file at <paramref name="path"/>, or returns <c>null</c> if it cannot be read.
        /// </summary>
        protected byte[] ReadFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            byte[] content = null;
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        // The cast limits files to 2 GB. A single Read may return fewer bytes than
                        // the length, which leaves the rest as zero.
                        int length = (int)stream.Length;
                        content = new byte[length];
                        stream.Read(content, 0, length);
                    }
                }
                catch (IOException e)
                {
                    DtmMessageNotifier.NotifyError("Base_FailedToReadFile", path, e);
                }
            }
            return content;
        }

        /// <summary>
        /// Writes <paramref name="content"/> to the file at <paramref name="path"/>.
        /// </summary>
        protected bool WriteFile(string path, byte[] content)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (content == null)
                throw new ArgumentNullException("content");
            // A failure to create the file is reported, and false is returned. Exceptions other
            // than IOException and UnauthorizedAccessException pass to the caller.
            Stream stream = null;
            try
            {
                stream = File.Create(path);
            }
            catch (IOException e)
            {
                DtmMessageNotifier.NotifyError("Base_WritingOfFileFailed", path, e);
            }
            catch (UnauthorizedAccessException)
            {
                DtmMessageNotifier.NotifyError("Base_AccessToWriteFileDenied", path);
            }
            if (stream == null)
                return false;
            // A write error is reported, yet the method still returns true. The stream is not
            // closed if Write throws anything other than IOException.
            try
            {
                stream.Write(content, 0, content.Length);
            }
            catch (IOException e)
            {
                DtmMessageNotifier.NotifyError("Base_WritingOfFileFailed", path, e);
            }
            stream.Close();
            return true;
        }

        /// <summary>
        /// Gets or sets the log of the DTM.
        /// </summary>
        [DtmPersistency]
        public string Log { get; set; }

        [Function("Base_CopyLogToClipBoard")]
        [DeveloperUseOnly]
        public bool CopyLogToClipBoard()
        {
            // The clipboard requires an STA thread.
            System.Windows.Forms.Clipboard.SetText(Log ?? "<Empty Log>");
            return true;
        }
    }
}
