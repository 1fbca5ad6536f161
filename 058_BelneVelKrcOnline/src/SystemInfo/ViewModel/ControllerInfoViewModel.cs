namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using Contracts.DeviceInfoService;
    using KrcOnline.ViewModel;

    /// <summary>
    /// View model for controller info tab card.
    /// </summary>
    public class ControllerInfoViewModel : ViewModelBase
    {
        private readonly ControllerSystemInfoLine owner;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerInfoViewModel"/> class. 
        /// </summary>
        /// <param name="owner">The owning view model.</param>
        public ControllerInfoViewModel(ControllerSystemInfoLine owner) 
            : base(owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets the address.</summary>
        public string Address => this.owner.DeviceInfo.BaseAddress;

        /// <summary>Gets the controller name.</summary>
        public override string DisplayName => this.owner.DeviceInfo.HostName;

        /// <summary>Gets the type.</summary>
        public string Type => this.owner.DeviceInfo.Type;

        /// <summary>Gets the version.</summary>
        public string Version
        {
            get
            {
                FullDeviceInfo deviceInfo = this.owner.DeviceInfo;
                // A null appendix shows the firmware version alone. Otherwise the two are joined
                // by a space, for example "8.3" and "B" give "8.3 B".
                return deviceInfo.FirmwareVersionAppendix == null ? deviceInfo.FirmwareVersion : deviceInfo.FirmwareVersion + " " + deviceInfo.FirmwareVersionAppendix;
            }
        }

        /// <summary>
        /// Updates the controller information.
        /// </summary>
        /// <param name="oldFdi">The old device info.</param>
        /// <param name="newFdi">The new device info.</param>
        public void Update(FullDeviceInfo oldFdi, FullDeviceInfo newFdi)
        {
            // A notification is raised only for fields that differ between the old and new device
            // info. The getters then read the owner's current info.
            if (oldFdi.HostName != newFdi.HostName)
            {
                this.OnPropertyChanged(nameof(this.DisplayName));
            }

            if (oldFdi.BaseAddress != newFdi.BaseAddress)
            {
                this.OnPropertyChanged(nameof(this.Address));
            }

            if (oldFdi.Type != newFdi.Type)
            {
                this.OnPropertyChanged(nameof(this.Type));
            }

            if (oldFdi.Version != newFdi.Version)
            {
                this.OnPropertyChanged(nameof(this.Version));
            }
        }
    }
}
