using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using TelveVo.UX.Shared;

namespace LanviTix.Utils.Utilities
{
    /// <summary>
    /// Converter for returning shortcut from <see cref="BaseActionItem.AttachTo"/> as a string representation.
    /// </summary>
    public class ActionItemShortcutConverter : IValueConverter
    {
        /// <summary>
        /// Converts <paramref name="value"/> from <see cref="BaseActionItem"/> to its string representation.
        /// </summary>
        /// <param name="value">Action item of type <see cref="BaseActionItem"/>.</param>
        /// <param name="targetType">Type to convert to (String).</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns shortcut if successful. Otherwise returns null.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string attachTo = (value as BaseActionItem)?.AttachTo;

            // Null means no AttachTo at all, while an empty string means AttachTo was set but held
            // no key shortcut.
            return string.IsNullOrWhiteSpace(attachTo) ? null : GetShortcutFromAttachTo(attachTo);
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Does not return anything. Throws <see cref="NotSupportedException"/>.</returns>
        /// <exception cref="NotSupportedException">Operation is not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException($"Back conversion not supported.");
        }

        private string GetShortcutFromAttachTo(string attachTo)
        {
            // AttachTo holds entries separated by ';', as built by SetShortcut; the first entry
            // that yields a key gesture wins.
            var attachToEntries = attachTo.Split(';');
            foreach (var entry in attachToEntries)
            {
                if (TryGetShortcutFromAttachToEntry(entry, out var shortcut))
                {
                    return shortcut;
                }
            }

            return string.Empty;
        }

        private bool TryGetShortcutFromAttachToEntry(string entry, out string shortcut)
        {
            shortcut = null;

            if (!ShortcutParser.CanParse(entry))
            {
                return false;
            }

            var keybinding = ShortcutParser.ParseKeybinding(entry);
            // Entries that parse to a binding without a KeyGesture, such as a Click event, are
            // skipped.
            if (!(keybinding?.Gesture is KeyGesture keyGesture))
            {
                return false;
            }

            // The display text follows the current UI culture, so the same gesture can read
            // differently per locale.
            shortcut = keyGesture.GetDisplayStringForCulture(CultureInfo.CurrentCulture);

            return true;
        }
    }
}
