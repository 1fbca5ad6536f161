/*
 * Checks that every enabled Cartesian monitoring space is at least the minimal size along X, Y and
 * Z. IsValid walks all monitoring spaces, skips the disabled and the non-Cartesian ones, and hands
 * each remaining space to the length, width and height checks. Each check appends an error to the
 * shared list when its dimension is too small. The error text carries the space name, a localized
 * dimension word read from Resources, the axis letter and the minimum with its unit.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides plausibility checks for monitoring spaces.
    /// </summary>
    public class MonitoringSpacesPlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// The parameters needed for the plausibility checks.
        /// </summary>
        private readonly IMonitoringSpacesPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringSpacesPlausibility"/> class.
        /// </summary>
        /// <param name="monitoringSpacesPlausibilityParameters">Parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed value is null.</exception>
        public MonitoringSpacesPlausibility(
            IMonitoringSpacesPlausibilityParameters monitoringSpacesPlausibilityParameters)
        {
            // Rejecting null here lets IsValid and the dimension checks use the parameters without
            // further null checks.
            if (monitoringSpacesPlausibilityParameters == null)
            {
                throw new ArgumentNullException("monitoringSpacesPlausibilityParameters");
            }

            this.evaluationParameters = monitoringSpacesPlausibilityParameters;
        }

        /// <summary>
        /// Determines if the plausibility of the given parameters is OK.
        /// </summary>
        /// <returns>
        /// Returns a list of occured plausibility errors. If no errors occured empty list is returned.
        /// </returns>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();
            foreach (var space in this.evaluationParameters.MonitoringSpaces)
            {
                // Both conditions must hold: a space whose Activation equals DisabledSpaceValue,
                // or whose RangeType differs from its own CartesianSpaceType, gets no dimension
                // check at all.
                if (space.Activation.Value != this.evaluationParameters.DisabledSpaceValue &&
                    space.RangeType.Value == space.CartesianSpaceType)
                {
                    // Called in X, Y, Z order, so a space too small in several directions adds up
                    // to three errors, in that order.
                    this.CheckForMinimalLength(space, errors);
                    this.CheckForMinimalWidth(space, errors);
                    this.CheckForMinimalHeight(space, errors);
                }
            }

            return errors;
        }

        private void CheckForMinimalHeight(ISafetyMonitoringSpace space, IList<IPlausibilityResult> errors)
        {
            // The comparison is strict: a height exactly equal to MinimalCartesianSpaceDimension
            // passes, and only a smaller one fails.
            if (space.Height < SafetyConfigConstants.MinimalCartesianSpaceDimension)
            {
                // The minimum is shown in the unit of ZMax, just as the length and width checks
                // use XMax and YMax.
                string minValue = FormatHelpers.ConcatValueUnit(SafetyConfigConstants.MinimalCartesianSpaceDimension, space.ZMax.Unit);
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_MonitoringSpace_MinDimension",
                            space.Name,
                            this.evaluationParameters.Resources.Strings["Height"],
                            "Z",
                            minValue),
                        PlausibilityType.Normal));
            }
        }

        private void CheckForMinimalLength(ISafetyMonitoringSpace space, IList<IPlausibilityResult> errors)
        {
            // Example: a Length below the minimum adds one Plausi_MonitoringSpace_MinDimension
            // error whose arguments are the space name, the localized word for Length, "X" and the
            // formatted minimum.
            if (space.Length < SafetyConfigConstants.MinimalCartesianSpaceDimension)
            {
                string minValue = FormatHelpers.ConcatValueUnit(SafetyConfigConstants.MinimalCartesianSpaceDimension, space.XMax.Unit);
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_MonitoringSpace_MinDimension",
                            space.Name,
                            this.evaluationParameters.Resources.Strings["Length"],
                            "X",
                            minValue),
                        PlausibilityType.Normal));
            }
        }

        private void CheckForMinimalWidth(ISafetyMonitoringSpace space, IList<IPlausibilityResult> errors)
        {
            // Width maps to the Y axis here; the axis letter passed in the error must stay in line
            // with the dimension word and the unit source YMax.
            if (space.Width < SafetyConfigConstants.MinimalCartesianSpaceDimension)
            {
                string minValue = FormatHelpers.ConcatValueUnit(SafetyConfigConstants.MinimalCartesianSpaceDimension, space.YMax.Unit);
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_MonitoringSpace_MinDimension",
                            space.Name,
                            this.evaluationParameters.Resources.Strings["Width"],
                            "Y",
                            minValue),
                        PlausibilityType.Normal));
            }
        }
    }
}
