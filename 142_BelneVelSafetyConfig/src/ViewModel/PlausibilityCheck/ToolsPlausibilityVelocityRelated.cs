using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// This class provides the plausibility checks for the tool data. <br/>
    /// Checks:
    /// <list type="bullet">
    /// <item>Spheres have a plausible radius to robot velocity</item>
    /// </list>
    /// </summary>
    public class ToolsPlausibilityVelocityRelated : IPlausibilityCheck
    {
        private readonly IToolsPlausibilityVelocityRelatedParameters evaluationParameters;

        /// <summary>
        /// Constructor for tool velocity plausibility check class.
        /// </summary>
        /// <param name="toolAtVelocityEvaluationParameters">Data needed to check the plausibility.</param>
        public ToolsPlausibilityVelocityRelated(IToolsPlausibilityVelocityRelatedParameters toolAtVelocityEvaluationParameters)
        {
            if (toolAtVelocityEvaluationParameters == null)
            {
                throw new ArgumentNullException("toolAtVelocityEvaluationParameters");
            }

            evaluationParameters = toolAtVelocityEvaluationParameters;
        }

        /// <inheritdoc/>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();
            // Only active tools and their enabled spheres are checked; this check adds no error
            // when no tool is active.
            var activeTools = evaluationParameters.Tools.Where(tool => tool.Activation.CurrentBoolValue).ToList();

            foreach (var currentTool in activeTools)
            {
                IsPlausibleSphereRadiusVelocityRelated(currentTool, errors);
            }

            return errors;
        }

        /// <summary>
        /// Gets the maximum cartesian velocity at which a tool sphere with the given radius is still effective.
        /// </summary>
        /// <param name="sphereRadius">Current sphere radius</param>
        /// <param name="accuracy">Accuracy digit count of the value.</param>
        /// <returns>Calculated velocity value rounded to accuracy.</returns>
        internal double GetMaxCartesianVelocityAtRadius(double sphereRadius, int accuracy)
        {
            // Rounded with the velocity's accuracy, because the result is reported as a velocity.
            return SCHelpers.RoundDown(sphereRadius * 2000d / SafetyConfigConstants.InterpolationCycleTimeMilliSeconds, accuracy);
        }

        /// <summary>
        /// With a cycle time of 4, velocity 1500 gives 1500 * 4 / 2000 = 3. The result uses the
        /// sphere radius's accuracy because it is compared with that radius.
        /// </summary>
        private double GetMinSphereRadiusAtVelocity(double maxVelocity, int accuracy)
        {
            var minRadius = SCHelpers.RoundUp(maxVelocity * SafetyConfigConstants.InterpolationCycleTimeMilliSeconds / 2000d, accuracy);
            return minRadius;
        }

        private void IsPlausibleSphereRadiusVelocityRelated(ISafetyTool tool, ICollection<IPlausibilityResult> errors)
        {
            // Check all tools
            var robotCartesianVelocity = evaluationParameters.CartesianVelocityGlobal;
            var enabledSpheres = tool.Spheres.Where(sphere => sphere.MonitoringEnabled.CurrentBoolValue);

            foreach (var sphere in enabledSpheres)
            {
                var minRadius = GetMinSphereRadiusAtVelocity(robotCartesianVelocity.Value, sphere.Radius.Accuracy);

                // Check sphere radius of all tools
                if (sphere.Radius.Value < minRadius)
                {
                    // Computed only for a failing sphere, to show in the message the highest
                    // velocity that this sphere's radius would allow.
                    var maxVelocity = FormatHelpers.ConcatValueUnit(GetMaxCartesianVelocityAtRadius(sphere.Radius.Value, robotCartesianVelocity.Accuracy), robotCartesianVelocity.Unit);

                    // There is an error for tools with spheres: error if the radius is out of limits
                    var minRadiusWithUnit = FormatHelpers.ConcatValueUnit(minRadius, sphere.Radius.Unit);
                    var args = new PlausibilityErrorInfo("Plausi_Tools_MinSphereRadius_VelocityRelated", tool.Name, sphere.SphereName, minRadiusWithUnit, maxVelocity);
                    errors.Add(new PlausibilityResult(args));
                }
            }
        }
    }
}
