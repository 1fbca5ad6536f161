using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Diff;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ViewModel;
using BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using ViewAttribute = BelneVel.Merge.UI.ViewAttribute;


namespace BelneVel.FieldbusMerge
{
   
    /// <summary>
    /// Defines the fieldbus merge context.
    /// </summary>
    [View(typeof(View.FieldbusMergeView))]
    public class FieldbusMergeContext : NotifyPropertyChanged, IMergeContext, IMergeOptions, IMergeFilters
    {
        private FieldbusesMerger fieldbusMerger;

        private readonly RelayCommand collapseAllDiffNodesCommand;
        private readonly RelayCommand expandAllDiffNodesCommand;

        private bool fieldbusNodesAvailable;
        private FieldBusesProjectMergeInfo projectsInfo;

        private bool showOnlyChanges;
        private bool detailedDiffInformationAvailable;
        private bool showAddInDiff = true;
        private bool showChangeInDiff = true;
        private bool showDeleteInDiff = true;
        private IMergeNode selectedNode;
        private bool showProgress;
        private IDiffBuilderBase mergeDiffInfo;
        private ObservableCollection<MergeDiffInfoViewModel> mergeDiffInfoNodes;
        private int diffInfoVersion;

        public FieldbusMergeContext()
        {
            FieldbusNodes = new List<FieldbusMergeNodeViewModel>();
            fieldbusNodesAvailable = false;

            collapseAllDiffNodesCommand = new RelayCommand(CollapseAllDiffNodes, CanExecuteCollapseOrExpand);
            expandAllDiffNodesCommand = new RelayCommand(ExpandAllDiffNodes, CanExecuteCollapseOrExpand);
        }

        /// <summary>
        /// Both commands are disabled until diff nodes exist and the collection is not empty.
        /// </summary>
        private bool CanExecuteCollapseOrExpand(object obj)
        {
            return MergeDiffInfoNodes != null && MergeDiffInfoNodes.Any();
        }

        private void ExpandAllDiffNodes(object obj)
        {
            foreach (var mergeDiffInfoNode in MergeDiffInfoNodes)
            {
                mergeDiffInfoNode.Expand();
            }

            // The collection notification is raised so that bindings refresh after the expand
            // state of each node has changed.
            FirePropertyChanged(() => MergeDiffInfoNodes);
        }

        private void CollapseAllDiffNodes(object obj)
        {
            foreach (var mergeDiffInfoNode in MergeDiffInfoNodes)
            {
                mergeDiffInfoNode.Collapse();
            }

            FirePropertyChanged(() => MergeDiffInfoNodes);
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="ShowAdd"/> has an effect for any of the filtered nodes.
        /// </summary>
        public bool CanShowAdd
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.CanShowAdd);
            }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="ShowChange"/> has an effect for any of the filtered nodes.
        /// </summary>
        public bool CanShowChange
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.CanShowChange);
            }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="ShowDelete"/> has an effect for any of the filtered nodes.
        /// </summary>
        public bool CanShowDelete
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.CanShowDelete);
            }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="ShowNone"/> has an effect for any of the filtered nodes.
        /// </summary>
        public bool CanShowNone
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.CanShowNone);
            }
        }

        /// <summary>
        /// Gets or sets whether to show all nodes, which contain added parts.
        /// </summary>
        public bool ShowAdd
        {
            // The getter returns true if at least one node shows additions. The setter applies the
            // value to every node.
            get
            {
                return FieldbusNodes.Any(fn => fn.ShowAdd);
            }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowAdd = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        /// <summary>
        /// Gets or sets whether to show all nodes, which contain changed parts.
        /// </summary>
        public bool ShowChange
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.ShowChange);
            }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowChange = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        /// <summary>
        /// Gets or sets whether to show all nodes, which contain deleted parts.
        /// </summary>
        public bool ShowDelete
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.ShowDelete);
            }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowDelete = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        /// <summary>
        /// Gets or sets whether to show all nodes, which contain parts, that neither changed, deleted nor added.
        /// </summary>
        public bool ShowNone
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.ShowNone);
            }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowNone = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        /// <summary>
        /// Gets or sets whether to show only nodes which contain any change.
        /// Only changed, deleted or added parts are classified as changes. Parts which are neither changed, deleted nor added are not a change.
        /// </summary>
        public bool ShowOnlyChanges
        {
            get
            {
                return FieldbusNodes.Any(fn => fn.ShowOnlyChanges);
            }
            set
            {
                // The local field only suppresses repeated notifications. The getter reads the
                // nodes, and the value is pushed to every node.
                if (showOnlyChanges != value)
                {
                    showOnlyChanges = value;
                    FieldbusNodes.ForEach(fn => fn.ShowOnlyChanges = value);
                    FirePropertyChanged(() => ShowOnlyChanges);
                    FirePropertyChanged(() => FieldbusNodes);
                }
            }
        }
        /// <summary>
        /// Gets the description of this merge context.
        /// </summary>
        public string Description
        {
            get
            {
                return Properties.Resources.MergeFieldbusesDescription;
            }
        }

        /// <summary>
        /// Gets the display name of this merge context.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return Properties.Resources.MergeFieldbuses;
            }
        }

        /// <summary>
        /// Gets the list of fieldbus nodes.
        /// </summary>
        public IList<FieldbusMergeNodeViewModel> FieldbusNodes { get; set; }

        /// <summary>
        /// Gets the icon of this merge context.
        /// </summary>
        /// <returns>
        /// The icon of this merge context.
        /// </returns>
        public object Icon
        {
            get
            {
                return Properties.Resources.FieldDeviceXplorer;
            }
        }

        /// <inheritdoc/>
        public bool SupportsSelectSource
        {
            get
            {
                // Using a single command, the fact that one node supports it is sufficient.
                return true;
            }
        }

        /// <inheritdoc/>
        public bool SupportsSelectTarget
        {
            get
            {
                // Using a single command, the fact that one node supports it is sufficient.
                return true;
            }
        }

        /// <inheritdoc/>
        public bool SupportsShowOnlyChanges
        {
            get
            {
                // Using a single command, the fact that one node supports it is sufficient.
                return true;
            }
        }

        private bool canCompleteMerge = true;

        public ICommand CollapseAllDiffNodesCommand
        {
            get { return collapseAllDiffNodesCommand; }
        }

        public ICommand ExpandAllDiffNodesCommand
        {
            get { return expandAllDiffNodesCommand; }
        }

        /// <summary>
        /// Selects all source elements.
        /// </summary>
        public void SelectSource()
        {
            FieldbusNodes.ForEach(child => child.SelectSource());
        }

        /// <summary>
        /// Selects all target elements.
        /// </summary>
        public void SelectTarget()
        {
            FieldbusNodes.ForEach(child => child.SelectTarget());
        }

        /// <summary>
        /// Performs the changes.
        /// </summary>
        /// <param name="nodes">The nodes to apply the changes from.</param>
        private void DoChanges(IEnumerable<FieldbusMergeNodeViewModel> nodes)
        {
            // All merge actions are collected into a list before grouping. GroupTasks walks the
            // list several times, and the virtual grouping and the profinet bundling both need to
            // see the complete set.
            var tasks = nodes.SelectMany(n => n.GetMergeAction()).ToList();
            var controller = new DtmMergeActionController(GroupTasks(tasks).ToList());

            // The object store transaction groups every merge action into one update. EndUpdate
            // runs only if DoMerge returns normally. If DoMerge throws, the using block disposes
            // the transaction without EndUpdate, and the save below is skipped.
            using (var operation = new OsTrans(projectsInfo.TargetController.GetService<Syritia.ObjectStore.IObjectStore>(), "MergeFeldbus"))
            {
                controller.DoMerge(projectsInfo);

                operation.EndUpdate();
            }

            // The target project is saved only after the transaction has ended. Saving inside the
            // using block would write the project before the grouped update is closed.
            this.fieldbusMerger.SaveTargetProject(projectsInfo);  
        }

        private IEnumerable<IMergeNode> GetChanges(IEnumerable<IMergeNode> nodes)
        {
            // The order in wich the filter and select statements are written is important
            // For example if Where is called after Select, nodes with unselected sources will be ignored.
            foreach (var node in from x in nodes where !x.SourceSelected.HasValue || x.SourceSelected.Value select x)
            {
                if (node.SourceSelected.HasValue)
                {
                    if (node.SourceSelected == true)
                    {
                        yield return node;
                    }
                }

                if (!node.SourceSelected.HasValue)
                {
                    foreach (var childNode in this.GetChanges(node.Children))
                    {
                        yield return childNode;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first device add task marked as base, or null when the list holds none,
        /// including when the list is empty.
        /// </summary>
        private IDeviceAddTask GroupProfinetBaseTasks(IEnumerable<IDtmMergeActionTask> tasks)
        {
            foreach (var task in tasks)
            {
                var deviceAddTask = task as IDeviceAddTask;
                if (deviceAddTask != null)
                {
                    if (deviceAddTask.IsBase)
                    {
                        return deviceAddTask;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Groups the tasks to make batch work for VirtualDtms
        /// </summary>
        /// <param name="tasks">the tasks to group</param>
        private IEnumerable<IDtmMergeActionTask> GroupTasks(IList<IDtmMergeActionTask> tasks)
        {

            // Virtual DTM groups are yielded first, so they run before the remaining tasks. The
            // tasks yielded below are taken from the full list again, not from what the grouping
            // left over.
            var groupTasks = GroupVirtualAddTask.GetGroups(this.fieldbusMerger.SignalMerger, tasks);

            foreach (var task in groupTasks)
            {
                yield return task;
            }

            // Bundle some profinet devices
            var profinetBaseTask = GroupProfinetBaseTasks(tasks);

            if (profinetBaseTask != null)
            {
                DeviceAddGroupedTask mergedAddTask = new DeviceAddGroupedTask(profinetBaseTask);

                // When a base exists, every IDeviceAddTask, including the base itself, is injected
                // into the grouped task rather than yielded on its own. All other tasks keep their
                // relative order. The grouped task is yielded last, so device additions run after
                // the tasks that are not device additions.
                foreach (var task in tasks)
                {
                    var deviceAddTask = task as IDeviceAddTask;

                    if (deviceAddTask != null)
                    {
                        mergedAddTask.InjectTask(deviceAddTask);
                    }
                    else
                    {
                        yield return task;
                    }
                }

                yield return mergedAddTask;
            }
            else
            {
                foreach (var task in tasks)
                {
                    // The task grouping was done prior
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposal is idempotent: projectsInfo is cleared after the first call.
            if (this.projectsInfo != null)
            {
                this.projectsInfo.Dispose();
                this.projectsInfo = null;
            }
        }

        /// <summary>
        /// Determines whether the merge can be completed.
        /// </summary>
        public bool CanCompleteMerge()
        {
            return this.canCompleteMerge;
        }

        /// <summary>
        /// Completes the merge after a confirmation.
        /// </summary>
        public void CompleteMerge()
        {
            if (this.CanCompleteMerge())
            {
                // GetChanges yields IMergeNode, and Cast throws InvalidCastException when it
                // enumerates a yielded node that is not a FieldbusMergeNodeViewModel. This covers
                // child nodes reached through the recursion. The enumeration is lazy, so the
                // exception surfaces inside DoChanges, when the merge actions are collected.
                this.DoChanges(this.GetChanges(FieldbusNodes).Cast<FieldbusMergeNodeViewModel>());
            }
        }

        /// <summary>
        /// Computes the preview for the merge for the specified target and source fieldbuses and returns a message describing this preview.
        /// </summary>
        /// <param name="target">The target device controller.</param>
        /// <param name="source">The source device controller.</param>
        public PreviewData ComputePreview(object target, object source)
        {
            // A new merger is created on every preview, so earlier results are discarded. The
            // casts throw InvalidCastException if target or source is not an IDeviceController.
            // IsAvailable checks this with "as" beforehand.
            this.fieldbusMerger = new FieldbusesMerger((IDeviceController)target, (IDeviceController)source);

            // Diff details from an earlier preview are cleared so the diff window does not show
            // data for the previous pair of controllers.
            MergeDiffInfo = null;
            MergeDiffInfoNodes = null;

            MergeChangeType changeType;
            projectsInfo = this.fieldbusMerger.GetProjects(out changeType);
            // When projects cannot be loaded, completing the merge is blocked until a later preview
            // loads them. The availability
            // flag is still raised, so PrepareMerge does not wait forever.
            if (projectsInfo == null)
            {
                this.canCompleteMerge = false;
                this.fieldbusNodesAvailable = true;
                return new PreviewData
                           {
                               ChangeType = changeType,
                               Text =
                                   changeType == MergeChangeType.NoTarget
                                       ? Properties.Resources.NoTargetFDT
                                       : Properties.Resources.NoSourceFDT
                           };
            }

            this.canCompleteMerge = true;
            FieldbusNodes = this.fieldbusMerger.ComputeChanges(projectsInfo);

            // The total is the sum of the per-node change counts. For example, three fieldbuses
            // with 2, 0 and 5 changes report 7. An empty node list sums to 0 and is treated as no
            // change.
            int numberOfChanges = FieldbusNodes.Select(v => v.GetNumberOfChanges()).Sum();

            // The flag is set only after FieldbusNodes has been replaced. This ensures
            // PrepareMerge never continues while the node list still belongs to the previous
            // preview.
            fieldbusNodesAvailable = true;
            if (numberOfChanges == 0)
            {
                return new PreviewData { ChangeType = MergeChangeType.NoChange, Text = BelneVel.Merge.Properties.Resources.PreviewNoModifications };
            }

            return
                new PreviewData
                    {
                        ChangeType = MergeChangeType.Change,
                        Text =
                            string.Format(
                                BelneVel.Merge.Properties.Resources.PreviewMoreModifications,
                                numberOfChanges)
                    };
        }

        /// <summary>
        /// Discards the merge.
        /// </summary>
        public void DiscardMerge()
        {
            // Only the source FDT container is released here. The rest of projectsInfo stays alive
            // until Dispose.
            if (projectsInfo != null && projectsInfo.SourceFdtContainer != null)
            {
                projectsInfo.SourceFdtContainer.Dispose();
                projectsInfo.SourceFdtContainer = null;
            }
        }


        /// <summary>
        /// Determines whether the merge is available for the given workspaces.
        /// </summary>
        /// <param name="target">The target workspace.</param>
        /// <param name="source">The source workspace.</param>
        /// <returns><see cref="AvailabilityData"/> object representing whether the merge is available.</returns>
        public AvailabilityData IsAvailable(object target, object source)
        {
            IDeviceController targetController = target as IDeviceController;
            IDeviceController sourceController = source as IDeviceController;

            if (targetController == null || sourceController == null)
            {
                return new AvailabilityData { Available = false, NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoControllers };
            }

            // Unless the feature flag allows merging on an active controller, a target with an
            // open FDT project is rejected.
            if (!FeatureFlagManager.IsFeatureActive(FeatureFlags.MergeOnActiveController))
            {
                if (targetController.GetService<Syritia.Fdt.Mediator.IFdtMediator2>().IsProjectOpen)
                {
                    return new AvailabilityData { Available = false, NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityControllerShouldNotBeActive };
                }
            }

            // The target firmware is checked before the source firmware, so when both are missing,
            // only the target message is reported.
            if (targetController.FirmwareVersion == null)
            {
                return new AvailabilityData { Available = false, NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoFirmwareVersionOnTargetController };
            }

            if (sourceController.FirmwareVersion == null)
            {
                return new AvailabilityData { Available = false, NotAvailableReason = string.Format(BelneVel.Merge.Properties.Resources.DeviceFirmwareVersionFailed, sourceController.DisplayName) };
            }

            return new AvailabilityData { Available = true };
        }

        public void PrepareMerge(object target, object source)
        {
            // This polls every 100 ms on the calling thread until ComputePreview sets the flag. It
            // never times out. If ComputePreview throws before setting the flag, the loop does not
            // end.
            while (!fieldbusNodesAvailable)
            {
                System.Threading.Thread.Sleep(100); // wait for ComputePreview to finish
            }
        }

        public bool ShowProgress
        {
            get
            {
                return showProgress;
            }
            set
            {
                if (showProgress != value)
                {
                    showProgress = value;
                    FirePropertyChanged(() => ShowProgress);
                }
            }
        }

        public bool DetailedDiffInformationAvailable
        {
            get
            {
                return detailedDiffInformationAvailable;
            }
            set
            {
                if (value != detailedDiffInformationAvailable)
                {
                    detailedDiffInformationAvailable = value;
                    FirePropertyChanged(() => DetailedDiffInformationAvailable);
                    // Switching the details on or off recomputes them immediately. When the
                    // details are switched off, the computation only clears MergeDiffInfo.
                    CallcDiffInfo();
                }
                
            }
        }

        public bool CanShowDiffWindow
        {
            get
            {
                return (selectedNode as FieldbusMergeNodeViewModel)?.MergeNode is IDifferenceDetailsProvider;
            }
        }

        public IMergeNode SelectedNode
        {
            get { return this.selectedNode; }

            set
            {
                // The setter returns early when the same node is selected again, so the diff
                // details are not recomputed.
                if (Equals(value, this.selectedNode))
                {
                    return;
                }

                this.selectedNode = value;
                this.FirePropertyChanged(() => SelectedNode);
                this.FirePropertyChanged(() => CanShowDiffWindow);

                CallcDiffInfo();
            }
        }

        /// <summary>
        /// async void: exceptions from the background work are not returned to any caller. The
        /// method is started again on each selection or filter change without cancelling earlier
        /// runs; only the latest run publishes MergeDiffInfoNodes and resets ShowProgress.
        /// </summary>
        private async void CallcDiffInfo()
        {
            int version = ++diffInfoVersion;
            ShowProgress = false;
            if (!DetailedDiffInformationAvailable)
            {
                MergeDiffInfo = null;
                return;
            }

            FieldbusMergeNodeViewModel node = selectedNode as FieldbusMergeNodeViewModel;

            if(node == null)
            {
                MergeDiffInfo = null;
                return;
            }

            var mergeNode = node.MergeNode as IDifferenceDetailsProvider;


            if (mergeNode != null)
            {
                
                // The progress flag and the cleared node list are set before the awaits, so the
                // view empties while the details are being computed. ShowProgress is reset when
                // the latest run ends.
                ShowProgress = true;

                MergeDiffInfoNodes = null;

                try
                {
                    // The filter delegate reads the current field values while it runs on the worker
                    // thread, not values captured when the run started.
                    var result = await Task.Factory.StartNew(() => mergeNode.GetDifferenceInformation(FilterDiff));

                    var mergeDiffInfoViewModel = await Task.Factory.StartNew(() =>
                        {
                            var mergeDiffProvider = new MergeDiffWindowProvider();
                            return new ObservableCollection<MergeDiffInfoViewModel>(mergeDiffProvider.GetDiff(result));
                        }
                    );

                    if (version == diffInfoVersion)
                    {
                        MergeDiffInfoNodes = mergeDiffInfoViewModel;
                    }
                }
                finally
                {
                    if (version == diffInfoVersion)
                    {
                        ShowProgress = false;
                    }
                }
            }
            else
            {
                MergeDiffInfo = null;
            }
        }

        public bool ShowAddInDiff
        {
            get
            {
                return showAddInDiff;
            }
            set
            {
                // There is no equality check, so setting the same value still recomputes the diff
                // details.
                showAddInDiff = value;
                FirePropertyChanged(() => ShowAddInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowChangeInDiff
        {
            get
            {
                return showChangeInDiff;
            }
            set
            {
                showChangeInDiff = value;
                FirePropertyChanged(() => ShowChangeInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowDeleteInDiff
        {
            get
            {
                return showDeleteInDiff;
            }
            set
            {
                showDeleteInDiff = value;
                FirePropertyChanged(() => ShowDeleteInDiff);
                CallcDiffInfo();
            }
        }

        private bool FilterDiff(DifferenceInformationType diffType)
        {
            switch (diffType)
            {
                case DifferenceInformationType.Changed:
                    return showChangeInDiff;
                case DifferenceInformationType.Removed:
                    return showDeleteInDiff;
                case DifferenceInformationType.Added:
                    return showAddInDiff;
            }

            // Difference types other than Changed, Deleted and Added are never filtered out.
            return true;
        }

        public IDiffBuilderBase MergeDiffInfo
        {
            get { return mergeDiffInfo; }
            set
            {
                mergeDiffInfo = value; 
                FirePropertyChanged(() => MergeDiffInfo);
            }
        }

        public ObservableCollection<MergeDiffInfoViewModel> MergeDiffInfoNodes
        {
            get
            {
                return mergeDiffInfoNodes;
            }
            set
            {
                mergeDiffInfoNodes = value;
                FirePropertyChanged(() => MergeDiffInfoNodes);
            }
        }
    }

}
