/*
 * Collects, from the configuration view model, the feature data and axis data that the
 * braking-before-restricted-areas check reads.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    public class BrakeBeforeRestrictedAreasPlausibilityParameters : IBrakeBeforeRestrictedAreasPlausibilityParameters
    {
        public BrakeBeforeRestrictedAreasPlausibilityParameters([NotNull] ISafetyConfigBaseVM viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // The references are taken once here, so replacing these objects on the view model
            // later is not seen by this instance.
            this.BrakeBeforeRestrictedAreasData = viewModel.BrakeBeforeRestrictedAreasData;
            this.AxisData = viewModel.AxisData;
        }

        public ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData { get; }

        public ISafetyAxisData AxisData { get; }
    }
}
