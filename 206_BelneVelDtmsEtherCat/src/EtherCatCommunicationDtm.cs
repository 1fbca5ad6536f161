using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.UIFramework;
using EcEniEngine;
using JetBrains.Annotations;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Configuration;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.Ethernet.WinPcap;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.Common;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat.Configuration;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.DeviceModel;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using Convert = System.Convert;

namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// EtherCAT DTM. Primarily responsible for maintaining UI and backend communication DTMs.
    /// </summary>
    [ComVisible(true)]
    [Guid("F1835815-BDDF-45d6-9870-E534358AD1E2")]
    [CommunicationChannel(typeof(EtherCatCommunicationChannel), "EtherCAT")]
    [Resources(typeof(EtherCatDtmResources))]
    [FunctionReference(typeof(EtherCatCommunicationSettings))]
    [SchemaPath(BusProtocols.EtherCAT, "XmlSchemas\\EtherCAT")]
    public class EtherCatCommunicationDtm
        : CommunicationDtmBase
        , IEtherCatCommunicationDtm
        , IEtherCatStack
        , IMergeableDtm
        , IControllerEnvironment
        , IDisposable
    {
        /// <summary>
        /// List of all additional device information.
        /// </summary>
        private List<AdditionalDeviceInfo> additionalDeviceInfo;

        /// <summary>
        /// Current ctk configuration.
        /// </summary>
        private byte[] ctkConfig;

        /// <summary>
        /// Hold cycle time of EtherCAT DTM segment 
        /// </summary>
        private uint cycleTime;

        /// <summary>
        /// Value whether bus cycle is clock master.
        /// </summary>
        private bool? isClockMaster;

        /// <summary>
        /// Hold the name of the network adapter.
        /// </summary>
        private string nameOfNetworkAdapter;

        /// <summary>
        /// Hold the <see cref="EtherCatSegment"/> currently used by this device.
        /// </summary>
        private EtherCatSegment segment;

        /// <summary>
        /// EtherCAT CTK communication dtm.
        /// </summary>
        private readonly EcCommunicationDtm ecCommDtm;

        /// <summary>
        /// Bool value, if projectionsetting event is and is not registered.
        /// </summary>
        private bool registeredContainerProjectSavingEvent;

        /// <summary>
        /// Contains the information, which devices are not directly connected to the same controller as their master.
        /// </summary>
        private UserDefinedBus userDefinedBus;

        /// <summary>
        /// second passed parameter value which contain JSON structure of preferred or selected destination topology configuration.
        /// </summary>
        private string userPreferredConnectionsConfig;

        /// <summary>
        /// List of topology lines.
        /// </summary>
        private List<TopologyLine> topologyLines;

        /// <summary>
        /// View models catalog
        /// </summary>
        private IDeviceViewModelsCatalog deviceViewModelsCatalog;

        #region Extension Bus

/// <summary>
/// Reads configured stack options.
/// To determine whether default settings should be applied, check for null.
/// </summary>
/// <returns>EtherCAT stack options if configured, otherwise null (<see cref="IEtherCatStackOptions"/>)</returns>
public IEtherCatStackOptions GetStackOptions()
{
    // UserDefinedBus can be null for a non extension bus device without stored data, and then no
    // options are returned.
    EtherCatStackOptions options = UserDefinedBus?.EtherCatExtensionBus.StackOptions;
    if (options != null)
    {
        return new ExtensionBusStackOptions(options);
    }
    return null;
}

/// <summary>
/// Sets relevant user defined bus values when stack options have been changed.
/// New reactions have to be added in case of new settings.
/// </summary>
/// <param name="stackOptions">New EtherCAT stack options to set (<see cref="IEtherCatStackOptions"/>).</param>
/// <exception cref="ArgumentNullException">thrown if the input IEtherCatStackOptions is null</exception>
public void Save([NotNull] IEtherCatStackOptions stackOptions)
{
    if (stackOptions == null)
    {
        throw new ArgumentNullException("stackOptions");
    }

    var options = new EtherCatStackOptions(stackOptions);
    UserDefinedBus.EtherCatExtensionBus.StackOptions = options;

    // The bus data is written back into the first BusInformation entry of the persisted parameter
    // XML; a parameter set with no BusInformation entries fails here.
    var root = DTMParameterRoot.Parse(DtmProxy.GetParametersAsString());
    root.DtmDevice.BusInformation[0].UserDefinedBus = UserDefinedBus;
    DtmProxy.SetParameters(root.ToString());
}

/// <summary>
/// Gets a value whether this device represents an extension bus device.
/// </summary>
public bool IsExtensionBus
{
    get
    {
        // assuming this is a extension bus device, if the 'Af object name' contains SYS-X44
        return DtmProxy?.OriginalName != null && DtmProxy.OriginalName.Contains("SYS-X44");
    }
}
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EtherCatCommunicationDtm"/> class.
        /// </summary>
        public EtherCatCommunicationDtm()
        {
            // The ESI cache language must be set before the CTK communication DTM is created.
            EcEsiCache.LanguageTag = GetLanguageTag();
            IsReadForUse = true;
            ecCommDtm = BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.CreateCommDtm(this);
            ChildParameterChanged += EtherCatCommunicationDtm_OnChildParameterChanged;
            UserInterfaceAttached += EtherCatCommunicationDtm_UserInterfaceAttached;
            UserInterfaceDetached += EtherCatCommunicationDtm_UserInterfaceDetached;
            DisplayNameChanged += EtherCatCommunicationDtm_DisplayNameChanged;
            StateChanged += GenericEtherCatDeviceDtm_StateChanged;
            ContainerChanged += OnContainerChanged;

            // provide user functions to WorkVisual
            foreach (string function in EcCtk.GetExportFunctions())
            {
                // The loop value is copied into a local so each lambda keeps its own function
                // name.
                string fktName = function;
                AddUserFunction(this, function, () =>
                {
                    EcCommDtm.RunExportFunction(fktName);
                    return true;
                });

            }
            Functions.Add(this.CreateTopologyFunction("Comm_TopologyDialog", "Device.Topology"));
        }


        #region context menu functions

        private UserFunction CreateTopologyFunction(string descriptionResource, string applicationId)
        {
            var plcFunction = new Func<bool>(this.FunctionOpenTopology);
            return new UserFunction(this, new FunctionAttribute(descriptionResource) {CommandId = applicationId}, plcFunction.Method);
        }

        private bool FunctionOpenTopology()
        {
            var uiFramework2 = this.DtmProxy.SyritiaFdtContainer.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework2 == null)
            {
                return false;
            }

            var invokeable = uiFramework2.UIParent as ISynchronizeInvoke;
            // Opening UI must happen on the UI thread, so the call marshals itself there and
            // returns the result of that call.
            if (invokeable != null && invokeable.InvokeRequired)
            {
                var method = new Func<bool>(this.FunctionOpenTopology);
                return (bool)invokeable.Invoke(method, null);
            }

            // The flag is set before searching or opening, so a newly opened editor selects the
            // topology tab when it attaches.
            this.SelectTopologyTabOnAttach = true;

            // try to get control in existing editors and activate it
            var settingsControl = this.GetSettingsControl(uiFramework2);
            if (settingsControl != null)
            {
                settingsControl.SelectTab();
                return true;
            }

            // open new editor
            this.DtmProxy.InvokeDefaultStandardFunction();
            return true;
        }

        public bool SelectTopologyTabOnAttach { get; set; }

        #endregion

        public IEnvironment ControllerEnvironment { get; set; }


        /// <summary>
        /// Gets the settings control.
        /// </summary>
        /// <param name="uiFramework2">The ui framework2.</param>
        /// <returns>EtherCAT settings control of this Dtm if opened and visible otherwise null.</returns>
        private EtherCatCommunicationSettings GetSettingsControl(IUIFramework2 uiFramework2)
        {
            // The control is searched for by structure: the first Panel in an fdt editor, and then
            // the first control inside it. It must belong to this DTM, because other segments open
            // the same kind of editor.
            foreach (IEditorFrame2 frame in uiFramework2.Editors.Where(x => x.DocumentType == "fdt" && x.Control is ScrollableControl))
            {
                var scrollableControl = (ScrollableControl)frame.Control;

                if (scrollableControl.Controls.Count > 0)
                {
                    var panel1 = scrollableControl.Controls[0] as Panel;
                    if (panel1 != null && panel1.Controls.Count > 0)
                    {
                        var viewTopology = panel1.Controls[0] as EtherCatCommunicationSettings;
                        if (viewTopology != null && viewTopology.Owner == this)
                        {
                            // The frame is activated before the control is returned, so the caller
                            // only has to select the tab.
                            frame.Activate();
                            return viewTopology;
                        }
                    }
                }
            }
            return null;
        }

        public string DefaultTab { get; set; }

        private static UserDefinedBus CreateDefaultUserDefinedBus()
        {
            // Defaults: bus cycle 4, topology refresh 1000, safe restart mode.
            return new UserDefinedBus
            {
                EtherCatExtensionBus = new EtherCatExtensionBus
                {
                    StackOptions = new EtherCatStackOptions
                    {
                        busCycleTime = 4,
                        topologyRefreshTime = 1000,
                        restartMode = ECatRestartMode.Safe,
                    }
                }
            };
        }

        protected override bool Initialize(DeviceDescription device)
        {
            // Defaults are set before base initialisation so that they are already in place during
            // it; the same name check is used by IsExtensionBus.
            if (device.Name.Contains("SYS-X44"))
            {
                UserDefinedBus = CreateDefaultUserDefinedBus();
            }
            var initialized = base.Initialize(device);
            return initialized;
        }

        /// <summary>
        /// Override base property to create EtherCAT extension bus data if not present.
        /// </summary>
        public override UserDefinedBus UserDefinedBus
        {
            get
            {
                // Non extension bus devices with no stored data return null instead of getting
                // defaults, so GetStackOptions and Save only work when data is present or the
                // device is an extension bus.
                if ((userDefinedBus == null || userDefinedBus.EtherCatExtensionBus == null) && !IsExtensionBus)
                {
                    // skip creation if no value is set and EtherCAT DTM is not part of extension bus
                    return null;
                }
                // null check ignored due to not detected null check of CompilerGenerated base property
                if (userDefinedBus?.EtherCatExtensionBus == null)
                {
                    // Use default values
                    userDefinedBus = CreateDefaultUserDefinedBus();
                }
                return userDefinedBus;
            }
            set
            {
                userDefinedBus = value;
            }
        }


		/// <summary>
        /// <para>Gets the language code set in Workvisual.</para>
        /// </summary>
        /// <returns>the language Code e.g. "1033" for English in decimal.</returns>
        internal string GetLanguageTag()
        {
            // A culture without an LCID falls back to "1033".
            return (CurrentCulture.LCID <= 0)
                ? "1033"
                : CurrentCulture.LCID.ToString();
        }

        /// <summary>
        /// Sets the ctk config.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="notifyCtk">if value is <c>true</c> the ctk communication dtm is notified.</param>
        /// <param name="dtm">The dtm which should not to be updated</param>
        public void SetCtkConfig(byte[] value, bool notifyCtk, GenericEtherCatDeviceDtm dtm)
        {
            this.SetCtkConfig(value, notifyCtk, dtm, true);
        }

        /// <summary>
        /// Sets the ctk config.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="notifyCtk">if value is <c>true</c> the ctk communication dtm is notified.</param>
        /// <param name="dtm">The dtm which should not to be updated</param>
        /// <param name="notify">The notify</param>
        public void SetCtkConfig(byte[] value, bool notifyCtk, GenericEtherCatDeviceDtm dtm, bool notify)
        {
            WaitForParameterAccess();
            ctkConfig = value;
            // An empty or null configuration is replaced by the one CTK currently holds, and a
            // warning is shown, so ctkConfig is never left empty after this step unless CTK itself
            // returns empty.
            if (ctkConfig == null || ctkConfig.Length == 0)
            {
                RecoveryCtkConfig();
            }

            // CTK is told about the config only after the recovery above, so it receives the
            // recovered data rather than the null or empty input.
            if (notifyCtk)
            {
                this.EcCommDtm.OnSetConfig(this.ctkConfig);
            }

            if (notify)
            {
                this.UpdateUserDefinedBus(dtm);
            }

            // Access is released with the same flag as the rebuild, so a change is only reported
            // when the user defined bus was updated.
            ReleaseParameterAccess(notify);
        }

        /// <summary>
        /// Recoveries lost ctk config.
        /// </summary>
        private void RecoveryCtkConfig()
        {
            // restore old ctk config
            ctkConfig = this.EcCommDtm.SaveConfig(false, false);
            // warn about lost deleted ctk config
            DtmMessageNotifier.NotifyWarning("ecat_RecoveryLostConfig", this.GetDeviceName());
        }

        /// <summary>
        /// Updates the CTK configuration.
        /// </summary>
        /// <param name="dtm">The dtm.</param>
        public void UpdateCtkConfig(GenericEtherCatDeviceDtm dtm)
        {
            this.WaitForParameterAccess();
            this.UpdateUserDefinedBus(dtm);
            this.ReleaseParameterAccess(true);
        }

        /// <summary>
        /// Call if a dtm was added to the topology.
        /// </summary>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="childSystemTag">The child system tag.</param>
        public void OnDtmChildAdded(string channelPath, string childSystemTag)
        {
            // notify communicationchannel
            ((EtherCatCommunicationChannel)this.Channels[0]).OnDtmChildAdded(channelPath, childSystemTag);

            // The added child is passed to the view model catalog only while a settings UI is
            // attached.
            var dtm = ((IFdtTopology)this.Container).GetDtmForSystemTag(childSystemTag);
            this.deviceViewModelsCatalog?.AddDtmDevice(dtm as INamedDeviceDtm);
        }

        /// <summary>
        /// Call if a dtm was rmoved from the topology.
        /// </summary>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="childSystemTag">The child system tag.</param>
        public void OnDtmChildRemoved(string channelPath, string childSystemTag)
        {
            // notify communicationchannel
            ((EtherCatCommunicationChannel)this.Channels[0]).OnDtmChildRemoved(channelPath, childSystemTag);

            this.deviceViewModelsCatalog?.RemoveDtmDevice(childSystemTag);
        }

        /// <summary>
        /// Call if a dtm of the topology was changed.
        /// </summary>
        /// <param name="childSystemTag">The child system tag.</param>
        public void OnDtmChildParameterChanged(string childSystemTag)
        {
            // notify communicationchannel
            ((EtherCatCommunicationChannel)this.Channels[0]).OnDtmChildParameterChanged();
        }

        public string GetConfigHashOfDtm(uint physAddress)
        {
            // This returns null when no device has the given physical address or the CTK DTM is
            // missing.
            EcDeviceDtm ecDtm = this.EcCommDtm?.GetDtms().FirstOrDefault(d => d.GetAddress() == physAddress);
            return ecDtm?.GetDtm().EcDeviceDtm.GetConfigHashOfDtm();
        }

        /// <summary>
        /// Gets/sets the AdditionalDevice Information.
        /// </summary>
        [DtmPersistency]
        public List<AdditionalDeviceInfo> AdditionalDeviceInfo
        {
            get
            {
                // By default the list holds one entry for this DTM at position 0,0; this is done
                // lazily because SystemTag is not known at construction.
                if (this.additionalDeviceInfo == null)
                {
                    this.additionalDeviceInfo = new List<AdditionalDeviceInfo>
                    {
                        new AdditionalDeviceInfo
                        {
                            X = 0, Y = 0, SystemTag = this.SystemTag
                        }
                    };
                }
                return this.additionalDeviceInfo;
            }
            set
            {
                this.WaitForParameterAccess();
                this.additionalDeviceInfo = value;
                this.ReleaseParameterAccess(true);
            }
        }

        public void SaveDummyTopologyInfo()
        {

            // This assigns through the setters so each change takes parameter access and is marked
            // as changed.
            this.AdditionalDeviceInfo = new List<AdditionalDeviceInfo>();
            this.TopologyLines = new List<TopologyLine>();
        }

        /// <summary>
        /// Gets/sets the TopologyLines.
        /// </summary>
        public List<TopologyLine> TopologyLines
        {
            // A null value assigned through the setter is replaced by an empty list on the next
            // read.
            get { return topologyLines ?? (topologyLines = new List<TopologyLine>()); }
            set
            {
                this.WaitForParameterAccess();
                this.topologyLines = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Gets/sets the CTK configuration.
        /// </summary>
        [DtmPersistency]
        public byte[] CtkConfig
        {
            get { return ctkConfig; }
            set { SetCtkConfig(value, true, null); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready for use.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ready for use; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadForUse { get; set; }

        /// <summary>
        /// Gets/sets the cycle time of EtherCAT segment.
        /// </summary>
        /// <value>The cycle time in microseconds.</value>
        [DtmVariable]
        public uint CycleTime
        {
            get
            {
                // Zero means not set, so the segment default is used, and an explicit cycle time
                // of 0 can never be stored.
                if (cycleTime == default(uint))
                {
                    cycleTime = this.Segment.CycleTime;
                }
                return cycleTime;
            }
            set
            {
                // Setting the same value returns early, so it does not take parameter access or
                // mark the parameters as changed.
                if (cycleTime == value)
                {
                    return;
                }
                WaitForParameterAccess();
                cycleTime = value;
                ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Gets/sets whether the cycle is clock master.
        /// Only one bus cycle can be clock master.
        /// </summary>
        [DtmVariable]
        public bool IsClockMaster
        {
            get
            {
                if (!isClockMaster.HasValue)
                {
                    // Workaround detected, can be simplified when CTK provides single value for all devices
                    isClockMaster = this.Segment.ControlDc;
                }
                return isClockMaster.Value;
            }
            set
            {
                // The getter is compared here, so the segment default is loaded first and setting
                // that default counts as no change.
                if (this.IsClockMaster == value)
                    return;

                this.WaitForParameterAccess();
                isClockMaster = value;
                ReleaseParameterAccess(true);

                // Device types depend on the clock master, so the devices are rebuilt once a state
                // has been set; in the default state nothing is rebuilt.
                if (this.CurrentState != default(DtmStates))
                {
                    // controller is set update device types
                    var ethernetChannel = (EtherCatCommunicationChannel)this.CommunicationChannels[0];
                    EtherCatDevice.InitializeDevices(ethernetChannel, EtherCatDevice.Create(ethernetChannel));
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of Topology JSON structure of preferred or selected destination topology configuration.
        /// </summary>
        [DtmPersistency]
        public string UserPreferredConnectionsConfig
        {
            get { return this.userPreferredConnectionsConfig; }
            set
            {
                this.WaitForParameterAccess();
                this.userPreferredConnectionsConfig = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Gets the selected network adapter.
        /// </summary>
        /// <value>The network adapter.</value>
        [DtmPersistency]
        public string NameOfNetworkAdapter
        {
            get { return this.nameOfNetworkAdapter; }
            set
            {
                if (this.nameOfNetworkAdapter == value)
                    return;

                this.WaitForParameterAccess();

                // When the driver check fails, the name is cleared and the access taken just above
                // is released as well.
                if (!EthernetHelper.IsRequiredDriverInstalled(NetworkAdapterFactory))
                {
                    this.DtmMessageNotifier.NotifyError("CommDtm_NetworkDriverNotFound", NetworkAdapterFactory.DriverName, NetworkAdapterFactory.MinimumDriverVersion);
                    this.nameOfNetworkAdapter = null;
                    this.ReleaseParameterAccess(true);
                }
                else
                {
                    this.nameOfNetworkAdapter = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Gets the device image.
        /// </summary>
        /// <value>
        /// The device image.
        /// </value>
        protected override Image CreateDeviceImage()
        {
            return new Bitmap(EtherCatDtmResources.EtherCatLogo);
        }

        /// <summary>
        /// Gets the class of the product.
        /// </summary>
        public ProductClass ProductClass { get; private set; }

        /// <summary>
        /// Gets/sets the network adapter.
        /// </summary>
        public INetworkAdapter NetworkAdapter
        {
            get
            {
                // An empty name means no adapter; a name that no longer matches an installed
                // adapter reports an error and returns null.
                var systemName = this.NameOfNetworkAdapter;
                if (string.IsNullOrEmpty(systemName))
                {
                    return null;
                }

                var adapter = EthernetHelper.GetAdapterBySystemName(NetworkAdapterFactory, systemName);
                if (adapter == null)
                {
                    this.DtmMessageNotifier.NotifyError("CommDtm_NetworkAdapterNotFound", systemName);
                }
                return adapter;
            }
            set
            {
                this.NameOfNetworkAdapter = value == null
                    ? null
                    : value.SystemName;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user defined bus of the child devices is being rebuilt.
        /// </summary>
        public bool DuringUserdefinedBus
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the ctk communication DTM.
        /// </summary>
        internal EcCommunicationDtm EcCommDtm { get => this.ecCommDtm; }

        /// <summary>
        /// Gets the <see cref="EtherCatSegment"/> used by this device.
        /// </summary>
        internal EtherCatSegment Segment
        {
            get
            {
                // The segment is matched by device name and cached once found; if no match is
                // found it stays null, so users of Segment throw.
                if (this.segment == null)
                {
                    string deviceName = this.GetDeviceName();
                    foreach (EtherCatSegment seg in Extensions.Configuration.Segments)
                    {
                        if (seg.Name == deviceName)
                        {
                            this.segment = seg;
                            break;
                        }
                    }
                }
                return this.segment;
            }
        }

        /// <summary>
        /// Helper for user functions
        /// </summary>
        /// <param name="dtm"></param>
        /// <param name="function"></param>
        /// <param name="callBack"></param>
        public static void AddUserFunction(DtmBase dtm, string function, Func<bool> callBack)
        {
            // The same name is used for every culture entry, under the current culture only.
            var names = new Dictionary<CultureInfo, string> { { dtm.CurrentCulture, function } };
            dtm.Functions.Add(new UserFunction(dtm,
                true,
                UserLevels.Service,
                OperationPhases.All,
                DtmStates.All,
                false,
                callBack,
                names,
                names));
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <returns></returns>
        private string GetDeviceName()
        {
            if (this.DeviceDescription == null)
            {
                // DeviceDescription is not yet set before initialisation, so the name comes from
                // the CTK device.
                return this.ecCommDtm.Device.Name;
            }
            else
            {
                return this.DeviceDescription.Name;
            }            
        }

        /// <summary>
        /// Updates the user defined bus.
        /// </summary>
        /// <param name="dtmToUpdate">The dtm to update.</param>
        /// <remarks>
        /// Has to be in this class to avoid memory problems.
        /// </remarks>
        public void UpdateUserDefinedBus(GenericEtherCatDeviceDtm dtmToUpdate)
        {
            // rebuilding of userdefined bus may render data of other dtms invalid for use by CTK
            // avoid this and enforce switching frames
            DuringUserdefinedBus = true;
            // DuringUserdefinedBus stays true for the whole loop so the other DTMs can tell that
            // their data is being rebuilt; an exception inside the loop leaves it set to true.
            foreach (EcDeviceDtm ecDtm in this.EcCommDtm.GetDtms())
            {
                GenericEtherCatDeviceDtm dtm = ecDtm.GetDtm();
                if (dtm != null)
                {
                    // if the dtm was not updated nothing has to be done for update
                    if (dtmToUpdate != null && dtmToUpdate.CurrentState != DtmStates.NotConfigured && dtmToUpdate != dtm)
                    {
                        bool update = false;
                        // pdos not changed not update
                        if (dtm.UserDefinedBus != null && dtm.UserDefinedBus.ecat_EtherCAT != null)
                        {
                            Pdo[] newInput = GenericEtherCatDeviceDtm.GetPdos(dtm, true);
                            Pdo[] newOutput = GenericEtherCatDeviceDtm.GetPdos(dtm, false);

                            if (EtherCatDeviceData.PropertiesListChanged(dtm.UserDefinedBus.ecat_EtherCAT.RxPdoList, newInput, String.Empty)
                                || EtherCatDeviceData.PropertiesListChanged(dtm.UserDefinedBus.ecat_EtherCAT.TxPdoList, newOutput, String.Empty))
                            {
                                update = true;
                            }
                        }

                        if (!update)
                        {
                            continue;
                        }
                    }

                    dtm.InternalUpdateUserDefinedBus();
                }
            }
            DuringUserdefinedBus = false;
        }

        #region IControllerData

        public virtual void NotifyGuiError(string messageResource, params object[] parameters)
        {
            base.DtmMessageNotifier.NotifyError(messageResource, parameters);
        }

        public virtual void NotifyGuiWarning(string messageResource, params object[] parameters)
        {
            base.DtmMessageNotifier.NotifyWarning(messageResource, parameters);
        }

        public void NotifyGuiInformation(string messageResource, params object[] parameters)
        {
            base.DtmMessageNotifier.NotifyWarning(messageResource, parameters);
        }

        /// <summary>
        /// Overrides the behavior that is executed if controller type has changed.
        /// </summary>
        /// <param name="controllerType">The string representation of the new controller type.</param>
        public override void OnControllerTypeChanged(string controllerType)
        {
            ProductClass = GetProductClass(base.ControllerType);
        }

        public override void OnControllerVersionChanged(Version controllerVersion)
        {
            BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.OnFirmwareVersionChanged(this, controllerVersion.ToString());
        }

        /// <summary>
        /// Gets number of ENIs from segment definition.
        /// </summary>
        /// <returns>The count of EtherCatSegment configurations. (0 or 1)</returns>
        protected override int DetermineNumberOfConfigurationFiles()
        {
            // Returns 1 only when the segment has a config file name for this firmware and product
            // class; the generator and name methods accept only index 0.
            return String.IsNullOrEmpty(this.Segment.GetConfiguration(FirmwareVersion, this.ProductClass).ConfigFile) ? 0 : 1;
        }

        /// <summary>
        /// Generate file content of configuration by CTK Engine
        /// </summary>
        /// <param name="index">The zero-based index of the file</param>
        /// <returns>The file content as a UTF-8 encoded byte string</returns>
        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            if (index == 0)
            {
                // The vendor specific check runs before the ENI is generated.
                EcCommDtm.CheckForNonLandaliaVendorSpecificByCodeGen();
                return BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.GenerateEniByCommDtm(this);
            }
            throw new ArgumentException("index");
        }

        /// <summary>
        /// Gets name of ENIs from segment definition.
        /// </summary>
        /// <param name="index">The zero-based index of the file</param>
        /// <returns>The name of the configuration file.</returns>
        protected override string GetNameOfConfigurationFile(int index)
        {
            if (index == 0)
            {
                return this.Segment.GetConfiguration(FirmwareVersion, this.ProductClass).ConfigFile;
            }
            throw new ArgumentException("index");
        }

        #endregion //IControllerData

        #region INameOfStation

        /// <summary>
        /// Gets the display station name.
        /// </summary>
        /// <value>
        /// The display station name.
        /// </value>
        public override string DisplayStationName
        {
            // Falls back to DisplayName when no station name is assigned.
            get { return (this.NameOfStation == null) ? this.DisplayName : this.NameOfStation.DisplayName; }
        }

        /// <summary>
        /// Gets or sets the name of station.
        /// </summary>
        /// <value>
        /// The name of station.
        /// </value>
        public override ITopologyNameOfStation NameOfStation { get; set; }

        #endregion

        #region DeviceDescription

        /// <summary>
        /// Retrieves the supported particular station type name.
        /// </summary>
        /// <returns>Particular station type name.</returns>
        protected override IEnumerable<DeviceDescription> GetSupportedDevices()
        {
            var result                    = new List<DeviceDescription>();
            BusProtocol[] busProtocolList = {new BusProtocol(BusProtocols.EtherCAT, ChannelTypes.Master)};
            foreach (EtherCatSegment segment in Extensions.Configuration.Segments)
            {
                // Hidden segments are not offered as devices; every listed device uses zero IDs
                // and differs only by segment name.
                if (!segment.Visible)
                {
                    continue;
                }

                result.Add(new DeviceDescription
                {
                    BusProtocols = busProtocolList,
                    Date = this.AssemblyDate,
                    DeviceDescriptionFile = null,
                    DeviceIcon = DtmIconFactory.GetDtmIcon(busProtocolList),
                    DeviceTypeId = 0x00000000,
                    DtmSpecificData = null,
                    ManufacturerId = 0x00000000,
                    Name = segment.Name,
                    SubDeviceTypeId = 0x00000000,
                    Variants = null,
                    Vendor = this.AssemblyCompany,
                    Version = this.AssemblyVersion
                });
            }
            return new ReadOnlyCollection<DeviceDescription>(result);
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the class of the product from controller type.
        /// </summary>
        /// <param name="controllerType">The string representation of the controller type.</param>
        /// <returns>The class of the product.</returns>
        /// <exception cref="System.FormatException">Unknown controller type of device controller: + controllerType</exception>
        private static ProductClass GetProductClass(string controllerType)
        {
            // "VKRC" does not start with "KRC", so the two checks do not overlap; an unknown type
            // throws FormatException.
            if (controllerType.StartsWith("KRC"))
            {
                return ProductClass.KRC;
            }
            if (controllerType.StartsWith("VKRC"))
            {
                return ProductClass.VKRC;
            }

            string errstr = String.Format("Unknown controller type of device controller: {0}", controllerType);
            throw new FormatException(errstr);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// EtherCAT communication dtm display name changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void EtherCatCommunicationDtm_DisplayNameChanged(object sender, System.EventArgs e)
        {
            this.EcCommDtm.ChangeDisplayName();
        }

        /// <summary>
        /// EtherCAT communication dtm on child parameter changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DtmEventArgs"/> instance containing the event data.</param>
        private void EtherCatCommunicationDtm_OnChildParameterChanged(object sender, DtmEventArgs e)
        {
            this.OnDtmChildParameterChanged(e.SystemTag);

            var dtm = e.Dtm as GenericEtherCatDeviceDtm;
            if (dtm == null)
            {
                return;
            }
            BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.AddDtm(dtm);
        }

        /// <summary>
        /// EtherCAT communication dtm user interface attached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DtmUserInterfaceEventArgs"/> instance containing the event data.</param>
        private void EtherCatCommunicationDtm_UserInterfaceAttached(object sender, DtmUserInterfaceEventArgs e)
        {
            if (e.UserInterface is EtherCatCommunicationSettings ecatSettings)
            {
                // The catalog is kept only while the settings UI is attached and is used for child
                // add and remove updates.
                this.deviceViewModelsCatalog = ecatSettings.DeviceViewModelsCatalog;
            }
        }

        /// <summary>
        /// EtherCAT communication dtm user interface detached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DtmUserInterfaceEventArgs"/> instance containing the event data.</param>
        private void EtherCatCommunicationDtm_UserInterfaceDetached(object sender, DtmUserInterfaceEventArgs e)
        {
            if (e.UserInterface is EtherCatCommunicationSettings)
            {
                this.deviceViewModelsCatalog = null;
            }
        }

        /// <summary>
        /// Called after container changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnContainerChanged(object sender, System.EventArgs e)
        {
            EcCtk.Trace(this, "OnContainerChanged");

            // set Topology as dirty when a child is added or re-inserted
            // we aren't notified when new dtm is added to topology
            if (this.Container is ISyritiaFdtContainer && this.segment != null)
            {
                this.EcCommDtm.SetTopologyAsChangeInProgress();
            }
        }

        /// <summary>
        /// GenericEtherCatDeviceDtm state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void GenericEtherCatDeviceDtm_StateChanged(object sender, System.EventArgs e)
        {
            // change to online
            EcCtk.Trace(this, string.Format("OnStateChanged[{0}]", CurrentState));

            if (this.CurrentState == DtmStates.Online)
            {
                // The flag stops the handler from being subscribed twice when the DTM goes online
                // again.
                if (!this.registeredContainerProjectSavingEvent)
                {
                    var container = this.Container as ISyritiaFdtContainer;
                    if (container != null)
                    {
                        container.ProjectSaving += ContainerProjectSaving;
                        this.registeredContainerProjectSavingEvent = true;
                    }
                }
                BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.LoadCommDtm(this);
            }

            if (CurrentState == DtmStates.NotConfigured)
            {
                // Passing null makes SetCtkConfig recover the configuration from CTK and rebuild
                // the devices.
                this.SetCtkConfig(null, false, null);
            }

            // The saving handler is removed when the DTM is unconfigured or the user level is
            // wrong, and only when the same container is still attached.
            if (CurrentState == DtmStates.NotConfigured || CurrentState == DtmStates.WrongUserLevel)
            {
                if (this.registeredContainerProjectSavingEvent)
                {
                    var container = this.Container as ISyritiaFdtContainer;
                    if (container != null)
                    {
                        container.ProjectSaving -= ContainerProjectSaving;
                        this.registeredContainerProjectSavingEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Project saving.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ProjectSavingEventArgs"/> instance containing the event data.</param>
        private void ContainerProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            bool changed = this.EcCommDtm.CheckIfTopologyChanged();
            var ctkConfig = this.EcCommDtm.SaveConfig(false, false);

            // Imported cloned slaves force the dependent devices to be rebuilt even when the
            // topology check reports no change, because that check does not see them as changed.
            bool updateTopologyIndependentDtms = changed
                // Cloned devices exported before R32 changed the topology standpoint, but CommDtm.CheckIfTopologyChanged returns false
                || BelneVel.Dtms.EtherCat.Ctk.EcCtk.Instance.CloneHandler.ContainsImportedClonedSlaves(this);

            // Save configuration - not notify CTK engine
            this.SetCtkConfig(ctkConfig, false, null, updateTopologyIndependentDtms);
        }
        #endregion

        #region IMergeableDtm

        public bool HasSameConfig(IMergeableDtm dtm)
        {
            return true;
        }

        public bool Transfer(IMergeableDtm dtm)
        {
            return true;
        }
        public bool IsCompatible(IMergeableDtm dtm)
        {
            return true;
        }
        public IEnumerable<IDifferenceInformation> GetDifferences(IMergeableDtm dtm)
        {
            // We don't allow differences at this point
            return new List<IDifferenceInformation>();
        }
        #endregion //IMergeableDtm
        

        #region IDisposable

        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ChildParameterChanged -= this.EtherCatCommunicationDtm_OnChildParameterChanged;
                this.UserInterfaceAttached -= this.EtherCatCommunicationDtm_UserInterfaceAttached;
                this.UserInterfaceDetached -= this.EtherCatCommunicationDtm_UserInterfaceDetached;
                this.DisplayNameChanged -= this.EtherCatCommunicationDtm_DisplayNameChanged;
                this.StateChanged -= this.GenericEtherCatDeviceDtm_StateChanged;
                this.ContainerChanged -= this.OnContainerChanged;
                this.deviceViewModelsCatalog?.Dispose();
                // The shared CTK instance is cleared, which affects every user of EcCtk.Instance.
                BelneVel.Dtms.EtherCat.Ctk.EcCtk.ClearInstance();
            }
            // nothing native to release
        }
        
        /// <summary>
        /// Releases all resources used
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable

        #region Network Adapter

        /// <summary>
        /// A single WinPcap factory is shared by all instances to look up drivers and adapters.
        /// </summary>
        internal static readonly INetworkAdapterFactory NetworkAdapterFactory = new WinPcapAdapter();

        #endregion // Network Adapter

        #region IEtherCatCommunicationDtm

        /// <summary>
        /// Occurs when the user interface is attached.
        /// </summary>
        event EventHandler<DtmUserInterfaceEventArgs> IEtherCatCommunicationDtm.UserInterfaceAttached
        {
            add
            {
                this.UserInterfaceAttached += value;
            }
            remove
            {
                this.UserInterfaceAttached -= value;
            }
        }

        /// <summary>
        /// Occurs when the user interface is detached.
        /// </summary>
        event EventHandler<DtmUserInterfaceEventArgs> IEtherCatCommunicationDtm.UserInterfaceDetached
        {
            add
            {
                this.UserInterfaceDetached += value;
            }
            remove
            {
                this.UserInterfaceDetached -= value;
            }
        }

        #endregion // IEtherCatCommunicationDtm
    }
}
