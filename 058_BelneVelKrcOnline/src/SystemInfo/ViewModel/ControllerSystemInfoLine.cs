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
    }
}
