/*
 * Recognises a shortcut made of several key chords pressed one after another. The gesture keeps
 * its progress between calls to Matches, and the converter attribute lets XAML text build it.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LanviTix.Programming.Ui.Input
{
    /// <summary>A shortcut of one or more key steps, e.g. "Ctrl+K, Ctrl+C".</summary>
    [TypeConverter(typeof(MultiKeyGestureConverter))]
    public class MultiKeyGesture : InputGesture
    {
        /// <summary>
        /// Index of the next expected step. It persists across calls, so one instance tracks one
        /// sequence at a time.
        /// </summary>
        private int matched;

        public MultiKeyGesture(params KeySequence[] keySequences)
        {
            KeySequences = keySequences ?? new KeySequence[0];
        }

        public KeySequence[] KeySequences { get; }

        public string GetDisplayString() => string.Join(", ", KeySequences.Select(s => s.ToString()));

        /// <summary>Matches when the key steps were pressed one after the other.</summary>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // Non-key input returns false without resetting progress.
            if (!(inputEventArgs is KeyEventArgs keyArgs) || KeySequences.Length == 0)
            {
                return false;
            }

            var step = KeySequences[matched];
            // Chords with Alt arrive as Key.System, with the real key in SystemKey.
            var key = keyArgs.Key == Key.System ? keyArgs.SystemKey : keyArgs.Key;
            // The held modifiers must equal the step's modifiers exactly. For example,
            // Ctrl+Shift+K does not match a Ctrl+K step.
            if (Keyboard.Modifiers == step.Modifiers && step.Keys.Contains(key))
            {
                matched++;
                if (matched == KeySequences.Length)
                {
                    matched = 0;
                    return true;
                }

                // Marks intermediate steps as handled so they trigger nothing else.
                keyArgs.Handled = true;
                return false;
            }

            // A wrong chord restarts from step zero, and that chord is not retried as a first
            // step.
            matched = 0;
            return false;
        }
    }
}
