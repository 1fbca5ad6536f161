using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;
    /// <summary>Container to store the adapted configuration info(s).</summary>
    public class ConfigurationContainer : CanExecuteEnabledPropertyChangedNotifier
    {
        #region Fields

        /// <summary>
        /// All setters raise the change notification on every assignment, including when the value
        /// stays the same.
        /// </summary>
        private TraceConfigurationFileInformation configInfo;
        /// <summary>
        /// This is the version text the user types; it can differ from Version until a switch is
        /// applied, and it can be empty or badly formatted.
        /// </summary>
        private string editableVersion;
        private ConfigurationSource source;
        private ControllerVersionAdapter version;
        private TraceConfiguration traceConfiguration;

        #endregion

        #region Properties

        /// <summary>Gets or sets the info.</summary>
        /// <value>The info.</value>
        public TraceConfigurationFileInformation ConfigInfo
        {
            get
            {
                return this.configInfo;
            }

            set
            {
                this.configInfo = value;
                this.FirePropertyChanged(() => ConfigInfo);
            }
        }

        /// <summary>Gets or sets the version of the configuration.</summary>
        /// <value>The version of the configuration.</value>
        public string EditableVersion
        {
            get
            {
                return this.editableVersion;
            }

            set
            {
                this.editableVersion = value;
                this.FirePropertyChanged(() => EditableVersion);
            }
        }

        /// <summary>Gets or sets the source.</summary>
        /// <value>The source.</value>
        public ConfigurationSource Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
                this.FirePropertyChanged(() => Source);
            }
        }

        /// <summary>Gets or sets the adapted version.</summary>
        /// <value>The version.</value>
        public ControllerVersionAdapter Version
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
                this.FirePropertyChanged(() => Version);
            }
        }

        /// <summary>Gets or sets the trace configuration.</summary>
        /// <value>The trace configuration.</value>
        public TraceConfiguration TraceConfiguration
        {
            get
            {
                return this.traceConfiguration;
            }

            set
            {
                this.traceConfiguration = value;
                this.FirePropertyChanged(() => this.TraceConfiguration);
                // ConfigurationIsLoaded is derived from TraceConfiguration, so it is announced
                // whenever that property changes.
                this.FirePropertyChanged(() => this.ConfigurationIsLoaded);
            }
        }

        /// <summary>Gets a value indicating whether a configuration is loaded.</summary>
        public bool ConfigurationIsLoaded
        {
            get
            {
                return this.TraceConfiguration != null;
            }
        }
        #endregion

    }
}
