/*
 * Holds the parameters of a PROFINET I/O communication DTM and turns them into a list of I/O
 * channels, controller configuration files and export files. Every parameter setter compares the
 * new value with the stored one and, only on a change, assigns it between WaitForParameterAccess
 * and ReleaseParameterAccess(true). Setters whose value shapes the process image also call
 * CreateIoChannels, which deletes all I/O channels and lays them out again by walking a running
 * bit position through the status bytes, the safe slot and the standard slot for inputs and then
 * outputs. A controller version change reapplies version limits, rebuilds the channels, creates or
 * drops the topology connections updater and updates the device name. The class also serializes
 * one or two configuration files depending on firmware, exports its own parameters (and optionally
 * those of its child DTMs) to an XML file, and builds a PnioBroker only after the target IP passes
 * validation and answers a ping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Schema;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.EngineeringInterfaces;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Profinet;
using BelneVel.Dtms.Common.Xml;
using FDTProfinetIOChannelParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.LANDALIAProfinetDeviceExportImportSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Properties;
using BelneVel.Dtms.Profinet.Resources;
using BelneVel.Dtms.Profinet.SignalNameProvider;
using BelneVel.Dtms.Profinet.UserInterface;
using BelneVel.Dtms.Profinet.Xml;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using Encoding = System.Text.Encoding;
using Image = System.Drawing.Image;
using Settings = BelneVel.Dtms.Profinet.Properties.Settings;
using Timer = System.Timers.Timer;

namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// Implementation of a communication protocol DTM for PROFINET I/O
    /// For full interface documentation refer to public interface <see cref="IProfinetCommunicationDtm" />
    /// </summary>
    [SupportsDevice("PROFINET")]
    [CommunicationChannel(typeof(ProfinetCommunicationChannel), "PROFINET IO")]
    [Resources(typeof(ProfinetWrapperDtmResources))]
    [FunctionReference(typeof(ProfinetLiveList))]
    [FunctionReference(typeof(ProfinetCommunicationSettings))]
    [FunctionReference(typeof(Topology))]
    [FunctionReference(typeof(PortList))]
    [SchemaPath(BusProtocols.Profinet, @"XmlSchemas\Profinet")]
    [Guid("7CC21B3C-AA89-4AE1-B4EF-730214B574DE")]
    [ComVisible(true)]
    public partial class ProfinetCommunicationDtm : CommunicationDtmBase, ITciStorage, IProfinetCommunicationDtm, BelneVel.Dtms.Common.Interfaces.Profinet.IProfinetConfigParameters
    {
        /// <summary>
        /// Factory providing the network adapters.
        /// </summary>
        internal static INetworkAdapterFactory NetworkAdapterFactory = AdapterFactory.GetAdapter();

        /// <summary>
        /// Bit names that DiagnosticBitName appends in parentheses to the name of the standard
        /// output channel chosen by the matching Index property, when that bit is enabled.
        /// </summary>
        internal const string DiagnosticAlarmBitName = @"Diag_Alarm";
        internal const string DiagnosticBusErrorBitName = @"ErrorBit";
        internal const string DiagnosticMaintenanceDemandBitName = @"Maint_Demand";
        internal const string DiagnosticMaintenanceRequestBitName = @"Maint_Request";
        /// <summary>
        /// Resource key prefix for safe channel descriptions; the signal abbreviation from the
        /// signal name provider is appended, or ReservedAcronym when the provider returns null.
        /// </summary>
        private const string ProfisafePrefix = @"ProfiSafe_";
        private const string ReservedAcronym = @"RES";

        /// <summary>
        /// Queried with ControllerVersion and IsVKRC, both for the compatibility table used by
        /// UpdateDeviceName and for its device name replacement table.
        /// </summary>
        private readonly ProfinetCompatibilityFactory profinetCompatibility;
        private bool diagnosticAlarmActive;
        private bool enableBusErrorBit;
        private bool enableDiagnosticAlarmBit;
        private bool enableMaintenanceDemandBit;
        private bool enableMaintenanceRequestBit;
        private bool enableProfiEnergy;
        /// <summary>
        /// These indices are 1-based, because DiagnosticBitName adds one to the channel index
        /// before comparing; the default of 1 therefore marks the first standard output channel
        /// once its enable flag is set.
        /// </summary>
        private ushort indexBusError = 1;
        private ushort indexDiagnosticAlarm = 1;
        private ushort indexMaintenanceDemand = 1;
        private ushort indexMaintenanceRequest = 1;
        /// <summary>
        /// Inversion flags are stored and exposed as parameters; CreateIoChannels does not read
        /// them, so they never change channel names or positions.
        /// </summary>
        private bool invertBusErrorBit;
        private bool invertDiagnosticAlarmBit;
        private bool invertMaintenanceDemandBit;
        private bool invertMaintenanceRequestBit;
        /// <summary>
        /// Bus cycle times and timeouts are only stored and exposed here; no code in this class
        /// converts or checks them.
        /// </summary>
        private uint masterBusCycleTime = 2;
        private uint masterBusTimout = 20000;
        private bool nestedAlarmActive;
        private INetworkAdapter networkAdapter;
        /// <summary>
        /// Counts of one-bit channels that CreateIoChannels creates per direction: standard I/Os go
        /// into slot 2, safe I/Os into slot 1, and a count of zero leaves the slot out, including
        /// its status bytes.
        /// </summary>
        private ushort numberOfIOs = 256;
        private ushort numberOfSafeIOs = 64;
        /// <summary>
        /// The mode decides the safe shifting in CreateIoChannels: Both or Input add 8 bits after
        /// the safe block in both directions, any other mode adds none.
        /// </summary>
        private ProfiSafeMode profiSafeMode = ProfiSafeMode.On;
        /// <summary>
        /// Energy timing parameters are only stored and exposed; nothing in this class derives
        /// other values from them.
        /// </summary>
        private uint profiEnergyTimeMinLengthOfStay1;
        private uint profiEnergyTimeMinLengthOfStay2;
        private uint profiEnergyTimeMinLengthOfStay254 = 10000;
        private uint profiEnergyTimeToOperate1 = 20000;
        private uint profiEnergyTimeToOperate2 = 1000;
        private uint profiEnergyTimeToOperate254 = 60000;
        private uint profiEngergyTimeToPause1 = 5000;
        private uint profiEngergyTimeToPause2 = 1000;
        private uint profiEngergyTimeToPause254 = 50000;

        /// <summary>
        /// Used by UpdateDeviceName as the key into the compatibility table when no device name is
        /// set yet.
        /// </summary>
        private string profinetVersion = @"v8.3";
        private uint slaveBusCycleTime = 8;
        private uint slaveBusTimeout = 20000;
        /// <summary>
        /// stationName keeps the Punycode form and displayStationName the readable form; the
        /// StationName and DisplayStationName setters each derive the other field, so the pair
        /// stays in step.
        /// </summary>
        private string stationName;
        private string displayStationName;
        /// <summary>
        /// Stays null until the TciData setter or persistence assigns it; the getter does not
        /// create a dictionary.
        /// </summary>
        private Dictionary<Guid, byte[]> tciData;
        private string deviceName = string.Empty;
        private bool useDeviceStack;
        private IProfinetSignalNameProvider signalNameProvider;
        /// <summary>
        /// Both lists are created lazily by their getters and are replaced as a whole by their
        /// setters.
        /// </summary>
        private List<AdditionalDeviceInfo> additionalDeviceInfo;
        private List<TopologyLine> topologyLines;
        private ITopologyNameOfStation nameOfStation;
        private string snmpPassword;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ProfinetCommunicationDtm()
        {
            // The readable default name is used for both station name fields, and the topology
            // name object is built from the same value, so the three agree before any setter runs.
            stationName = @"landalia-noname";
            displayStationName = stationName;
            nameOfStation = new ProfinetNameOfStation(displayStationName);
            snmpPassword = @"LANDALIA";

            // Registers the two user functions that open a save dialog and export this DTM, either
            // alone or with its children.
            Functions.Add(this.CreateExportFunction("ProfinetExport"));
            Functions.Add(this.CreateExportRecursiveFunction("ProfinetExportRecursive"));

            // Reload comes before reading the setting so that a selection saved by another
            // instance is picked up.
            Settings.Default.Reload();

            var defaultNetworkAdapter = Settings.Default.DefaultNetworkAdapter;
            // Assigning through the property runs the driver check and writes the adapter's system
            // name back to the settings.
            NetworkAdapter = EthernetHelper.GetAdapterBySystemName(NetworkAdapterFactory, defaultNetworkAdapter);
            this.profinetCompatibility = new ProfinetCompatibilityFactory();
        }

        /// <inheritdoc />
        [DtmPersistency]
        public Dictionary<Guid, byte[]> TciData
        {
            // The setter takes parameter access around the assignment, as the other parameter
            // setters do, but has no equality check, so even an identical dictionary causes a
            // release with the changed flag.
            get => this.tciData;
            set
            {
                this.WaitForParameterAccess();
                this.tciData = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <inheritdoc />
        public void TciDataChanged()
        {
            // Only asks for a save; the data itself is not touched and no parameter access is
            // taken.
            this.SaveRequest.Notify();
        }

        /// <inheritdoc />
        [DtmPersistency]
        public List<AdditionalDeviceInfo> AdditionalDeviceInfo
        {
            // Never returns null: if the field is null (initially, or after a setter stored null)
            // a new empty list is created and kept.
            get => this.additionalDeviceInfo ?? (this.additionalDeviceInfo = new List<AdditionalDeviceInfo>());
            set
            {
                this.WaitForParameterAccess();
                this.additionalDeviceInfo = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <inheritdoc />
        [DtmPersistency]
        public List<TopologyLine> TopologyLines
        {
            // Same lazy creation as AdditionalDeviceInfo, so callers can add lines without a null
            // check.
            get => this.topologyLines ?? (this.topologyLines = new List<TopologyLine>());
            set
            {
                this.WaitForParameterAccess();
                this.topologyLines = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        ///     Create an Image from a Type's embedded Resource
        /// </summary>
        /// <returns>
        ///     An Image object to be displayed in the Topology or null.
        /// </returns>
        protected override Image CreateDeviceImage()
        {
            // A new Bitmap is built on each call, so every caller gets its own image instance.
            return new Bitmap(ProfinetWrapperDtmResources.ProfinetLogo);
        }

        /// <summary>
        ///     Create a topology logo
        /// </summary>
        /// <returns>
        ///     An Image to be displayed as ECU logo in the Topology
        /// </returns>
        protected override Image CreateTopologyImage()
        {
            // Lowercasing and removing all whitespace lets the substring tests below match the
            // controller type regardless of case and spacing; ControllerType must be non-null here
            // because ToLower is called on it.
            var controller = Regex.Replace(this.ControllerType.ToLower(), @"\s+", "");

            // The combined test has to come first: a type containing both substrings would
            // otherwise fall through to the plain image for the first substring.
            if (controller.Contains("krc5") && controller.Contains("micro"))
            {
                return ProfinetWrapperDtmResources.KR_C5_micro;
            }

            // Any type without the first substring gets this image, so this is also the result for
            // unknown or empty controller types.
            if (!controller.Contains("krc5"))
            {
                return ProfinetWrapperDtmResources.KRC4;
            }

            return ProfinetWrapperDtmResources.KR_C5;
        }

        /// <summary>
        ///     Proxy for the IP network name / the network name of a device (RFC 2396)
        /// </summary>
        [DtmVariable]
        public override string DisplayStationName
        {
            get => this.displayStationName;
            set
            {
                // Leaving early on an equal value prevents a needless parameter access cycle and a
                // station name change event.
                if (displayStationName == value)
                {
                    return;
                }

                this.WaitForParameterAccess();
                displayStationName = value;
                // The readable name is converted once; its Punycode form becomes the stored
                // station name and the object itself becomes NameOfStation, whose setter raises
                // the change event while parameter access is still held.
                var stationName = new ProfinetNameOfStation(value);
                NameOfStation = stationName;
                this.stationName = stationName.Punycode;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Gets the communication channel of this communication protocol DTM instance.
        /// The communication channel is a container of IO channels. Those IO channels reflect the data structure of the Profinet I/O communication in the remote device.
        /// </summary>
        /// <value>
        /// The communication channels.
        /// </value>
        public IProfinetCommunicationChannel CommunicationChannel => this.CommunicationChannels.FirstOrDefault() as IProfinetCommunicationChannel;

        /// <inheritdoc/>
        [DtmVariable]
        public bool DiagnosticAlarmActive
        {
            get => diagnosticAlarmActive;
            set
            {
                // As in the other parameter setters, parameter access is taken only when the value
                // actually changes, so assigning the current value has no side effects.
                if (diagnosticAlarmActive != value)
                {
                    this.WaitForParameterAccess();
                    diagnosticAlarmActive = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool EnableBusErrorBit
        {
            get => enableBusErrorBit;
            set
            {
                // Changing this flag rebuilds the channels because DiagnosticBitName reads it when
                // naming the standard output channels.
                if (enableBusErrorBit != value)
                {
                    this.WaitForParameterAccess();
                    enableBusErrorBit = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool EnableDiagnosticAlarmBit
        {
            get => enableDiagnosticAlarmBit;
            set
            {
                // Rebuilding the channels lets the diagnostic alarm postfix appear on or disappear
                // from the output channel chosen by IndexDiagnosticAlarm.
                if (enableDiagnosticAlarmBit != value)
                {
                    this.WaitForParameterAccess();
                    enableDiagnosticAlarmBit = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool EnableMaintenanceDemandBit
        {
            get => enableMaintenanceDemandBit;
            set
            {
                // Rebuilds the channels so the maintenance demand postfix follows the flag.
                if (enableMaintenanceDemandBit != value)
                {
                    this.WaitForParameterAccess();
                    enableMaintenanceDemandBit = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool EnableMaintenanceRequestBit
        {
            get => enableMaintenanceRequestBit;
            set
            {
                // Rebuilds the channels so the maintenance request postfix follows the flag.
                if (enableMaintenanceRequestBit != value)
                {
                    this.WaitForParameterAccess();
                    enableMaintenanceRequestBit = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool EnableProfiEnergy
        {
            get => enableProfiEnergy;
            set
            {
                // No channel rebuild is needed: this flag does not enter the channel layout.
                if (enableProfiEnergy != value)
                {
                    this.WaitForParameterAccess();
                    enableProfiEnergy = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort IndexBusError
        {
            get => indexBusError;
            set
            {
                // The index chooses which 1-based standard output channel gets the bus error
                // postfix, so the channels are rebuilt when it changes.
                if (indexBusError != value)
                {
                    this.WaitForParameterAccess();
                    indexBusError = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort IndexDiagnosticAlarm
        {
            get => indexDiagnosticAlarm;
            set
            {
                // Rebuilds the channels so the diagnostic alarm postfix moves to the newly chosen
                // output channel.
                if (indexDiagnosticAlarm != value)
                {
                    this.WaitForParameterAccess();
                    indexDiagnosticAlarm = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort IndexMaintenanceDemand
        {
            get => indexMaintenanceDemand;
            set
            {
                // Rebuilds the channels so the maintenance demand postfix moves to the newly
                // chosen output channel.
                if (indexMaintenanceDemand != value)
                {
                    this.WaitForParameterAccess();
                    indexMaintenanceDemand = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort IndexMaintenanceRequest
        {
            get => indexMaintenanceRequest;
            set
            {
                // Rebuilds the channels so the maintenance request postfix moves to the newly
                // chosen output channel.
                if (indexMaintenanceRequest != value)
                {
                    this.WaitForParameterAccess();
                    indexMaintenanceRequest = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool InvertBusErrorBit
        {
            get => invertBusErrorBit;
            set
            {
                // Only stored; the channel list is left as it is.
                if (invertBusErrorBit != value)
                {
                    this.WaitForParameterAccess();
                    invertBusErrorBit = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool InvertDiagnosticAlarmBit
        {
            get => invertDiagnosticAlarmBit;
            set
            {
                // Unlike the other invert setters, this one also rebuilds the channel list.
                if (invertDiagnosticAlarmBit != value)
                {
                    this.WaitForParameterAccess();
                    invertDiagnosticAlarmBit = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool InvertMaintenanceDemandBit
        {
            get => invertMaintenanceDemandBit;
            set
            {
                if (invertMaintenanceDemandBit != value)
                {
                    this.WaitForParameterAccess();
                    invertMaintenanceDemandBit = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool InvertMaintenanceRequestBit
        {
            get => invertMaintenanceRequestBit;
            set
            {
                if (invertMaintenanceRequestBit != value)
                {
                    this.WaitForParameterAccess();
                    invertMaintenanceRequestBit = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint MasterBusCycleTime
        {
            get => masterBusCycleTime;
            set
            {
                if (masterBusCycleTime != value)
                {
                    this.WaitForParameterAccess();
                    masterBusCycleTime = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint MasterBusTimeout
        {
            get => masterBusTimout;
            set
            {
                if (masterBusTimout != value)
                {
                    this.WaitForParameterAccess();
                    masterBusTimout = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool NestedAlarmActive
        {
            get => nestedAlarmActive;
            set
            {
                if (nestedAlarmActive != value)
                {
                    this.WaitForParameterAccess();
                    nestedAlarmActive = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        ///     Network Adapter selected for Profinet communication
        /// </summary>
        public INetworkAdapter NetworkAdapter
        {
            get => networkAdapter;
            internal set
            {
                // Equals handles null on either side, so assigning null when no adapter is
                // selected returns at once.
                if (Equals(networkAdapter, value))
                {
                    return;
                }

                // When the required driver is missing, an error naming the driver and its minimum
                // version is reported, the adapter is cleared to null and the saved setting is
                // left untouched.
                if (!EthernetHelper.IsRequiredDriverInstalled(NetworkAdapterFactory))
                {
                    DtmMessageNotifier.NotifyError("CommDtm_NetworkDriverNotFound", NetworkAdapterFactory.DriverName, NetworkAdapterFactory.MinimumDriverVersion);
                    networkAdapter = null;
                    return;
                }

                // Past the driver check the value must be non-null, since its SystemName is read
                // to persist the selection for later instances.
                networkAdapter = value;

                Settings.Default.DefaultNetworkAdapter = networkAdapter.SystemName;
                Settings.Default.Save();
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort NumberOfIOs
        {
            get => numberOfIOs;
            set
            {
                // A new count changes how many slot 2 channels exist and where the closing status
                // bytes sit, so the channels are rebuilt.
                if (numberOfIOs != value)
                {
                    this.WaitForParameterAccess();
                    numberOfIOs = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ProfiSafeMode ProfiSafeMode
        {
            get => profiSafeMode;
            set
            {
                // The mode changes the safe shifting used in CreateIoChannels, so the channels are
                // rebuilt.
                if (profiSafeMode != value)
                {
                    this.WaitForParameterAccess();
                    profiSafeMode = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public ushort NumberOfSafeIOs
        {
            get => numberOfSafeIOs;
            set
            {
                // A new safe count changes the size of the slot 1 block and where its status bytes
                // land, so the channels are rebuilt.
                if (numberOfSafeIOs != value)
                {
                    this.WaitForParameterAccess();
                    numberOfSafeIOs = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }

                // Runs after parameter access is released and even when the count did not change:
                // a nonzero count with the mode Off switches the mode On, which goes through the
                // ProfiSafeMode setter and rebuilds the channels a second time.
                if (ProfiSafeMode == ProfiSafeMode.Off && value != 0)
                {
                    ProfiSafeMode = ProfiSafeMode.On;
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeMinLengthOfStay1
        {
            get => profiEnergyTimeMinLengthOfStay1;
            set
            {
                // The energy timing setters share the same change check and parameter access
                // pattern and affect nothing else.
                if (profiEnergyTimeMinLengthOfStay1 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeMinLengthOfStay1 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeMinLengthOfStay2
        {
            get => profiEnergyTimeMinLengthOfStay2;
            set
            {
                if (profiEnergyTimeMinLengthOfStay2 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeMinLengthOfStay2 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeMinLengthOfStay254
        {
            get => profiEnergyTimeMinLengthOfStay254;
            set
            {
                if (profiEnergyTimeMinLengthOfStay254 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeMinLengthOfStay254 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToOperate1
        {
            get => profiEnergyTimeToOperate1;
            set
            {
                if (profiEnergyTimeToOperate1 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeToOperate1 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToOperate2
        {
            get => profiEnergyTimeToOperate2;
            set
            {
                if (profiEnergyTimeToOperate2 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeToOperate2 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToOperate254
        {
            get => profiEnergyTimeToOperate254;
            set
            {
                if (profiEnergyTimeToOperate254 != value)
                {
                    this.WaitForParameterAccess();
                    profiEnergyTimeToOperate254 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToPause1
        {
            get => profiEngergyTimeToPause1;
            set
            {
                if (profiEngergyTimeToPause1 != value)
                {
                    this.WaitForParameterAccess();
                    profiEngergyTimeToPause1 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToPause2
        {
            get => profiEngergyTimeToPause2;
            set
            {
                if (profiEngergyTimeToPause2 != value)
                {
                    this.WaitForParameterAccess();
                    profiEngergyTimeToPause2 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint ProfiEnergyTimeToPause254
        {
            get => profiEngergyTimeToPause254;
            set
            {
                if (profiEngergyTimeToPause254 != value)
                {
                    this.WaitForParameterAccess();
                    profiEngergyTimeToPause254 = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public string ProfinetVersion
        {
            get => profinetVersion;
            set
            {
                // The version string is a key into the compatibility table in UpdateDeviceName;
                // the channels are rebuilt when it changes.
                if (this.ProfinetVersion != value)
                {
                    this.WaitForParameterAccess();
                    profinetVersion = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc />
        [DtmVariable]
        public string DeviceName
        {
            get => deviceName;
            set
            {
                // UpdateDeviceName writes the field directly, bypassing this setter and its
                // parameter access.
                if (deviceName != value)
                {
                    this.WaitForParameterAccess();
                    deviceName = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Works in two steps: from controller version 8.5 on, an empty device name is filled from
        /// the compatibility table under the current ProfinetVersion; then, for every version, the
        /// name is swapped for its entry in the replacement table if that table exists and holds
        /// the current name. Example: empty name on 8.5 takes the table entry for ProfinetVersion,
        /// and if that entry is a key in the replacement table it is replaced again.
        /// </summary>
        private void UpdateDeviceName()
        {
            if (ControllerVersion.IsHigherThanOrEqualTo85())
            {
                if (string.IsNullOrEmpty(deviceName))
                {
                    deviceName = this.ProfinetCompatibilityTable[ProfinetVersion];
                }
            }

            // The replacement table depends on ControllerVersion and IsVKRC and may be null, in
            // which case the name is kept.
            var replaceDeviceNames = profinetCompatibility.GetUpdateDeviceNameTable(ControllerVersion, IsVKRC);
            if (replaceDeviceNames != null && replaceDeviceNames.ContainsKey(deviceName))
            {
                deviceName = replaceDeviceNames[deviceName];
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint SlaveBusCycleTime
        {
            get => slaveBusCycleTime;
            set
            {
                if (slaveBusCycleTime != value)
                {
                    this.WaitForParameterAccess();
                    slaveBusCycleTime = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public uint SlaveBusTimeout
        {
            get => slaveBusTimeout;
            set
            {
                if (slaveBusTimeout != value)
                {
                    this.WaitForParameterAccess();
                    slaveBusTimeout = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc/>
        [DtmVariable]
        public string StationName
        {
            get => stationName;
            set
            {
                // Inverse of DisplayStationName: the Punycode value is stored as is, and the
                // readable name is decoded from it.
                if (stationName == value)
                {
                    return;
                }

                this.WaitForParameterAccess();
                stationName = value;
                // Both derived values are computed from the same input, so the stored name, the
                // display name and NameOfStation describe one station.
                displayStationName = ProfinetNameOfStation.FromPunycode(value).DisplayName;
                NameOfStation = new ProfinetNameOfStation(value);
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Gets or sets the snmp password.
        /// </summary>
        /// <value>
        /// The snmp password.
        /// </value>
        [DtmVariable]
        public string SnmpPassword
        {
            get => this.snmpPassword;
            set
            {
                if (snmpPassword != value)
                {
                    this.WaitForParameterAccess();
                    snmpPassword = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <inheritdoc />
        public override ITopologyNameOfStation NameOfStation
        {
            get => nameOfStation;
            set
            {
                // There is no equality check, so every assignment raises the station name changed
                // event with the new and the previous value; the setter takes no parameter access
                // itself.
                var oldValue = nameOfStation;
                nameOfStation = value;
                FireStationNameChanged(nameOfStation, oldValue);
            }
        }

        /// <inheritdoc/>
        public event EventHandler<bool> UseDeviceStackChanged;

        /// <inheritdoc/>
        event EventHandler<DtmUserInterfaceEventArgs> IProfinetCommunicationDtm.UserInterfaceAttached
        {
            // The interface events forward to the base class events, so handlers added through
            // either path go to the same list.
            add => base.UserInterfaceAttached += value;
            remove => base.UserInterfaceAttached -= value;
        }

        /// <inheritdoc/>
        event EventHandler<DtmUserInterfaceEventArgs> IProfinetCommunicationDtm.UserInterfaceDetached
        {
            add => base.UserInterfaceDetached += value;
            remove => base.UserInterfaceDetached -= value;
        }

        /// <inheritdoc/>
        [DtmVariable]
        public bool UseDeviceStack
        {
            get => useDeviceStack;
            set
            {
                // The change event is raised before the rebuild; with false, CreateIoChannels only
                // deletes the existing channels and creates none.
                if (useDeviceStack != value)
                {
                    this.WaitForParameterAccess();
                    this.useDeviceStack = value;
                    this.FireUseDeviceStackChanged(value);
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Looked up anew on each access, so it always matches the current ControllerVersion and
        /// IsVKRC.
        /// </summary>
        internal ProfinetCompatibilityTable ProfinetCompatibilityTable => (ProfinetCompatibilityTable)this.profinetCompatibility.GetProfinetTable(ControllerVersion, IsVKRC);

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        private IProfinetSignalNameProvider SignalNameProvider => signalNameProvider ?? (signalNameProvider = new ProfinetSignalNameProvider());

        /// <summary>
        /// Non-null only while the controller version is 8.5 or higher;
        /// CreateOrDestroyTopologyConnectionsUpdater keeps it in line with that rule.
        /// </summary>
        private TopologyConnectionsUpdater TopologyConnectionsUpdater { get; set; }

        /// <summary>
        /// Defines the action to be done when the <see cref="IDtmBase.ControllerVersion" /> has been changed
        /// </summary>
        /// <param name="controllerVersion" >Not used in FDT specification</param>
        public override void OnControllerVersionChanged(Version controllerVersion)
        {
            // A null version leaves all parameters, channels and the topology updater as they are.
            if (controllerVersion == null)
            {
                return;
            }

            // Below 8.3 the safe count is fixed at 64; setting it through the property rebuilds
            // the channels and, if the mode is Off, switches the mode On.
            if (!controllerVersion.IsHigherThanOrEqualTo83() && this.NumberOfSafeIOs != 64)
            {
                this.NumberOfSafeIOs = 64;
            }

            // Below 8.3 the two maintenance inversion flags are forced off.
            if (!controllerVersion.IsHigherThanOrEqualTo83())
            {
                this.InvertMaintenanceDemandBit = false;
                this.InvertMaintenanceRequestBit = false;
            }

            // The rebuild runs even when no parameter changed, because the version alone decides
            // how many slot 0 status channels exist and where slot 2 starts.
            this.WaitForParameterAccess();
            this.CreateIoChannels();
            this.ReleaseParameterAccess(true);

            // Done after the rebuild so the topology updater and the device name follow the new
            // version.
            this.CreateOrDestroyTopologyConnectionsUpdater();
            this.UpdateDeviceName();
        }

        /// <inheritdoc />
        public override bool SetControllerData(string controllerType, string firmwareVersion, string remoteIp)
        {
            // Waits up to 3000 ms for the functions to be created; on timeout, or when Functions
            // is not the expected base type, notifications are forced to resume before the base
            // call.
            var result = false;
            if (Functions is FunctionCollectionBase functions)
            {
                result = functions.FunctionsCreated.WaitOne(3000);
            }

            if (!result)
            {
                this.ForceToResumeNotifications();
            }

            // The outcome of the wait only decides the resume step; the return value comes from
            // the base implementation alone.
            return base.SetControllerData(controllerType, firmwareVersion, remoteIp);
        }

        /// <summary>
        /// Creates the broker.
        /// </summary>
        /// <param name="onlineDeviceInformation">The online device information.</param>
        /// <returns>PnioBroker.</returns>
        public PnioBroker CreateBroker(ProfinetOnlineDeviceInformation onlineDeviceInformation)
        {
            // Returns null after reporting an error when the address is unusable or does not
            // answer; otherwise a broker is built for the address.
            var ipAddress = onlineDeviceInformation.IPAddress;
            var nameOfStation = onlineDeviceInformation.NameOfStation;
            var roles = onlineDeviceInformation.Roles;

            // Link-local IPv6, the any, broadcast, loopback and none addresses are rejected before
            // any network traffic is sent.
            if (ipAddress.IsIPv6LinkLocal ||
                ipAddress.Equals(IPAddress.Any) ||
                ipAddress.Equals(IPAddress.Broadcast) ||
                ipAddress.Equals(IPAddress.Loopback) ||
                ipAddress.Equals(IPAddress.None))
            {
                DtmMessageNotifier.NotifyError("CommDtm_IpInvalid", nameOfStation.DisplayName, ipAddress);
                return null;
            }

            // The ping is synchronous, so this call blocks until a reply arrives or the ping times
            // out; any status other than Success counts as unreachable.
            var ping = new Ping();
            var pingReply = ping.Send(ipAddress);
            if (pingReply == null
                || pingReply.Status != IPStatus.Success)
            {
                DtmMessageNotifier.NotifyError("CommDtm_IpUnreachable", nameOfStation.DisplayName, ipAddress);
                return null;
            }

            // The broker gets the lowest of the device's roles.
            return new PnioBroker(ipAddress, roles.Min());
        }

        /// <inheritdoc />
        public void SaveDummyTopologyInfo()
        {
            // Both lists are replaced through their setters, so each replacement takes and
            // releases parameter access separately.
            AdditionalDeviceInfo = new List<AdditionalDeviceInfo>();
            TopologyLines = new List<TopologyLine>();
        }

        /// <summary>
        /// Determines the number of configuration files.
        /// </summary>
        /// <returns>Number of configuration files. Must be greater than zero.</returns>
        protected override int DetermineNumberOfConfigurationFiles()
        {
            // Example: firmware "8.2.14" yields two files, while "8.3.0" and "8.20" yield one,
            // since only the prefix "8.2." with its trailing dot matches.
            if (this.FirmwareVersion.StartsWith("8.2."))
            {
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Gets the content of the <c>index</c>th configuration file.
        /// </summary>
        /// <param name="index">Index of the configuration file.</param>
        /// <returns>Content of the configuration file.</returns>
        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            // Both files are serialized from this DTM by the same factory; only the boolean flag
            // differs, false for index 0 and true for index 1. Any index beyond those allowed by
            // DetermineNumberOfConfigurationFiles throws.
            return index switch
            {
                0 => SerializerHelper.WriteXmlToByteArray<ProfinetCommunicationDtm, bool, IIppnioRoot>(Xml.IppnioVersionFactory.IppnioFactory.Create, this, false),
                1 => SerializerHelper.WriteXmlToByteArray<ProfinetCommunicationDtm, bool, IIppnioRoot>(Xml.IppnioVersionFactory.IppnioFactory.Create, this, true),
                _ => throw new ArgumentException(@"index"),
            };
        }

        /// <summary>
        /// Gets the name of the <c>index</c>th configuration file.
        /// </summary>
        /// <param name="index">Index of the configuration file.</param>
        /// <returns>Name of the configuration file.</returns>
        protected override string GetNameOfConfigurationFile(int index)
        {
            // File names are paired with contents by the same index, so the two switches must keep
            // the same cases.
            return index switch
            {
                0 => @"Config:\User\Common\IPPNIO.xml",
                1 => @"Config:\User\Common\IPPNIO1.xml",
                _ => throw new ArgumentException(@"index"),
            };
        }

        /// <inheritdoc />
        public void ExportConfiguration(string filePath, bool recursive)
        {
            // The export root records format version 1 and the local time of the export.
            var file = new LANDALIAProfinetDeviceExportImportRoot
            {
                version = 1, date = DateTime.Now, dateSpecified = true,
            };

            // The first entry is always this DTM's own parameters, so a non-recursive export holds
            // exactly one device.
            var dtmDevices = new List<ProfinetDevice>
            {
                new()
                {
                    progId = "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm",
                    dtm_FDT = this.Parameters,
                },
            };

            if (recursive)
            {
                // Each child of each communication channel adds one entry; its display name comes
                // from DtmBase when the child is one, otherwise from the station name in the first
                // bus information of its parameters.
                foreach (var channel in CommunicationChannels)
                {
                    foreach (var dtm in channel.Children)
                    {
                        var param = FdtHelper.GetParameters(dtm);
                        var name = dtm is DtmBase dtmbase ?
                            dtmbase.DisplayName : param.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList.Network.nameOfStation;

                        dtmDevices.Add(new ProfinetDevice
                        {
                            progId = "BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm",
                            displayName = name,
                            dtm_FDT = param,
                        });
                    }
                }
            }

            // The collected entries become the root's device array before the whole file is
            // written to the chosen path.
            file.ProfinetDevice = dtmDevices.ToArray();
            file.Save(filePath);
        }

        /// <summary>
        /// Builds the channel name from the slot as two digits, the literal ":01:", then IOCS or
        /// IOPS for status channels or the 1-based index as four digits for data channels, then the
        /// direction and an optional postfix in parentheses. Example: slot 2, index 4, NA type,
        /// output, postfix "ErrorBit" gives "02:01:0005 Output (ErrorBit)". The channel is placed
        /// at the current bit position, which then advances by its length.
        /// </summary>
        private void CreateChannel(signalType direction, FDTProfinetIOChannelParameterSchema.statusChannelType type, ref int bitPos, dataType data, ushort slotNumber, int index, bool isSafe, string postfix)
        {
            var name = new StringBuilder();
            name.Append(slotNumber.ToString("00", CultureInfo.InvariantCulture));
            name.Append(":01:");
            switch (type)
            {
                case FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS:
                    name.Append("IOCS");
                    break;
                case FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS:
                    name.Append("IOPS");
                    break;
                case FDTProfinetIOChannelParameterSchema.statusChannelType.NA:
                    name.Append((index + 1).ToString("0000", CultureInfo.InvariantCulture));
                    break;
            }

            switch (direction)
            {
                case signalType.@in:
                    name.Append(@" Input");
                    break;
                case signalType.@out:
                    name.Append(@" Output");
                    break;
            }

            if (!string.IsNullOrEmpty(postfix))
            {
                name.Append($@" ({postfix})");
            }

            string description = null;
            // Safe channels get a text description: the resource text for the prefix plus
            // abbreviation (or the reserved acronym when the abbreviation is null), preceded by
            // "abbreviation - " when one exists; other channels get null.
            if (isSafe)
            {
                var abbr = this.SignalNameProvider.GetSignalName(direction, index);
                string fullName = Properties.Resources.ResourceManager.GetString(ProfisafePrefix + (abbr ?? ReservedAcronym), CultureInfo.CurrentUICulture);
                description = string.IsNullOrEmpty(abbr) ? fullName : $@"{abbr} - {fullName}";
            }

            var nameAsString = name.ToString();
            var ioChannel = (ProfinetIoChannel)this.Channels.CreateChannel(typeof(ProfinetIoChannel), nameAsString);
            // Lengths are in bits: a boolean takes 1, a status byte 8, and any other data type 0,
            // which would leave the bit position unchanged.
            var len = data switch
            {
                dataType.boolean => 1,
                dataType.unsignedByte => 8,
                _ => 0,
            };

            ioChannel.Description = new ProfinetIoChannelDescription(nameAsString, (ushort)bitPos, (ushort)len, data,
            direction, isSafe, type, slotNumber, 1);
            ioChannel.TextDescription = description;
            // Advancing through the ref parameter is what lets consecutive calls lay channels out
            // back to back.
            bitPos += len;
        }

        private void CreateOrDestroyTopologyConnectionsUpdater()
        {
            // From 8.5 on an updater is created once and then kept; for lower versions an existing
            // one is unsubscribed from its events before being dropped.
            if (this.ControllerVersion.IsHigherThanOrEqualTo85())
            {
                if (TopologyConnectionsUpdater == null)
                {
                    TopologyConnectionsUpdater = new TopologyConnectionsUpdater(this);
                }
            }
            else
            {
                if (TopologyConnectionsUpdater != null)
                {
                    TopologyConnectionsUpdater.UnsubscribeFromEvents();
                    TopologyConnectionsUpdater = null;
                }
            }
        }

        /// <summary>
        /// The returned function opens a save dialog titled with the localized resource and exports
        /// only this DTM; it returns true whether or not the dialog was confirmed.
        /// </summary>
        private UserFunction CreateExportFunction(string descriptionResource)
        {
            return new UserFunction(this, true, UserLevels.AllLevels, OperationPhases.AllOperationPhases, DtmStates.All, false, () =>
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Title = GetLocalizedString(descriptionResource), Filter = "LANDALIA Profinet XML (*.kpnx) | *.kpnx", DefaultExt = "*.kpnx",
                };

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.ExportConfiguration(saveFileDialog.FileName, false);
                }

                return true;
            }, descriptionResource, descriptionResource);
        }

        /// <summary>
        /// Same as CreateExportFunction, except that the export includes the child DTMs of every
        /// communication channel.
        /// </summary>
        private UserFunction CreateExportRecursiveFunction(string descriptionResource)
        {
            return new UserFunction(this, true, UserLevels.AllLevels, OperationPhases.AllOperationPhases, DtmStates.All, false, () =>
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Title = GetLocalizedString(descriptionResource), Filter = "LANDALIA Profinet XML (*.kpnx) | *.kpnx", DefaultExt = "*.kpnx",
                };

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.ExportConfiguration(saveFileDialog.FileName, true);
                }

                return true;
            }, descriptionResource, descriptionResource);
        }

        /// <summary>
        /// A data channel is always a single boolean bit with status type NA, so its name carries
        /// the index rather than IOCS or IOPS.
        /// </summary>
        private void CreateIoChannel(signalType direction, ref int bitPos, bool isSafe, ushort slotNumber, int index, string postfix)
        {
            this.CreateChannel(direction, FDTProfinetIOChannelParameterSchema.statusChannelType.NA, ref bitPos, dataType.boolean, slotNumber, index, isSafe, postfix);
        }

        private void CreateIoChannels()
        {
            // From 8.5 on, slot 0 gets extra status bytes and slot 2 starts at a higher fixed
            // offset.
            var increaseShifting = this.ControllerVersion.IsHigherThanOrEqualTo85();

            // Initialize first
            this.Channels.DeleteAllIoChannels();
            // The channels are deleted before this check, so turning the device stack off leaves
            // an empty channel list.
            if (!this.UseDeviceStack)
            {
                return;
            }

            // Bit positions are counted from the start of each direction's image; inputs are laid
            // out first, then the position is reset to 0 for outputs.
            var bitPos = 0;
            // Computed once and used for both directions, so modes Both and Input move the outputs
            // as well.
            var safeShifting = this.ProfiSafeMode == ProfiSafeMode.Both || this.ProfiSafeMode == ProfiSafeMode.Input ? 8 : 0;
            // Holds 3 extra status bytes when the version is 8.7 or higher, and enters the fixed
            // slot 2 offset below.
            var numSlotIncrease = 0;

            // Inputs from the device's POV
            this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0);

            // Since 8.5 additionally status bytes for the interface and the ports
            if (increaseShifting)
            {
                // Interface and first port status bytes follow the slot 0 consumer status byte.
                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0, "IF");
                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0, "Port1");
                // From 8.7 on three more port status bytes are added and the fixed slot 2 offset
                // moves by 3 bytes.
                if (this.ControllerVersion >= new Version("8.7.0"))
                {
                    numSlotIncrease = 3;
                    this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0, "Port2");
                    this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0, "Port3");
                    this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 0, "Port4");
                }
            }

            // Safety inputs in slot 1
            if (this.NumberOfSafeIOs != 0)
            {
                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 1);
                // Input trace before 8.5 with mode On and 64 safe I/Os: slot 0 status ends at 8,
                // slot 1 status ends at 16, and the 64 safe bits take 16 to 79, leaving the
                // position at 80.
                this.CreateIoChannels(signalType.@in, ref bitPos, this.NumberOfSafeIOs, true, 1, null);

                // The value is added to a bit position; continuing the trace, 80 plus 32 gives
                // 112, and the slot 1 provider status then ends at 120.
                var reservedBytes = 32 + safeShifting;
                bitPos += reservedBytes;

                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 1);
            }

            // Slot 2 always starts at a fixed offset: before 8.5 with no shifting this is 15 * 8 =
            // 120, which equals the end of the safe block only when NumberOfSafeIOs is 64; with
            // other safe counts slot 2 still starts here. On 8.7 with shifting 8 it is (17 + 3) *
            // 8 + 8 = 168.
            bitPos = ((increaseShifting ? 17 : 15) + numSlotIncrease) * 8 + safeShifting;

            // Standard inputs in slot 2
            if (this.NumberOfIOs != 0)
            {
                // Continuing the trace with 256 I/Os: the status byte takes 120 to 127, the inputs
                // 128 to 383, and the closing provider status byte ends at 392.
                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 2);
                this.CreateIoChannels(signalType.@in, ref bitPos, this.NumberOfIOs, false, 2, null);

                this.CreateStatusChannel(signalType.@in, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 2);
            }

            // Outputs from the device's POV
            bitPos = 0;
            // Outputs start again at 0 with no extra slot bytes until the version check below sets
            // them again.
            numSlotIncrease = 0;

            // On the output side slot 0 carries a provider status byte where the input side has a
            // consumer status byte.
            this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0);

            // Since 8.5 additionally status bytes for the interface and the ports
            if (increaseShifting)
            {
                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0, "IF");
                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0, "Port1");
                if (this.ControllerVersion >= new Version("8.7.0"))
                {
                    numSlotIncrease = 3;
                    this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0, "Port2");
                    this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0, "Port3");
                    this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 0, "Port4");
                }
            }

            // Safety outputs in slot 1
            if (this.NumberOfSafeIOs != 0)
            {
                // Safe outputs have no leading status byte; before 8.5 with 64 safe outputs they
                // take 8 to 71, the added 32 leads to 104, and the two status bytes end at 120.
                this.CreateIoChannels(signalType.@out, ref bitPos, this.NumberOfSafeIOs, true, 1, null);

                var reservedBytes = 32 + safeShifting;
                bitPos += reservedBytes;

                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 1);

                // Both status bytes of slot 1 follow the safe outputs, provider status first and
                // consumer status second.
                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 1);
            }

            // Same fixed offset as for inputs, so both directions start slot 2 at the same bit
            // position.
            bitPos = ((increaseShifting ? 17 : 15) + numSlotIncrease) * 8 + safeShifting;
            if ((this.numberOfIOs) != 0)
            {
                // Standard outputs in slot 2
                for (ushort i = 0; i < this.NumberOfIOs; i++)
                {
                    // Built in a loop here rather than through the bulk helper so that each output
                    // can get the diagnostic bit names chosen for its index.
                    this.CreateIoChannel(signalType.@out, ref bitPos, false, 2, i, this.DiagnosticBitName(i));
                }

                // The standard outputs end with a provider and then a consumer status byte, as the
                // safe outputs do.
                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOPS, ref bitPos, 2);

                this.CreateStatusChannel(signalType.@out, FDTProfinetIOChannelParameterSchema.statusChannelType.IOCS, ref bitPos, 2);
            }
        }

        /// <summary>
        /// Indices passed on are 0-based; CreateChannel turns them into 1-based names.
        /// </summary>
        private void CreateIoChannels(signalType direction, ref int bitPos, int count, bool isSafe, ushort slotNumber, string postfix)
        {
            for (var i = 0; i < count; i++)
            {
                this.CreateIoChannel(direction, ref bitPos, isSafe, slotNumber, i, postfix);
            }
        }

        /// <summary>
        /// Status channels are one byte wide and pass index 0, which their names ignore since
        /// status channels are named IOCS or IOPS.
        /// </summary>
        private void CreateStatusChannel(signalType direction, FDTProfinetIOChannelParameterSchema.statusChannelType type, ref int bitPos, ushort slotNumber)
        {
            this.CreateChannel(direction, type, ref bitPos, dataType.unsignedByte, slotNumber, 0, false, null);
        }

        /// <summary>
        /// Same as the overload above but with a postfix, used to label the interface and port
        /// status bytes of slot 0.
        /// </summary>
        private void CreateStatusChannel(signalType direction, FDTProfinetIOChannelParameterSchema.statusChannelType type, ref int bitPos, ushort slotNumber, string postfix)
        {
            this.CreateChannel(direction, type, ref bitPos, dataType.unsignedByte, slotNumber, 0, false, postfix);
        }

        /// <summary>
        /// Converts the 0-based channel index to the 1-based form used by the Index properties,
        /// then collects the names of all enabled bits pointing at it, in the fixed order bus
        /// error, maintenance request, maintenance demand, diagnostic alarm. Example: bus error and
        /// diagnostic alarm both enabled with index 3 give "ErrorBit, Diag_Alarm" for channel index
        /// 2.
        /// </summary>
        private string DiagnosticBitName(ushort index)
        {
            var name = string.Empty;
            index++;
            if (EnableBusErrorBit && IndexBusError == index)
            {
                name += $@"{DiagnosticBusErrorBitName}, ";
            }

            if (EnableMaintenanceRequestBit && IndexMaintenanceRequest == index)
            {
                name += $@"{DiagnosticMaintenanceRequestBitName}, ";
            }

            if (EnableMaintenanceDemandBit && IndexMaintenanceDemand == index)
            {
                name += $@"{DiagnosticMaintenanceDemandBitName}, ";
            }

            if (EnableDiagnosticAlarmBit && IndexDiagnosticAlarm == index)
            {
                name += $@"{DiagnosticAlarmBitName}, ";
            }

            // The trailing separator is cut off; when no bit matches, null is returned, so
            // CreateChannel adds no postfix.
            return name == string.Empty ? null : name.Substring(0, name.Length - 2);
        }

        private void FireUseDeviceStackChanged(bool useDeviceStackValue)
        {
            // The null-conditional call makes raising the event a no-op when nobody has
            // subscribed.
            UseDeviceStackChanged?.Invoke(this, useDeviceStackValue);
        }
    }
}
