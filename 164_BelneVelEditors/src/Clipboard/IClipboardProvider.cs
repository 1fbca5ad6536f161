/*
 * Exposes a clipboard manager together with a way to show it.
 */
using System.Windows;

namespace BelneVel.Editors.Clipboard
{
    public interface IClipboardProvider
    {
        IClipboardManager ClipboardManager { get; }

        void Show();
    }
}
