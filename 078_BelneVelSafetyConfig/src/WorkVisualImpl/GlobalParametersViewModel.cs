namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    using System;

    using BelneVel.CoreUtil.Attributes;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.SafetyProducts;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.Common.ViewModel;

    /// <summary>
    /// View model implementation for the global settings.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public sealed class GlobalParametersViewModel : PropertyChangedNotifier, IDisposable
    {
        #region Members

        private readonly ISafetyProductService optionInfoProvider;
        private readonly ISafetyOptionManagement optionChangedNotifier;

        private bool disposed;

        #endregion

        #region Construction / Destroying

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalParametersViewModel"/> class.
        /// </summary>
        /// <param name="mainViewModel">Main view Model from which the common UI data can be found.</param>
        /// <param name="optionInformationProvider">Object that delivers information about installed software options.</param>
        /// <param name="optionsEventsNotifier">Object that notifies when options have been changed.</param>
        public GlobalParametersViewModel(ISafetyConfigBaseVM mainViewModel, ISafetyProductService optionInformationProvider, ISafetyOptionManagement optionsEventsNotifier)
        {
            // All arguments are checked before any event is subscribed, so a failed construction
            // leaves no handler attached to the notifier.
            if (mainViewModel == null)
            {
                throw new ArgumentNullException("mainViewModel");
            }

            if (optionInformationProvider == null)
            {
                throw new ArgumentNullException("optionInformationProvider");
            }

            if (optionsEventsNotifier == null)
            {
                throw new ArgumentNullException("optionsEventsNotifier");
            }

            this.optionInfoProvider = optionInformationProvider;

            this.optionChangedNotifier = optionsEventsNotifier;
            // The notifier keeps a reference to this instance through this handler until Dispose
            // removes it. The provider is assigned first because the handler raises change notices
            // for getters that read it.
            this.optionChangedNotifier.SafetyOptionsChanged += this.OptionsChanged;

            this.MainViewModel = mainViewModel;
            // MainViewModel must be set before this call, because the common data is read through
            // it.
            this.SetupViewModel(this.MainViewModel.CommonData);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Later calls do nothing, so handlers are removed only once.
            if (this.disposed)
            {
                return;
            }

            this.CartesianMonitoringEnabled.ValueChanged -= this.CartesianMonitoringEnabledOnValueChanged;
            this.SafeOperationEnabled.ValueChanged -= this.SafeOperationEnabledOnValueChanged;

            this.CartesianMonitoringEnabled.ValueChanged -= this.CartesianMonitoringEnabledOnValueChanged;
            this.CartesianVelocityTcpT1.ValueChanged -= this.CartesianVelocityTcpT1OnValueChanged;
            this.CartesianVelocityTcp.ValueChanged -= this.CartesianVelocityTcpOnValueChanged;
            this.CartesianVelocityGlobal.ValueChanged -= this.CartesianVelocityGlobalOnValueChanged;
            this.MasteringInput.ValueChanged -= this.MasteringInputOnValueChanged;
            this.MasteringType.ValueChanged -= this.MasteringTypeOnValueChanged;

            // After this point, option changes no longer raise the installed-flag notices.
            this.optionChangedNotifier.SafetyOptionsChanged -= this.OptionsChanged;

            this.disposed = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the "Enable cartesian monitoring" setting.
        /// </summary>
        /// <value>The "Enable cartesian monitoring" setting.</value>
        public IEnumValueData CartesianMonitoringEnabled { get; set; }

        /// <summary>
        /// Gets or sets the safety limitation of the cartesian velocity of the robot system.
        /// </summary>
        /// <value>The safety limitation of the cartesian velocity of the robot system.</value>
        public IDoubleValueData CartesianVelocityGlobal { get; set; }

        /// <summary>
        /// Gets or sets the safety limitation of the tcp velocity.
        /// </summary>
        /// <value>The safety limitation of the tcp velocity.</value>
        public IDoubleValueData CartesianVelocityTcp { get; set; }

        /// <summary>
        /// Gets or sets the safety limitation of tcp velocity in md T1.
        /// </summary>
        /// <value>The safety limitation of tcp velocity in md T1.</value>
        public IDoubleValueData CartesianVelocityTcpT1 { get; set; }

        /// <summary>
        /// Gets the main view model.
        /// </summary>
        /// <value>The main view model.</value>
        public ISafetyConfigBaseVM MainViewModel { get; private set; }

        /// <summary>
        /// Gets or sets the mastering input.
        /// </summary>
        /// <value>The mastering input.</value>
        public IEnumValueData MasteringInput { get; set; }

        /// <summary>
        /// Gets or sets the "Mastering style" setting.
        /// </summary>
        /// <value>The "Mastering style" setting.</value>
        public IEnumValueData MasteringType { get; set; }

        /// <summary>
        /// Gets or sets the "Safe operation" setting.
        /// </summary>
        /// <value>The "Safe operation" setting.</value>
        public IEnumValueData SafeOperationEnabled { get; private set; }

        /// <summary>
        /// Gets whether safe operation software option is installed.
        /// </summary>
        public bool SafeOperationInstalled
        {
            // This queries the provider on every read. A change is only seen after OptionsChanged
            // raises this name.
            get { return this.optionInfoProvider.IsOptionInstalled(SafetyProductEnum.AnySafeOperation); }
        }

        /// <summary>
        /// Gets whether safe range monitoring option is installed.
        /// </summary>
        public bool SafeRangeMonitoringInstalled
        {
            get { return this.optionInfoProvider.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring); }
        }

        /// <summary>
        /// Gets whether safe single break option is installed.
        /// </summary>
        public bool SafeSingleBreakInstalled
        {
            get { return this.optionInfoProvider.IsOptionInstalled(SafetyProductEnum.SafeSingleBreak); }
        }

        /// <summary>
        /// Gets whether safe velocity monitoring option is installed.
        /// </summary>
        public bool SafeVelocityMonitoringInstalled
        {
            get { return this.optionInfoProvider.IsOptionInstalled(SafetyProductEnum.SafeVelocityMonitoring); }
        }

        /// <summary>
        /// Gets whether any of the safety software options is installed.
        /// </summary>
        public bool SafetyOptionInstalled
        {
            // This is true when at least one of the four options is installed. It has no notifier
            // of its own, so OptionsChanged raises it too.
            get { return this.SafeOperationInstalled || this.SafeRangeMonitoringInstalled || this.SafeSingleBreakInstalled || this.SafeVelocityMonitoringInstalled; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The installed flags are never cached, so raising their names makes bindings query the
        /// provider again. SafetyOptionInstalled comes last because it is built from the four
        /// before it. Each string must match its property name exactly, or the binding is never
        /// refreshed.
        /// </summary>
        private void OptionsChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("SafeOperationInstalled");
            this.FirePropertyChanged("SafeRangeMonitoringInstalled");
            this.FirePropertyChanged("SafeSingleBreakInstalled");
            this.FirePropertyChanged("SafeVelocityMonitoringInstalled");
            this.FirePropertyChanged("SafetyOptionInstalled");
        }

        /// <summary>
        /// This takes the setting objects from the common data as they are. Each subscription
        /// forwards a value change as a property change on this view model, so edits made through
        /// the shared objects also reach this view.
        /// </summary>
        private void SetupViewModel(ICommonSafetyData commonData)
        {
            if (commonData == null)
            {
                // A main view model without common data makes construction fail before any setting
                // is subscribed.
                throw new InvalidOperationException("commonData");
            }

            // Each setting is stored before its handler is attached, so Dispose detaches from the
            // same object that was subscribed to.
            this.SafeOperationEnabled = commonData.SafeOperationEnabled;
            this.SafeOperationEnabled.ValueChanged += this.SafeOperationEnabledOnValueChanged;

            this.CartesianMonitoringEnabled = commonData.CartesianMonitoringEnabled;
            this.CartesianMonitoringEnabled.ValueChanged += this.CartesianMonitoringEnabledOnValueChanged;

            this.CartesianVelocityTcpT1 = commonData.CartesianVelocityTcpT1;
            this.CartesianVelocityTcpT1.ValueChanged += this.CartesianVelocityTcpT1OnValueChanged;

            this.CartesianVelocityTcp = commonData.CartesianVelocityTcp;
            this.CartesianVelocityTcp.ValueChanged += this.CartesianVelocityTcpOnValueChanged;

            this.CartesianVelocityGlobal = commonData.CartesianVelocityGlobal;
            this.CartesianVelocityGlobal.ValueChanged += this.CartesianVelocityGlobalOnValueChanged;

            this.MasteringInput = commonData.MasteringInput;
            this.MasteringInput.ValueChanged += this.MasteringInputOnValueChanged;

            this.MasteringType = commonData.MasteringType;
            this.MasteringType.ValueChanged += this.MasteringTypeOnValueChanged;
        }

        /// <summary>
        /// Every value-change handler forwards its change under the name of the matching property.
        /// Renaming a property without changing its string breaks the binding update without any
        /// error.
        /// </summary>
        private void CartesianMonitoringEnabledOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("CartesianMonitoringEnabled");
        }

        private void CartesianVelocityGlobalOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("CartesianVelocityGlobal");
        }

        private void CartesianVelocityTcpOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("CartesianVelocityTcp");
        }

        private void CartesianVelocityTcpT1OnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("CartesianVelocityTcpT1");
        }

        private void MasteringInputOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("MasteringInput");
        }

        private void MasteringTypeOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("MasteringType");
        }

        private void SafeOperationEnabledOnValueChanged(object eventSender, EventArgs eventArgs)
        {
            this.FirePropertyChanged("SafeOperationEnabled");
        }

        #endregion
    }
}
