using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.Safety;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Common.Scid;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.DeviceManagementModel;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using BelneVel.SafetyConfig.XmlExport;
using BelneVel.SafetyConfig.XmlImport;
using BelneVel.Common.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.ViewModel.ParameterValue;
using Component = Syritia.Components.SyritiaComponent;

namespace BelneVel.SafetyConfig.ViewModel
{
    public abstract class SafetyConfigBaseVMBase :
        ViewModelBase,
        IServiceProvider,
        ISafetyConfigBaseVM,
        IDynamicSafetyConfigDataAccess,
        ISafetyConfigDescriptor,
        IXmlImportModel,
        IXmlExportModel,
        IParameterValueServiceModel
    {
        #region Fields
        protected readonly ICommunicationInterface communicationInterface;

        protected readonly ISoftwareOptionsParameter softwareOptionsParameterSet;

        protected ListCollectionView collectionView;

        /// <summary>
        /// Gets a value indicating whether or not the synchronization service is active.
        /// </summary>
        protected bool disableMasterSlaveSync;

        private readonly NotifyPropertyChangedRelay deviceControllerRelay = new NotifyPropertyChangedRelay();

        private readonly IDataModelBuilder dataModelBuilder;
        private readonly ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder;
        private readonly ISopGlobalParameter sopGlobalParameterSet;

        private IDeviceControllerServices deviceControllerServices;

        private bool hasSafeOperationPermission;
        private IIndexedResourceAccessor safetyParametersResources;
        private IScidData scidData;

        private SafetyConfigState state;

        private ISafetyConfigMediator theMediator;
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyConfigBaseVMBase"/> class.
        /// </summary>
        /// <param name="safetyApplicationEnvironment">
        /// The application environment from safety configuration.
        /// </param>
        /// <param name="dataModelBuilder">
        /// The data model builder needed to compare the parameters with the machine data.
        /// </param>
        /// <param name="plausibilityEngineBuilder">
        /// The builder for the plausibility rule engine.
        /// </param>
        /// <param name="communicationInterface">The fieldbus communication interface.</param>
        /// <param name="softwareOptionsParameterSet">The software options parameter set implementation.</param>
        /// <param name="sopGlobalParameterSet">The safe operation global parameter set.</param>
        /// <exception cref="ArgumentNullException">
        /// Exception is thrown if the parameter safetyApplicationEnvironment is null.
        /// </exception>
        protected SafetyConfigBaseVMBase(
            ISafetyApplicationEnvironment safetyApplicationEnvironment,
            IDataModelBuilder dataModelBuilder,
            ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
            ICommunicationInterface communicationInterface,
            ISoftwareOptionsParameter softwareOptionsParameterSet,
            ISopGlobalParameter sopGlobalParameterSet)
            : base("SafetyConfig")
        {
            SafetyApplicationEnvironment = safetyApplicationEnvironment ??
                                           throw new ArgumentNullException("safetyApplicationEnvironment");
            this.dataModelBuilder = dataModelBuilder ?? throw new ArgumentNullException(nameof(dataModelBuilder));
            this.plausibilityEngineBuilder = plausibilityEngineBuilder ??
                throw new ArgumentNullException(nameof(plausibilityEngineBuilder));
            this.communicationInterface = communicationInterface ??
                throw new ArgumentNullException(nameof(communicationInterface));
            // Neither parameter set is null-checked.
            this.softwareOptionsParameterSet = softwareOptionsParameterSet;
            this.sopGlobalParameterSet = sopGlobalParameterSet;
            // Initialize data to default
            State = SafetyConfigState.Uninitialized;
            // The relay handler is attached once per instance. Setting Mediator later only changes
            // the relay's target.
            deviceControllerRelay.PropertyChanged += OnDeviceControllerPropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyConfigBaseVMBase"/> class.
        /// </summary>
        /// <param name="mediator">
        /// The mediator object which is used to connect to the service.
        /// </param>
        /// <param name="safetyProductService">The safety product service.</param>
        /// <param name="dataModelBuilder">
        /// The data model builder needed to compare the parameters with the machine data.
        /// </param>
        /// <param name="plausibilityEngineBuilder">
        /// The builder for the plausibility rule engine.
        /// </param>
        /// <param name="softwareOptionsParameterSet">The software options parameter set implementation.</param>
        /// <param name="sopGlobalParameterSet">The safe operation global parameter set.</param>
        protected SafetyConfigBaseVMBase(
            ISafetyConfigMediator mediator,
            ISafetyProductService safetyProductService,
            IDataModelBuilder dataModelBuilder,
            ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
            ISoftwareOptionsParameter softwareOptionsParameterSet,
            ISopGlobalParameter sopGlobalParameterSet)
        {
            // Setting Mediator here also points the device controller relay at the mediator's
            // controller.
            Mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            SafetyProductService = safetyProductService;
            this.dataModelBuilder = dataModelBuilder ?? throw new ArgumentNullException(nameof(dataModelBuilder));
            this.plausibilityEngineBuilder = plausibilityEngineBuilder ??
                throw new ArgumentNullException(nameof(plausibilityEngineBuilder));
            this.softwareOptionsParameterSet = softwareOptionsParameterSet;
            this.sopGlobalParameterSet = sopGlobalParameterSet;
            deviceControllerRelay.PropertyChanged += OnDeviceControllerPropertyChanged;
        }
        #endregion


        #region Events
        public event EventHandler<EventArgs<ILocalizedMessage>> AxisValueSetToDefaultEvent;

        public event EventHandler DataSaved;

        /// <summary>
        /// Occurs when a parameter value is changed.
        /// </summary>
        public event EventHandler<System.EventArgs> ParameterValueChanged;

        /// <summary>
        /// Occurs when a plausibility error is detected.
        /// </summary>
        public event EventHandler<EventArgs<IList<IPlausibilityResult>>> PlausibilityErrorsEvent;

        /// <summary>
        /// Occurs when an exception is raised in the layers below the viewmodels (model, manager).
        /// </summary>
        public event EventHandler<EventArgs<SafetyConfigException>> SafetyConfigExceptionEvent;
        #endregion


        #region Properties
        public IProjectMetaData SafetyProjectMetaData { get; private set; }

        /// <summary>
        /// Gets the safety axis data of safety configuration.
        /// </summary>
        public ISafetyAxisData AxisData { get; protected set; }

        /// <summary>Gets the change log entries for viewing in UI.</summary>
        public virtual ListCollectionView ChangeLogEntriesView
        {
            get
            {
                if (State == SafetyConfigState.Ok)
                {
                    if (Mediator?.Data != null)
                    {
                        // The default view is created and sorted once and then cached until Reload
                        // drops it. The default view is shared by every binding to the same
                        // collection, so they all see the descending timestamp order.
                        if (collectionView == null)
                        {
                            collectionView =
                                (ListCollectionView) CollectionViewSource.GetDefaultView(Mediator.Data.ChangeLog.Entries);
                            collectionView.SortDescriptions.Add(new SortDescription("Timestamp",
                                                                                    ListSortDirection.Descending));
                        }

                        return collectionView;
                    }
                }


                // Outside the Ok state, or without data, bindings get no view at all.
                return null;
            }
        }


        /// <summary>
        /// Gets the safety common data of safety configuration.
        /// </summary>
        public ICommonSafetyData CommonData { get; protected set; }

        public ISafetyInterfaceData CommunicationInterfaceData => CurrentConfigData?.SafetyInterfaceData;

        public ISafetyIdData SafetyIdData { get; private set; }
        public ISafetyNetworkData SafetyNetworkData { get; private set; }
        public ICipSafetyData CipSafetyData { get; private set; }

        /// <summary>
        /// Gets the name of the controller as string
        /// </summary>
        public string ControllerName
        {
            get
            {
                // Until the data is initialized, or without a controller, the localized "not
                // available" text is shown.
                if (IsDataInitialized && Mediator.DeviceController != null)
                {
                    return Mediator.DeviceController.DisplayName;
                }


                return Resources.Strings["NotAvailable"];
            }
        }

        /// <summary>
        /// Gets the device controller, if the data is initialized otherwise null.
        /// </summary>
        public IDeviceController DeviceController
        {
            get
            {
                // The mediator is not consulted until the data is initialized, so callers get null
                // during Init.
                if (!IsDataInitialized)
                {
                    return null;
                }


                return Mediator.DeviceController;
            }
        }

        /// <summary>
        /// Gets the device management data of safety configuration.
        /// </summary>
        public ISafetyDeviceManagementData DeviceManagementData { get; private set; }

        /// <summary>Gets the dynamic tool data of safety configuration.</summary>
        public virtual IDynamicSafetyToolData DynamicToolData
        {
            [ExcludeFromAutomaticTest]
            get { throw new NotImplementedException("Interface Extension available from KSS8.4"); }
        }

        /// <summary>
        /// Gets a value indicating whether or not the safety configuration data is initialized.
        /// </summary>
        public bool IsDataInitialized
        {
            get
            {
                // Disconnected still counts as initialized, so the device controller stays
                // available after a disconnect.
                return State == SafetyConfigState.DataInitialized ||
                       State == SafetyConfigState.Ok || State == SafetyConfigState.Disconnected;
            }
        }

        /// <summary>
        /// Gets the last occured exception.
        /// </summary>
        public SafetyConfigException LastException { get; protected set; }

        /// <summary>
        /// Gets the safety machine data of safety configuration.
        /// </summary>
        public ISafetyMachineData MachineData { get; protected set; }

        /// <summary>
        /// Gets or sets the parameter compare result.
        /// </summary>
        public IList<ParameterCompareData> ParameterCompareResult
        {
            get { return parameterCompareResult; }

            // The notification fires on every assignment, even when the same list is set again.
            protected set
            {
                parameterCompareResult = value;
                FirePropertyChanged("ParameterCompareResult");
            }
        }

        /// <summary>Gets or sets the parameter update result.</summary>
        public IList<ILocalizedMessage> ParameterUpdateResult
        {
            get { return parameterUpdateResult; }

            protected set 
            {
                parameterUpdateResult = value;
                FirePropertyChanged("ParameterUpdateResult");
            }
        }

        /// <summary>Gets the added ProjectData, containing the values of the configuration.</summary>
        public ISafetyConfigData ProjectData => Mediator?.Data;

        /// <summary>Gets the current scid data (only available during runtime, after "Save" or "Compare safety configuration").
        /// Installing the robot with "New safety configuration" shows always the scid of the dll
        /// information</summary>
        public IScidData ScidData
        {
            [ExcludeFromAutomaticTest]
            get
            {
                // The SCID data is built on first access from ProjectData and DeviceController as
                // they are at that moment. It is kept for the lifetime of this object.
                if (scidData == null)
                {
                    scidData = new ScidData(ProjectData, DeviceController);
                }


                return scidData;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Operation option is installed
        /// and can be configured in the files available locally.
        /// </summary>
        public virtual bool SafeOperationInstalled { get { return false; } }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Operation option is installed.
        /// </summary>
        public virtual bool SafeOperationOption
        {
            get { return SafetyProductService != null && SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation); }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Range Monitoring option is installed
        /// and can be configured in the files available locally.
        /// </summary>
        public virtual bool SafeRangeMonitoringInstalled { get { return false; } }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Range Monitoring option is installed.
        /// </summary>
        public virtual bool SafeRangeMonitoringOption
        {
            get { return SafetyProductService != null && SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring); }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Single Brake option is installed
        /// and can be configured in the files available locally.
        /// </summary>
        public virtual bool SafeSingleBrakeInstalled { get { return false; } }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Single Brake option is installed.
        /// </summary>
        public virtual bool SafeSingleBrakeOption
        {
            get { return SafetyProductService != null && SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeSingleBrake); }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Velocity Monitoring option is installed
        /// and can be configured in the files available locally.
        /// </summary>
        public virtual bool SafeVelocityMonitoringInstalled { get { return false; } }

        public virtual bool SafeVelocityMonitoringNotInstalled => false;

        /// <summary>
        /// Gets a boolean value indicating whether the Safe Velocity Monitoring option is installed.
        /// </summary>
        public virtual bool SafeVelocityMonitoringOption
        {
            get
            {
                return SafetyProductService != null && SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeVelocityMonitoring);
            }
        }

        //  ISafetyConfigDataAccess implementations

        /// <summary>
        /// Gets the SafetyPaket corresponding to the selected Robot type. Used by the Data managers for
        /// initializing and writing back safety tool parameters
        /// </summary>
        public SafetyDevice SafetyControl { get; internal set; }

        [PropertyDependsOn("SafeOperationInstalled",
                           "SafeRangeMonitoringInstalled",
                           "SafeSingleBrakeInstalled",
                           "SafeVelocityMonitoringInstalled")]
        public virtual string SafetyOptionInstalled
        {
            get
            {
                // The first installed option in the order Safe Operation, Safe Range Monitoring,
                // Safe Single Brake, Safe Velocity Monitoring determines the text. The others are
                // ignored.
                if (SafeOperationInstalled)
                {
                    return ResourceAccess.GetMessage($"SafetyFunctions_{SafetyProductEnum.SafeOperation}WithoutV");
                }

                if (SafeRangeMonitoringInstalled)
                {
                    return ResourceAccess.GetMessage($"SafetyFunctions_{SafetyProductEnum.SafeRangeMonitoring}WithoutV");
                }

                if (SafeSingleBrakeInstalled)
                {
                    return ResourceAccess.GetMessage(
                        $"SafetyFunctions_{SafetyProductEnum.SafeSingleBrake}WithoutV");
                }

                if (SafeVelocityMonitoringInstalled)
                {
                    return ResourceAccess.GetMessage(
                        $"SafetyFunctions_{SafetyProductEnum.SafeVelocityMonitoring}WithoutV");
                }


                return ResourceAccess.GetMessage("SafetyFunctions_Default");
            }
        }

        [PropertyDependsOn("SafeOperationInstalled",
                           "SafeRangeMonitoringInstalled",
                           "SafeSingleBrakeInstalled",
                           "SafeVelocityMonitoringInstalled")]
        public string SafetyOptionVersion
        {
            [return: CanBeEmpty]
            get
            {
                Version installedOptionVersion;
                if (SafeOperationInstalled)
                {
                    installedOptionVersion = SafetyProductService.GetSafetyOptionVersion(SafetyProductEnum.SafeOperation);
                }
                else if (SafeRangeMonitoringInstalled)
                {
                    installedOptionVersion = SafetyProductService.GetSafetyOptionVersion(SafetyProductEnum.SafeRangeMonitoring);
                }
                else if (SafeSingleBrakeInstalled)
                {
                    installedOptionVersion = SafetyProductService.GetSafetyOptionVersion(SafetyProductEnum.SafeSingleBrake);
                }
                else if (SafeVelocityMonitoringInstalled)
                {
                    installedOptionVersion = SafetyProductService.GetSafetyOptionVersion(SafetyProductEnum.SafeVelocityMonitoring);
                }
                else
                {
                    return string.Empty;
                }

                // For a version like 3.2.1 this yields "(V3.2)": build and revision are dropped.
                // The same fixed option order as in SafetyOptionInstalled decides which option's
                // version is shown.
                return "(V" + installedOptionVersion.ToString(installedOptionVersion.Minor == -1 ? 1 : 2) + ")";
            }
        }

        /// <summary>
        /// Gets the parameter resource accessor.
        /// </summary>
        public virtual IIndexedResourceAccessor SafetyParametersResources
        {
            get
            {
                // The accessor is created once and disposed in Dispose(bool).
                if (safetyParametersResources == null)
                {
                    // SafetyParametersResources should have the lifetime of this object
                    safetyParametersResources = new FrameworkResourceAccessor(this, "SafetyConfigParameters");
                }

                return safetyParametersResources;
            }
        }

        /// <summary>
        /// Gets the safety space data of safety configuration.
        /// </summary>
        public ISafetySpaceData SpaceData { get; protected set; }

        /// <summary>
        /// Gets or sets the state of the viewmodel.
        /// </summary>
        public SafetyConfigState State
        {
            get { return state; }

            protected set
            {
                // Change notification fires only on a real state change. Setting the same state
                // again has no effect on bindings.
                if (value != state)
                {
                    state = value;
                    FirePropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Gets the safety tool data of safety configuration.
        /// </summary>
        public ISafetyToolData ToolData { get; protected set; }

        public ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData { get; protected set; }

        /// <summary>
        /// Gets a boolean value indicating whether parameters where changed.
        /// </summary>
        public bool ValuesChanged
        {
            get
            {
                // Pending mediator changes take priority. Device management data counts only when
                // no mediator change is pending.
                if (Mediator != null && Mediator.ValuesChanged)
                {
                    return true;
                }


                // The device management data will check for changes only during save. Therefore
                // we need to check them also here
                return DeviceManagementData?.HasChanges ?? false;
            }
        }
        #endregion

        #region Implemented Interfaces

        #region IServiceProvider

        [return: CanBeNull]
        public virtual object GetService([CanBeNull] Type serviceType)
        {
            // The description repository is served only while a mediator is set. Every other
            // request goes to the base provider.
            if (typeof(IDeviceDescriptionRepository) == serviceType && Mediator != null)
            {
                return Mediator.DeviceDescriptionRepository;
            }


            return base.GetService(serviceType);
        }

        #endregion


        #region IDynamicSafetyConfigDataAccess

        /// <summary>
        /// Gets all parameter values and the corresponding device parameter informations.
        /// </summary>
        /// <returns>
        /// a dictionary of all values of the configuration files, with the parameter id used for the device kernel as the
        /// key
        /// </returns>
        public Dictionary<string, IValueData> GetAllValueData()
        {
            // The live dictionary is returned, not a copy, so callers see later additions and
            // replacements.
            return allValueData;
        }

        /// <summary>
        /// Helper for HMI. Reads the parameter info for "ApplicationName" and "ApplicationVersion"   <br />
        /// Those informations were hardcoded in pre-KR C4  (from an xml file) and are now in the device description file
        /// (from 8008 up)
        /// </summary>
        /// <returns>a dictionary, using parameter name as the key for the parameters with id FF/FF (i.e. changeProtected)</returns>
        [ExcludeFromAutomaticTest]
        public IDictionary<string, IParameterInfo> GetDeviceDescriptionIdDictionary()
        {
            var deviceDescriptionRepository = Mediator.DeviceDescriptionRepository;
            // The device lookup uses the revision of the safety config device on the current
            // controller, so it depends on the view model being initialized.
            var revision = GetRevision();
            return deviceDescriptionRepository.GetDevice(24776u,
                                                         65534u, revision).IdDictionary;
        }

        /// <summary>
        /// Returns the revision of the safety config device.
        /// </summary>
        /// <returns>The safety config revision as number.</returns>
        [ExcludeFromAutomaticTest]
        public uint GetRevision()
        {
            return DeviceDescriptionRevision.GetSafetyConfigRevision(DeviceController);
        }

        #endregion


        #region ISafetyConfigBaseVM

        /// <summary>
        /// Gets a value indicating whether the user can reset changed values.
        /// </summary>
        [PropertyDependsOn(new[] {"ValuesChanged", "State"})]
        public bool AllowResetChanges
        {
            get { return ValuesChanged && State == SafetyConfigState.Ok; }
        }

        /// <summary>
        /// Gets a value indicating whether the user can save the data.
        /// </summary>
        [PropertyDependsOn(new[] {"ValuesChanged", "State" })]
        public bool AllowSave
        {
            get { return ValuesChanged && State == SafetyConfigState.Ok; }
        }

        /// <summary>
        /// Gets a value indicating whether or not the axis data
        /// can be edited.
        /// </summary>
        [PropertyDependsOn(new[] {"HasSafeOperationPermission", "SafeOperationEnabled"})]
        public virtual bool AxisMonitoringConfigEnabled
        {
            get { return HasSafeOperationPermission && SafeOperationEnabled; }
        }

        /// <summary>
        /// Gets the Changelog for viewing in UI.
        /// </summary>
        public ProtocolBuffer ChangeLog
        {
            get
            {
                if (State == SafetyConfigState.Ok)
                {
                    if (Mediator?.Data != null)
                    {
                        return Mediator.Data.ChangeLog;
                    }
                }


                return null;
            }
        }

        /// <summary> Gets the CurrentConfigurationData to be Exported from the active MADA
        /// (including DeviceMasterFile (Fieldbus) and Spacemonitoring).</summary>
        public CurrentConfigurationDataBase CurrentConfigData { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether or not the global cart velocity monitoring data
        /// can be edited.
        /// </summary>
        [PropertyDependsOn(new[] {"HasSafeOperationPermission", "SafeOperationEnabled"})]
        public bool GlobalCartVelocityConfigEnabled
        {
            get
            {
                return HasSafeOperationPermission &&
                       SafeOperationEnabled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the safe operation project installed is the correct one.
        /// </summary>
        public bool HasSafeOperationPermission
        {
            get { return hasSafeOperationPermission; }

            protected set
            {
                // The notification fires on every assignment, including when the value is
                // unchanged.
                hasSafeOperationPermission = value;
                FirePropertyChanged("HasSafeOperationPermission");
            }
        }

        /// <summary>
        /// Gets the OverwriteEntries for viewing in UI.
        /// </summary>
        public SafetyOverwriteEntries OverwriteEntries
        {
            get
            {
                if (State == SafetyConfigState.Ok)
                {
                    if (Mediator?.Data != null)
                    {
                        return Mediator.Data.OverwriteEntries;
                    }
                }


                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the referece position data can be edited.
        /// </summary>
        [PropertyDependsOn(new[] {"HasSafeOperationPermission", "SafeOperationEnabled"})]
        public virtual bool ReferencePosConfigEnabled
        {
            get { return SafeOperationEnabled && HasSafeOperationPermission; }
        }

        /// <summary>
        /// Gets a value indicating whether or not the safe operation option is installed and the machine data
        /// contains valid parameter values.
        /// </summary>
        [PropertyDependsOn(new[] {"CommonData"})]
        public bool SafeOperationEnabled
        {
            get
            {
                // Without a connected product service this is false, even if CommonData reports
                // Safe Operation as enabled.
                if (SafetyProductService != null)
                {
                    if (CommonData?.SafeOperationEnabled != null)
                    {
                        return CommonData.SafeOperationEnabled.CurrentBoolValue;
                    }
                }


                return false;
            }
        }

        /// <summary>
        /// Gets the safety environment object, containing the application and directory paths
        /// defined in the plugin xml file.
        /// </summary>
        public ISafetyApplicationEnvironment SafetyApplicationEnvironment { get; }

        /// <summary>
        /// Gets a value whether SafeSpaces tab is visible. (for use in UI)
        /// </summary>
        [PropertyDependsOn(new[] {"SafeRangeMonitoringInstalled", "SafeOperationInstalled"})]
        public virtual bool ShowMonitoringSpacesTab
        {
            get { return SafeRangeMonitoringInstalled || SafeOperationInstalled; }
        }

        /// <summary>
        /// Gets a value whether the Reference position tab is visible. (for use in UI)
        /// </summary>
        [PropertyDependsOn(new[]
                           {"SafeRangeMonitoringInstalled", "SafeOperationInstalled", "SafeVelocityMonitoringInstalled"})
        ]
        public virtual bool ShowReferencePositionTab
        {
            get
            {
                return SafeRangeMonitoringInstalled || SafeOperationInstalled || SafeVelocityMonitoringInstalled;
            }
        }

        /// <summary>
        /// Gets a value whether the tools tab is visible. (for use in UI)
        /// </summary>
        [PropertyDependsOn(new[] {"SafeOperationInstalled", "SafeVelocityMonitoringInstalled"})]
        public virtual bool ShowToolsTab => SafeOperationInstalled || SafeVelocityMonitoringInstalled;

        /// <summary>
        /// Gets a value indicating whether space configuration is enabled.
        /// </summary>
        [PropertyDependsOn(new[] {"HasSafeOperationPermission", "SafeOperationEnabled"})]
        public virtual bool SpaceConfigEnabled
        {
            get { return SafeOperationEnabled && HasSafeOperationPermission; }
        }

        /// <summary>
        /// Gets a value indicating whether tool configuration is enabled.
        /// </summary>
        [PropertyDependsOn(new[] { "HasSafeOperationPermission", "SafeOperationEnabled" })]
        public virtual bool ToolsConfigEnabled => HasSafeOperationPermission && SafeOperationEnabled;

        /// <summary>
        /// Adds an entry to the changelog.
        /// </summary>
        /// <param name="messageKey">The key of the message to resolve.</param>
        /// <param name="messageParams">The parameters for the message to resolve.</param>
        /// <returns>The added changelog entry.</returns>
        public ProtocolEntry AddChangeLogEntry(string messageKey, params string[] messageParams)
        {
            // An empty key is rejected with the same exception as a null key.
            if (string.IsNullOrEmpty(messageKey))
            {
                throw new ArgumentNullException("messageKey");
            }

            AssertViewModelState(SafetyConfigState.Ok);
            return Mediator.Data.ChangeLog.Add(messageKey, messageParams);
        }

        /// <summary>Adds a parameter value with it's data (ID, type, default)</summary>
        public void AddValueData(IValueData valueData)
        {
            if (valueData == null)
            {
                throw new ArgumentNullException(nameof(valueData));
            }

            // A value with an existing id replaces the earlier one, so the last registration wins.
            if (allValueData.ContainsKey(valueData.Id))
            {
                allValueData[valueData.Id] = valueData;
            }
            else
            {
                allValueData.Add(valueData.Id, valueData);
            }
        }

        /// <summary>
        /// Checks for parameter update dependencies induced by a configuration update.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void CheckForParameterUpdates()
        {
            AssertViewModelState(SafetyConfigState.Ok);
            var stopWatch = Stopwatch.StartNew();
            var updateResult = new List<ILocalizedMessage>();
            var slavesAlreadyInResult = new HashSet<uint>();

            // Check slave axes
            try
            {
                // The flag is a re-entrancy guard shared with SynchronizeMasterSlaves. Slave
                // values written during the three passes can raise change notifications that would
                // start another synchronization, and the set flag makes those nested calls skip.
                if (disableMasterSlaveSync == false)
                {
                    disableMasterSlaveSync = true;

                    // The three passes share slavesAlreadyInResult, so a slave that is changed by
                    // more than one pass is reported only once. SynchronizeMasterSlaveValues
                    // returns null when nothing changed, which AddParameterUpdateSlaveResults
                    // tolerates.
                    AddParameterUpdateSlaveResults(SynchronizeMasterSlaveValues(),
                                                  slavesAlreadyInResult,
                                                  updateResult);                    
                    AddParameterUpdateSlaveResults(SynchronizeMasterSlaveStopGroups(),
                                                  slavesAlreadyInResult,
                                                  updateResult);
                    AddParameterUpdateSlaveResults(SynchronizeMasterSlaveMonitoringSpaces(),
                                                  slavesAlreadyInResult,
                                                  updateResult);
                }
                else
                {
                    SCHelpers.TraceVerbose("Skipped Master/Slave synchronization.");
                }
            }
            finally
            {
                // The flag is cleared on every exit, including when a pass throws. Otherwise a
                // single failure would disable master/slave synchronization for the rest of the
                // session.
                disableMasterSlaveSync = false;
            }

            // This runs after the synchronization and outside the guard. It appends one message
            // per coupling axis whose safety stop is still enabled, even when none of its group
            // flags were set.
            DeactivateCouplingValueStops(updateResult);
            // The list is assigned as a whole, so the setter raises its change notification once
            // per check and not once per message.
            ParameterUpdateResult = updateResult; // assign new result
            stopWatch.Stop();
            SCHelpers.TraceVerbose("Safety config parameter update check executed in {0} ms",
                                   stopWatch.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// Checks the plausibility of the parameter values.
        /// </summary>
        /// <param name="firePlausibilityEvent">
        /// True if the <see cref="PlausibilityErrorsEvent" /> should be fired in
        /// case of plausibility errors, false otherwise.
        /// </param>
        /// <param name="dataDirectory">
        /// Directory where the configuration files are located, if an empty string or null is
        /// given the file is located in the HMI session directory.
        /// </param>
        /// <param name="configDirectory">Directory where the safety configuration plugin is located.</param>
        /// <returns>
        /// The list of plausibility errors, if no error occured, the list size is
        /// zero.
        /// </returns>
        [ExcludeFromAutomaticTest]
        public IList<IPlausibilityResult> CheckPlausibility(
            bool firePlausibilityEvent,
            string dataDirectory,
            string configDirectory)
        {
            // Only null is rejected. An empty string is a valid dataDirectory and selects the HMI
            // session directory.
            if (dataDirectory == null)
            {
                throw new ArgumentNullException("dataDirectory");
            }

            AssertViewModelState(SafetyConfigState.Ok);
            var plausibilityErrors = GetPlausibilityErrors(dataDirectory, configDirectory);
            // The event fires either when the caller asks for it or when at least one result is of
            // the NormalAndMessageForced type. An empty result never fires it.
            if (firePlausibilityEvent || plausibilityErrors.Any(pr => pr.Type == PlausibilityCheck.PlausibilityType.NormalAndMessageForced))
            {
                if (plausibilityErrors.Any())
                {
                    RaisePlausibilityErrorsEvent(plausibilityErrors);
                }
            }
            

            return plausibilityErrors;
        }

        /// <summary>
        /// Compares the current safety configuration with the given and readonly dataset regarding
        /// the machine data.
        /// </summary>
        /// <param name="dataDirectory">
        /// The read only data source directory with the machine data (mechanical data).
        /// </param>
        /// <param name="configDirectory">The relative path to type machine data.</param>
        /// <exception cref="SafetyConfigException">
        /// is thrown, if an error occurs in kernel or in the data manager by initializing.
        /// </exception>
        [ExcludeFromAutomaticTest]
        public virtual void CompareMachineData(string dataDirectory, string configDirectory)
        {
            AssertViewModelState(SafetyConfigState.Ok);
            try
            {
                // Create the system provider of the configuration dlls (from the robot controller)
                var kernelSystemProvider = CreateKernelSystemProvider(DeviceController);

                // The data manager for the MDA (data) files
                var busDescriptionParser = CreateBusDescriptionParser(SafetyApplicationEnvironment,
                                                                       DeviceController);
                using (
                    var dataManager = dataModelBuilder.CreateMachineDataImporter(dataDirectory,
                                                                                 configDirectory,
                                                                                 kernelSystemProvider,
                                                                                 busDescriptionParser,
                                                                                 DeviceController,
                                                                                 this.MachineData,
                                                                                 Mediator.Data))
                {
                    // The comparison result is copied into a list while the importer is still
                    // alive, before the using block disposes it.
                    var compareResult = new List<ParameterCompareData>(dataManager.Compare());
                    // CheckAxesPositions is a lazy iterator. It runs here, inside the using block,
                    // and its exceptions surface at this point.
                    compareResult.AddRange(CheckAxesPositions());
                    ParameterCompareResult = compareResult;
                }
            }
            catch (SafetyConfigException)
            {
                // SafetyConfigExceptions pass through unchanged. Everything else is traced and
                // wrapped as MadaCompareFailed.
                throw;
            }
            catch (Exception e)
            {
                SCHelpers.Trace.WriteException(e, true);
                throw new SafetyConfigException(SafetyConfigExceptionType.MadaCompareFailed, e);
            }
        }

        /// <summary>
        /// Disconnects the viewmodel from the service.
        /// </summary>
        /// <param name="closeSession">
        /// True if a project is connected and the it should be
        /// closed, otherwise false.
        /// </param>
        [ExcludeFromAutomaticTest]
        public virtual void DisconnectFromProject(bool closeSession)
        {
            AssertViewModelState(SafetyConfigState.Ok);
            // The state changes before the mediator is closed or disconnected, so handlers that
            // check for Ok ignore events raised during the disconnect.
            State = SafetyConfigState.Disconnected;
            if (closeSession)
            {
                Mediator.Close();
            }
            else
            {
                Mediator.DisconnectFromProject();
            }
        }

        /// <summary>
        /// Displays the plausibility warnings to the specified message logger.
        /// </summary>
        /// <param name="messageLogger">The message logger.</param>
        /// <param name="messages">The plasbility warnings.</param>
        public void DisplayWarnings([CanBeNull] IMessageLogger messageLogger, IList<ILocalizedMessage> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            // A missing logger silently drops the warnings, while a missing message list is an
            // error.
            if (messageLogger == null)
            {
                return;
            }



            foreach (var message in messages)
            {
                messageLogger.AddWarning(message.MessageResourceKey, message.MessageParams.Cast<object>().ToArray());
            }
        }

        /// <summary>
        /// Exports the current safety configuration in a binary file.
        /// </summary>
        /// <param name="filePath">The file name used to create the binary file.</param>
        /// <param name="dataDirectory">
        /// Directory where the configuration files are located, if an empty string or null is
        /// given the file is located in the HMI session directory.
        /// </param>
        /// <param name="configDirectory">Directory where the safety configuration plugin is located.</param>
        /// <exception cref="SafetyConfigException">
        /// is thrown if the plausibility check failed.
        /// </exception>
        public void ExportBinaryParameterFile(string filePath, string dataDirectory, string configDirectory)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (dataDirectory == null)
            {
                throw new ArgumentNullException("dataDirectory");
            }

            SCHelpers.CheckDirParam(Path.GetDirectoryName(filePath), "filePath");
            AssertViewModelState(SafetyConfigState.Ok);
            // Any plausibility result, of whatever type, blocks the binary export. The event is
            // not requested, so only forced-message results notify subscribers.
            if (CheckPlausibility(false,
                                  dataDirectory,
                                  configDirectory).Any())
            {
                throw new SafetyConfigException(SafetyConfigExceptionType.PlausibilityCheckFailed);
            }

            Mediator.CreateSdioParamFile(filePath);
        }

        /// <summary>
        /// Exports the current safety configuration in xml format.
        /// </summary>
        /// <param name="filePath">The file name used to create the xml file.</param>
        /// <exception cref="SafetyConfigException">
        /// Is thrown if the specified path is null, empty or if its folder name does
        /// not exist.
        /// </exception>
        public void ExportXmlParameterFile(string filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            SCHelpers.CheckDirParam(Path.GetDirectoryName(filePath), "filePath");
            AssertViewModelState(SafetyConfigState.Ok);
            // The XML export does not run a plausibility check, so an implausible configuration
            // can still be exported as XML.
            Mediator.CreateXmlExport(filePath);
        }

        /// <summary>
        /// Checks the plausibility of the parameter values and if possible resolves the plausbility errors.
        /// </summary>
        /// <param name="firePlausibilityEvent">
        /// True if the <see cref="PlausibilityErrorsEvent" /> should be fired in
        /// case of plausibility errors, false otherwise.
        /// </param>
        /// <param name="dataDirectory">
        /// Directory where the configuration files are located, if an empty string or null is
        /// given the file is located in the HMI session directory.
        /// </param>
        /// <param name="configDirectory">Directory where the safety configuration plugin is located.</param>
        /// <returns>
        /// The list of plausibility errors, if no error occured, the list size is
        /// zero.
        /// </returns>
        [ExcludeFromAutomaticTest]
        public IList<IPlausibilityResult> TryResolvePlausibilityErrors(
            bool firePlausibilityEvent,
            string dataDirectory,
            string configDirectory)
        {
            if (dataDirectory == null)
            {
                throw new ArgumentNullException("dataDirectory");
            }

            AssertViewModelState(SafetyConfigState.Ok);
            var engine = CreateSafetyPlausibilityEngine(dataDirectory, configDirectory);
            var service = new PlausibilityErrorService();
            var plausibilityErrors = service.CheckAndTryResolve(engine);
            // Unlike CheckPlausibility, a forced-message result does not raise the event here
            // unless the caller asks for it.
            if (firePlausibilityEvent && plausibilityErrors.Any())
            {
                RaisePlausibilityErrorsEvent(plausibilityErrors);
            }

            return plausibilityErrors;
        }

        /// <summary>
        /// Initializes the device fac and the parameters
        /// </summary>
        /// <param name="mediator">The mediator in use</param>
        /// <param name="safetyProductService">Provides infromation about safetyproducts of the device controller.</param>
        /// <param name="safetyMachineDataService">Provides information about safetyMachineData of the device controller.</param>
        /// <exception cref="BelneVel.SafetyConfig.Common.SafetyConfigException">
        /// An error occurred during initialization.
        /// </exception>
        [ExcludeFromAutomaticTest]
        public virtual void InitSafetyConfig(ISafetyConfigMediator mediator,
                                             ISafetyProductService safetyProductService,
                                             ISafetyMachineDataService safetyMachineDataService)
        {
            InitSafetyConfig(mediator, false, safetyProductService, safetyMachineDataService);
        }

        /// <summary>
        /// Initializes the device fac and the parameters
        /// </summary>
        /// <param name="mediator">The mediator in use</param>
        /// <param name="doUpdate">True if the update of an existing configuration should be initiated, otherwise
        /// false</param>
        /// <param name="safetyProductService">Provides infromation about safetyproducts of the device controller.</param>
        /// <param name="safetyMachineDataService">Provides information about safetyMachineData of the device controller.</param>
        /// <exception cref="SafetyConfigException">
        /// An error occurred during initialization.
        /// </exception>
        public virtual void InitSafetyConfig(ISafetyConfigMediator mediator,
                                             bool doUpdate,
                                             ISafetyProductService safetyProductService,
                                             ISafetyMachineDataService safetyMachineDataService)
        {
            Mediator = mediator ?? throw new ArgumentNullException("mediator");
            // The Init state suppresses SafetyConfigExceptionEvent, because failures during
            // initialization are reported by the exception this method throws.
            State = SafetyConfigState.Init;
            // The dictionary is replaced on every initialization, so value data registered for an
            // earlier configuration does not survive a reload.
            allValueData = new Dictionary<string, IValueData>();
            LastException = null;
            SafetyMachineDataService = safetyMachineDataService;
            this.SafetyProductService = safetyProductService;
            // These subscriptions are made before the try block. The catch blocks undo them
            // through CloseMediator and the CultureChanged unsubscription.
            Mediator.ProjectStateChanged += OnWorksheetStateChanged;
            Mediator.ParameterValueChanged += OnParameterValueChanged;
            // The closed flags are reset so that CloseMediator and CloseSafetyProductService act
            // again for the newly assigned instances.
            MediatorClosed = false;
            SafetyProductServiceClosed = false;
            CultureSwitch.CultureChanged += OnCultureChanged;
            SafetyConfigResetter = new SafetyConfigResetter();
            try
            {
                // The update check sits inside the try block so that rejecting an update still
                // runs the full cleanup and leaves the state at Error.
                if (doUpdate)
                {
                    // Parameter update is not supported.
                    throw new SafetyConfigException(SafetyConfigExceptionType.ParameterUpdateNotSupported);
                }
                Mediator.InitDevDescriptionRepository();
                Mediator.LoadSafetyConfigData();
                
                Mediator.InitParameterAccess();
                
                SafetyControl = Mediator.SafetyControl;
                FirePropertyChanged("ProjectData");
                // Parameter access errors are checked before the state moves on. A failed load
                // therefore ends in Error and does not reach DataInitialized.
                CheckParameterAccess();
                // DataInitialized must be set before the following steps, because DeviceController
                // and ControllerName return nothing useful until IsDataInitialized is true.
                State = SafetyConfigState.DataInitialized;
                Mediator.ParameterAccess.ReloadParameters();
                UpdateAll(true, true);
                SubscribeDeviceControllerServices();
                // The configuration data is built from AxisData, SpaceData, ToolData and
                // CommonData as they stand after UpdateAll, so this must follow it.
                CurrentConfigData = CreateCurrentConfigurationData();
                FirePropertyChanged("CurrentConfigData"); // update export info bar
                // On a reload with the data model kept, the existing device management data is
                // reused. Its event handlers are attached again below and detached in
                // Uninitialize, which keeps the subscriptions balanced.
                if (DeviceManagementData == null)
                {
                    // Note: contains FSoE and CIP Safety data observably
                    DeviceManagementData = CreateDeviceManagementData();

                    SafetyIdData = new SafetyIdData(DeviceManagementData);
                }

                DeviceManagementData.FsoeIdChanged += OnCommunicationParameterValueChanged;
                DeviceManagementData.ProfisafeIdChanged += OnCommunicationParameterValueChanged;

                // CommonData must implement ICommonSafetyDataInternal. Otherwise the cast throws,
                // and the general catch below reports that as InitFailed.
                SafetyNetworkData = new SafetyNetworkData((ICommonSafetyDataInternal) CommonData);

                CipSafetyData = new CipSafetyData(ProjectData, null);

                
                SafetyProjectMetaData = new SafetyProjectMetaData(ProjectData, CommonData);
                
                // Ok is set only after every step has succeeded. Most public operations assert
                // this state.
                State = SafetyConfigState.Ok;
            }
            catch (SafetyConfigException safetyConfigException)
            {
                SCHelpers.Trace.WriteException(safetyConfigException, false);
                LastException = safetyConfigException;
                State = SafetyConfigState.Error;
                CultureSwitch.CultureChanged -= OnCultureChanged;
                CloseCurrentConfigurationData();
                CloseDeviceManagmentData();
                CloseMediator();
                CloseSafetyProductService();
                throw;
            }
            catch (Exception x)
            {
                // Exceptions that are not SafetyConfigException are wrapped as InitFailed with the
                // original as inner exception. They are not traced here, unlike the branch above.
                LastException = new SafetyConfigException(SafetyConfigExceptionType.InitFailed, x);
                State = SafetyConfigState.Error;
                CultureSwitch.CultureChanged -= OnCultureChanged;
                CloseCurrentConfigurationData();
                CloseDeviceManagmentData();
                CloseMediator();
                CloseSafetyProductService();
                throw LastException;
            }
        }

        /// <summary>
        /// Raised the <see cref="SafetyConfigExceptionEvent"/>.
        /// </summary>
        /// <param name="exception">The exception to deliver.</param>
        /// <param name="logException">true if the exception should be logged otherwise false.</param>
        [ExcludeFromAutomaticTest]
        public void RaiseSafetyConfigExceptionEvent(SafetyConfigException exception, bool logException)
        {
            if (logException)
            {
                SCHelpers.Trace.WriteException(exception, false);
            }

            // The exception is still traced while the state is Init, but subscribers are not told.
            // InitSafetyConfig reports the failure by throwing.
            if (State != SafetyConfigState.Init)
            {
                SafetyConfigExceptionEvent?.Invoke(this, new EventArgs<SafetyConfigException>(exception));
            }
        }

        /// <summary>
        /// Raised the <see cref="SafetyConfigExceptionEvent"/>.
        /// </summary>
        /// <param name="exception">The exception to deliver.</param>
        [ExcludeFromAutomaticTest]
        public void RaiseSafetyConfigExceptionEvent(SafetyConfigException exception)
        {
            RaiseSafetyConfigExceptionEvent(exception, true);
        }

        [ExcludeFromAutomaticTest]
        public void RefreshAllowedOverwrites(bool forceAllPossible)
        {
            AssertViewModelState(SafetyConfigState.Ok);

            MachineData?.RefreshAllowedOverwrites(forceAllPossible);
        }

        /// <summary>
        /// Reloads the whole safety configuration data.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void Reload()
        {
            // A disconnected view model may be reloaded. Any state other than Ok or Disconnected
            // fails the assertion.
            if (State != SafetyConfigState.Disconnected)
            {
                AssertViewModelState(SafetyConfigState.Ok);
            }

            SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "Reloading safety configuration...");
            // Mediator and both services are captured first, because Uninitialize closes them and
            // clears the properties.
            var mediator = Mediator;
            var safetyProductService = SafetyProductService;
            var safetyMachineDataService = SafetyMachineDataService;
            Uninitialize(true);
            // A temporary project directory is deleted on disconnect, so a new one has to be
            // created before the mediator is used again.
            if (mediator.ProjectDirectoryResource is TemporaryDirectoryResource)
            {
                // create temp folder, since it just got deleted on disconnect
                mediator.ProjectDirectoryResource = new TemporaryDirectoryResource();
            }
            InitSafetyConfig(mediator, false, safetyProductService, safetyMachineDataService);
            FirePropertyChanged("ProjectData");
            FirePropertyChanged("SafeOperationEnabled");
            // The cached view points at the change log of the previous data, so it is dropped and
            // rebuilt on the next access.
            collectionView = null;
            FirePropertyChanged("ChangeLogEntriesView");
        }

        /// <summary>
        /// Sets all user configurable parameters to their default values.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void ResetAllToDefaults()
        {
            AssertViewModelState(SafetyConfigState.Ok);
            // The change log entry is written first, while the Ok state is asserted, and before
            // any value changes.
            AddChangeLogEntry("ChangeLog_ResetAllToDefaults");
            // Each data object must be a ParameterDataObject, or the cast throws.
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator,
                                                                (ParameterDataObject) CommonData,
                                                                MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator,
                                                                (ParameterDataObject) AxisData,
                                                                MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator,
                                                                (ParameterDataObject) SpaceData,
                                                                MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator,
                                                                (ParameterDataObject) ToolData,
                                                                MachineData.Values);

            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject) BrakeBeforeRestrictedAreasData, MachineData.Values);
            // The order matters: plain defaults first, then plausibility-based corrections, then
            // controller-specific defaults, then product-specific values. Each later step
            // overrides the earlier ones.
            ForceControllerSpecificParameterValues();
            SetControllerSpecificDefaultValues();
            SetProductSpecificParameterValues();
        }

        /// <summary>
        /// Sets parameter values to their controller specific default values once. On a save operation these values
        /// cannot be overwritten.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void SetControllerSpecificDefaultValues()
        {
            AssertViewModelState(SafetyConfigState.Ok);
            SCHelpers.TraceVerbose("Set controller specific default parameter values.");

            var type = DeviceControllerTypeParser.GetControllerMainType(DeviceController);
            var subType = DeviceControllerTypeParser.GetControllerSubtype(DeviceController);
            // Only KC4 controllers get controller-specific defaults. The peripheral contactor is
            // additionally set only for the KP and KPI subtypes.
            if (type == ControllerMainType.KC4)
            {
                var masteringInputByProfiSafe = sopGlobalParameterSet.MasteringInputByProfiSafe;
                // SetValue returns true only when the value actually changed. The trace line is
                // written just for real corrections.
                if (CommonData.MasteringInput.SetValue(masteringInputByProfiSafe))
                {
                    SCHelpers.TraceVerbose($" - Correct the \"MasteringInput\" to '{masteringInputByProfiSafe}', default is 'AtCabinet'.");
                }
                
                if (subType == ControllerSubtype.KP || subType == ControllerSubtype.KPI)
                {
                    var peripheralContactorByKrc = softwareOptionsParameterSet.PeripheralContactorByKrc;
                    if (CommonData.PeripheralContactor.SetValue(peripheralContactorByKrc))
                    {
                        SCHelpers.TraceVerbose($" - Correct the \"{CommonData.PeripheralContactor}\" to '{peripheralContactorByKrc}', default is 'NotUsed'.");
                    }
                }
            }
        }

        /// <summary>
        /// Forces the parameter values needed for the controller (robot) hardware designe.
        /// E.g. in case of two contactor, the emergency stop output 1 has to be deactivated.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void ForceControllerSpecificParameterValues()
        {
            AssertViewModelState(SafetyConfigState.Ok);
            SCHelpers.TraceVerbose("Correct controller specific parameter values.");
            // The empty directories select the HMI session directory. The returned errors are
            // discarded; only the automatic resolution is wanted here.
            TryResolvePlausibilityErrors(false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Synchronizes the master slave parameter values to master parameters.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void SynchronizeMasterSlaves()
        {
            AssertMediator();
            // A weaker check than AssertViewModelState: synchronization is allowed from
            // DataInitialized onward, that is, while UpdateAll is still running during
            // initialization.
            State.AssertAtLeast(SafetyConfigState.DataInitialized);
            if (AxisData == null)
            {
                return;
            }

            // The flag is set while another synchronization is running. This call then returns
            // without doing anything instead of nesting.
            if (disableMasterSlaveSync)
            {
                SCHelpers.TraceVerbose("Skipped Master/Slave synchronization because it's already running.");
                return;
            }

            try
            {
                SCHelpers.TraceVerbose("Start Master/Slave synchronization for all drives.");
                disableMasterSlaveSync = true;
                var stopWatch = Stopwatch.StartNew();
                SynchronizeMasterSlaveValues();
                SynchronizeMasterSlaveStopGroups();
                SynchronizeMasterSlaveMonitoringSpaces();
                SCHelpers.TraceVerbose("Master/Slave synchronization for all drives executed in {0} ms.",
                                       stopWatch.Elapsed.TotalMilliseconds);
            }
            finally
            {
                disableMasterSlaveSync = false;
            }
        }

        /// <summary>
        /// Reset any data and set the state to uninitialized.
        /// </summary>
        public void Uninitialize()
        {
            Uninitialize(false);
        }
        #endregion


        #region ISafetyConfigDescriptor
        /// <summary>
        /// Returns the hex formated string of the activation code.
        /// </summary>
        public string ActivationCode
        {
            get
            {
                if (Mediator != null)
                {
                    // BitConverter emits bytes in machine order, which is little-endian on the
                    // platforms .NET Framework runs on. The hex string therefore starts with the
                    // lowest-order byte.
                    return BitConverter.GetBytes(Mediator.Data.ActivationCode)
                                       .ConvertToHexString()
                                       .ToUpperInvariant();
                }


                // "0" stands for "no mediator". It is not the hex form of an activation code.
                return "0";
            }
        }

        #endregion


        #region IValueData
        /// <summary>
        /// Gets the date of last modification
        /// </summary>
        public DateTime LastModified => Mediator?.Data.LastModified ?? DateTime.MaxValue;

        /// <summary>
        /// Gets the data format version of the 
        /// </summary>
        public int Version => Mediator?.Data.Version ?? int.MaxValue;
        #endregion
        #endregion


        #region Properties

        /// <summary>Gets the safety configuration resetter.</summary>
        internal ISafetyConfigResetter SafetyConfigResetter { get; set; }

        /// <summary>Gets or sets (set by InitSafetyConfig only) the mediator.</summary>
        protected ISafetyConfigMediator Mediator
        {
            get { return theMediator; }
            set
            {
                theMediator = value;
                // The relay follows the device controller of the current mediator, so
                // ControllerType notifications always come from the active controller. A null
                // mediator detaches it.
                deviceControllerRelay.Target = theMediator?.DeviceController;
            }
        }

        protected bool MediatorClosed { get; set; }

        /// <summary>Gets or sets the safety machine data service.</summary>
        protected ISafetyMachineDataService SafetyMachineDataService { get; set; }

        protected ISafetyProductService SafetyProductService { get; set; }

        protected bool SafetyProductServiceClosed { get; set; }

        #endregion

        #region Methods
        public void RaiseSafetyConfigSavedEvent()
        {
            DataSaved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Validates the mediator and asserts that the viewmodel is in the expected state.
        /// </summary>
        /// <param name="expectedState">The expected state of the viewmodel.</param>
        [ExcludeFromAutomaticTest]
        public virtual void AssertViewModelState(SafetyConfigState expectedState)
        {
            AssertMediator();
            // The mediator check runs first because it can change State before the comparison.
            State.Assert(expectedState);
        }

        /// <summary>
        /// Forwards the information that an axis value was set to its default value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="setToDefaultInfo">The name of the value set to default.</param>
        public void OnAxisValueSetToDefault(object sender, EventArgs<string> setToDefaultInfo)
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }

            // Notifications without a value name are ignored.
            if (setToDefaultInfo?.Value != null)
            {
                AxisValueSetToDefaultEvent?.Invoke(this,
                    new EventArgs<ILocalizedMessage>(new ParameterUpdateData("AxisValueSetToDefault", setToDefaultInfo.Value)));
            }
        }

        protected static IBusDescriptionParser CreateBusDescriptionParser(
            ISafetyApplicationEnvironment safetyApplicationEnvironment,
            IDeviceController deviceController)
        {
            // new Version(string) throws when FirmwareVersion is not a well-formed version string.
            // The description repository is taken from a cache keyed by directory and current
            // culture.
            return new BusDescriptionMediator(
                new SafetyBusDescriptionProvider(
                    safetyApplicationEnvironment.BusDescriptionDirectory, 
                    new Version(deviceController.FirmwareVersion)),
                DeviceDescriptionRepositoryCache.GetCachedRepository(
                    safetyApplicationEnvironment.DeviceDescriptionBaseDirectory,
                    CultureSwitch.CurrentCulture));
        }

        protected static IKernelSystemProvider CreateKernelSystemProvider(IDeviceController deviceController)
        {
            // The device controller argument is not used; every call returns a new provider.
            return new KernelSystemProvider();
        }

        /// <summary>
        /// Ensures that safety product service is not null, otherwise throws InvalidOperationException.
        /// It produces ReSharper warning all the time, otherwise.
        /// </summary>
        protected void AssertConnectedSafetyProductService()
        {
            if (SafetyProductService == null)
            {
                throw new InvalidOperationException("No connected option project!");
            }
        }

        /// <summary>
        /// Checks the axes positions.
        /// </summary>
        /// <returns>A list of <see cref="ParameterCompareData"/></returns>
        /// <exception cref="SafetyConfigException">
        /// Is thrown if an error occured while checking the axes positions.
        /// </exception>
        protected IEnumerable<ParameterCompareData> CheckAxesPositions()
        {
            // Only axes implementing ISafetyAxisInternal are checked.
            foreach (var axis in AxisData.Axes.OfType<ISafetyAxisInternal>())
            {
                var controllerAxisNumber = axis.DriveNumberControllerWide;
                // A mismatch is reported only when the controller-wide drive number is greater
                // than zero. For example, grid axis 7 with drive number 8 yields an entry
                // comparing "7" against "8", while drive number 0 yields nothing.
                if (axis.SafeGridAxisNumber != controllerAxisNumber
                    && controllerAxisNumber > 0)
                {
                    var withOffset = "Axis Position - " + axis.Name;
                    yield return new ParameterCompareData(
                        new LocalValueData<uint>(axis.SafeGridAxisNumber, axis.SafeGridAxisNumber, withOffset,
                                                 withOffset, string.Empty),
                        axis.SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture),
                        controllerAxisNumber.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        protected void CheckParameterAccess()
        {
            if (Mediator.ParameterAccess.ErrorOccurred)
            {
                throw new SafetyConfigException("An error occurred on accessing the parameters.");
            }
        }

        protected virtual void CloseMediator()
        {
            // The flag makes closing idempotent. Handlers are removed before Close and Dispose so
            // that no events from the closing mediator reach this view model.
            if (MediatorClosed == false && Mediator != null)
            {
                MediatorClosed = true;
                Mediator.ProjectStateChanged -= OnWorksheetStateChanged;
                Mediator.ParameterValueChanged -= OnParameterValueChanged;
                Mediator.Close();
                Mediator.Dispose();
                // Clearing the mediator also sets the relay target to null through the property
                // setter.
                Mediator = null;
            }
        }

        protected void CloseSafetyProductService()
        {
            if (SafetyProductServiceClosed == false && SafetyProductService != null)
            {
                SafetyProductServiceClosed = true;
                SafetyProductService = null;
            }
        }

        protected virtual CurrentConfigurationDataBase CreateCurrentConfigurationData()
        {
            return new CurrentConfigurationData(
                AxisData,
                SpaceData,
                ToolData,
                CommonData,
                DeviceController,
                communicationInterface);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Resources are released after the base class has run and only when disposing
            // explicitly.
            if (disposing)
            {
                // Don't just do !disposed, because Uninitialize() ignores multiple invokations.
                Uninitialize();
                if (safetyParametersResources != null)
                {
                    (safetyParametersResources as IDisposable)?.Dispose();
                    safetyParametersResources = null;
                }
            }
        }

        /// <summary>
        /// Occurs when the culture was changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        protected virtual void OnCultureChanged(object sender, CultureChangedEventArgs args)
        {
            // The mediator is updated only in the Ok state. Resources and ProjectData are
            // refreshed in every state so that texts follow the new culture.
            if (State == SafetyConfigState.Ok)
            {
                Mediator.UpdateCulture();
                // The safety control is fetched again after the culture update so that it matches
                // the mediator's current object.
                SafetyControl = Mediator.SafetyControl;
                UpdateAll(false, false);
            }

            FirePropertyChanged("Resources");
            FirePropertyChanged("ProjectData");
        }

        /// <summary>
        /// Callback for a change of the device controller property and forwards the event to informing the
        /// ViewModel dependent Ui components
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnDeviceControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PeripheralContactorEnabled depends on the controller type, so a type change must
            // refresh it.
            if (e.PropertyName == "ControllerType")
            {
                FirePropertyChanged("PeripheralContactorEnabled");
            }
        }

        protected override void OnDisconnecting()
        {
            Uninitialize();
        }

        /// <summary>
        /// Gets called when the ValueChanged event of the SafeOperationEnabled parameter is raised.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnSafeOperationEnabledValueChanged(object sender, EventArgs e)
        {
            // Product-specific values depend on whether Safe Operation is enabled, so they are
            // recalculated before the UI is told.
            if (State == SafetyConfigState.Ok)
            {
                SetProductSpecificParameterValues();
                FirePropertyChanged("SafeOperationEnabled");
                BrakeBeforeRestrictedAreasData?.UpdateBrakingBeforeParameters();
            }
        }

        /// <summary>
        /// Occurs when the availability of safety products on the extended project data has changed.
        /// </summary>
        /// <param name="sender">The sender (not used).</param>
        /// <param name="e">The provided event (not used).</param>
        protected void OnSafetyOptionsChanged(object sender, EventArgs e)
        {
            // Views are refreshed and product values reapplied only in the Ok state. The option
            // properties are announced in every state.
            if (State == SafetyConfigState.Ok)
            {
                UpdateOptionRelatedData();
                SetProductSpecificParameterValues();
            }

            FirePropertyChanged("SafeOperationOption", "SafeRangeMonitoringOption", "SafeSingleBrakeOption");
        }

        protected void RaisePlausibilityErrorsEvent(IList<IPlausibilityResult> plausibilityErrorInfos)
        {
            PlausibilityErrorsEvent?.Invoke(this, new EventArgs<IList<IPlausibilityResult>>(plausibilityErrorInfos));
        }

        protected virtual void SubscribeDeviceControllerServices()
        {
            // This requires an initialized mediator. The subscription is removed again in
            // Uninitialize.
            deviceControllerServices = Mediator.AtomsServices.GetDeviceControllerServices(Mediator.DeviceController);
            deviceControllerServices.ActiveDevicesChanged += ControllerDevicesChanged;
        }

        protected virtual void Uninitialize(bool keepDataModel)
        {
            // Uninitialize runs only once per initialization; further calls do nothing until the
            // state changes again. The state is set first, so handlers that check for Ok stop
            // acting during teardown.
            if (State != SafetyConfigState.Uninitialized)
            {
                State = SafetyConfigState.Uninitialized;
                CloseCurrentConfigurationData();
                CultureSwitch.CultureChanged -= OnCultureChanged;
                // The handler is removed before CloseMediator clears the mediator.
                if (Mediator != null && deviceControllerServices != null)
                {
                    deviceControllerServices.ActiveDevicesChanged -= ControllerDevicesChanged;
                }

                CloseMediator();
                CloseSafetyProductService();
                HasSafeOperationPermission = false;
                if (DeviceManagementData != null)
                {
                    DeviceManagementData.FsoeIdChanged -= OnCommunicationParameterValueChanged;
                    DeviceManagementData.ProfisafeIdChanged -= OnCommunicationParameterValueChanged;
                }

                // With keepDataModel, as used by Reload, the data objects survive and
                // InitSafetyConfig reuses them. The mediator and product service are still closed
                // either way.
                if (keepDataModel == false)
                {
                    CloseDeviceManagmentData();
                    if (AxisData != null)
                    {
                        RemoveEventListenersFromAxes();
                        (AxisData as IDisposable)?.Dispose();
                    }

                    AxisData = null;
                    CommonData = null;
                    SpaceData = null;
                    ToolData = null;

                    BrakeBeforeRestrictedAreasData = null;
                    MachineData = null;
                    SafetyControl = null;
                    // These are cleared even when the close flags were already set and
                    // CloseMediator or CloseSafetyProductService therefore did nothing.
                    Mediator = null;
                    SafetyProductService = null;
                    // After a full uninitialize, GetAllValueData returns null and AddValueData
                    // cannot be used until InitSafetyConfig runs again.
                    allValueData = null;
                    SafetyIdData = null;
                    SafetyNetworkData = null;
                    CipSafetyData = null;
                }
            }
        }

        /// <summary>Add all not already notified slaves to the result.</summary>
        /// <param name="synchronizedSlaves">
        ///     The <see cref="ISafetyAxis"/> instance of the synchronization result <see cref="IEnumerable{T}"/> or <see langword="null"/>.
        /// </param>
        /// <param name="slavesAlreadyInResult">
        ///  The <see cref="HashSet{uint}"/> containing the numbers of all slave axes already notified in at least one of the lists.
        /// </param>
        /// <param name="updateData"> 
        ///     The <see cref="IList{ILocalizedMessage}"/> to which notify results shall be added.
        /// </param>
        static void AddParameterUpdateSlaveResults(
            [CanBeNull] IEnumerable<ISafetyAxis> synchronizedSlaves,
            HashSet<uint> slavesAlreadyInResult,
            IList<ILocalizedMessage> updateData)
        {
            // A null sequence means no slave was modified, and nothing is added.
            if (synchronizedSlaves != null)
            {
                // For each axis which has been changed during synchronization,
                // add it to the notifying list, in case it isn't already.
                foreach (var axis in synchronizedSlaves)
                {
                    // Only add the change info once per axis
                    if (false == slavesAlreadyInResult.Contains(axis.SafeGridAxisNumber))
                    {
                        slavesAlreadyInResult.Add(axis.SafeGridAxisNumber);
                        updateData.Add(new ParameterUpdateData(
                            "SafetyConfigSlaveSynchronized",
                            axis.Name));
                    }
                }
            }
        }
        /// <summary>
        /// Synchronizes the master and slave axis (if it is a slave) and
        /// returns true if the data has changed.
        /// </summary>
        /// <param name="masterDrive">The master axis.</param>
        /// <param name="slaveDrive">The slave axis (maybe equal to master).</param>
        /// <returns>True if the data was changed, otherwise false.</returns>
        static bool SynchronizeMasterSlaveValues(Axis masterDrive, Axis slaveDrive)
        {
            // slaveDrive may be the same object as masterDrive. SetValues then returns whether
            // anything was actually modified.
            var masterValues = masterDrive.GetValues();
            var modified = slaveDrive.SetValues(masterValues);
            return modified;
        }

        /// <summary>
        /// Validates the mediator of the viewmodel.
        /// </summary>
        void AssertMediator()
        {
            // Mediator health is checked only in the Ok state. A disconnected mediator or a
            // parameter access error downgrades the state to Error, so the assertion that follows
            // compares against Error.
            if (State == SafetyConfigState.Ok)
            {
                if (Mediator.Connected)
                {
                    if (Mediator.ParameterAccess.ErrorOccurred)
                    {
                        SCHelpers.Trace.WriteLine(TraceEventType.Error, string.Format("On validating the viewmodel state '{0}' a parameter access error was detected!", State));
                        State = SafetyConfigState.Error;
                    }
                }
                else
                {
                    SCHelpers.Trace.WriteLine(TraceEventType.Error, string.Format("On validating the viewmodel state '{0}' a disconnected mediator was detected!", State));
                    State = SafetyConfigState.Error;
                }
            }
        }

        void CloseCurrentConfigurationData()
        {
            (CurrentConfigData as IDisposable)?.Dispose();
        }

        void CloseDeviceManagmentData()
        {
            (DeviceManagementData as IDisposable)?.Dispose();
            DeviceManagementData = null;
        }

        /// <summary>
        /// Owns the function of ControllerDevicesChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControllerChildsChangedEventArgs{IActiveDevice}"/> instance containing the event data.</param>
        void ControllerDevicesChanged(
            object sender,
            ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            ((IUpdatable) AxisData).Update();
            ((IUpdatable) SpaceData).Update();
        }

        ISafetyDeviceManagementData CreateDeviceManagementData()
        {
            return new DeviceManagementData(this, 
                                            Mediator,
                                            DeviceController,
                                            communicationInterface);
        }

        ISafetyPlausibilityEngine CreateSafetyPlausibilityEngine(
            string dataDirectory,
            string configDirectory)
        {
            var kernelSystemProvider = CreateKernelSystemProvider(DeviceController);

            return plausibilityEngineBuilder.Build(
                this,
                DeviceController,
                SafetyMachineDataService,
                SafetyProductService,
                communicationInterface,
                dataDirectory,
                configDirectory,
                kernelSystemProvider);
        }

        /// <summary>
        /// Deactives the value stop because of the power consumption (plc runtime) optimization.
        /// Every value stop, which was added into the <paramref name="updateData"/> parameter,
        /// will be discarded in this method.
        /// </summary>
        /// <param name="updateData">
        /// The <see cref="IList{ILocalizedMessage}"/> to which notify results shall be added.
        /// </param>
        void DeactivateCouplingValueStops(IList<ILocalizedMessage> updateData)
        {
            // AxisData must be set. The method reads every axis, including unused ones.
            foreach (var axis in AxisData.Axes)
            {
                // The stops are removed only on axes that have a drive id greater than zero, are
                // coupling axes, and have the safety stop enabled. Axes without a drive id are
                // left untouched.
                if (axis.DriveId != null 
                    && axis.DriveId.Value > 0
                    && axis.IsCouplingAxis
                    && axis.IsSafetyStopEnabled)
                {
                    // The coupling axis does not need a safety stop on its own.
                    if (axis.MonitorSafetyStopAxisGroup1Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup1Enabled = false;
                    }

                    if (axis.MonitorSafetyStopAxisGroup2Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup2Enabled = false;
                    }

                    if (axis.MonitorSafetyStopAxisGroup3Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup3Enabled = false;
                    }

                    if (axis.MonitorSafetyStopAxisGroup4Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup4Enabled = false;
                    }

                    if (axis.MonitorSafetyStopAxisGroup5Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup5Enabled = false;
                    }

                    if (axis.MonitorSafetyStopAxisGroup6Enabled)
                    {
                        axis.MonitorSafetyStopAxisGroup6Enabled = false;
                    }
                    updateData.Add(new ParameterUpdateData("SafetyConfigCouplingSafetyStopRemove",
                                                           axis.DriveId.Value.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        IList<IPlausibilityResult> GetPlausibilityErrors(
            string dataDirectory,
            string configDirectory)
        {
            var engine = CreateSafetyPlausibilityEngine(dataDirectory, configDirectory);
            engine.Check();
            return engine.Errors;
        }

        void OnCommunicationParameterValueChanged(object sender, EventArgs e)
        {
            ParameterValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParameterValueChanged" />.
        /// </summary>
        /// <param name="sender">The sender (not used).</param>
        /// <param name="e">The event arguments (not used).</param>
        void OnParameterValueChanged(object sender, System.EventArgs e)
        {
            ParameterValueChanged?.Invoke(this, e);
        }

        void OnWorksheetStateChanged(object sender, System.EventArgs e)
        {
            FirePropertyChanged("ValuesChanged");
        }

        void RemoveEventListenersFromAxes()
        {
            // Axes that are not of type Axis never had the handler attached and are skipped.
            if (AxisData.Axes == null)
            {
                return;
            }

            foreach (var axis in AxisData.Axes.OfType<Axis>())
            {
                axis.ValueSetToDefaultEvent -= OnAxisValueSetToDefault;
            }
        }

        /// <summary>
        /// Updates spaces slave values and returns a list of all spaces that were modified.
        /// </summary>
        /// <returns>
        /// The list of modified axes, which is empty if nothing was modified.
        /// </returns>
        /// <exception cref="SafetyConfigException">
        /// Is thrown if a space cannot be accessed.
        /// </exception>
        IEnumerable<ISafetyAxis> SynchronizeMasterSlaveMonitoringSpaces()
        {
            // Unlike SynchronizeMasterSlaveValues, this pass and the stop group pass return an
            // empty list rather than null when nothing changed.
            var modifiedAxes = new List<ISafetyAxis>(6);
            // Only spaces whose IsCartesianSpace is false take part in master/slave
            // synchronization.
            foreach (var space in SpaceData.MonitoringSpaces.OfType<MonitoringSpace>().Where(ms => !ms.IsCartesianSpace))
            {
                modifiedAxes.AddRange(space.SynchronizeMastersWithSlaves());
            }
            return modifiedAxes;
        }

        /// <summary>
        /// Updates stop groups slave values and returns a list of all slave axes that were modified.
        /// </summary>
        /// <returns>
        /// The list of modified axes, which is empty if nothing was modified.
        /// </returns>
        /// <exception cref="SafetyConfigException">
        /// Is thrown if a stop group cannot be accessed.
        /// </exception>
        IEnumerable<ISafetyAxis> SynchronizeMasterSlaveStopGroups()
        {
            // The capacity of 6 is only an initial size. The list grows when more slaves are
            // modified.
            var modifiedSlaveAxes = new List<ISafetyAxis>(6);
            var referencesSet = new HashSet<uint>();
            foreach (var group in AxisData.StopGroups)
            {
                // The set is cleared per group, so the once-per-axis rule applies within one stop
                // group only. The same slave can still be changed in several groups.
                referencesSet.Clear();
                foreach (var axis in group.Axes)
                {
                    var safetyAxis = axis.AxisRef;
                    if (safetyAxis != null)
                    {
                        if (safetyAxis.IsSlave)
                        {
                            // Only check once per reference (or axis if it doesn't have one).
                            if (!referencesSet.Contains(safetyAxis.SafeGridAxisNumber))
                            {
                                referencesSet.Add(safetyAxis.SafeGridAxisNumber);
                                // A slave stays in a stop group only while its master is assigned
                                // to that group. Otherwise the slave entry is cleared by setting
                                // its axis number to 0.
                                if (!group.IsAxisAssigned(safetyAxis.MasterDrive))
                                {
                                    axis.AxisNumber.Value = 0;
                                    modifiedSlaveAxes.Add(safetyAxis);
                                    ((Axis) safetyAxis).FireStopGroupChanges();
                                }
                            }
                        }
                        else if (safetyAxis.HasSlaves)
                        {
                            foreach (var slave in safetyAxis.Slaves)
                            {
                                if (!referencesSet.Contains(slave.SafeGridAxisNumber))
                                {
                                    referencesSet.Add(slave.SafeGridAxisNumber);
                                    // A master that is in the group pulls in each of its slaves
                                    // that is missing. The group's axis list is changed while it
                                    // is being enumerated here.
                                    if (!group.IsAxisAssigned(slave))
                                    {                                        
                                        group.AssignAxis(slave);
                                        modifiedSlaveAxes.Add(slave);
                                        ((Axis) slave).FireStopGroupChanges();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return modifiedSlaveAxes;
        }

        /// <summary>
        /// Updates all slave axes referencing a master.
        /// </summary>
        /// <returns>
        /// <c>null</c> is returned if the list is empty, otherwise the list of modified axes.
        /// </returns>
        /// <exception cref="SafetyConfigException">
        /// Is thrown if a referenced axes cannot be accessed.
        /// </exception>
        IEnumerable<ISafetyAxis> SynchronizeMasterSlaveValues()
        {
            List<ISafetyAxis> modifiedSlaveAxes = null;
            foreach (Axis safetyAxis in AxisData.Axes)
            {
                // Only used slave axes are synchronized. The master's values are copied onto the
                // slave, and the axis is reported only when SetValues reports a change.
                if (safetyAxis.IsUsed && safetyAxis.IsSlave &&
                    SynchronizeMasterSlaveValues((Axis) safetyAxis.MasterDrive, safetyAxis))
                {
                    if (modifiedSlaveAxes == null)
                    {
                        // The list is created only when the first slave changes, so callers
                        // receive null for "no change".
                        modifiedSlaveAxes = new List<ISafetyAxis>(16);
                    }

                    modifiedSlaveAxes.Add(safetyAxis);
                }
            }
            return modifiedSlaveAxes;
        }

        void UpdateOptionRelatedData()
        {
            // The views exist only in the Ok state.
            if (State == SafetyConfigState.Ok)
            {
                SpaceData.MonitoringSpacesView.Refresh();
                ToolData.ToolsView.Refresh();
            }
        }

        IIndexedResourceAccessor ISafetyConfigBaseVM.Resources
        {
            get { return Resources; }
        }

        IIndexedResourceAccessor IXmlImportModel.Resources
        {
            get { return Resources; }
        }

        #endregion

        #region Abstract Methods
        public abstract void ImportMachineData(string dataDirectory, string configDirectory);

        public abstract bool Save();

        public abstract void SetProductSpecificParameterValues();

        public abstract bool PeripheralContactorEnabled { get; }

        protected abstract void UpdateAll(bool reloadValues, bool resetChanges);
        #endregion

        #region Fields
        /// <summary>
        /// The fields start as empty collections, so the getters return empty lists before any
        /// compare or update check has run.
        /// </summary>
        Dictionary<string, IValueData> allValueData = new Dictionary<string, IValueData>();
        IList<ParameterCompareData> parameterCompareResult = new List<ParameterCompareData>();
        IList<ILocalizedMessage> parameterUpdateResult = new List<ILocalizedMessage>();
        #endregion
    }
}
