/*
 * Builds the kinematic-machine part of a merge tree from two device controllers. Active kinematic
 * machines on each controller are split into robots (those with a trafo name) and external
 * machines (those without). The matcher pairs each kind across the offline and online controllers,
 * and a single CompareKinematicMachinesCommand compares every pair. Each comparison result is
 * added to the merge node, after which the node's check box and tree are refreshed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Contracts;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using BelneVel.Diff.DataContracts;

namespace BelneVel.ProjectMerge.Utilities.Commands
{
    /// <summary>
    /// Insert Kinematic Machines Command
    /// </summary>
    public class InsertKinematicMachinesCommand
    {
        #region Fields

        private readonly ICompareService compareService;

        private readonly IKinematicMachineMatcher kinematicMachineMatcher;

        /// <summary>
        /// Collects the comparison results; Execute adds to it and refreshes it.
        /// </summary>
        private readonly MergeTreeBaseNode mergeNode;

        private readonly IDeviceController offlineController;

        private readonly IDeviceController onlineController;

        private readonly IProgress progress;

        private readonly IServiceProvider serviceProvider;

        private readonly IUIFramework2 uiFramework2;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertKinematicMachinesCommand"/> class.
        /// </summary>
        /// <param name="offlineController">The offline controller.</param>
        /// <param name="onlineController">The online controller.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="uiFramework2">The UI framework2.</param>
        /// <param name="compareService">The compare service.</param>
        /// <param name="kinematicMachineMatcher">The kinematic machine matcher.</param>
        /// <param name="mergeNode">The merge node.</param>
        /// <exception cref="System.ArgumentNullException">
        /// offlineController
        /// or
        /// onlineController
        /// or
        /// serviceProvider
        /// or
        /// progress
        /// or
        /// uiFramework2
        /// or
        /// compareService
        /// or
        /// kinematicMachineMatcher
        /// or
        /// mergeNode
        /// </exception>
        internal InsertKinematicMachinesCommand(
            [NotNull]IDeviceController offlineController,
            [NotNull]IDeviceController onlineController,
            [NotNull]IServiceProvider serviceProvider,
            [NotNull]IProgress progress,
            [NotNull]IUIFramework2 uiFramework2,
            [NotNull]ICompareService compareService,
            [NotNull]IKinematicMachineMatcher kinematicMachineMatcher,
            [NotNull]MergeTreeBaseNode mergeNode)
        {
            // All eight dependencies are checked in parameter order, so the exception names the
            // earliest null argument, and no field is assigned unless every check passes.
            if (offlineController == null)
            {
                throw new ArgumentNullException("offlineController");
            }

            if (onlineController == null)
            {
                throw new ArgumentNullException("onlineController");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            if (progress == null)
            {
                throw new ArgumentNullException("progress");
            }

            if (uiFramework2 == null)
            {
                throw new ArgumentNullException("uiFramework2");
            }

            if (compareService == null)
            {
                throw new ArgumentNullException("compareService");
            }

            if (kinematicMachineMatcher == null)
            {
                throw new ArgumentNullException("kinematicMachineMatcher");
            }

            if (mergeNode == null)
            {
                throw new ArgumentNullException("mergeNode");
            }

            this.offlineController = offlineController;
            this.onlineController = onlineController;
            this.serviceProvider = serviceProvider;
            this.progress = progress;
            this.uiFramework2 = uiFramework2;
            this.compareService = compareService;
            this.kinematicMachineMatcher = kinematicMachineMatcher;
            this.mergeNode = mergeNode;
        }

        #endregion

        #region Public Methods
            
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            // Robots and external machines are kept apart so the matcher only pairs machines of
            // the same kind; these queries are deferred and read ActiveDevices when the matcher
            // enumerates them.
            IEnumerable<IKinematicMachine> offRobotKinematicMachines = GetRobotsFromController(offlineController);
            IEnumerable<IKinematicMachine> onRobotKinematicMachines = GetRobotsFromController(onlineController);

            IEnumerable<IKinematicMachine> offExternalKinematicMachines = GetExternalKinematicMachinesFromController(offlineController);
            IEnumerable<IKinematicMachine> onExternalKinematicMachines = GetExternalKinematicMachinesFromController(onlineController);

            // Both matcher calls run here, robots with KinematicTypeEnum.Robot and externals with
            // KinematicTypeEnum.External. Union yields robot matches first and drops any match
            // equal to one already yielded under MatchedKinematicMachine's equality.
            IEnumerable<MatchedKinematicMachine> matchedObjects = kinematicMachineMatcher.MatchKinematicMachinesForComparison(offRobotKinematicMachines, onRobotKinematicMachines, KinematicTypeEnum.Robot).Union(kinematicMachineMatcher.MatchKinematicMachinesForComparison(offExternalKinematicMachines, onExternalKinematicMachines, KinematicTypeEnum.External));

            // One command instance serves every pair because it holds only the shared services;
            // each Execute call on it still creates its own progress reporter.
            var compareKinematicMachinesCommand = new CompareKinematicMachinesCommand(this.serviceProvider, this.progress, this.uiFramework2, this.compareService);

            // Pairs are compared one after another and each result is appended to the merge node
            // in match order; an exception from a comparison stops the loop and skips the refresh
            // below.
            foreach (MatchedKinematicMachine match in matchedObjects)
            {
                IComparisonResult comparisonResult = compareKinematicMachinesCommand.Execute(match.ActualKinematicMachine, match.CompareKinematicMachine);
                this.mergeNode.AddKinematicMachine(comparisonResult);
            }

            // The check box is set only after all machines are added, and the tree is then updated
            // once, so the check state reflects the full set of results.
            this.mergeNode.CheckAndSetCheckBox();
            this.mergeNode.UpdateTree(true);
        }

        /// <summary>
        /// Gets the external kinematic machines from controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>List of IKinematicMachine.</returns>
        /// <exception cref="System.ArgumentNullException">controller</exception>
        private static IEnumerable<IKinematicMachine> GetExternalKinematicMachinesFromController(IDeviceController controller)
        {
            // The static helper checks its own argument rather than relying on the constructor's
            // checks.
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            // OfType skips active devices that are not kinematic machines, and this predicate is
            // the negation of the robot filter, so each kinematic machine falls into exactly one
            // of the two sets for a given HasTrafoName result.
            return controller.ActiveDevices.OfType<IKinematicMachine>().Where(e => !e.HasTrafoName());
        }

        /// <summary>
        /// Gets the robots from controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>List of IKinematicMachine.</returns>
        /// <exception cref="System.ArgumentNullException">controller</exception>
        private static IEnumerable<IKinematicMachine> GetRobotsFromController(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            // Robots are the kinematic machines for which HasTrafoName is true; the result is a
            // deferred query, so it reflects ActiveDevices at enumeration time rather than at this
            // call.
            return controller.ActiveDevices.OfType<IKinematicMachine>().Where(r => r.HasTrafoName());
        }
        #endregion
    }
}
