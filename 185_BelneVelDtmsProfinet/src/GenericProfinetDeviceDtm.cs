/*
 * Represents a PROFINET IO device described by a GSDML file inside an FDT frame application.
 * LoadDeviceDescriptions turns one GSDML file into one description per device access point. Load
 * later deserializes the profile again and selects the access point, which
 * SetDeviceAccessPointItem wraps in a GsdmlProxy that nearly every later lookup depends on.
 * InitializeParameters then builds the device list with one AR of default modules, rebuilds the IO
 * channels and addresses them. All configuration lives in the pnio device list of UserDefinedBus,
 * which is never null, and the connection methods remember the communication reference between a
 * connect and a disconnect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.EngineeringInterfaces;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Resources;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using Com = BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema;
using Pnio = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// PROFINET IO device whose access point, modules and submodules come from a GSDML file; its
    /// configuration (network, timing, AR with modules, partner ports) is kept in the
    /// user-defined bus part of the DTM parameters.
    /// </summary>
    [Resources(typeof(ProfinetWrapperDtmResources))]
    [Guid("3C1D6C6B-5A8B-4C39-9A38-8E0F7E4C2A51")]
    [DeviceDescriptionPath("GSDML")]
    [DeviceDescriptionFilenamePattern("^GSDML-.*\\.xml$", "GSDML", "GSDML-*.xml")]
    [BusProtocol(BusProtocols.Profinet)]
    [ComVisible(true)]
    public partial class GenericProfinetDeviceDtm : GenericDeviceDtmBase, IGenericProfinetDeviceDtm, ITciDevice
    {
        /// <summary>
        /// Vendor id of the robot controllers, which act as PROFINET devices of another controller.
        /// </summary>
        private const ushort LandaliaVendorId = 0x60C8;

        /// <summary>
        /// Starting with an empty device list lets DeviceList, IpAddress and EnforceNetwork be used
        /// before any parameters are loaded.
        /// </summary>
        private UserDefinedBus userDefinedBus = new UserDefinedBus { pnio_DeviceList = new Pnio.DeviceList() };
        /// <summary>
        /// Taken from the connect response and sent back in the disconnect request; Guid.Empty
        /// after a disconnect.
        /// </summary>
        private Guid communicationReference;
        /// <summary>
        /// Devices start active; the IsActive setter raises its event only on a change.
        /// </summary>
        private bool isActive = true;
        private ushort arId;

        public event EventHandler<ushort> DeviceIdChanged;
        public event EventHandler<string> IpAddressChanged;
        public event EventHandler<bool> IsActiveChanged;
        public event EventHandler<PortsChangedEventArgs> PortsChanged;

        /// <summary>
        /// Raised before the device is replaced; a handler sets the value to false to refuse it.
        /// </summary>
        public event EventHandler<UserInterface.Function.ReplaceProfinetDevice.BoolEventArgs> CanCallReplaceDtm;

        /// <summary>
        /// The GSDML profile loaded from the device description.
        /// </summary>
        public IISO15745Profile Profile { get; private set; }

        public IGsdmlProxy GsdmlProxy { get; private set; }

        public IDeviceAccessPointItem DeviceAccessPointItem { get; private set; }

        /// <summary>
        /// The DTM itself, as the functions and the channel address it.
        /// </summary>
        public GenericProfinetDeviceDtm Dtm => this;

        /// <summary>
        /// 0 while no profile is loaded or the profile has no device identity.
        /// </summary>
        public ushort VendorID => Profile?.ProfileBody?.DeviceIdentity?.VendorId ?? 0;

        public ushort ProductCode => Profile?.ProfileBody?.DeviceIdentity?.DeviceId ?? 0;

        public override UserDefinedBus UserDefinedBus
        {
            get { return userDefinedBus; }
            set
            {
                // A null value becomes a fresh bus and a missing device list is created, so
                // DeviceList is never null; its Device and Network may still be null.
                userDefinedBus = value ?? new UserDefinedBus();
                if (userDefinedBus.pnio_DeviceList == null)
                {
                    userDefinedBus.pnio_DeviceList = new Pnio.DeviceList();
                }
            }
        }

        public Pnio.DeviceList DeviceList => UserDefinedBus.pnio_DeviceList;

        [DtmVariable]
        public ushort ArId
        {
            get { return arId; }
            set { arId = value; }
        }

        [DtmVariable]
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // Setting the current value again raises no event.
                if (isActive == value)
                {
                    return;
                }
                isActive = value;
                IsActiveChanged?.Invoke(this, value);
            }
        }

        public string IpAddress
        {
            // Reading gives null without creating a network, while the setter creates one first.
            get { return Network?.ipAddress; }
            set
            {
                var network = EnforceNetwork();
                // IpAddressChanged is raised only when the address really changes.
                if (network.ipAddress == value)
                {
                    return;
                }
                network.ipAddress = value;
                IpAddressChanged?.Invoke(this, value);
            }
        }

        private Pnio.Network Network => DeviceList?.Network;

        private Pnio.Network EnforceNetwork()
        {
            // Creates the network on first use and stores it in the device list, so later reads
            // see the same object.
            return DeviceList.Network ?? (DeviceList.Network = new Pnio.Network());
        }

        /// <summary>
        /// Sets the access point the device is configured with and the GSDML view of it.
        /// </summary>
        public void SetDeviceAccessPointItem(IDeviceAccessPointItem deviceAccessPointItem)
        {
            DeviceAccessPointItem = deviceAccessPointItem;
            // The proxy needs both a profile and an access point; if either is missing GsdmlProxy
            // is null, so InitializeParameters fails and the name, submodule and text lookups fall
            // back.
            GsdmlProxy = Profile == null || deviceAccessPointItem == null ? null : new GsdmlProxy(Profile, deviceAccessPointItem);
        }

        /// <summary>
        /// Asks the handlers (the open settings page) whether the device may be replaced now.
        /// </summary>
        public bool OnCanCallReplaceDtm()
        {
            // Starts at true, so with no handlers replacement is allowed. Each handler sees what
            // earlier handlers set, and the last write wins.
            var args = new UserInterface.Function.ReplaceProfinetDevice.BoolEventArgs { Value = true };
            CanCallReplaceDtm?.Invoke(this, args);
            return args.Value;
        }

        #region connection frames

        public override bool CanDisconnect => true;

        public override IXmlSerializable CreateConnectRequest()
        {
            // Identification comes from the first configured device. Without one, the GSDML vendor
            // and device ids are used, matching what InitializeParameters stores, and the local
            // index is 0.
            var identification = DeviceList.Device?.FirstOrDefault()?.Identification;
            return new Com.FDTProfinetIOCommunicationRoot
            {
                ConnectRequest = new Com.ConnectRequest
                {
                    fdt_nodeId = SystemTag,
                    nameOfStation = Network?.nameOfStation,
                    fdt_manufacturerId = identification?.fdt_manufacturerId ?? VendorID,
                    fdt_deviceTypeId = identification?.fdt_deviceTypeId ?? ProductCode,
                    localIndex = identification?.localIndex ?? 0,
                    systemTag = SystemTag
                }
            };
        }

        public override bool Connected(IXmlSerializable fieldbusFrame)
        {
            // A frame that is not a communication root, or has no connect response, counts as a
            // failed connect and leaves the stored reference unchanged.
            var response = (fieldbusFrame as Com.FDTProfinetIOCommunicationRoot)?.ConnectResponse;
            if (response == null)
            {
                return false;
            }
            communicationReference = response.communicationReference;
            return true;
        }

        public override IXmlSerializable CreateDisconnectRequest()
        {
            return new Com.FDTProfinetIOCommunicationRoot
            {
                DisconnectRequest = new Com.DisconnectRequest { communicationReference = communicationReference }
            };
        }

        public override bool Disconnected(IXmlSerializable fieldbusFrame)
        {
            // Always succeeds; the frame's content is not examined.
            communicationReference = Guid.Empty;
            return true;
        }

        public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
        {
            return Com.FDTProfinetIOCommunicationRoot.Parse(fieldbusFrame);
        }

        #endregion

        #region device description

        protected override string GetDeviceDescriptionPath(DeviceDescription device)
        {
            return device.DeviceDescriptionFile;
        }

        protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, Guid busProtocolId)
        {
            return new DTMDeviceTypeIdentRoot
            {
                DeviceIdentifications = new[]
                {
                    new DeviceIdentification
                    {
                        // The ids below are written as invariant-culture decimal strings, so the
                        // text does not depend on the UI culture.
                        IdBusProtocol = new IdBusProtocol { ident_protocolSpecificName = "PROFINET IO" },
                        IdManufacturer = new IdManufacturer { ident_protocolSpecificName = "VendorID", ident_value = description.ManufacturerId.ToString(CultureInfo.InvariantCulture) },
                        IdTypeID = new IdTypeID { ident_protocolSpecificName = "DeviceID", ident_value = description.DeviceTypeId.ToString(CultureInfo.InvariantCulture) },
                        IdSoftwareRevision = new IdSoftwareRevision { ident_protocolSpecificName = "Software Revision" },
                        IdHardwareRevision = new IdHardwareRevision { ident_protocolSpecificName = "Hardware Revision" },
                        IdBusProtocolVersion = new IdBusProtocolVersion { ident_protocolSpecificName = "Protocol Version" },
                        ident_idDTMSupportLevel = idDTMSupportLevel.genericSupport
                    }
                }
            };
        }

        /// <summary>
        /// One description per device access point of the file; the access point's id is kept as
        /// DTM specific data and its module ident number is the device type id.
        /// </summary>
        protected override IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, string path)
        {
            // The file is read once, and every device access point becomes its own description
            // sharing the file's vendor identity.
            var profile = SerializerHelper.Deserialize<ISO15745Profile>(stream);
            var identity = profile.ProfileBody.DeviceIdentity;
            var result = new List<DeviceDescription>();
            foreach (var dap in profile.ProfileBody.ApplicationProcess.DeviceAccessPointList)
            {
                var proxy = new GsdmlProxy(profile, dap);
                // DtmSpecificData keeps the access point ID so Load can find it again. The name
                // falls back to that ID when the access point has no module info name, and Date is
                // the time of loading.
                result.Add(new DeviceDescription
                {
                    BusProtocols = new[] { new BusProtocol(BusProtocols.Profinet, ChannelTypes.Required) },
                    Date = DateTime.Now,
                    DeviceDescriptionFile = path,
                    DtmSpecificData = dap.ID,
                    DeviceTypeId = dap.ModuleIdentNumber,
                    ManufacturerId = identity.VendorId,
                    SubDeviceTypeId = identity.DeviceId,
                    Name = dap.ModuleInfo?.Name == null ? dap.ID : proxy.TranslateGsdmlText(dap.ModuleInfo.Name.TextId),
                    Vendor = identity.VendorName?.Value,
                    Version = dap.ModuleInfo?.SoftwareRelease?.Value,
                    Variants = new Dictionary<string, string>()
                });
            }
            // A filled list is returned, so the whole file is processed now rather than during
            // enumeration.
            return result;
        }

        /// <summary>
        /// Reads the GSDML profile and picks the access point the description names.
        /// </summary>
        protected override bool Load(Stream stream, DeviceDescription device)
        {
            Profile = SerializerHelper.Deserialize<ISO15745Profile>(stream);
            var daps = Profile.ProfileBody.ApplicationProcess.DeviceAccessPointList;
            // The lookup order is the ID kept in DtmSpecificData, then the device type id (the
            // module ident number), then the first access point. First throws when the file has
            // none, and otherwise Load always reports success.
            SetDeviceAccessPointItem(daps.FirstOrDefault(d => d.ID == device.DtmSpecificData) ?? daps.GetByDeviceTypeId(device.DeviceTypeId) ?? daps.First());
            return true;
        }

        /// <summary>
        /// A new device gets its identification, timing, a first AR with the access point's
        /// default modules and the channels of those modules.
        /// </summary>
        protected override bool InitializeParameters(DeviceDescription description)
        {
            // Without a proxy, no parameters can be derived and initialization reports failure.
            if (GsdmlProxy == null)
            {
                return false;
            }
            var provider = new DtmModuleWrappersProvider(GsdmlProxy);
            var moduleWrappers = provider.GetDefaultDeviceModuleWrappers().ToList();
            // One send clock factor and one reduction ratio entry are set, and a single AR whose
            // module list is the GSDML default modules.
            var device = new Pnio.Device
            {
                Identification = new Pnio.Identification
                {
                    fdt_manufacturerId = description.ManufacturerId,
                    fdt_deviceTypeId = description.SubDeviceTypeId,
                    infoText = description.Name
                },
                TimingProperties = new Pnio.TimingProperties
                {
                    SendClockFactor = new List<Pnio.SendClockFactor> { new Pnio.SendClockFactor { sendClockFactor = 32 } },
                    ReductionRatio = new List<Pnio.ReductionRatio> { new Pnio.ReductionRatio { reductionRatio = 1 } }
                },
                AR = new[] { new Pnio.AR { ModuleList = moduleWrappers.Select(m => m.OriginalModule).ToList() } }
            };
            // Replaces any devices already configured with this single device.
            DeviceList.Device = new[] { device };
            EnforceNetwork();
            // Channels must exist before ComputeChannelAddresses can lay them out, so the order of
            // these two calls matters.
            UpdateChannelsConfiguration(moduleWrappers);
            ComputeChannelAddresses();
            return true;
        }

        #endregion

        #region channels

        /// <summary>
        /// Rebuilds the IO channels of the device from its modules and submodules.
        /// </summary>
        public void UpdateChannelsConfiguration(IEnumerable<DtmModuleWrapper> moduleWrappers)
        {
            // The descriptions are built before anything is cleared, so an exception from the
            // factory leaves the existing channels in place.
            var descriptions = new ChannelFactory(GsdmlProxy).CreateIoChannels(moduleWrappers).ToList();
            SuspendNotifications();
            Channels.Clear();
            foreach (var description in descriptions)
            {
                // The display name falls back to the channel name.
                var channel = (ProfinetIoChannel)Channels.CreateChannel(typeof(ProfinetIoChannel), description.Name, description.DisplayName ?? description.Name);
                channel.Description = description;
            }
            ResumeNotifications();
        }

        /// <summary>
        /// Lays the channels out in the process image: inputs and outputs each count up from bit 0
        /// in channel order.
        /// </summary>
        public void ComputeChannelAddresses()
        {
            // Example: input 8 bits, output 16 bits, input 1 bit get offsets 0, 0 and 8; every
            // direction other than output counts as input.
            uint inputBits = 0;
            uint outputBits = 0;
            foreach (var channel in Channels.OfType<ProfinetIoChannel>())
            {
                var description = channel.Description;
                if (description.Direction == Common.Xml.FDTDataTypesSchema.signalType.output)
                {
                    channel.BitOffset = outputBits;
                    outputBits += description.BitLength;
                }
                else
                {
                    channel.BitOffset = inputBits;
                    inputBits += description.BitLength;
                }
            }
        }

        #endregion

        #region submodules and partner connections

        public IDictionary<ushort, IEnumerable<Pnio.SubModule>> GetDtmSubmodulesBySlotNumber<T>() where T : AnySubmoduleItemBase
        {
            var result = new Dictionary<ushort, IEnumerable<Pnio.SubModule>>();
            // An empty dictionary is returned when there is no GSDML proxy or no configured
            // device.
            if (GsdmlProxy == null || DeviceList.Device == null)
            {
                return result;
            }
            foreach (var module in this.GetAr().ModuleList ?? new List<Pnio.Module>())
            {
                // The module carrying the access point's ident number is the access point itself,
                // looked up by its ID. Other modules are matched by ident number, and gsdmlModule
                // may be null when none matches.
                var gsdmlModule = module.moduleIdentNumber == DeviceAccessPointItem.ModuleIdentNumber
                    ? GsdmlProxy.GetModule(DeviceAccessPointItem.ID)
                    : GsdmlProxy.DeviceModules.FirstOrDefault(m => m.ModuleIdentNumber == module.moduleIdentNumber);
                // The candidates are the module's available submodules plus the device-wide ones,
                // kept only when they are of type T.
                var candidates = (GsdmlProxy.GetAllAvailableSubmodules(gsdmlModule) ?? Enumerable.Empty<IAnySubmoduleItemBase>())
                    .Concat(GsdmlProxy.DeviceSubmodules ?? Enumerable.Empty<IAnySubmoduleItemBase>())
                    .Where(g => g is T)
                    .ToList();
                // Configured submodules are kept only if a candidate has the same ident number.
                // Slots with none are left out, and a later module with the same slot number
                // overwrites an earlier one.
                var submodules = (module.SubModuleList ?? new List<Pnio.SubModule>())
                    .Where(s => candidates.Any(g => g.SubmoduleIdentNumber == s.subModuleIdentNumber))
                    .ToList();
                if (submodules.Count > 0)
                {
                    result[module.slotNumber] = submodules;
                }
            }
            return result;
        }

        /// <summary>
        /// This walks every device, AR and module, while RemovePartnerConnections walks only the
        /// modules of GetAr.
        /// </summary>
        private IEnumerable<Pnio.SubModule> AllSubmodules =>
            DeviceList.Device == null ? Enumerable.Empty<Pnio.SubModule>() :
            DeviceList.Device.SelectMany(d => d.AR ?? new Pnio.AR[0]).SelectMany(a => a.ModuleList ?? new List<Pnio.Module>()).SelectMany(m => m.SubModuleList ?? new List<Pnio.SubModule>());

        public IEnumerable<Pnio.PartnerConnection> GetAllPartnerConnections()
        {
            // The list is a snapshot, but its items are the live connection objects, so
            // UpdatePartnerConnections changes the configuration through them.
            return AllSubmodules.SelectMany(s => s.PartnerConnections ?? new List<Pnio.PartnerConnection>()).ToList();
        }

        public void RemoveAllPartnerConnections()
        {
            RemovePartnerConnections(p => true);
        }

        public void RemovePartnerConnections(string partnerSystemTag, string partnerPortName)
        {
            RemovePartnerConnections(p => p.PartnerSystemTag == partnerSystemTag && p.PartnerPortName == partnerPortName);
        }

        public void RemovePartnerConnections(string partnerSystemTag)
        {
            RemovePartnerConnections(p => p.PartnerSystemTag == partnerSystemTag);
        }

        private void RemovePartnerConnections(Func<Pnio.PartnerConnection, bool> match)
        {
            var changed = false;
            foreach (var module in DeviceList.Device == null ? Enumerable.Empty<Pnio.Module>() : this.GetAr().ModuleList ?? new List<Pnio.Module>())
            {
                foreach (var submodule in (module.SubModuleList ?? new List<Pnio.SubModule>()).Where(s => s.PartnerConnections != null))
                {
                    // Matches are copied before removal, because removing from the list while
                    // enumerating it would throw.
                    foreach (var partner in submodule.PartnerConnections.Where(match).ToList())
                    {
                        submodule.PartnerConnections.Remove(partner);
                        changed = true;
                        // One PortsChanged event is raised per removed connection, carrying the
                        // slot and subslot it sat on.
                        PortsChanged?.Invoke(this, new PortsChangedEventArgs(SystemTag, partner.PartnerPortName, module.slotNumber, submodule.subSlotNumber, PortsChangedEventArgs.PortChange.Remove));
                    }
                }
            }
            // ParameterChanged is raised once at the end, and only when something was removed.
            if (changed)
            {
                ParameterChanged.Notify();
            }
        }

        public void UpdatePartnerConnections(ITopologyNameOfStation oldPartnerStationName, ITopologyNameOfStation newPartnerStationName)
        {
            // Connections are matched by the old display name as plain text; nothing is notified
            // when none match.
            var renamed = GetAllPartnerConnections().Where(p => p.PartnerStationName == oldPartnerStationName.DisplayName).ToList();
            foreach (var partner in renamed)
            {
                partner.PartnerStationName = newPartnerStationName.DisplayName;
            }
            if (renamed.Count > 0)
            {
                ParameterChanged.Notify();
            }
        }

        #endregion

        /// <summary>
        /// The highest real-time class the access point's interface supports (RT class 1 when it
        /// names none).
        /// </summary>
        public SupportedRealtimeClasses CommunicationClass
        {
            get
            {
                // Any missing link in the chain gives null, which is treated like an empty list.
                var classes = DeviceAccessPointItem?.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem?.SupportedRT_Classes;
                // Max picks the highest enum value among the listed classes.
                return classes == null || classes.Count == 0 ? SupportedRealtimeClasses.RT_CLASS_1 : classes.Max();
            }
        }

        /// <summary>
        /// Frame id range of the device's IO CRs: 0x7 (RT class 1, 0xC000..0xF7FF) unless the device
        /// communicates isochronously (RT class 3, 0x1: 0x0100..0x0FFF) or in RT class 2 (0x6).
        /// </summary>
        public ushort FrameIdRange
        {
            get
            {
                switch (CommunicationClass)
                {
                    case SupportedRealtimeClasses.RT_CLASS_3:
                        return 0x1;
                    case SupportedRealtimeClasses.RT_CLASS_2:
                        return 0x6;
                    default:
                        return 0x7;
                }
            }
        }

        public bool IsLandaliaController(IDeviceIdentity deviceIdentity)
        {
            // A null identity is never a controller.
            return deviceIdentity != null && deviceIdentity.VendorId == LandaliaVendorId;
        }

        public string GetDeviceSpecifieUrl()
        {
            // The web server text counts only when the access point marks it as specified.
            var webServer = DeviceAccessPointItem?.WebServerSpecified == true ? DeviceAccessPointItem.WebServer : null;
            if (string.IsNullOrEmpty(IpAddress))
            {
                return webServer;
            }
            return string.IsNullOrEmpty(webServer) ? "http://" + IpAddress : webServer.Replace("[IP]", IpAddress);
        }

        public string GetModuleName(string moduleId)
        {
            var module = GsdmlProxy?.GetModule(moduleId);
            // Falls back to the module id when there is no proxy, no such module, or no name.
            return module?.ModuleInfo?.Name == null ? moduleId : GsdmlProxy.TranslateGsdmlText(module.ModuleInfo.Name.TextId);
        }

        /// <summary>
        /// The GSDML text id of the channel diagnosis with the given error type (the device's own
        /// diagnosis texts); null when the device description names none.
        /// </summary>
        public string GetLocalizableResourcesName(ushort errorNumber)
        {
            var items = GsdmlProxy?.ApplicationProcess?.ChannelDiagsItemBase ?? new Common.IXmlReadable[0];
            // The first channel diagnosis with a matching error type wins.
            var item = items.OfType<ChannelDiagItem>().FirstOrDefault(i => i.ErrorType == errorNumber);
            return item?.Name?.TextId;
        }

        /// <summary>
        /// A text of the device description (its external text list, in the UI language where the
        /// file has it); null for an id the file does not hold, so the caller reports it missing.
        /// </summary>
        public string GetLocalizableString(string resourceName, CultureInfo culture)
        {
            if (GsdmlProxy == null || string.IsNullOrEmpty(resourceName))
            {
                return null;
            }
            var text = GsdmlProxy.TranslateGsdmlText(resourceName);
            // The translation returns the id unchanged when the file has no text for it, so an
            // unchanged result is reported as null.
            return text == resourceName ? null : text;
        }

        /// <summary>
        /// Writes the device's PROFINET configuration (the device list) to a file.
        /// </summary>
        public void ExportConfiguration(string filePath, bool recursive)
        {
            // StreamWriter replaces any existing file at the path and writes UTF-8.
            using (var writer = new StreamWriter(filePath))
            {
                writer.Write(SerializerHelper.Serialize(DeviceList, new XmlSerializer(typeof(Pnio.DeviceList))));
            }
        }

        /// <summary>
        /// The TCI submenu of the device's functions (the engineering tools registered for its
        /// vendor and device id), null without tools.
        /// </summary>
        public UserFunction TciFunction { get; set; }

        TciSystem ITciDevice.System => TciSystem.Profinet;

        IDtmBase ITciDevice.Dtm => this;

        /// <summary>
        /// Builds the TCI menu once the device sits on a PROFINET network: the communication DTM
        /// above its channel keeps the tools' project data and provides the channels.
        /// </summary>
        public void CreateTciMenu()
        {
            // The communication DTM is the project node two levels above this DTM's proxy. Any
            // missing level, or a node that is not an ITciStorage or IDtmChannel, passes null to
            // the starter.
            var communicationDtm = (DtmProxy as IProjectNode)?.Parent?.Parent?.EncapsulatedObject;
            TciStarter.CreateTciMenu(this, communicationDtm as ITciStorage, communicationDtm as IDtmChannel);
        }
    }
}
