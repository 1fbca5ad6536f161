/*
 * Contract that maps a FormattedText to a sequence of BackgroundInfo entries.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace BelneVel.Controls.ColorTextBox
{
    public interface IColorizer
    {
        IEnumerable<BackgroundInfo> Colorize(FormattedText formattedText);
    }
}
