// Stand-in for the remote desktop client ActiveX control (Windows ActiveX, not available here): only the members this code calls.
namespace AxMSTSCLib
{
    /// <summary>
    /// The version 6 remote desktop client control; connects to nothing.
    /// </summary>
    public class AxMsRdpClient6NotSafeForScripting : AxMsRdpClientNotSafeForScripting
    {
        public MSTSCLib.IMsRdpClientAdvancedSettings AdvancedSettings7 => this.AdvancedSettings2;
    }
}
