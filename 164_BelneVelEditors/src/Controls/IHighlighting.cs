/*
 * Styling for a highlight; FontWeight and FontStyle are nullable, so a highlight can leave them
 * unset.
 */
using System.Windows;
using System.Windows.Media;

namespace BelneVel.Editors.Controls
{
    public interface IHighlighting
    {
        Brush Background { get; }

        Brush Foreground { get; }

        FontWeight? FontWeight { get; }

        FontStyle? FontStyle { get; }
    }
}
