// Stand-in for the remote desktop client ActiveX control (Windows ActiveX, not available here): only the members this code calls.
namespace MSTSCLib
{
    public interface IMsRdpClientAdvancedSettings
    {
        int ContainerHandledFullScreen { get; set; }
        bool SmartSizing { get; set; }
        bool PinConnectionBar { get; set; }
        bool DisplayConnectionBar { get; set; }
        string ClearTextPassword { set; }
        bool RedirectDrives { get; set; }
    }

    public interface IMsTscNonScriptable
    {
        string ClearTextPassword { set; }
    }

    public interface IMsRdpDriveCollection
    {
        void RescanDrives(bool dynRedir);
    }

    public interface IMsRdpClientNonScriptable4 : IMsTscNonScriptable
    {
        IMsRdpDriveCollection DriveCollection { get; }
        bool RedirectDynamicDevices { get; set; }
        bool RedirectDynamicDrives { get; set; }
        void NotifyRedirectDeviceChange(uint wParam, int lParam);
    }

    /// <summary>
    /// The control's object behind <c>GetOcx</c>: keeps the settings, redirects nothing.
    /// </summary>
    internal class MsRdpClientOcx : IMsRdpClientAdvancedSettings, IMsRdpClientNonScriptable4, IMsRdpDriveCollection
    {
        public int ContainerHandledFullScreen { get; set; }
        public bool SmartSizing { get; set; }
        public bool PinConnectionBar { get; set; }
        public bool DisplayConnectionBar { get; set; }
        public string ClearTextPassword { private get; set; }
        public bool RedirectDrives { get; set; }
        public IMsRdpDriveCollection DriveCollection => this;
        public bool RedirectDynamicDevices { get; set; }
        public bool RedirectDynamicDrives { get; set; }

        /// <summary>
        /// Empty in this stub; the real control acts on this device-change notice to redirect newly
        /// attached devices.
        /// </summary>
        public void NotifyRedirectDeviceChange(uint wParam, int lParam)
        {
        }

        /// <summary>
        /// Empty here; the real control rescans the local drives for redirection.
        /// </summary>
        public void RescanDrives(bool dynRedir)
        {
        }
    }
}
