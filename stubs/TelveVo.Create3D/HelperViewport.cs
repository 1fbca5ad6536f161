// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Input;
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's 3D viewport control, with the position shown as focused and the pick (snap) mode.</summary>
    public partial class HelperViewport : System.Windows.FrameworkElement
    {
        /// <summary>The object shown as focused (hovered) in the 3D view.</summary>
        public static object FocusedPosition { get; set; }

        /// <summary>Whether a snap (pick) action runs in the 3D view.</summary>
        public static bool IsSnapModeEnabled { get; set; }

        /// <summary>Whether the running pick action may be aborted.</summary>
        public static bool CanPickAbortAction { get; set; }

        /// <summary>Whether the viewport takes the click as a double click (no viewport here: only a click count of two).</summary>
        public static bool ConsumeDoubleClick(MouseButtonEventArgs e) => e != null && e.ClickCount >= 2;

        /// <summary>The host's handler of modifier key changes in the viewport.</summary>
        public static Action<KeyEventArgs> OnModifierChange;
    }
}
