// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Input;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// Reads the key binding of one message binding entry such as "[Shortcut Ctrl+S] = [Action Execute]".
    /// </summary>
    public static class ShortcutParser
    {
        private const string Prefix = "[Shortcut ";

        public static bool CanParse(string entry)
        {
            return entry != null && entry.Trim().StartsWith(Prefix) && entry.IndexOf(']') > 0;
        }

        public static KeyBinding ParseKeybinding(string entry)
        {
            var text = entry.Trim();
            var gestureText = text.Substring(Prefix.Length, text.IndexOf(']') - Prefix.Length).Trim();
            var gesture = (KeyGesture)new KeyGestureConverter().ConvertFromInvariantString(gestureText);
            return new KeyBinding { Gesture = gesture };
        }
    }
}
