using BelneVel.Controls;
using System.Windows.Controls;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    /// <summary>
    ///     Container for point name
    /// </summary>
    public class PointNameContainer : TextBlockContainer
    {
    }
}
