using BelneVel.Contracts;

namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using Contracts.DeviceInfoService;
    using KrcOnline.ViewModel;

    /// <summary>
    /// View model for project info tab card.
    /// </summary>
    public class ProjectInfoViewModel : ViewModelBase
    {
        private readonly ControllerSystemInfoLine owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectInfoViewModel"/> class. 
        /// </summary>
        /// <param name="owner">The owning view model.</param>
        public ProjectInfoViewModel(ControllerSystemInfoLine owner)
            : base(owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets the project name.</summary>
        public override string DisplayName => this.owner.DeviceInfo.CurrentProjectName;

        /// <summary>Gets the version.</summary>
        public Version Version => this.owner.DeviceInfo.CurrentProjectVersion;

        /// <summary>
        /// Updates the project information.
        /// </summary>
        /// <param name="oldFdi">The old device info.</param>
        /// <param name="newFdi">The new device info.</param>
        public void Update(FullDeviceInfo oldFdi, FullDeviceInfo newFdi)
        {
            // Only changed fields raise notifications. The getters read the owner's DeviceInfo, so
            // this is only useful once the owner holds newFdi.
            if (oldFdi.CurrentProjectName != newFdi.CurrentProjectName)
            {
                this.OnPropertyChanged(nameof(this.DisplayName));
            }

            if (oldFdi.CurrentProjectVersion != newFdi.CurrentProjectVersion)
            {
                this.OnPropertyChanged(nameof(this.Version));
            }
        }
    }
}
