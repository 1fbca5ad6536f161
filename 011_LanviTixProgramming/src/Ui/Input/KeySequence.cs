using System.Linq;
using System.Windows.Input;

namespace LanviTix.Programming.Ui.Input
{
    /// <summary>One step of a multi-key shortcut: modifiers held while the keys are pressed.</summary>
    public class KeySequence
    {
        public KeySequence(ModifierKeys modifiers, params Key[] keys)
        {
            Modifiers = modifiers;
            Keys = keys ?? new Key[0];
        }

        public ModifierKeys Modifiers { get; }

        public Key[] Keys { get; }

        /// <summary>The step as text, e.g. "Ctrl+Shift+K".</summary>
        public override string ToString()
        {
            var parts = new[] { ModifierKeys.Control, ModifierKeys.Alt, ModifierKeys.Shift, ModifierKeys.Windows }
                .Where(m => (Modifiers & m) == m)
                .Select(m => m == ModifierKeys.Control ? "Ctrl" : m == ModifierKeys.Windows ? "Win" : m.ToString())
                .Concat(Keys.Select(k => k.ToString()));
            return string.Join("+", parts);
        }
    }
}
