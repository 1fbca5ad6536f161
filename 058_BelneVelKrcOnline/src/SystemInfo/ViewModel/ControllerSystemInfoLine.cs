namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using Contracts.DeviceInfoService;
    using KrcOnline.ViewModel;

    /// <summary>
    /// One controller in the system info editor: its device info and its polled state.
    /// </summary>
    public class ControllerSystemInfoLine : ViewModelBase
    {
        public ControllerSystemInfoLine(IViewModel parent, FullDeviceInfo deviceInfo)
            : base(parent)
        {
            this.DeviceInfo = deviceInfo;
            this.ControllerState = new ControllerStateViewModel(this);
        }

        public FullDeviceInfo DeviceInfo { get; }

        public ControllerStateViewModel ControllerState { get; }

        public ControllerInfoViewModel ControllerInfo => this.controllerInfo ?? (this.controllerInfo = new ControllerInfoViewModel(this));

        public InstalledOptionsViewModel InstalledOptions => this.installedOptions ?? (this.installedOptions = new InstalledOptionsViewModel(this));

        public ProjectInfoViewModel ProjectInfo => this.projectInfo ?? (this.projectInfo = new ProjectInfoViewModel(this));

        public RobotInfoViewModel RobotInfo => this.robotInfo ?? (this.robotInfo = new RobotInfoViewModel(this));

        private ControllerInfoViewModel controllerInfo;
        private InstalledOptionsViewModel installedOptions;
        private ProjectInfoViewModel projectInfo;
        private RobotInfoViewModel robotInfo;
    }
}
