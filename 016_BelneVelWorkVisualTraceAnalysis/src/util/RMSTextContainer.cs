using BelneVel.Controls;
using System.Windows.Controls;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    ///     Container for RMS Text
    /// </summary>
    public class RMSTextContainer : TextBlockContainer
    {
    }
}
