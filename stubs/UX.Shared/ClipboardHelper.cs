// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's clipboard notifications: views that paste listen here.</summary>
    public class ClipboardHelper
    {
        public static ClipboardHelper Self { get; } = new ClipboardHelper();

        /// <summary>Raised when a view has put something on the clipboard; the sender is that view.</summary>
        public event EventHandler ClipboardChanged;

        public void RaiseClipboardChanged(object source)
        {
            ClipboardChanged?.Invoke(source, EventArgs.Empty);
        }
    }
}
