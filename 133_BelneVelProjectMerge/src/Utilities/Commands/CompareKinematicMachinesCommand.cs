/*
 * Compares two kinematic machines through the compare service while showing application progress.
 * A display name is built from whichever machines are present and wrapped into start and finish
 * progress texts. Those texts feed a progress reporter that lives only for the comparison call.
 * The reporter, an access-rights handling mode and the access rights manager from the service
 * provider are bundled into the compare options.
 */
using System;
using System.Globalization;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.ProjectMerge.Properties;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;

namespace BelneVel.ProjectMerge.Utilities.Commands
{
    /// <summary>
    /// Command to compare two kinematic machines.
    /// </summary>
    public class CompareKinematicMachinesCommand
    {
        private readonly ICompareService compareService;
        private readonly IProgress progress;
        private readonly IServiceProvider serviceProvider;
        private readonly IUIFramework2 uiFramework2;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareKinematicMachinesCommand" /> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="uiFramework2">The UI framework2.</param>
        /// <param name="compareService">The compare service.</param>
        public CompareKinematicMachinesCommand(
          IServiceProvider serviceProvider,
          IProgress progress,
          IUIFramework2 uiFramework2,
          ICompareService compareService)
        {
            this.serviceProvider = serviceProvider;
            this.progress = progress;
            this.uiFramework2 = uiFramework2;
            this.compareService = compareService;
        }
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>Comparison result.</returns>
        public IComparisonResult Execute(IKinematicMachine actualMachine, IKinematicMachine compareMachine)
        {
            // Stays empty when both machines are null, so both progress texts then end with the
            // resource text followed by a single space.
            string name = string.Empty;
            if (actualMachine == null && compareMachine != null)
            {
                name = compareMachine.DisplayName;
            }

            if (actualMachine != null && compareMachine == null)
            {
                name = actualMachine.DisplayName;
            }

            if (actualMachine != null && compareMachine != null)
            {
                // With both machines present the name joins them; display names "R1" and "R2" give
                // "R1 with R2". The two earlier branches cover the one-sided cases.
                name = string.Format(CultureInfo.InvariantCulture, "{0} with {1}", actualMachine.DisplayName, compareMachine.DisplayName);
            }

            string progressStartedDescription = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.CompareKinematicMachinesStart, name);
            string progressFinishedDescription = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.CompareKinematicMachinesEnd, name);

            // The return sits inside the using block, so the reporter is disposed after Compare
            // returns or throws, and the result is still handed back.
            using (var progressReporter = new ApplicationProgressReporter(this.progress, this.uiFramework2, progressStartedDescription, progressFinishedDescription))
            {
                // The options carry the FilterAccessDeniedWhileLoadingChildren handling mode and
                // whatever IAccessRightsManager the service provider yields, so access-rights
                // treatment during the comparison depends on these two values.
                var compareOptions = new CompareOptions(
                    progressReporter,
                    AccessRightsHandling.FilterAccessDeniedWhileLoadingChildren,
                    this.serviceProvider.GetService<IAccessRightsManager>());

                return this.compareService.Compare(actualMachine, compareMachine, compareOptions);
            }
        }
    }
}
