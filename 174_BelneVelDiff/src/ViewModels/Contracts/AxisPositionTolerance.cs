/*
 * Plain data holder that pairs one axis's position and tolerance on the actual object with those
 * on the compared object, keyed by Id. The debugger display shows both pairs side by side.
 */
namespace BelneVel.Diff.ViewModels.Contracts
{
    using System.Diagnostics;

    /// <summary>
    /// Class represents the position tolerance of one axis.
    /// </summary>
    [DebuggerDisplay("{Id} ({ActualPosition}/{ActualTolerance}) <=> ({ComparePosition}/{CompareTolerance})")]
    public class AxisPositionTolerance
    {
        public double ActualPosition { get; set; }

        public double ActualTolerance { get; set; }

        public double ComparePosition { get; set; }

        public double CompareTolerance { get; set; }

        public string Id { get; set; }
    }
}
