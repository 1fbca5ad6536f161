/*
 * Plain data holder that pairs an axis's lower and upper software bound on the actual object with
 * those on the compared object, keyed by Id. The debugger display shows them in degrees.
 */
namespace BelneVel.Diff.ViewModels.Contracts
{
    using System.Diagnostics;

    /// <summary>
    /// Class represents the software bound of one axis.
    /// </summary>
    [DebuggerDisplay("{Id} ({ActualLowerBound}° to {ActualUpperBound}°) <=> ({CompareLowerBound}° to {CompareUpperBound}°)")]
    public class SoftwareBound
    {
        public double ActualLowerBound { get; set; }

        public double ActualUpperBound { get; set; }

        public double CompareLowerBound { get; set; }

        public double CompareUpperBound { get; set; }

        public string Id { get; set; }
    }
}
