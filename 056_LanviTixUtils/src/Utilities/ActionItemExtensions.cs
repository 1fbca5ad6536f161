using TelveVo.UX.Shared;

namespace LanviTix.Utils.Utilities
{
    /// <summary>
    /// <see cref="BaseActionItem"/> extensions.
    /// </summary>
    public static class ActionItemExtensions
    {
        /// <summary>
        /// Sets <see cref="BaseActionItem.AttachTo"/> property to contain a short cut.
        /// </summary>
        /// <param name="actionItem">Action item.</param>
        /// <param name="shortcut">Shortcut to set. Example values: "Ctrl + Y" or "Ctrl + Shift + S".</param>
        public static void SetShortcut(this BaseActionItem actionItem, string shortcut)
        {
            // A blank shortcut leaves only the plain "Execute" binding; otherwise the shortcut and
            // the Click event both run Execute.
            actionItem.AttachTo = string.IsNullOrWhiteSpace(shortcut) ? "Execute" : $"[Shortcut {FixShortcutString(shortcut)}] = [Action Execute];[Event Click] = [Action Execute]";
        }

        private static string FixShortcutString(string shortcut)
        {
            // Turns "Ctrl + Y" into "Control + Y"; other parts of the string are kept as given.
            return shortcut.Replace("Ctrl", "Control");
        }
    }
}
