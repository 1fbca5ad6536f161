// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Input;

namespace TelveVo.Create3D
{
    public partial class HelperViewport
    {
        /// <summary>Whether the viewport takes the click as a double click (no viewport here: only a click count of two).</summary>
        public static bool ConsumeDoubleClick(MouseButtonEventArgs e) => e != null && e.ClickCount >= 2;
    }
}
