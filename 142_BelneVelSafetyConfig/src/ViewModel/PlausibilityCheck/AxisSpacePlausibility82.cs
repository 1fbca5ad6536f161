/*
 * Reports axis ranges in active axis-type monitoring spaces whose span between lower and upper
 * bound is below a required minimum. IsValid selects the spaces, and CheckAxisSpace tests each
 * range whose own monitoring flag is set. Protected spaces take the minimum from
 * GetMinAxisBoundDistance, based on the global velocity for the axis kind, while other spaces use
 * a fixed value per kind. Each shortfall adds one normal result carrying the space name, the axis
 * name and the formatted minimum.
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
    public class AxisSpacePlausibility82 : IPlausibilityCheck
    {
        private readonly IAxisSpacePlausibilityParameters evaluationParameters;

        public AxisSpacePlausibility82(IAxisSpacePlausibilityParameters axisSpacePlausibilityParameters)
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
                // Only spaces that are not disabled and whose range type equals their axis-space
                // type value are checked; the rest produce nothing.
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
                        minBoundDistance = this.GetMinAxisBoundDistance(axis.AxisRef, axis.UpperBound.Accuracy);
                    }
                    else
                    {
                        minBoundDistance = axis.AxisRef.IsLinear ? 1.5 : 0.5;
                    }

                    // Example: a rotational axis in an unprotected space with bounds 0 and 0.4
                    // spans 0.4, which is below 0.5 and is reported. Inverted bounds give a
                    // negative span and are reported as well.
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
            // The minimum is the distance covered in two interpolation cycles, converted from
            // milliseconds by dividing by 1000. Example: a velocity of 300 with a cycle time of 4
            // gives 300 * 2 * 4 / 1000 = 2.4.
            double minBoundDistance = (velocity * 2d * SafetyConfigConstants.InterpolationCycleTimeMilliSeconds) / 1000d; // Unit is m and mm
            // Rounds up to whole units whatever the bound's accuracy, so 2.4 becomes 3 and 0.2
            // becomes 1.
            return Math.Ceiling(minBoundDistance); // ensure a value greater than zero
        }

        private bool IsMonitoringEnabled(ISafetySingleAxisRange singleAxisRange)
        {
            // Whether a range is checked depends solely on its own enabled flag, not on properties
            // of the referenced axis.
            return singleAxisRange.MonitoringEnabled.CurrentBoolValue;
        }
    }
}
