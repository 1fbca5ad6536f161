using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Provides UI information about a config source.</summary>
    public class ConfigurationSource : CanExecuteEnabledPropertyChangedNotifier
    {
        #region Fields

        private bool isCurrentlyAvailable;
        private bool areConfigurationsLoaded;

        #endregion

        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="ConfigurationSource"/> class.</summary>
        /// <param name="deviceInfo">The device info.</param>
        /// <param name="isOnlineSource"><c>True</c> if source is online.</param>
        public ConfigurationSource(FullDeviceInfo deviceInfo, bool isOnlineSource)
        {
            this.DeviceInfo = deviceInfo;
            this.IsOnlineSource = isOnlineSource;
        }

        #endregion

        #region Properties

        /// <summary>Gets the device info.</summary>
        public FullDeviceInfo DeviceInfo { get; private set; }
        
        /// <summary>Gets the name of the cell.</summary>
        /// <value>The name of the cell.</value>
        public string CellName
        {
            get
            {
                return this.DeviceInfo.CellName;
            }
        }
        
        /// <summary>Gets the id of the cell.</summary>
        /// <value>The id of the cell.</value>
        public string CellId
        {
            get
            {
                // This cast assumes DeviceInfo is really a DeviceInfo instance; any other
                // FullDeviceInfo throws InvalidCastException.
                return this.DeviceInfo.CellId;
            }
        }

        /// <summary>Gets the display name.</summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get
            {
                // Unlike ToString in the other adapters, this uses the current culture.
                return string.Format("{0} - {1}", this.DeviceInfo.HostName, this.DeviceInfo.Name);
            }
        }
        
        /// <summary>Gets a value indicating whether this instance is online source.</summary>
        public bool IsOnlineSource { get; private set; }

        /// <summary>Gets or sets a value indicating whether this instance is currently available.</summary>
        public bool IsCurrentlyAvailable
        {
            get
            {
                return this.isCurrentlyAvailable;
            }
            
            set
            {
                // An unchanged value is ignored, so bindings are notified only on real
                // transitions.
                if (this.isCurrentlyAvailable == value)
                {
                    return;
                }

                this.isCurrentlyAvailable = value;
                this.FirePropertyChanged(() => this.IsCurrentlyAvailable);
            }
        }

        /// <summary>Gets or sets a value indicating whether the configurations from this source are loaded.</summary>
        public bool AreConfigurationsLoaded
        {
            get
            {
                return this.areConfigurationsLoaded;
            }

            set
            {
                if (this.areConfigurationsLoaded == value)
                {
                    return;
                }

                this.areConfigurationsLoaded = value;
                this.FirePropertyChanged(() => this.AreConfigurationsLoaded);
            }
        }
        #endregion

        #region Methods

        /// <summary>Returns a <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

        #endregion
    }
}
