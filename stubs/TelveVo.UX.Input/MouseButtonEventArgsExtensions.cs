// Stand-in for the 3D host input handling (part of the host program, not available here): only the members this code calls.
using System.Windows.Input;

namespace TelveVo.UX.Input
{
    /// <summary>Mouse helpers of the host's viewport.</summary>
    public static class MouseButtonEventArgsExtensions
    {
        /// <summary>Whether the press is the second click of a double click (which the viewport takes).</summary>
        public static bool ConsumeDoubleClick(this MouseButtonEventArgs e) => e != null && e.ClickCount >= 2;
    }
}
