/*
 * Reports axis ranges in active axis-type monitoring spaces whose span from lower to upper bound
 * is below a required minimum. IsValid picks the spaces to check, and CheckAxisSpace walks each
 * axis whose reference allows position monitoring. For protected spaces, GetMinAxisBoundDistance
 * derives the minimum from the global axis velocity; other spaces use a fixed minimum per axis
 * kind. Every shortfall adds one normal result naming the space, the axis and the formatted
 * minimum.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.ViewModel.Helpers;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// Checks if the bounds for monitoring spaces are sufficient large. <see cref="IAxisSpacePlausibilityParameters"/>
    /// </summary>
    public class AxisSpacePlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// Supplies the spaces, the global velocities and the disabled-space value, all read again
        /// on each IsValid call.
        /// </summary>
        private readonly IAxisSpacePlausibilityParameters evaluationParameters;

        public AxisSpacePlausibility(IAxisSpacePlausibilityParameters axisSpacePlausibilityParameters)
        {
            if (axisSpacePlausibilityParameters == null)
            {
                throw new ArgumentNullException(nameof(axisSpacePlausibilityParameters));
            }

            this.evaluationParameters = axisSpacePlausibilityParameters;
        }

        public IList<IPlausibilityResult> IsValid()
        {
            var results = new List<IPlausibilityResult>();

            foreach (var space in this.evaluationParameters.MonitoringSpaces)
            {
                // A space is skipped, and yields no results, when its activation equals the
                // disabled value or its range type differs from its own axis-space type value.
                if (space.Activation.Value != this.evaluationParameters.DisabledSpaceValue && space.RangeType.Value == space.AxisSpaceType)
                {
                    this.CheckAxisSpace(space, results);
                }
            }

            return results;
        }

        private void CheckAxisSpace(ISafetyMonitoringSpace space, IList<IPlausibilityResult> errors)
        {
            foreach (var axis in space.Axes)
            {
                if (this.IsMonitoringEnabled(axis))
                {
                    double minBoundDistance;
                    if (space.IsProtectedSpace.CurrentBoolValue)
                    {
                        // The upper bound's accuracy sets the rounding of the minimum, so it
                        // matches the precision shown for the bound.
                        minBoundDistance = this.GetMinAxisBoundDistance(axis.AxisRef, axis.UpperBound.Accuracy);
                    }
                    else
                    {
                        minBoundDistance = axis.AxisRef.IsLinear ? 1.5 : 0.5;
                    }

                    // Example: on a linear axis in an unprotected space, bounds 10 and 11 span 1,
                    // which is below 1.5 and adds one result. A lower bound above the upper one
                    // gives a negative span and is reported too.
                    if (axis.UpperBound.Value - axis.LowerBound.Value < minBoundDistance)
                    {
                        var formattedDistanceString = FormatHelpers.ConcatValueUnit(minBoundDistance, axis.UpperBound.Unit);
                        errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_AxisRange_ValidBounds", space.Name, axis.AxisRef.Name, formattedDistanceString), PlausibilityType.Normal));
                    }
                }
            }
        }

        private double GetMinAxisBoundDistance(ISafetyAxis axis, int accuracy)
        {
            double velocity = axis.IsLinear ? this.evaluationParameters.GlobalAxisVelocityLinear : this.evaluationParameters.GlobalAxisVelocityRotational;
            // The summed cycle and jitter times are in milliseconds, hence the division by 1000.
            // Example: a velocity of 500 with the two times adding up to 12 gives 500 * 12 / 1000
            // = 6.
            double minBoundDistance = (velocity * (SafetyConfigConstants.InterpolationCycleTimeMilliSeconds + SafetyConfigConstants.InterpolationCycleJitterMilliSeconds)) / 1000d; // Unit is m and mm
            return SCHelpers.RoundUp(minBoundDistance, accuracy); // that has to occur after / 1000! roundup is also needed to ensure a minDistance > 0
        }

        private bool IsMonitoringEnabled(ISafetySingleAxisRange singleAxisRange)
        {
            // Ranges without an axis reference count as not monitored, so CheckAxisSpace never
            // reads AxisRef on them.
            return singleAxisRange.AxisRef != null && singleAxisRange.AxisRef.AllowsPositionMonitoring;
        }
    }
}
