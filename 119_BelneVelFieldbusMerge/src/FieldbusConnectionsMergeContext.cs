/*
 * Drives a merge of fieldbus connections from a source device controller into a target one, and
 * backs a merge view. IsAvailable checks the two controllers first. ComputePreview builds a
 * merger, loads both projects, turns the differences into node view models and counts the changes.
 * PrepareMerge waits until that preview has run. CompleteMerge gathers the chosen nodes, groups
 * their tasks and runs them in one object-store transaction before saving the target project. The
 * filter flags and language-text options are bound to the view. The language settings are also
 * stored in configuration, and changing any of them rebuilds the detailed diff of the selected
 * node on a pool thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Syritia.Fdt.Mediator;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.FieldbusMerge.Configuration;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.View;
using BelneVel.FieldbusMerge.ViewModel;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.FeatureFlags;
using FeatureFlagManagerComponent = BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;
using Syritia.ObjectStore;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Keeps state between calls. ComputePreview sets projectsInfo, fieldbusMerger,
    /// signalResourceProvider and FieldbusNodes, and CompleteMerge, DiscardMerge, Dispose and the
    /// diff builder then read them.
    /// </summary>
    [Merge.UI.View(typeof(FieldbusConnectionsMergeView))]
    public class FieldbusConnectionsMergeContext : NotifyPropertyChanged, IMergeContext, IMergeFilters
    {
        private readonly ISyritiaConfigurationService configurationService;

        private readonly RelayCommand selectMergeAllCommand;

        private readonly RelayCommand selectMergeNoneCommand;

        /// <summary>
        /// Cleared when ComputePreview finds no project pair and set again when it does.
        /// CanCompleteMerge requires it.
        /// </summary>
        private bool canCompleteMerge = true;

        /// <summary>
        /// Each CallcDiffInfo run raises this counter. A finished run publishes its diff only if
        /// the counter still holds the value that run took.
        /// </summary>
        private int diffInfoVersion;

        /// <summary>
        /// Replaced on every ComputePreview. GroupTasks reads its SignalMerger and DoChanges calls
        /// its SaveTargetProject.
        /// </summary>
        private FieldbusesConnectionsMerger fieldbusMerger;

        /// <summary>
        /// Set to true by both exits of ComputePreview, and PrepareMerge polls it.
        /// </summary>
        private bool fieldbusNodesAvailable;

        /// <summary>
        /// Owned by this context: Dispose releases it, and DiscardMerge releases only its source
        /// container.
        /// </summary>
        private FieldBusesProjectMergeConnectionsInfo projectsInfo;

        /// <summary>
        /// This flag and the next three are read by FilterDiff to decide which difference types the
        /// detailed diff shows.
        /// </summary>
        private bool showAddInDiff;

        private bool showChangeInDiff;

        private bool showDeleteInDiff;

        private bool showIdenticalInDiff;

        /// <summary>
        /// Mirrors ShowLanguageText in the stored configuration.
        /// </summary>
        private bool showLangTextsInDiff;

        /// <summary>
        /// Holds only the value last passed to the setter, so that a repeated set is skipped. The
        /// getter reads the nodes instead.
        /// </summary>
        private bool showOnlyChanges;
        private bool showProgress;

        /// <summary>
        /// Built in ComputePreview and passed both to ComputeChanges and to each diff build.
        /// </summary>
        private ISignalResourceProvider<ISignal> signalResourceProvider;

        /// <summary>
        /// Reads the two language-text settings from configuration. Starts with an empty node list,
        /// so the aggregate properties return false before any preview. By default identical
        /// entries are hidden in the diff and added, changed and deleted ones are shown.
        /// </summary>
        public FieldbusConnectionsMergeContext(ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService;
            useLangTexts = GetUseLangTextFromConfig();
            showLangTextsInDiff = GetShowLangTextFromConfig();
            FieldbusNodes = new List<FieldbusMergeNodeViewModel>();
            fieldbusNodesAvailable = false;
            selectMergeAllCommand = new RelayCommand(ExecuteSelectMergeAll);
            selectMergeNoneCommand = new RelayCommand(ExecuteSelectMergeNone);
            showIdenticalInDiff = false;
            showAddInDiff = true;
            showDeleteInDiff = true;
            showChangeInDiff = true;
        }

        #region MergeProperties

        /// <summary>
        /// The CanShow properties are true when at least one node can show that kind of change.
        /// With no nodes they are false.
        /// </summary>
        public bool CanShowAdd
        {
            get { return FieldbusNodes.Any(fn => fn.CanShowAdd); }
        }

        public bool CanShowChange
        {
            get { return FieldbusNodes.Any(fn => fn.CanShowChange); }
        }

        public bool CanShowDelete
        {
            get { return FieldbusNodes.Any(fn => fn.CanShowDelete); }
        }

        public bool CanShowNone
        {
            get { return FieldbusNodes.Any(fn => fn.CanShowNone); }
        }

        /// <summary>
        /// The getter is true if any node shows adds; for example, with two nodes where only one
        /// has ShowAdd set, it returns true. The setter writes every node and raises FieldbusNodes,
        /// not ShowAdd. ShowChange, ShowDelete and ShowNone work the same way.
        /// </summary>
        public bool ShowAdd
        {
            get { return FieldbusNodes.Any(fn => fn.ShowAdd); }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowAdd = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        public bool ShowChange
        {
            get { return FieldbusNodes.Any(fn => fn.ShowChange); }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowChange = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        public bool ShowDelete
        {
            get { return FieldbusNodes.Any(fn => fn.ShowDelete); }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowDelete = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        public bool ShowNone
        {
            get { return FieldbusNodes.Any(fn => fn.ShowNone); }
            set
            {
                FieldbusNodes.ForEach(fn => fn.ShowNone = value);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        /// <summary>
        /// Replaced by ComputePreview with the result of ComputeChanges.
        /// </summary>
        public IList<FieldbusMergeNodeViewModel> FieldbusNodes { get; set; }

        public ICommand SelectMergeAllCommand
        {
            get { return selectMergeAllCommand; }
        }

        public ICommand SelectMergeNoneCommand
        {
            get { return selectMergeNoneCommand; }
        }

        /// <summary>
        /// This setter and the three after it rebuild the diff at once, so that FilterDiff applies
        /// the new flag.
        /// </summary>
        public bool ShowAddInDiff
        {
            get { return showAddInDiff; }
            set
            {
                showAddInDiff = value;
                FirePropertyChanged(() => ShowAddInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowChangeInDiff
        {
            get { return showChangeInDiff; }
            set
            {
                showChangeInDiff = value;
                FirePropertyChanged(() => ShowChangeInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowDeleteInDiff
        {
            get { return showDeleteInDiff; }
            set
            {
                showDeleteInDiff = value;
                FirePropertyChanged(() => ShowDeleteInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowIdenticalInDiff
        {
            get { return showIdenticalInDiff; }
            set
            {
                showIdenticalInDiff = value;
                FirePropertyChanged(() => ShowIdenticalInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowLangTextsInDiff
        {
            get { return showLangTextsInDiff; }
            set
            {
                showLangTextsInDiff = value;
                // Writes the value to configuration before notifying, so it carries over to the
                // next context that reads the same key.
                SetShowLangTextFromConfig(showLangTextsInDiff);
                FirePropertyChanged(() => ShowLangTextsInDiff);
                CallcDiffInfo();
            }
        }

        public bool ShowMergeOptions
        {
            get { return false; }
        }

        /// <summary>
        /// The getter reflects the nodes, while the setter pushes the value to every node and raises
        /// notifications. Setting the current value again does nothing.
        /// </summary>
        public bool ShowOnlyChanges
        {
            get { return FieldbusNodes.Any(fn => fn.ShowOnlyChanges); }
            set
            {
                if (showOnlyChanges == value)
                {
                    return;
                }
                showOnlyChanges = value;
                FieldbusNodes.ForEach(fn => fn.ShowOnlyChanges = value);
                FirePropertyChanged(() => ShowOnlyChanges);
                FirePropertyChanged(() => FieldbusNodes);
            }
        }

        public bool ShowProgress
        {
            get { return showProgress; }
            set
            {
                // Raises a notification only on a real change. CallcDiffInfo sets this property
                // often.
                if (showProgress != value)
                {
                    showProgress = value;
                    FirePropertyChanged(() => ShowProgress);
                }
            }
        }

        public bool SupportsSelectSource
        {
            get { return true; }
        }

        public bool SupportsSelectTarget
        {
            get { return true; }
        }

        public bool SupportsShowOnlyChanges
        {
            get { return true; }
        }

        private bool useLangTexts;
        /// <summary>
        /// A change is stored in configuration and resets every node. After that the diff is
        /// rebuilt, and the CanShow properties are raised because the reset nodes may now report
        /// different abilities.
        /// </summary>
        public bool UseLangTexts
        {
            get
            {
                return useLangTexts;
            }
            set
            {
                if (useLangTexts != value)
                {
                    useLangTexts = value;
                    SetUseLangTextFromConfig(useLangTexts);
                    FirePropertyChanged(() => UseLangTexts);
                    FieldbusNodes.ForEach(fn => fn.ResetState());
                    FirePropertyChanged(() => FieldbusNodes);
                    CallcDiffInfo();
                    FirePropertyChanged(() => CanShowAdd);
                    FirePropertyChanged(() => CanShowChange);
                    FirePropertyChanged(() => CanShowDelete);
                    FirePropertyChanged(() => CanShowNone);
                }
            }
        }

        /// <summary>
        /// Selects the source side on every node. SelectMergeAllCommand runs this, and
        /// SelectMergeNoneCommand runs SelectTarget.
        /// </summary>
        public void SelectSource()
        {
            FieldbusNodes.ForEach(child => child.SelectSource());
        }

        public void SelectTarget()
        {
            FieldbusNodes.ForEach(child => child.SelectTarget());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Collects the merge actions of each given node into a list. The list matters because
        /// GroupTasks walks it more than once. The actions run through a DtmMergeActionController
        /// inside one transaction on the target controller's object store. The target project is
        /// saved only after the transaction block has closed.
        /// </summary>
        private void DoChanges(IEnumerable<FieldbusMergeNodeViewModel> nodes)
        {
            var tasks = nodes.SelectMany(n => n.GetMergeAction());
            var tasksList = tasks.ToList();
            var mergeActionController = new DtmMergeActionController(GroupTasks(tasksList));

            // EndUpdate is reached only if DoMerge returns normally. If DoMerge throws, the using
            // block disposes the transaction without it.
            using (var trans = new OsTrans(projectsInfo.TargetController.GetService<IObjectStore>(), "MergeFeldbus"))
            {
                mergeActionController.DoMerge(projectsInfo);
                trans.EndUpdate();
            }

            fieldbusMerger.SaveTargetProject(projectsInfo);
        }

        private void ExecuteSelectMergeAll(object obj)
        {
            SelectSource();
        }

        private void ExecuteSelectMergeNone(object obj)
        {
            SelectTarget();
        }

        /// <summary>
        /// Walks the three-state SourceSelected flag. True yields the node itself, false skips the
        /// node and its whole subtree, and no value (a mixed choice) recurses into the children.
        /// For example, a mixed parent with children true and false yields only the first child.
        /// </summary>
        private IEnumerable<IMergeNode> GetChanges(IEnumerable<IMergeNode> nodes)
        {
            foreach (var node in nodes.Where(x => !x.SourceSelected.HasValue || x.SourceSelected.Value))
            {
                if (node.SourceSelected.HasValue)
                {
                    if (node.SourceSelected.Value)
                    {
                        yield return node;
                    }
                }

                if (!node.SourceSelected.HasValue)
                {
                    foreach (var child in GetChanges(node.Children))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the configuration is missing or has another type.
        /// GetUseLangTextFromConfig does the same.
        /// </summary>
        private bool GetShowLangTextFromConfig()
        {
            var configuration = configurationService.ReadConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger") as
                IoConnectionsMergerConfiguration;
            return configuration != null && configuration.ShowLanguageText;
        }

        private bool GetUseLangTextFromConfig()
        {
            var configuration = configurationService.ReadConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger") as
                IoConnectionsMergerConfiguration;
            return configuration != null && configuration.UseLanguageText;
        }

        /// <summary>
        /// Returns the first add task marked IsBase, or null if the list has none.
        /// </summary>
        private IDeviceAddTask GroupProfinetBaseTasks(IEnumerable<IDtmMergeActionTask> tasks)
        {
            foreach (var task in tasks)
            {
                var taskCast = task as IDeviceAddTask;
                if (taskCast != null && taskCast.IsBase)
                {
                    return taskCast;
                }
            }
            return null;
        }

        /// <summary>
        /// A lazy iterator, so it runs only when the controller enumerates it. It yields the
        /// virtual-add groups first. With no base add task it then yields every original task
        /// unchanged. Otherwise it yields all tasks that are not device adds, followed by one
        /// grouped task into which every device add, the base included, was injected. For example,
        /// [base add A, add B, other C] gives the groups, then C, then a grouped task holding A and
        /// B.
        /// </summary>
        private IEnumerable<IDtmMergeActionTask> GroupTasks(IList<IDtmMergeActionTask> tasks)
        {
            IList<IDtmMergeActionTask> groupedTasks = GroupVirtualAddTask.GetGroups(fieldbusMerger.SignalMerger,
                tasks);
            foreach (var task in groupedTasks)
            {
                yield return task;
            }
            IDeviceAddTask profinetBaseTask = GroupProfinetBaseTasks(tasks);
            if (profinetBaseTask == null)
            {
                foreach (var task in tasks)
                {
                    yield return task;
                }
                yield break;
            }

            var mergedAddTask = new DeviceAddGroupedTask(profinetBaseTask);
            foreach (var task in tasks)
            {
                var castedTask = task as IDeviceAddTask;
                if (castedTask != null)
                {
                    mergedAddTask.InjectTask(castedTask);
                }
                else
                {
                    yield return task;
                }
            }
            yield return mergedAddTask;
        }

        /// <summary>
        /// Writes only when the configuration exists and its value differs, so a repeated set does
        /// not rewrite the store. SetShowLangTextFromConfig follows the same rule.
        /// </summary>
        private void SetUseLangTextFromConfig(bool cfgValue)
        {
            var configuration = configurationService.ReadConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger") as
                IoConnectionsMergerConfiguration;
            if (configuration != null && configuration.UseLanguageText != cfgValue)
            {
                configuration.UseLanguageText = cfgValue;
                configurationService.WriteConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger", configuration);
            }
        }

        private void SetShowLangTextFromConfig(bool cfgValue)
        {
            var configuration = configurationService.ReadConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger") as
                IoConnectionsMergerConfiguration;
            if (configuration != null && configuration.ShowLanguageText != cfgValue)
            {
                configuration.ShowLanguageText = cfgValue;
                configurationService.WriteConfiguration("BelneVel.FieldbusMerge.IOConnectionsMerger", configuration);
            }
        }

        #endregion

        #region IMergeContext

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Setting the field to null makes a second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (projectsInfo != null)
            {
                projectsInfo.Dispose();
                projectsInfo = null;
            }
        }

        public string Description
        {
            get { return Resources.MergeEAFieldbusesDescription; }
        }

        public string DisplayName
        {
            get { return Resources.MergeEAFieldbuses; }
        }

        public object Icon
        {
            get { return Resources.ConnectionEditor; }
        }

        /// <summary>
        /// Needs a successful preview and at least one selected node. Any stops at the first node
        /// GetChanges yields.
        /// </summary>
        public bool CanCompleteMerge()
        {
            return canCompleteMerge && GetChanges(FieldbusNodes).Any();
        }

        public void CompleteMerge()
        {
            if (CanCompleteMerge())
            {
                // Each node GetChanges yields, child nodes included, must be a
                // FieldbusMergeNodeViewModel for this cast to succeed.
                DoChanges(GetChanges(FieldbusNodes).Cast<FieldbusMergeNodeViewModel>());
            }
        }

        /// <summary>
        /// Clears the old diff and creates a new merger for this controller pair. When GetProjects
        /// finds no pair, it disables completion and still marks the nodes available, so
        /// PrepareMerge does not block. Its message then depends on whether the target or the
        /// source is missing. Otherwise it builds the signal merger, the provider and the nodes. It
        /// then sums the per-node change counts: for example, nodes reporting 2 and 3 changes give
        /// 5 in the message.
        /// </summary>
        public PreviewData ComputePreview(object target, object source)
        {
            var targetController = (IDeviceController)target;
            var targetResourceService = targetController.GetService<ICommonResourceService2>();
            var targetSignalconnection = targetController.GetService<ISignalConnectionService>();

            MergeDiffInfo = null;
            fieldbusMerger = new FieldbusesConnectionsMerger(targetController, (IDeviceController)source);
            MergeChangeType mergeChangeType;
            projectsInfo = fieldbusMerger.GetProjects(out mergeChangeType);

            if (projectsInfo == null)
            {
                canCompleteMerge = false;
                fieldbusNodesAvailable = true;
                return new PreviewData
                {
                    ChangeType = mergeChangeType,
                    Text = mergeChangeType == MergeChangeType.NoTarget
                        ? Resources.NoTargetFDT
                        : Resources.NoSourceFDT
                };
            }
            // One cache per side serves the language-text lookups of the signal merger.
            var targetCache = new DeviceControllerResourceCache(projectsInfo.TargetController);
            var sourceCache = new DeviceControllerResourceCache(projectsInfo.SourceController);
            // The lambdas read UseLangTexts and ShowLangTextsInDiff each time they are called, so
            // later toggles apply without a new preview.
            var signalMerger = new SignalResourcesMerger<ISignal>(
                s => GetLangText(targetCache.GetResources, s, projectsInfo.TargetMergeProject.GetResourceListNameBaseSignal),
                s => GetLangText(sourceCache.GetResources, s, projectsInfo.SourceMergeProject.GetResourceListNameBaseSignal),
                TrasferLangText,
                () => UseLangTexts,
                () => ShowLangTextsInDiff,
                new SignalInformationMergerProvider((IDeviceController)source, targetController));
            signalResourceProvider = new SignalResourceProvider(targetResourceService, targetSignalconnection, signalMerger);
            canCompleteMerge = true;
            FieldbusNodes = fieldbusMerger.ComputeChanges(projectsInfo, signalResourceProvider);
            fieldbusNodesAvailable = true;
            var numberOfChanges = FieldbusNodes.Select(v => v.GetNumberOfChanges()).Sum();
            if (numberOfChanges == 0)
            {
                return new PreviewData
                {
                    ChangeType = MergeChangeType.NoChanges,
                    Text = BelneVel.Merge.Properties.Resources.PreviewNoModifications
                };
            }
            return new PreviewData
            {
                ChangeType = MergeChangeType.Changes,
                Text = string.Format(BelneVel.Merge.Properties.Resources.PreviewMoreModifications, numberOfChanges)
            };
        }

        /// <summary>
        /// Replaces the target's language descriptions with the source's, inside a transaction on
        /// the target's parent list. If the parent is not a resource list description, nothing
        /// changes. It returns true in both cases.
        /// </summary>
        private bool TrasferLangText(IResourceListElement target, IResourceListElement source)
        {
            var description = target.Parent as IResourceListDescription;
            if (description != null)
            {
                using (var trans = new OsTrans(description))
                {
                    target.Descriptions.Clear();
                    foreach (var lang in source.Descriptions)
                    {
                        target.Descriptions.Add(lang);
                    }
                    trans.EndUpdate();
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves a signal to a resource list name and index. It returns null when there is no
        /// name, and otherwise the first element of that list whose TargetIndex equals the index,
        /// or null if none matches.
        /// </summary>
        private IResourceListElement GetLangText(Func<string, IEnumerable<IResourceListElement>> getResources,
            ISignal signal, Func<ISignal, ISignal> getResourceListName)
        {
            var signalResourceName = getResourceListName(signal);
            if (signalResourceName == null ||
                string.IsNullOrEmpty(signalResourceName.ResourceListName))
            {
                return null;
            }
            return
                getResources(signalResourceName.ResourceListName).FirstOrDefault(x => x.TargetIndex == signalResourceName.Index);
        }

        /// <summary>
        /// Releases only the source container. The rest of projectsInfo stays until Dispose.
        /// </summary>
        public void DiscardMerge()
        {
            if (projectsInfo != null && projectsInfo.SourceFdtContainer != null)
            {
                projectsInfo.SourceFdtContainer.Dispose();
                projectsInfo.SourceFdtContainer = null;
            }
        }

        /// <summary>
        /// Checks in this order, and the first failure returns its reason: both arguments are
        /// controllers, the target has no open project (skipped while the MergeOnActiveController
        /// flag is active), the target has a firmware version, and the source has one.
        /// </summary>
        public AvailabilityData IsAvailable(object target, object source)
        {
            var targetController = target as IDeviceController;
            var sourceController = source as IDeviceController;
            if (targetController == null || sourceController == null)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoControllers
                };
            }

            if (!FeatureFlagManagerComponent.FeatureFlagManager.IsFeatureActive(FeatureFlags.MergeOnActiveController)
                && targetController.GetService<IFdtMediator2>().IsProjectOpen)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityControllerShouldNotBeActive
                };
            }

            if (targetController.FirmwareVersion == null)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoFirmwareVersionOnTargetController
                };
            }
            if (sourceController.FirmwareVersion == null)
            {
                return new AvailabilityData
                {
                    Available = false,
                    NotAvailableReason =
                        string.Format(BelneVel.Merge.Properties.Resources.DeviceFirmwareVersionFailed, sourceController.DisplayName)
                };
            }
            return new AvailabilityData
            {
                Available = true
            };
        }

        /// <summary>
        /// Blocks the calling thread and polls every 100 ms until ComputePreview has set
        /// fieldbusNodesAvailable.
        /// </summary>
        public void PrepareMerge(object target, object source)
        {
            while (!fieldbusNodesAvailable)
            {
                Thread.Sleep(100);
            }
        }

        #endregion

        #region Diff Information

        /// <summary>
        /// Only a real change rebuilds the diff. Turning it off makes CallcDiffInfo clear
        /// MergeDiffInfo.
        /// </summary>
        public bool DetailedDiffInformationAvailable
        {
            get { return detailedDiffInformationAvailable; }
            set
            {
                if (value == detailedDiffInformationAvailable)
                {
                    return;
                }
                detailedDiffInformationAvailable = value;
                FirePropertyChanged(() => DetailedDiffInformationAvailable);
                CallcDiffInfo();
            }
        }

        /// <summary>
        /// Compares with Equals, so selecting the same node again does not start another build.
        /// </summary>
        public IMergeNode SelectedNode
        {
            get { return selectedNode; }
            set
            {
                if (Equals(value, selectedNode))
                {
                    return;
                }
                selectedNode = value;
                FirePropertyChanged(() => SelectedNode);
                CallcDiffInfo();
            }
        }

        /// <summary>
        /// Builds the detailed diff for the selected node on a pool thread so the view stays
        /// responsive, and shows the progress indicator while it runs. The diff is cleared when
        /// detailed information is off or the selection is not a fieldbus node. Nodes that are not
        /// serviced connection nodes leave the previous diff in place. Only the latest run publishes
        /// its diff and hides the progress indicator.
        /// </summary>
        private async void CallcDiffInfo()
        {
            // The version is taken before any await, so a build started later makes this one
            // stale.
            int version = ++diffInfoVersion;
            // Hides any indicator left by a run that has now become stale.
            ShowProgress = false;
            bool isDetailedDiffInformationAvailable = DetailedDiffInformationAvailable;
            if (!isDetailedDiffInformationAvailable)
            {
                MergeDiffInfo = null;
                return;
            }
            var selectedMergeNode = selectedNode as FieldbusMergeNodeViewModel;
            if (selectedMergeNode == null)
            {
                MergeDiffInfo = null;
                return;
            }

            var mergeBaseNode = selectedMergeNode.MergeNode as BaseFieldbusMergeServicedConnectionsNode<ISignal>;
            if (mergeBaseNode != null)
            {
                ShowProgress = true;
                try
                {
                    // The build runs on a pool thread and calls FilterDiff there, which reads the
                    // flag fields as they are at that moment.
                    var diffInfo = await Task<FieldbusDiffBuilderForConnection<ISignal>>.Factory.StartNew(() => 
                        mergeBaseNode.GetDifferenceBuilder(signalResourceProvider, FilterDiff));
                    if (version == diffInfoVersion)
                    {
                        MergeDiffInfo = diffInfo;
                    }
                }
                finally
                {
                    // Runs even when the build throws, so the latest run always hides the
                    // indicator.
                    if (version == diffInfoVersion)
                    {
                        ShowProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each difference type to its flag. For example, Same with showIdenticalInDiff false
        /// is hidden. Any other type is always shown.
        /// </summary>
        private bool FilterDiff(DifferenceInformationType diffType)
        {
            switch (diffType)
            {
                case DifferenceInformationType.Same:
                    return showIdenticalInDiff;
                case DifferenceInformationType.Modified:
                    return showChangeInDiff;
                case DifferenceInformationType.Removed:
                    return showDeleteInDiff;
                case DifferenceInformationType.Added:
                    return showAddInDiff;
            }
            return true;
        }

        private IMergeNode selectedNode;
        private IDiffBuilderBase mergeDiffInfo;
        private bool detailedDiffInformationAvailable;

        /// <summary>
        /// Raises a notification on every set, even when the value has not changed.
        /// </summary>
        public IDiffBuilderBase MergeDiffInfo
        {
            get { return mergeDiffInfo; }
            set
            {
                mergeDiffInfo = value;
                FirePropertyChanged(() => MergeDiffInfo);
            }
        }  

        #endregion
    }
}
