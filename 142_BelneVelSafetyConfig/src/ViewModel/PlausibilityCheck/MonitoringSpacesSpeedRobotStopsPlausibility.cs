/*
 * Flags each monitoring space that is not disabled, has stop at boundaries switched on, and has
 * its maximum velocity set to apply while the space is violated. Every space is examined, whatever
 * its range type, and each match adds one normal-priority error.
 */
using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesSpeedRobotStopsPlausibility : IPlausibilityCheck
    {
        private readonly IMonitoringSpacesSpeedRobotStopsPlausibilityParameters evaluationParameters;

        public MonitoringSpacesSpeedRobotStopsPlausibility(IMonitoringSpacesSpeedRobotStopsPlausibilityParameters plausibilityParameters)
        {
            if (plausibilityParameters == null)
            {
                throw new ArgumentNullException(nameof(plausibilityParameters));
            }

            this.evaluationParameters = plausibilityParameters;
        }

        /// <summary>
        /// Returns a new list on each call, holding one entry per offending space and none when no
        /// space matches.
        /// </summary>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();

            // The disabled value comes from the parameters, so any other activation value counts
            // as active for this test.
            foreach (var space in this.evaluationParameters.MonitoringSpaces)
            {
                // Aktiv == aktiv oder nur aktiv wenn Zelle überwacht wird
                if (space.Activation.Value != this.evaluationParameters.DisabledSpaceValue && space.StopAtBoundaries.CurrentBoolValue && space.MaximumVelocityValidIf.Value == this.evaluationParameters.VMaxValidIfSpaceViolated)
                {
                    // Roboter Stillstand an Grenzen bei Überwachungsraum aktiv muss deaktivier sein wenn VMax-Geschwindigkeit gültig wenn Raum verletzt ist
                    errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SpaceMon_CheckSpeedRobotStops", new[] { space.Name, space.StopAtBoundaries.Label }), PlausibilityType.Normal));
                }
            }

            return errors;
        }
    }
}
