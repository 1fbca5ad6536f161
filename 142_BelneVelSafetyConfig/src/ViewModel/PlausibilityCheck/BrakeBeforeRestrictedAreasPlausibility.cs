/*
 * Checks whether braking before restricted areas may be enabled given the drives of the configured
 * axes. IsValid returns nothing when the feature is off; otherwise it reports each machine that
 * has at least one real, non-simulated drive without ramp-stop approval. The same search serves
 * the static ContainsNotApprovedBreakingBeforeAxes, which only asks whether any such machine
 * exists.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    public class BrakeBeforeRestrictedAreasPlausibility : IPlausibilityCheck
    {
        private readonly IBrakeBeforeRestrictedAreasPlausibilityParameters evaluationParameters;

        public BrakeBeforeRestrictedAreasPlausibility(IBrakeBeforeRestrictedAreasPlausibilityParameters brakeBeforeRestrictedAreasPlausibilityParameters)
        {
            if (brakeBeforeRestrictedAreasPlausibilityParameters == null)
            {
                throw new ArgumentNullException(nameof(brakeBeforeRestrictedAreasPlausibilityParameters));
            }

            this.evaluationParameters = brakeBeforeRestrictedAreasPlausibilityParameters;
        }

        public IList<IPlausibilityResult> IsValid()
        {
            var results = new List<IPlausibilityResult>();

            // With the feature deactivated, approval of the drives does not matter and the list
            // stays empty.
            if (!this.evaluationParameters.BrakeBeforeRestrictedAreasData.IsActivated)
            {
                return results;
            }

            var machinesWithNotApprovedRampStops = GetMachinesWithNotApprovedRampStops(this.evaluationParameters.AxisData.Axes);
            foreach (var machine in machinesWithNotApprovedRampStops)
            {
                // One result per distinct machine name, in the order the machines first appear
                // among the axes.
                results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_BrakingBeforeRestrictedAreasNotAllowed", machine), PlausibilityType.Normal));
            }

            return results;
        }

        public static bool ContainsNotApprovedBreakingBeforeAxes([NotNull] IEnumerable<ISafetyAxis> axes)
        {
            // Any stops at the first machine found, so the rest of the axes are not scanned.
            return GetMachinesWithNotApprovedRampStops(axes).Any();
        }

        /// <summary>
        /// Being an iterator, this method checks for null only when enumeration starts, not at the
        /// call.
        /// </summary>
        private static IEnumerable<string> GetMachinesWithNotApprovedRampStops([NotNull] IEnumerable<ISafetyAxis> axes)
        {
            var notApprovedMachines = new HashSet<string>();
            if (axes == null)
            {
                throw new ArgumentNullException(nameof(axes));
            }

            foreach (var axis in axes)
            {
                // Axes that are not internal axes, have no drive, or are simulated are ignored and
                // can never cause a result.
                if (!(axis is ISafetyAxisInternal internalAxis) || internalAxis.Drive == null || internalAxis.IsSimulatedAxis)
                {
                    continue;
                }

                if (!internalAxis.Drive.RampStopApproved)
                {
                    string machineName = internalAxis.Drive.MachineName;
                    // The set makes sure a machine with several unapproved drives is yielded only
                    // once.
                    if (!notApprovedMachines.Contains(machineName))
                    {
                        notApprovedMachines.Add(machineName);
                        yield return machineName;
                    }
                }
            }
        }
    }
}
