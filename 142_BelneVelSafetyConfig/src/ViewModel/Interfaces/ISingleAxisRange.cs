/*
 * Extends ISafetySingleAxisRange with an axis number and with lower and upper bounds kept
 * separately as linear and rotatory values. It adds reset calls and, for each bound, a touch-up
 * call that returns a bool.
 */
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISingleAxisRange : ISafetySingleAxisRange
    {
        IUIntValueData AxisNumber { get; }

        IDoubleValueData LowerBoundLinear { get; }

        IDoubleValueData LowerBoundRotatory { get; }

        IDoubleValueData UpperBoundLinear { get; }

        IDoubleValueData UpperBoundRotatory { get; }
        void ResetIfUnused();

        void ResetValues();

        bool TouchUpLowerBound();

        bool TouchUpUpperBound();
    }
}
