/*
 * Holds the text to format, a case-sensitivity flag, and foreground and background brushes, all
 * settable.
 */
using System.Windows.Media;

namespace BelneVel.Controls.ColorTextBox
{
    public interface IFormattingParameters
    {
        bool IsCaseSensitive { get; set; }

        string TextToFormat { get; set; }

        Brush Foreground { get; set; }

        Brush Background { get; set; }
    }
}
