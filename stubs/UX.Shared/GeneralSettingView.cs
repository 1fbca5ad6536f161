// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The view of the host's general settings page (General_Options_Backstage) in the options backstage; the integration adds rows to it.</summary>
    public class GeneralSettingView : UserControl
    {
    }
}
