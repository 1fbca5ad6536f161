namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using Contracts.DeviceInfoService;
    using KrcOnline.ViewModel;

    /// <summary>
    /// View model for robot info tab card.
    /// </summary>
    public class RobotInfoViewModel : ViewModelBase
    {
        private readonly ControllerSystemInfoLine owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotInfoViewModel"/> class. 
        /// </summary>
        /// <param name="owner">The owning view model.</param>
        public RobotInfoViewModel(ControllerSystemInfoLine owner)
            : base(owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets the axis count.</summary>
        public int AxisCount => this.owner.DeviceInfo.RoboterAxesCount;

        /// <summary>Gets the robot description.</summary>
        public string Description => this.owner.DeviceInfo.Description;

        /// <summary>Gets the robot name.</summary>
        public override string DisplayName => this.owner.DeviceInfo.Name;

        /// <summary>Gets the external axis count.</summary>
        public int ExternalAxisCount => this.owner.DeviceInfo.ExternalAxesCount;

        /// <summary>Gets the serial number.</summary>
        public string SerialNumber => this.owner.DeviceInfo.Serialnumber;
        
        /// <summary>Gets the type.</summary>
        public string Type => this.owner.DeviceInfo.RoboterType;

        /// <summary>
        /// Updates the controller information.
        /// </summary>
        /// <param name="oldFdi">The old device info.</param>
        /// <param name="newFdi">The new device info.</param>
        public void Update(FullDeviceInfo oldFdi, FullDeviceInfo newFdi)
        {
            // One notification is raised per changed field. Description has no comparison here, so
            // a change to it alone raises nothing.
            if (oldFdi.Name != newFdi.Name)
            {
                // The robot name is bound through DisplayName, so a change to Name is raised under
                // that property name.
                this.OnPropertyChanged(nameof(this.DisplayName));
            }

            if (oldFdi.RoboterAxesCount != newFdi.RoboterAxesCount)
            {
                this.OnPropertyChanged(nameof(this.AxisCount));
            }

            if (oldFdi.ExternalAxesCount != newFdi.ExternalAxesCount)
            {
                this.OnPropertyChanged(nameof(this.ExternalAxisCount));
            }

            if (oldFdi.Serialnumber != newFdi.Serialnumber)
            {
                this.OnPropertyChanged(nameof(this.SerialNumber));
            }

            if (oldFdi.RoboterType != newFdi.RoboterType)
            {
                this.OnPropertyChanged(nameof(this.Type));
            }
        }
    }
}
