// Stand-in for the 3D host input API (the host program is not available here): only the members this code calls.
using System.Windows.Input;
using TelveVo.UX.Shared;

namespace TelveVo.UX.Input
{
    /// <summary>Turns a shortcut text such as "Ctrl+Shift+V" into a key binding that runs an action item.</summary>
    public static class ShortcutParser
    {
        public static KeyBinding ParseKeybinding(string shortcut, IActionItem action)
        {
            var binding = new KeyBinding { Command = new InputBindingTriggerEx(action) };
            if (!string.IsNullOrWhiteSpace(shortcut))
            {
                binding.Gesture = (KeyGesture)new KeyGestureConverter().ConvertFromInvariantString(shortcut.Trim());
            }

            return binding;
        }
    }
}
