/*
 * Converts between text such as "Ctrl+K, Ctrl+C" and a MultiKeyGesture. Commas separate the steps
 * and plus signs separate the parts of one step. In any letter case, Ctrl or Control, Alt, Shift,
 * and Win or Windows become modifiers. Any other part goes through the WPF KeyConverter with the
 * invariant culture. Converting back joins each step's text with a comma and a space.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace LanviTix.Programming.Ui.Input
{
    /// <summary>Converts "Ctrl+K, Ctrl+C" to a <see cref="MultiKeyGesture"/> and back.</summary>
    public class MultiKeyGestureConverter : TypeConverter
    {
        /// <summary>
        /// Shared instance for callers that need no context.
        /// </summary>
        public static readonly MultiKeyGestureConverter DefaultConverter = new MultiKeyGestureConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Empty and whitespace-only steps are dropped, so "Ctrl+K,, Ctrl+C" gives two steps.
            // Empty text gives a gesture with no steps, which Matches always rejects.
            var steps = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .Select(ParseStep)
                .ToArray();
            return new MultiKeyGesture(steps);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is MultiKeyGesture gesture)
            {
                return gesture.GetDisplayString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Builds one step by collecting modifier flags and keys. A part repeated, such as
        /// "Ctrl+Control", only sets its flag once.
        /// </summary>
        private static KeySequence ParseStep(string step)
        {
            var modifiers = ModifierKeys.None;
            var keys = new System.Collections.Generic.List<Key>();
            var keyConverter = new KeyConverter();
            foreach (var part in step.Split('+').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                switch (part.ToUpperInvariant())
                {
                    case "CTRL":
                    case "CONTROL":
                        modifiers |= ModifierKeys.Control;
                        break;
                    case "ALT":
                        modifiers |= ModifierKeys.Alt;
                        break;
                    case "SHIFT":
                        modifiers |= ModifierKeys.Shift;
                        break;
                    case "WIN":
                    case "WINDOWS":
                        modifiers |= ModifierKeys.Windows;
                        break;
                    default:
                        // A part that names no key makes KeyConverter throw, which fails the whole
                        // conversion. Several keys are allowed: "Ctrl+A+B" gives a step that
                        // matches Ctrl with either A or B.
                        keys.Add((Key)keyConverter.ConvertFromInvariantString(part));
                        break;
                }
            }

            return new KeySequence(modifiers, keys.ToArray());
        }
    }
}
