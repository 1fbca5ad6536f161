/*
 * WPF user control for the version info view, with an empty constructor.
 */
namespace LanviTix.WoVIntegration.VersionInfo
{
    using System.Windows.Controls;

    public partial class LandaliaVersionInfoView : UserControl
    {
        public LandaliaVersionInfoView()
        {
        }
    }
}
