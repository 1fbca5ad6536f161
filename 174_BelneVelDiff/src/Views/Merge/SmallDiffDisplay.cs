using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.Diff.Views.Merge
{
    /// <summary>
    /// Narrow overview beside the diff lists: shows where the visible part lies (VerticalOffset as a fraction).
    /// </summary>
    public class SmallDiffDisplay : UserControl
    {
        public Brush ChangedBrush { get; set; }

        public double VerticalOffset { get; set; }
    }
}
