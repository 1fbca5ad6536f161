namespace BelneVel.MadaConfiguration.WorkVisual.Merge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using AFApplicationCore;
    using Atoms;
    using Atoms.Device;
    using Atoms.KinematicMachine;
    using AtomsServices.AccessRights;
    using AtomsServices.ExtensionMethods;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.Logging;
    using CoreUtil.Windows;
    using Diff.Components;
    using Diff.Contracts;
    using Diff.DataContracts;
    using Diff.Extensions;
    using Diff.ViewModels.Adapter;
    using Diff.Views;
    using JetBrains.Annotations;
    using BelneVel.Merge;
    using Managers;
    using Properties;
    using CompareOptions = Diff.DataContracts.CompareOptions;

    /// <summary>
    /// The MadaMergeContext class containing all Functions necessary for the MadaMerge in WorkVisual
    /// </summary>
    [BelneVel.Merge.UI.View(typeof(MadaMergeView))]
    public class MadaMergeContext : NotifyPropertyChanged, IMergeContext, IMergeOptions
    {
        /// <summary>
        /// The access rights manager
        /// </summary>
        private readonly IAccessRightsManager accessRightsManager;

        /// <summary>
        /// The compare service
        /// </summary>
        private readonly ICompareService compareService;

        /// <summary>
        /// The kinematic machine matcher
        /// </summary>
        private readonly IKinematicMachineMatcher kinematicMachineMatcher;

        /// <summary>
        /// The madaContextChangeRecognizer
        /// </summary>
        private readonly IChangeRecognizer madaContextChangeRecognizer;

        /// <summary>
        /// The managerFactory
        /// </summary>
        private readonly IMadaMergeManagerFactory managerFactory;

        /// <summary>
        /// The progressReporterFactory
        /// </summary>
        private readonly IProgressReporterFactory progressReporterFactory;

        /// <summary>
        /// The object store
        /// </summary>
        private IObjectStore objectStore;

        /// <summary>
        /// Determines whether only changed nodes should be shown.
        /// </summary>
        private bool showOnlyChanges;

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaMergeContext"/> class.
        /// </summary>
        /// <param name="managerFactory">The manager factory.</param>
        /// <param name="compareService">The compare service.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="progressReporterFactory">The progress reporter factory.</param>
        /// <param name="kinematicMachineMatcher">The kinematic machine matcher.</param>
        public MadaMergeContext(
            [NotNull] IMadaMergeManagerFactory managerFactory,
            [NotNull] ICompareService compareService,
            [NotNull] IAccessRightsManager accessRightsManager,
            [NotNull] IProgressReporterFactory progressReporterFactory,
            IKinematicMachineMatcher kinematicMachineMatcher)
        {
           if (managerFactory == null)
            {
                throw new ArgumentNullException(nameof(managerFactory));
            }

            if (compareService == null)
            {
                throw new ArgumentNullException(nameof(compareService));
            }

            if (accessRightsManager == null)
            {
                throw new ArgumentNullException(nameof(accessRightsManager));
            }

            if (progressReporterFactory == null)
            {
                throw new ArgumentNullException(nameof(progressReporterFactory));
            }

            if (kinematicMachineMatcher == null)
            {
                throw new ArgumentNullException(nameof(kinematicMachineMatcher));
            }

            this.managerFactory = managerFactory;
            this.compareService = compareService;
            this.accessRightsManager = accessRightsManager;
            this.progressReporterFactory = progressReporterFactory;
            this.kinematicMachineMatcher = kinematicMachineMatcher;
            // The change recognizer is built once from the same access rights manager and is
            // shared by all parallel comparisons in HasChanges.
            this.madaContextChangeRecognizer = new MadaContextChangeRecognizer(this.accessRightsManager);
        }

        /// <summary>
        /// Gets the mada merge viewModels.
        /// </summary>
        /// <value>
        /// The mada merge viewModels.
        /// </value>
        public IList<ViewModels.MadaMergeNodeViewModelBase> MadaMergeViewModels { get; } =
            new List<ViewModels.MadaMergeNodeViewModelBase>();

        /// <summary>
        /// Gets a user friendly, sufficiently descriptive string used to reference the instance of <see cref="T:BelneVel.Merge.IMergeContext" />.
        /// </summary>
        public string DisplayName => WorkVisual.Properties.Resources.OpenMadaConfiguration;

        /// <summary>
        /// Gets a description of the instance of <see cref="T:BelneVel.Merge.IMergeContext" />.
        /// </summary>
        public string Description => WorkVisual.Properties.Resources.MadaMergeContextDescription;

        /// <summary>
        /// Gets an object used as icon.
        /// </summary>
        public object Icon
            => new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/Resources/MadaConfig.ico");

        /// <summary>
        /// Determines whether this instance can Complete the Merge Process.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can Complete the Merge Process; otherwise, <c>false</c>.
        /// </returns>
        public bool CanCompleteMerge()
        {
            return true;
        }

        /// <summary>
        /// Determines whether the instance of <see cref="T:BelneVel.Merge.IMergeContext" /> is available for the source and target device controllers.
        /// </summary>
        /// <param name="target">The target device controller.</param>
        /// <param name="source">The source device controller.</param>
        /// <returns>
        /// Whether the instance of <see cref="T:BelneVel.Merge.IMergeContext" /> is available for the source and target device controllers.
        /// </returns>
        public AvailabilityData IsAvailable(object target, object source)
        {
            var targetDeviceController = target as IDeviceController;
            var sourceDeviceController = source as IDeviceController;

            if (targetDeviceController == null || sourceDeviceController == null)
            {
                return new AvailabilityData { Available = false, NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoControllers };
            }

            // Only controllers with exactly one robot each can be merged. External machines are
            // not counted here.
            int numberOfTargetRobots = targetDeviceController.GetKinematicMachines().Count(d => d.IsRobot);
            int numberOfSourceRobots = sourceDeviceController.GetKinematicMachines().Count(d => d.IsRobot);
            if (numberOfTargetRobots != 1 || numberOfSourceRobots != 1)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason = WorkVisual.Properties.Resources.MergeAvailabilityNoRobot
                };
            }

            return new AvailabilityData { Available = true };
        }

        /// <summary>
        /// Completes the merge.
        /// </summary>
        public void CompleteMerge()
        {
            foreach (ViewModels.RootMadaMergeViewModel vm in this.MadaMergeViewModels.OfType<ViewModels.RootMadaMergeViewModel>())
            {
                // Marks the target side as chosen throughout the tree first, so the managers below
                // only switch to the source where the user picked it.
                new ComparisonTree(vm.ComparisonResult).ForEach(x => x.IsActualObjectSelected = true);
                // A manager acts only on the single child node it can handle. SingleOrDefault
                // throws if a manager claims more than one child of the same root.
                foreach (var madaMergeManagerBase in this.managerFactory.GetManagers())
                {
                    var madaMergeNodeViewModelBase = vm.Children.SingleOrDefault(x => madaMergeManagerBase.CanHandle(x));
                    if (madaMergeNodeViewModelBase != null)
                    {
                        madaMergeManagerBase.ApplySelectionToModel(madaMergeNodeViewModelBase);
                    }
                }
            }

            // The model writes run through TheApplication.Synchronize after every selection has
            // been applied.
            TheApplication.Synchronize(this.CompleteMergeSynchronized);
        }

        /// <summary>
        /// Computes the preview.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <returns><see cref="PreviewData"/></returns>
        public PreviewData ComputePreview(object target, object source)
        {
            // Exit here if source and target controller are not mergeable at all
            var targetController = target as IDeviceController;
            var sourceController = source as IDeviceController;

            // Without a target controller the whole configuration counts as added, and without a
            // source controller as removed.
            if (targetController == null)
            {
                return new PreviewData { ChangeType = MergeChangeType.Added };
            }

            if (sourceController == null)
            {
                return new PreviewData { ChangeType = MergeChangeType.Removed };
            }

            // Get kinematic machines as internal or external machine
            var targetMachines = targetController.GetKinematicMachines();
            var sourceMachines = sourceController.GetKinematicMachines();

            // Single throws unless there is exactly one robot on each side. IsAvailable rejects
            // any other count before a preview is requested.
            var targetRobot = targetMachines.Single(x => x.IsRobot);
            var sourceRobot = sourceMachines.Single(x => x.IsRobot);

            var targetExternalMachines = targetMachines.Where(x => x.IsRobot == false);
            var sourceExternalMachines = sourceMachines.Where(x => x.IsRobot == false);

            // Special handling for internal machines
            var internalMatch = new MatchedKinematicMachine(targetRobot, sourceRobot);

            // Comparison for external machines
            var hasChanges = this.kinematicMachineMatcher
                .MatchKinematicMachinesForComparison(targetExternalMachines, sourceExternalMachines, KinematicTypeEnum.External)
                .ToList();

            // Check for add or remove operations
            bool mergeOperationNeeded;
            // An external machine present on only one side already means a merge is needed, so the
            // slower content comparison is skipped in that case.
            if (hasChanges.Any(IsToAddOrRemove))
            {
                mergeOperationNeeded = true;
            }
            else
            {
                var comparisonOptions =
                    new CompareOptions(
                        new ProgressReporterForwarder(),
                        AccessRightsHandling.ignoreAccessRightsOnComparison,
                        this.accessRightsManager,
                        CompareScope.simple);

                // The robot pair is compared together with the matched external machines only when
                // no add or remove was found, so the preview can report changes inside the robot
                // itself.
                hasChanges.Add(internalMatch);
                mergeOperationNeeded = this.HasChanges(hasChanges, comparisonOptions);
            }

            var changeType = mergeOperationNeeded ? MergeChangeType.HasChanges : MergeChangeType.NoChanges;
            var text = mergeOperationNeeded
                ? BelneVel.Merge.Properties.Resources.PreviewHasModifications
                : BelneVel.Merge.Properties.Resources.PreviewNoModifications;

            return new PreviewData
            {
                ChangeType = changeType,
                Text = text
            };
        }

        /// <summary>
        /// Prepares the merge.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        public void PrepareMerge(object target, object source)
        {
            // Clearing first lets the merge be prepared again without keeping nodes from an
            // earlier run.
            this.MadaMergeViewModels.Clear();
            var targetDeviceController = target as IDeviceController;
            var sourceDeviceController = source as IDeviceController;

            // Single throws unless each controller has exactly one robot. The casts are not
            // checked here, so both arguments must already be device controllers, as IsAvailable
            // requires.
            var targetRobot = targetDeviceController.GetKinematicMachines().Single(x => x.IsRobot);
            var sourceRobot = sourceDeviceController.GetKinematicMachines().Single(x => x.IsRobot);

            foreach (var madaMergeManagerBase in this.managerFactory.GetManagers())
            {
                madaMergeManagerBase.PrepareMerge(targetRobot, sourceRobot);
            }

            var rootKinematicViewModel = new ViewModels.RootMadaMergeViewModel()
            {
                Icon = GetKinematicMachineIcon(sourceRobot),
                SourceDisplayName = string.Format("{0} (v{1})", sourceRobot.DisplayName, sourceRobot.Version),
                TargetDisplayName = string.Format("{0} (v{1})", targetRobot.DisplayName, targetRobot.Version),
                SourceSelected = false,
                IsExpanded = true
            };

            // The robot node is added first, so it is listed before the external machines. Its
            // comparison is only filled in at the end of this method.
            this.MadaMergeViewModels.Add(rootKinematicViewModel);

            var targetExtKinematics = targetDeviceController.GetKinematicMachines().Where(machine => machine.IsRobot == false).ToList();
            var sourceExtKinematics = sourceDeviceController.GetKinematicMachines().Where(machine => machine.IsRobot == false).ToList();

            targetExtKinematics.ForEach(kinematic => DebugLogger.WriteInfo("General", $"Found target external kinematic '{kinematic.DisplayName}'"));
            sourceExtKinematics.ForEach(kinematic => DebugLogger.WriteInfo("General", $"Found source external kinematic '{kinematic.DisplayName}'"));

            var compareResults = this.kinematicMachineMatcher
                .MatchKinematicMachinesForComparison(targetExtKinematics, sourceExtKinematics, KinematicTypeEnum.External);

            foreach (var match in compareResults)
            {
                var sourceMachine = match.CompareKinematicMachine;
                var targetMachine = match.ActualKinematicMachine;
                DebugLogger.WriteInfo("General","Matched external kinematic, Source=" + sourceMachine?.DisplayName +
                                                                                " | Target=" + targetMachine?.DisplayName);

                var vm = new ViewModels.RootMadaMergeViewModel
                {
                    Icon = GetKinematicMachineIcon(sourceMachine) ?? GetKinematicMachineIcon(targetMachine),
                    SourceDisplayName = BuildDisplayName(sourceMachine),
                    SourceIsNull = sourceMachine == null,
                    TargetDisplayName = BuildDisplayName(targetMachine),
                    TargetIsNull = targetMachine == null,
                    SourceSelected = false
                };

                this.MadaMergeViewModels.Add(vm);

                // Exactly one side is missing here. A missing source means the machine would be
                // removed from the target, and a missing target means it would be added.
                if (IsToAddOrRemove(match))
                {
                    vm.MergeAction = sourceMachine == null
                        ? MergeAction.Removed
                        : MergeAction.Added;
                }

                // Each external machine is compared through TheApplication.Synchronize, one
                // machine at a time.
                TheApplication.Synchronize(() => this.PrepareMergeSynchronized(targetDeviceController, sourceDeviceController, targetMachine, sourceMachine, vm));
            }

            // The object store of the target robot receives every merge transaction in
            // CompleteMergeSynchronized.
            this.objectStore = targetRobot.GetService<IObjectStore>();

            TheApplication.Synchronize(() => this.PrepareMergeSynchronized(targetDeviceController, sourceDeviceController, targetRobot, sourceRobot, rootKinematicViewModel));
            // Visibility is applied only after all nodes exist, so the ShowOnlyChanges filter
            // covers every machine.
            this.UpdateViewModels();
        }

        /// <summary>
        /// Discards the merge.
        /// </summary>
        public void DiscardMerge()
        {
            this.MadaMergeViewModels.OfType<ViewModels.RootMadaMergeViewModel>().ForEach(vm =>
            {
                // The comparison result may already be null after a completed merge, so it is
                // disposed only if present.
                vm.ComparisonResult?.Dispose();
                vm.ComparisonResult = null;
            });
        }

        /// <summary>
        /// Determines whether only changed nodes should be shown.
        /// </summary>
        /// <value><c>true</c> if only changes should be shown; otherwise <c>false</c>.</value>
        public bool ShowOnlyChanges
        {
            get
            {
                return this.showOnlyChanges;
            }

            set
            {
                // An unchanged value returns early, which skips recomputing visibility and raising
                // PropertyChanged.
                if (this.showOnlyChanges == value)
                {
                    return;
                }

                this.showOnlyChanges = value;
                this.UpdateViewModels();
                this.FirePropertyChanged(() => this.ShowOnlyChanges);
            }
        }

        /// <summary>
        /// Gets a value of whether this instance of <see cref="T:BelneVel.Merge.IMergeContext" /> supports selecting the source side.
        /// </summary>
        public bool SupportsSelectSource => true;

        /// <summary>
        /// Gets a value of whether this instance of <see cref="T:BelneVel.Merge.IMergeContext" /> supports selecting the target side.
        /// </summary>
        public bool SupportsSelectTarget => true;

        /// <summary>
        /// Gets a value indicating whether this instance of <see cref="T:BelneVel.Merge.IMergeContext" /> supports enable/disable the ability of only shown changed variables.
        /// </summary>
        public bool SupportsShowOnlyChanges => true;

        /// <summary>
        /// Selects source side for all changed items.
        /// </summary>
        public void SelectSource()
        {
            this.SetSourceSelected(true);
        }

        /// <summary>
        /// Selects target side for all changed items.
        /// </summary>
        public void SelectTarget()
        {
            this.SetSourceSelected(false);
        }

        /// <summary>
        /// Builds the display name.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <returns><see cref="string"/></returns>
        private static string BuildDisplayName(IKinematicMachine kinematicMachine)
        {
            // A missing machine is shown with the NotAvailable text. A machine named Axis with
            // version 2 is shown as "Axis v(2)".
            return kinematicMachine is null
                ? Resources.NotAvailable
                : $"{kinematicMachine.DisplayName} v({kinematicMachine.Version})";
        }

        /// <summary>
        /// Gets the kinematic machine icon.
        /// </summary>
        /// <param name="sourceRobot">The source robot.</param>
        /// <returns><see cref="object"/></returns>
        private static object GetKinematicMachineIcon(IKinematicMachine sourceRobot)
        {
            // A null machine throws inside the try and is turned into null. Images that are
            // neither an Icon nor an ImageItem also give null.
            try
            {
                object image = sourceRobot.Image;
                if (image is System.Drawing.Icon)
                {
                    return image;
                }
                else if (image is ImageItem)
                {
                    return (image as ImageItem).Image;
                }

                return null;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether the specified match is to add or to remove.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <returns><c>true</c> if the specified match is to add or to remove; otherwise, <c>false</c>.</returns>
        private static bool IsToAddOrRemove(MatchedKinematicMachine match)
        {
            // True when exactly one side is null. Both present, or both null, gives false.
            return (match.ActualKinematicMachine != null && match.CompareKinematicMachine == null)
                   || (match.ActualKinematicMachine == null && match.CompareKinematicMachine != null);
        }

        /// <summary>
        /// Completes the merge synchronized.
        /// </summary>
        private void CompleteMergeSynchronized()
        {
            // All view models are merged with this one options object into the object store taken
            // from the target robot in PrepareMerge.
            var mergeOptions = new MergeOptions(this.objectStore)
            {
                TransactionName = "Merge"
            };

            foreach (ViewModels.RootMadaMergeViewModel vm in this.MadaMergeViewModels.OfType<ViewModels.RootMadaMergeViewModel>())
            {
                // The parent result is the controller pair attached by AddParent in
                // PrepareMergeSynchronized, so this points each merge at its target controller.
                mergeOptions.DeviceController = vm.ComparisonResult.ParentResult.ActualObject as IDeviceController;
                if (vm.SourceSelected.HasValue)
                {
                    if (vm.SourceSelected.Value)
                    {
                        // Kinematic machine is to "remove" -> Unselect actual machine
                        // Handling is done MadaMergeManager.RemoveKinematicMachineAction 
                        // (prepare copy of machine from source so that it can be removed !!before!! add action on target)
                        if (vm.MergeAction == MergeAction.Removed || vm.MergeAction == MergeAction.Added)
                        {
                            vm.ComparisonResult.IsActualObjectSelected = false;
                            vm.ComparisonResult.ApplyIsActualObjectSelectedOnChildren(false);
                            vm.ComparisonResult.SelectedObject = vm.ComparisonResult.CompareObject;
                        }
                    }
                }

                // Call MadaMergeManager methods
                using (var result = this.compareService.Merge(vm.ComparisonResult, mergeOptions))
                {
                    // The comparison result is released before the outcome is checked, so it is
                    // disposed even when the merge fails.
                    vm.ComparisonResult.Dispose();
                    vm.ComparisonResult = null;
                    if (!result.ChildrenSucceeded || !result.Succeeded)
                    {
                        // Throwing stops the loop, so view models after a failed one are not
                        // merged.
                        throw new MergeContextException(result.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Determines the compare scope.
        /// </summary>
        /// <param name="targetMachine">The target machine.</param>
        /// <param name="sourceMachine">The source machine.</param>
        /// <returns><see cref="CompareScope"/></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        private CompareScope DetermineCompareScope(IKinematicMachine targetMachine,IKinematicMachine sourceMachine)
        {
            // At least one machine is needed to compare. With only one side present the full scope
            // is used, because every value of that machine counts as a difference. With both
            // present, the simple scope is enough.
            if (targetMachine == null && sourceMachine == null)
            {
                throw new ArgumentNullException();
            }

            if (targetMachine == null || sourceMachine == null)
            {
                return CompareScope.full;
            }

            return CompareScope.simple;
        }


        /// <summary>
        /// Determines whether [has changes] [the specified matched objects].
        /// </summary>
        /// <param name="matchedObjects">The matched objects.</param>
        /// <param name="compareOptions">The compare options.</param>
        /// <returns><c>true</c> if [has changes] [the specified matched objects]; otherwise, <c>false</c>.</returns>
        private bool HasChanges(IEnumerable<MatchedKinematicMachine> matchedObjects, CompareOptions compareOptions)
        {
            // Starts one comparison per matched pair in parallel and returns as soon as any
            // finished comparison reports a change. An empty sequence skips the loop and yields
            // false. Tasks still running after an early true are not awaited or cancelled.
            var hasChangesTasks = matchedObjects.Select(obj =>
                Task.Factory.StartNew(() =>
                    this.compareService.HasChanges(obj.ActualKinematicMachine, obj.CompareKinematicMachine, compareOptions, this.madaContextChangeRecognizer))).ToList();

            while (hasChangesTasks.Any())
            {
                // Each round waits for whichever remaining task finishes first and drops it from
                // the list, so the loop ends after at most as many rounds as there were pairs.
                var waitResult = Task.Factory.ContinueWhenAny(hasChangesTasks.ToArray(), tasksWhichResult =>
                {
                    hasChangesTasks.Remove(tasksWhichResult);
                    if (tasksWhichResult.Result)
                    {
                        return true;
                    }

                    return false;
                });

                // Blocks until the continuation has run, so the list is never changed by two
                // rounds at once.
                if (waitResult.Result)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prepares the merge synchronized.
        /// </summary>
        /// <param name="targetController">The target controller.</param>
        /// <param name="sourceController">The source controller.</param>
        /// <param name="targetMachine">The target machine.</param>
        /// <param name="sourceMachine">The source machine.</param>
        /// <param name="rootKinematicViewModel">The root kinematic view model.</param>
        private void PrepareMergeSynchronized(
            IDeviceController targetController,
            IDeviceController sourceController,
            IKinematicMachine targetMachine,
            IKinematicMachine sourceMachine,
            ViewModels.RootMadaMergeViewModel rootKinematicViewModel)
        {
            Diff.Views.ProgressBar.ProgressResult<IComparisonResult> progressResult;
            using (var reporterForwarder = new ProgressReporterForwarder())
            {
                reporterForwarder.Add(this.progressReporterFactory.CreateProgressReporter(), true);
                progressResult = reporterForwarder.Execute(() =>
                {
                    var compareOptions = new CompareOptions(
                        reporterForwarder,
                        AccessRightsHandling.ignoreAccessRightsOnComparison,
                        this.accessRightsManager,
                        this.DetermineCompareScope(targetMachine,sourceMachine));

                    return this.compareService.Compare(targetMachine, sourceMachine, compareOptions);
                });
            }

            // The controller pair is attached as parent so CompleteMergeSynchronized can find the
            // target controller for this result later.
            progressResult.Result.AddParent(targetController, sourceController, targetController.DisplayName);
            rootKinematicViewModel.ComparisonResult = progressResult.Result;

            // When a machine exists on only one side, the root node keeps the MergeAction set in
            // PrepareMerge and gets no child nodes.
            if (targetMachine == null || sourceMachine == null)
            {
                // This machine does not exist in source or target device controller - no children to compare
                return;
            }

            var tree = new ComparisonTree(rootKinematicViewModel.ComparisonResult);

            var adapter = new MachineViewModel(new RootViewModel(null, tree), tree, this.accessRightsManager);
            var children = adapter.GetChildren(null).OfType<TreeModelBase>().ToList();

            // Each manager builds at most one child node from the compared tree. A null result
            // means that manager has nothing to show for this machine.
            var treeChildren = this.managerFactory
                .GetManagers()
                .Select(manager => manager.GetViewModel(children))
                .Where(viewModel => viewModel != null)
                .ToList();

            // The root shows Modified when any child node differs, and None otherwise.
            rootKinematicViewModel.MergeAction = treeChildren.Any(viewModel => viewModel.MergeAction != MergeAction.None)
                ? MergeAction.Modified
                : MergeAction.None;

            foreach (var treeChild in treeChildren)
            {
                treeChild.Parent = rootKinematicViewModel;
                rootKinematicViewModel.Children.Add(treeChild);
            }
        }

        /// <summary>
        /// Sets the source selected.
        /// </summary>
        /// <param name="sourceSelected">if set to <c>true</c> [source selected].</param>
        private void SetSourceSelected(bool sourceSelected)
        {
            // Nodes without any difference keep their current side, so choosing all source or all
            // target only affects changed machines.
            this.MadaMergeViewModels.OfType<ViewModels.RootMadaMergeViewModel>()
                .Where(vm => vm.MergeAction != MergeAction.None)
                .ForEach(vm => vm.SourceSelected = sourceSelected);
        }

        /// <summary>
        /// Updates the view models.
        /// </summary>
        private void UpdateViewModels()
        {
            this.MadaMergeViewModels.ForEach(viewModel => viewModel.UpdateIsVisible(this.ShowOnlyChanges));
        }
    }
}
