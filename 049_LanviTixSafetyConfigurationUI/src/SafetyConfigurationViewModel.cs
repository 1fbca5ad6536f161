/*
 * A MEF-exported property editor that shows a read-mostly summary of one controller's safety
 * configuration. The summary covers the option package and its license text, the configuration
 * name, the machine-data timestamp, the cartesian monitoring flag, the counts of axes, spaces and
 * tools, and the communication interface. SetActiveObjects binds the model to a controller taken
 * from an ISafetyConfigurationDesignator and pulls the initial values from the app services. After
 * that, service events are filtered by controller id and each refreshes a single value. Only
 * ConfigurationName and SafetyOption can be written from the view. A name change goes to the
 * meta-data service, and its validation result returns through the name-changed event into the
 * inherited error and fallback handling. Rejected input is rolled back on deselection, on
 * controller removal and before the layout is saved.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using Caliburn.Micro;

using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.MachineData;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

using System.ComponentModel.Composition;
using System.Data.SqlClient;


using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI
{
    /// <summary>
    /// Chosen for an object when CanHandle accepts it, which is only for safety configuration
    /// designators.
    /// </summary>
    [Export(typeof(IPropertyEditor))]
    public class SafetyConfigurationViewModel : InputErrorAware, IPropertyEditor
    {
        /// <summary>
        /// MEF supplies seven services. The periphery and option-package services are fetched from
        /// the IoC container inside the body.
        /// </summary>
        [ImportingConstructor]
        public SafetyConfigurationViewModel(
            [Import] ISafetyOptionProvider safetyOptionProvider,
            [Import] IMachineDataAppService machineDataAppService,
            [Import] IToolMonitoringAppService toolMonitoringAppService,
            [Import] ISpaceMonitoringAppService spaceMonitoringAppService,
            [Import] ICartesianVelocityMonitoringAppService cartesianVelocityMonitoringAppService,
            [Import] IAxisMonitoringAppService axisMonitoringAppService,
            [Import] ISafetyConfigMetaDataAppService safetyConfigMetaDataAppService)
        {
            this.safetyOptionProvider = safetyOptionProvider;
            this.machineDataAppService = machineDataAppService;
            this.toolMonitoringAppService = toolMonitoringAppService;
            this.spaceMonitoringAppService = spaceMonitoringAppService;
            this.cartesianVelocityMonitoringAppService = cartesianVelocityMonitoringAppService;
            this.axisMonitoringAppService = axisMonitoringAppService;
            this.safetyConfigMetaDataAppService = safetyConfigMetaDataAppService;

            this.peripheryAppService = IoC.Get<ISafetyPeripheryAppService>();
            this.optionPackageService = IoC.Get<ISafetyOptionPackageService>();

            // Subscribing happens once, before any controller is bound. Until SetActiveObjects
            // sets controllerId, every handler ignores its events.
            this.SubscribeEvents();

            this.OverviewViewModel = IoC.Get<IOverviewViewModel>();

            // The predicate returns false only when a controller is bound and its installed
            // package reports a trial version. It returns true when no controller is bound, when
            // there is no package (the null-conditional yields null, which is not true), or when
            // the package is not a trial.
            LockCondition trialLockCondition = new LockCondition(
                lc =>
                    {
                        if (!String.IsNullOrEmpty(this.controllerId))
                        {
                            return safetyOptionProvider?.GetInstalledSafetyOptionPackage(this.controllerId)?
                                .IsTrialVersion() != true;
                        }

                        return true;
                    },
                Resources.LockLicensedSafetyOptionAvailable);
            // The trial check is OR-combined with the shared simulation lock. SetSafetyOption
            // calls RaiseRequerySuggested on this composite so that the trial check is
            // re-evaluated whenever the option is reloaded.
            this.LicenseLock = new OrComposedLockCondition(
                new System.Collections.Generic.List<ILockCondition>
                {
                    trialLockCondition, this.SimulationLock
                });
        }

        #region Implementation of IPropertyEditor

        /// <summary>
        /// controllerId must be set before SetInitialValues, because every query in it is keyed by
        /// that id. Any other item, including null, unbinds the editor.
        /// </summary>
        public void SetActiveObjects(object item, System.Collections.Generic.IList<INamed> items)
        {
            if (item is ISafetyConfigurationDesignator safetyConfigurationDesignator)
            {
                this.controllerId = safetyConfigurationDesignator.ControllerId;
                this.SetInitialValues();
                this.OverviewViewModel.SetControllerContext(this.controllerId);
            }
            else
            {
                this.Cleanup();
                this.OverviewViewModel.ClearControllerContext();
            }
        }

        /// <summary>
        /// Initialization, sorting and filtering are no-ops for this editor.
        /// </summary>
        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            return obj is ISafetyConfigurationDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public bool TranslateRotateVisibility { get; set; }
        /// <summary>
        /// The editor never supplies a name for the edited object.
        /// </summary>
        public bool DefinesName => false;

        #endregion Implementation of IPropertyEditor

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public IOverviewViewModel OverviewViewModel { get; }

        public bool CartesianMonitoringActivation
        {
            get => this.cartesianMonitoringActivation;
            private set
            {
                this.cartesianMonitoringActivation = value;
                NotifyOfPropertyChange(() => CartesianMonitoringActivation);
            }
        }

        public string CommunicationInterface
        {
            get => this.communicationInterface;
            private set
            {
                this.communicationInterface = value;
                NotifyOfPropertyChange(() => CommunicationInterface);
            }
        }

        /// <summary>
        /// The equality guard stops an unchanged value, such as one echoed back from the service,
        /// from being sent again. The value is only pushed to the meta-data service while a
        /// controller is bound, and that service answers through OnConfigNameChanged.
        /// </summary>
        public string ConfigurationName
        {
            get => this.configurationName;
            set
            {
                // Object.Equals also handles a null current or new value.
                if (Object.Equals(value, this.configurationName))
                {
                    return;
                }

                this.configurationName = value;

                if (this.controllerId != null)
                {
                    this.safetyConfigMetaDataAppService.SetSafetyConfigName(
                        this.configurationName,
                        this.controllerId);
                }

                NotifyOfPropertyChange(() => ConfigurationName);
            }
        }

        public uint ConfiguredToolsCount
        {
            get => this.configuredToolsCount;
            private set
            {
                this.configuredToolsCount = value;
                NotifyOfPropertyChange(() => ConfiguredToolsCount);
            }
        }

        public bool ConfiguredToolsVisible
        {
            get => this.configuredToolsVisible;
            set
            {
                if (this.configuredToolsVisible == value)
                {
                    return;
                }

                this.configuredToolsVisible = value;
                NotifyOfPropertyChange(() => ConfiguredToolsVisible);
            }
        }

        public ILockCondition LicenseLock
        {
            get => this.licenseLock;
            private set
            {
                this.licenseLock = value;
                NotifyOfPropertyChange(() => LicenseLock);
            }
        }

        public string MachineDataLastModifiedTimeStamp
        {
            get => this.machineDataLastModifiedTimeStamp;
            private set
            {
                this.machineDataLastModifiedTimeStamp = value;
                NotifyOfPropertyChange(() => MachineDataLastModifiedTimeStamp);
            }
        }

        public uint MonitoredAxesCount
        {
            get => this.monitoredAxesCount;
            private set
            {
                this.monitoredAxesCount = value;
                NotifyOfPropertyChange(() => MonitoredAxesCount);
            }
        }

        public bool MonitoredAxesVisible
        {
            get => this.monitoredAxesVisible;
            set
            {
                if (this.monitoredAxesVisible == value)
                {
                    return;
                }

                this.monitoredAxesVisible = value;
                NotifyOfPropertyChange(() => MonitoredAxesVisible);
            }
        }

        public uint MonitoredSpacesCount
        {
            get => this.monitoredSpacesCount;
            private set
            {
                this.monitoredSpacesCount = value;
                NotifyOfPropertyChange(() => MonitoredSpacesCount);
            }
        }

        public bool MonitoringSpacesVisible
        {
            get => this.monitoringSpacesVisible;
            set
            {
                if (this.monitoringSpacesVisible == value)
                {
                    return;
                }

                this.monitoringSpacesVisible = value;
                NotifyOfPropertyChange(() => MonitoringSpacesVisible);
            }
        }

        public uint ProtectedSpacesCount
        {
            get => this.protectedSpacesCount;
            private set
            {
                this.protectedSpacesCount = value;
                NotifyOfPropertyChange(() => ProtectedSpacesCount);
            }
        }

        public SafetyOptionType SafetyOption
        {
            get => this.safetyOption;
            set
            {
                // The early return also keeps CanApplySafetyOption, and any dialog it opens, from
                // running for an unchanged value.
                if (this.safetyOption.Equals(value))
                {
                    return;
                }

                // When the change is refused, the field keeps the old option. The notification is
                // still raised so that a bound control already showing the new choice reads back
                // and displays the old one.
                if (this.CanApplySafetyOption(this.safetyOption, value))
                {
                    this.safetyOption = value;
                }

                NotifyOfPropertyChange(() => SafetyOption);
            }
        }

        /// <summary>
        /// Display text only; SetSafetyOption builds it from the installed package.
        /// </summary>
        public string SafetyOptionLicense
        {
            get => this.safetyOptionLicense;
            set
            {
                this.safetyOptionLicense = value;
                NotifyOfPropertyChange(() => SafetyOptionLicense);
            }
        }

        /// <summary>
        /// An option whose package is already installed is accepted at once. If not, switching from
        /// None needs no confirmation, while replacing another option needs the user to confirm a
        /// dialog; in both cases a trial package is then tried. A failed trial install posts an
        /// error message and is refused. A declined dialog is refused silently.
        /// </summary>
        private bool CanApplySafetyOption(SafetyOptionType oldValue, SafetyOptionType newValue)
        {
            if (this.safetyOptionProvider.IsSafetyOptionPackageInstalled(newValue, this.controllerId))
            {
                return true;
            }

            if (oldValue == SafetyOptionType.None || RemoveSafetyOptionMessageBox.UserConfirmsAcknowledgement())
            {
                if (this.optionPackageService.TryAddTrialSafetyOptionPackage(newValue, this.controllerId))
                {
                    return true;
                }

                IoC.Get<IMessageService>().AppendMessage(
                    String.Format(Resources.OptionInstallationFailed, newValue.ToString()),
                    MessageLevel.Error);
            }

            return false;
        }

        private void Cleanup()
        {
            // Restoring happens while controllerId still names the controller, so any setter that
            // runs during the restore still has its controller.
            this.RestoreValidValues();
            this.controllerId = null;
        }

        private void OnCartesianMonitoringActivationChanged(
            object sender,
            CartesianVelocityEventArgs e)
        {
            // Events for other controllers are ignored, and the new state is read from the sender,
            // which must be the velocity DTO.
            if (this.controllerId != null
                && this.controllerId.Equals(e.ControllerId)
                && sender is ICartesianVelocityDto dto)
            {
                this.CartesianMonitoringActivation = dto.CartesianMonitoringEnabled;
            }
        }

        private void OnConfigNameChanged(object sender, SafetyConfigMetaDataEventArgs e)
        {
            if (this.controllerId != null
                && this.controllerId.Equals(e.ControllerId)
                && sender is ISafetyConfigMetaDataDto dto)
            {
                // With validation info, the result is recorded first, so an invalid name gets its
                // error and fallback before the validated value is shown. Without validation info,
                // the DTO's name is taken as it is.
                if (e.ValidationInfo != null)
                {
                    this.CheckValidationResult(nameof(this.ConfigurationName), e.ValidationInfo.ConfigNameValidation);
                    this.ConfigurationName = e.ValidationInfo.ConfigNameValidation.ValidatedValue;
                }
                else
                {
                    this.ConfigurationName = dto.ConfigurationName;
                }
            }
        }

        private void OnControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                this.Cleanup();
            }
        }

        private void OnMachineDataTimeStampChanged(object sender, MachineDataEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                this.MachineDataLastModifiedTimeStamp = OverviewTimeStampFormatter.AsFormattedString(e.LastModifiedTimeStamp);
            }
        }

        private void OnMonitoredAxesCountChanged(object sender, AxisParameterChangedEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                // Only axes with reduced-velocity monitoring are counted. The LINQ int count is
                // cast to uint.
                this.MonitoredAxesCount = (uint)this.axisMonitoringAppService.GetAxisDtos(this.controllerId)
                    .Count(ax => ax.IsReducedVelocityMonitored);
            }
        }

        private void OnProjectSaving(object sender, LayoutSavingEventArgs e)
        {
            // Runs whether or not a controller is bound, so rejected input is replaced by its
            // fallback before the layout is written.
            this.RestoreValidValues();
        }

        private void OnProtectedSpaceCountChanged(object sender, SpaceEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                this.ProtectedSpacesCount = (uint)this.spaceMonitoringAppService.GetActiveSpaceDtos(this.controllerId)
                    .Count(sm => sm.IsProtectedSpace);
            }
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (this.controllerId == null || !this.controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Only non-update changes reload the option; update notifications are ignored here.
            if (!e.IsUpdate)
            {
                this.SetSafetyOption();
            }
        }

        private void OnSpaceCountChanged(object sender, SpaceEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                // Both counts are refreshed because activating or deactivating a space can change
                // both. For example, 5 active spaces of which 2 are protected give 5 and 2.
                this.MonitoredSpacesCount =
                    (uint)this.spaceMonitoringAppService.GetActiveSpaceDtos(this.controllerId).Count();
                this.ProtectedSpacesCount = (uint)this.spaceMonitoringAppService.GetActiveSpaceDtos(this.controllerId)
                    .Count(sm => sm.IsProtectedSpace);
            }
        }

        private void OnToolCountChanged(object sender, ToolEventArgs e)
        {
            if (this.controllerId != null && this.controllerId.Equals(e.ControllerId))
            {
                // Adding, deleting and (de)activating tools all land here; only tools whose
                // Activation is true are counted.
                this.ConfiguredToolsCount = (uint)this.toolMonitoringAppService.GetActiveToolDtos(this.controllerId)
                    .Count(at => at.Activation);
            }
        }

        /// <summary>
        /// SetSafetyOption runs first. The name is assigned through the public setter, so while a
        /// controller is bound a changed name is also pushed to the meta-data service.
        /// </summary>
        private void SetInitialValues()
        {
            this.SetSafetyOption();
            this.ConfigurationName = this.safetyConfigMetaDataAppService.GetSafetyConfigMetaDataDto(this.controllerId)
                .ConfigurationName;
            this.MachineDataLastModifiedTimeStamp =
                OverviewTimeStampFormatter.AsFormattedString(this.machineDataAppService.GetLastModifiedTimeStamp(this.controllerId));
            this.CartesianMonitoringActivation = this.cartesianVelocityMonitoringAppService
                .GetCartesianVelocityDto(this.controllerId)
                .CartesianMonitoringEnabled;
            this.MonitoredAxesCount = (uint)this.axisMonitoringAppService.GetAxisDtos(this.controllerId)
                .Count(ax => ax.IsReducedVelocityMonitored);
            this.MonitoredSpacesCount =
                (uint)this.spaceMonitoringAppService.GetActiveSpaceDtos(this.controllerId).Count();
            this.ProtectedSpacesCount = (uint)this.spaceMonitoringAppService.GetActiveSpaceDtos(this.controllerId)
                .Count(sm => sm.IsProtectedSpace);
            this.ConfiguredToolsCount = (uint)this.toolMonitoringAppService.GetActiveToolDtos(this.controllerId)
                .Count(at => at.Activation);
            this.CommunicationInterface = this.peripheryAppService.GetCommunicationInterfaceDto(this.controllerId)
                .CommunicationInterface.Name;
        }

        /// <summary>
        /// SafetyL shows axes, spaces and tools; SafetyM shows only spaces; None and any other
        /// option hide all three.
        /// </summary>
        private void SetOptionSpecificVisibility(SafetyOptionType newOption)
        {
            switch (newOption)
            {
                case SafetyOptionType.SafetyL:
                    this.MonitoredAxesVisible = true;
                    this.MonitoringSpacesVisible = true;
                    this.ConfiguredToolsVisible = true;
                    break;

                case SafetyOptionType.SafetyM:
                    this.MonitoredAxesVisible = false;
                    this.MonitoringSpacesVisible = true;
                    this.ConfiguredToolsVisible = false;
                    break;

                default:
                    this.MonitoredAxesVisible = false;
                    this.MonitoringSpacesVisible = false;
                    this.ConfiguredToolsVisible = false;
                    break;
            }
        }

        private void SetSafetyOption()
        {
            var optionPackage = this.safetyOptionProvider.GetInstalledSafetyOptionPackage(this.controllerId);

            // This assignment goes through the setter, so CanApplySafetyOption is consulted. The
            // visibility, however, always follows the installed package's type.
            this.SafetyOption = optionPackage.SafetyOptionType;
            this.SetOptionSpecificVisibility(optionPackage.SafetyOptionType);

            this.LicenseLock.RaiseRequerySuggested();

            // None shows "-" and a trial package shows the trial resource text. Otherwise name and
            // version are shown, for example version 2.1.3 gives "Name (V2.1.3)"; the revision
            // part is left out.
            this.SafetyOptionLicense = optionPackage.SafetyOptionType == SafetyOptionType.None
                ? "-"
                : optionPackage.IsTrialVersion()
                    ? Resources.TrialVersion
                    : $"{optionPackage.Name} (V{optionPackage.Version.Major}.{optionPackage.Version.Minor}.{optionPackage.Version.Build})";
        }

        private void SubscribeEvents()
        {
            this.safetyOptionProvider.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
            this.machineDataAppService.MachineDataChanged +=
                this.OnMachineDataTimeStampChanged;
            this.spaceMonitoringAppService.SpaceActivationChanged += this.OnSpaceCountChanged;
            this.spaceMonitoringAppService.IsProtectedSpaceChanged += this.OnProtectedSpaceCountChanged;
            this.cartesianVelocityMonitoringAppService.CartesianMonitoringChanged +=
                this.OnCartesianMonitoringActivationChanged;
            this.axisMonitoringAppService.ReducedVelocityMonitoringChanged += this.OnMonitoredAxesCountChanged;
            // Adding, deleting and activating tools share one handler because each can change the
            // active-tool count.
            this.toolMonitoringAppService.ToolAdded += this.OnToolCountChanged;
            this.toolMonitoringAppService.ToolDeleted += this.OnToolCountChanged;
            this.toolMonitoringAppService.ToolActivationChanged += this.OnToolCountChanged;
            this.safetyConfigMetaDataAppService.SafetyConfigNameChanged += this.OnConfigNameChanged;

            // These two sources come from the container rather than from the imports.
            IoC.Get<IDeviceControllerTracker>().ControllerRemoved += this.OnControllerRemoved;
            IoC.Get<IApplication>().LayoutSaving += this.OnProjectSaving;
        }

        #region Fields

        private readonly IAxisMonitoringAppService axisMonitoringAppService;

        private readonly ICartesianVelocityMonitoringAppService cartesianVelocityMonitoringAppService;

        private readonly IMachineDataAppService machineDataAppService;

        private readonly ISafetyOptionPackageService optionPackageService;

        private readonly ISafetyPeripheryAppService peripheryAppService;

        private readonly ISafetyConfigMetaDataAppService safetyConfigMetaDataAppService;

        private readonly ISafetyOptionProvider safetyOptionProvider;

        private readonly ISpaceMonitoringAppService spaceMonitoringAppService;

        private readonly IToolMonitoringAppService toolMonitoringAppService;

        private bool cartesianMonitoringActivation;

        private string communicationInterface;

        private string configurationName;

        private uint configuredToolsCount;

        private bool configuredToolsVisible;

        /// <summary>
        /// Null when no controller is bound; every event handler compares against it before doing
        /// any work.
        /// </summary>
        private string controllerId;

        private ILockCondition licenseLock;

        private string machineDataLastModifiedTimeStamp;

        private uint monitoredAxesCount;

        private bool monitoredAxesVisible;

        private uint monitoredSpacesCount;

        private bool monitoringSpacesVisible;

        private uint protectedSpacesCount;

        /// <summary>
        /// Starts at the enum's default value until the first SetSafetyOption.
        /// </summary>
        private SafetyOptionType safetyOption;

        private string safetyOptionLicense;

        #endregion Fields
    }
}
