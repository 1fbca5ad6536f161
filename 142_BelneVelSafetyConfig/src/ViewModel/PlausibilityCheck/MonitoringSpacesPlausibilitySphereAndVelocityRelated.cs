/*
 * Checks that every active, protected Cartesian monitoring space is large enough for each
 * monitored sphere of each active tool at the global Cartesian velocity. IsValid picks the spaces,
 * tools and spheres. CheckEverySpaceDimension then tests length, width and height against a
 * minimum size. The three static helpers are rearrangements of one relation: velocity × (cycle
 * time + jitter) = 2000 × radius + 1000 × space. When a dimension is too small, the message
 * reports the required space size together with the largest velocity and smallest sphere radius
 * that would fit the current size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Helpers;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesPlausibilitySphereAndVelocityRelated : IPlausibilityCheck
    {
        /// <summary>
        /// Supplies the spaces, tools, global velocity, resources and the disabled activation
        /// value; it is read afresh on every IsValid call.
        /// </summary>
        private readonly IMonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters evaluationParameters;

        public MonitoringSpacesPlausibilitySphereAndVelocityRelated(IMonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters monitoringSpacesPlausibilityAtVelocityParameters)
        {
            if (monitoringSpacesPlausibilityAtVelocityParameters == null)
            {
                throw new ArgumentNullException(nameof(monitoringSpacesPlausibilityAtVelocityParameters));
            }

            this.evaluationParameters = monitoringSpacesPlausibilityAtVelocityParameters;
        }

        /// <summary>
        /// Returns a new list on each call, empty when nothing is too small; a call can yield up to
        /// three entries for each space, tool and sphere combination.
        /// </summary>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();

            // Only Cartesian spaces marked as protected are tested; axis spaces and unprotected
            // spaces never produce this error.
            var spaceMonitorings = this.evaluationParameters
                                       .MonitoringSpaces
                                       .Where(space => space.RangeType.Value == space.CartesianSpaceType)
                                       .Where(space => space.IsProtectedSpace.CurrentBoolValue);

            foreach (var space in spaceMonitorings)
            {
                // A space whose activation equals the disabled value is skipped, whatever its type
                // or protection flag.
                if (space.Activation.Value != this.evaluationParameters.DisabledSpaceValue)
                {
                    // Combines every active tool with every sphere that has monitoring enabled, so
                    // inactive tools and unmonitored spheres are ignored.
                    this.evaluationParameters.Tools.Where(tool => tool.Activation.CurrentBoolValue).ForEach(activeTool =>
                    {
                        activeTool.Spheres.Where(sphere => sphere.MonitoringEnabled.CurrentBoolValue).ForEach(toolSphere =>
                        {
                            CheckEverySpaceDimension(space, activeTool, toolSphere, errors);
                        });
                    });
                }
            }

            return errors;
        }

        /// <summary>
        /// Largest velocity at which a sphere of this radius still fits the given space size; it is
        /// rounded down so the reported limit never exceeds the exact value. Example with cycle
        /// plus jitter of 10: radius 0.05, space 2.9 gives (100 + 2900) / 10 = 300.
        /// </summary>
        private static double GetMaxCartesianVelocityAtRadiusAndSpace(double sphereRadius, double minSpace, int accuracy)
        {
            return
                SCHelpers.RoundDown(
                ((sphereRadius * 2000.0) + (minSpace * 1000.0)) / (SafetyConfigConstants.InterpolationCycleTimeMilliSeconds + SafetyConfigConstants.InterpolationCycleJitterMilliSeconds),
                accuracy);
        }

        /// <summary>
        /// Smallest space size for this radius and velocity, rounded up. Example with cycle plus
        /// jitter of 10: radius 0.05, velocity 300 gives (3000 − 100) / 1000 = 2.9. A large radius
        /// can make the result zero or negative, and then no size is flagged.
        /// </summary>
        private static double GetMinCartesianSpaceForSphereAndVelocity(double radius, double maxVelocity, int accuracy)
        {
            return
                SCHelpers.RoundUp(
                ((maxVelocity * (SafetyConfigConstants.InterpolationCycleTimeMilliSeconds + SafetyConfigConstants.InterpolationCycleJitterMilliSeconds)) - (2000.0 * radius)) / 1000.0,
                accuracy);
        }

        /// <summary>
        /// Smallest sphere radius that keeps the given space size valid at this velocity, rounded
        /// up. With the same numbers (velocity 300, space 2.9, cycle plus jitter 10) it gives (3000
        /// − 2900) / 2000 = 0.05.
        /// </summary>
        private static double GetMinSphereRadiusAtVelocityAndSpace(double maxVelocity, double minSpace, int accuracy)
        {
            return
                SCHelpers.RoundUp(
                ((maxVelocity * (SafetyConfigConstants.InterpolationCycleTimeMilliSeconds + SafetyConfigConstants.InterpolationCycleJitterMilliSeconds)) - (minSpace * 1000.0)) / 2000.0,
                accuracy);
        }

        /// <summary>
        /// Tests the three dimensions one after another and adds a separate error for each
        /// dimension that is too small. It writes only into the list it is passed.
        /// </summary>
        private void CheckEverySpaceDimension(
            BelneVel.Interfaces.Safety.ISafetyMonitoringSpace space,
            BelneVel.Interfaces.Safety.ISafetyTool tool,
            BelneVel.Interfaces.Safety.ISafetyToolSphere sphere,
            IList<IPlausibilityResult> errors)
        {
            // One global velocity is used for every space and sphere; its accuracy and unit shape
            // the reported maximum velocity.
            var velocity = this.evaluationParameters.CartesianVelocityGlobal;
            string minSpaceText;
            string maxVelocityText;
            string minRadiusText;

            // Length is compared with a minimum rounded to the accuracy of XMax, and reported in
            // XMax's unit. Width uses YMax in the same way, and height uses ZMax.
            var minSpace = GetMinCartesianSpaceForSphereAndVelocity(sphere.Radius.Value, velocity.Value, space.XMax.Accuracy);
            if (space.Length < minSpace)
            {
                minSpaceText = FormatHelpers.ConcatValueUnit(minSpace, space.XMax.Unit);
                maxVelocityText = FormatHelpers.ConcatValueUnit(
                    GetMaxCartesianVelocityAtRadiusAndSpace(sphere.Radius.Value, space.Length, velocity.Accuracy),
                    velocity.Unit);
                minRadiusText = FormatHelpers.ConcatValueUnit(
                    GetMinSphereRadiusAtVelocityAndSpace(velocity.Value, space.Length, sphere.Radius.Accuracy),
                    sphere.Radius.Unit);
                // Message arguments in order: space name, localized dimension label, axis letter,
                // minimum size, sphere name, tool name, minimum radius, maximum velocity.
                errors.Add(new PlausibilityResult(
                    new PlausibilityErrorInfo(
                        "Plausi_MonitoringSpace_MinDimension_SphereAndVelocityRelated",
                        new[] { space.Name, this.evaluationParameters.Resources.Strings["Length"], "X", minSpaceText, sphere.SphereName, tool.Name, minRadiusText, maxVelocityText }),
                    PlausibilityType.Normal));
            }

            // Same test for the Y dimension, using width.
            minSpace = GetMinCartesianSpaceForSphereAndVelocity(sphere.Radius.Value, velocity.Value, space.YMax.Accuracy);
            if (space.Width < minSpace)
            {
                minSpaceText = FormatHelpers.ConcatValueUnit(minSpace, space.YMax.Unit);
                maxVelocityText = FormatHelpers.ConcatValueUnit(
                    GetMaxCartesianVelocityAtRadiusAndSpace(sphere.Radius.Value, space.Width, velocity.Accuracy),
                    velocity.Unit);
                minRadiusText = FormatHelpers.ConcatValueUnit(
                    GetMinSphereRadiusAtVelocityAndSpace(velocity.Value, space.Width, sphere.Radius.Accuracy),
                    sphere.Radius.Unit);
                errors.Add(new PlausibilityResult(
                    new PlausibilityErrorInfo(
                        "Plausi_MonitoringSpace_MinDimension_SphereAndVelocityRelated",
                        new[] { space.Name, this.evaluationParameters.Resources.Strings["Width"], "Y", minSpaceText, sphere.SphereName, tool.Name, minRadiusText, maxVelocityText }),
                    PlausibilityType.Normal));
            }

            // Same test for the Z dimension, using height.
            minSpace = GetMinCartesianSpaceForSphereAndVelocity(sphere.Radius.Value, velocity.Value, space.ZMax.Accuracy);
            if (space.Height < minSpace)
            {
                minSpaceText = FormatHelpers.ConcatValueUnit(minSpace, space.ZMax.Unit);
                maxVelocityText = FormatHelpers.ConcatValueUnit(
                    GetMaxCartesianVelocityAtRadiusAndSpace(sphere.Radius.Value, space.Height, velocity.Accuracy),
                    velocity.Unit);
                minRadiusText = FormatHelpers.ConcatValueUnit(
                    GetMinSphereRadiusAtVelocityAndSpace(velocity.Value, space.Height, sphere.Radius.Accuracy),
                    sphere.Radius.Unit);
                errors.Add(new PlausibilityResult(
                    new PlausibilityErrorInfo(
                        "Plausi_MonitoringSpace_MinDimension_SphereAndVelocityRelated",
                        new[] { space.Name, this.evaluationParameters.Resources.Strings["Height"], "Z", minSpaceText, sphere.SphereName, tool.Name, minRadiusText, maxVelocityText }),
                    PlausibilityType.Normal));
            }
        }
    }
}
