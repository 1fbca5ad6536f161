using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts;
using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.SignalConnection.KrcIoAdapter.Merge
{
    /// <summary>
    /// Merge provider for the PLC content of two controllers; one row per merge manager, built in
    /// ComputePreview and applied in CompleteMerge.
    /// </summary>
    [View(typeof (PLCMergeView))]
    [UsedImplicitly]
    public class PLCMergeContext : NotifyPropertyChanged, IMergeContext, IMergeOptions
    {
        public PLCMergeContext(
            [NotNull] ICommonResourceService2 commonResourceService,
            [NotNull] IPlcMergeManagerFactory plcMergeManagerFactory)
        {
            if (commonResourceService == null)
                throw new ArgumentNullException("commonResourceService");
            if (plcMergeManagerFactory == null)
                throw new ArgumentNullException("plcMergeManagerFactory");

            Description = commonResourceService.GetString("Merge.Description@BelneVel.SignalConnection.KrcIoAdapter.Common");
            DisplayName = commonResourceService.GetString("Syritia.SignalConnection.Adapter.MP.MPSignalAdapter.DisplayName@BelneVel.SignalConnection.KrcIoAdapter.Common");
            Icon = commonResourceService.GetIcon("MPIcon@BelneVel.TreeViews.Resources");

            // Fetched once per context; rows and CompleteMerge look managers up by ManagerType, so
            // every row's key must exist in this dictionary.
            mergeManagers = plcMergeManagerFactory.GetMergeManagers();
        }

        public string Description { get; private set; }
        public string DisplayName { get; private set; }
        public object Icon { get; private set; }

        public bool CanCompleteMerge()
        {
            return true;
        }

        public void CompleteMerge()
        {
            // Only rows whose SourceSelected is set are merged; rows left on the target are not
            // touched.
            IEnumerable<PlcNodeViewModel> plcNodeViewModelsToMerge = PlcNodeViewModels.Where(node => node.SourceSelected);

            foreach (PlcNodeViewModel plcNodeViewModel in plcNodeViewModelsToMerge)
            {
                // Throws KeyNotFoundException if a row's ManagerType has no manager, which cannot
                // happen for rows built by GatherPlcNodeViewModels.
                IPlcMergeManager manager = mergeManagers[plcNodeViewModel.ManagerType];
                manager.Merge(plcNodeViewModel);
            }
        }

        public PreviewData ComputePreview(object target, object source)
        {
            PreviewData result = new PreviewData
                                 {
                                     ChangeType = MergeChangeType.NoChange,
                                     Text = BelneVel.Merge.Properties.Resources.PreviewNoModifications
                                 };

            IDeviceController targetController = target as IDeviceController;
            IDeviceController sourceController = source as IDeviceController;

            // With neither side a controller there is nothing to compare, so the default NoChange
            // result is returned.
            if (sourceController == null && targetController == null)
            {
                return result;
            }
            // A missing source controller is reported as removal and a missing target as addition,
            // without building any rows.
            if (sourceController == null)
            {
                result.ChangeType = MergeChangeType.Removal;
                return result;
            }

            if (targetController == null)
            {
                result.ChangeType = MergeChangeType.Addition;
                return result;
            }

            // The list is rebuilt on every preview, so selections made on a previous preview are
            // discarded.
            plcViewModelCompletList.Clear();
            plcViewModelCompletList.AddRange(GatherPlcNodeViewModels(targetController, sourceController));

            // Counts rows with any action other than NoAction; for example two differing managers
            // out of three give Change with text for 2.
            int nrOfChanges = plcViewModelCompletList.Count(x => x.MergeAction != MergeAction.NoAction);
            result.ChangeType = nrOfChanges > 0 ? MergeChangeType.Change : MergeChangeType.NoChange;

            result.Text = PreviewData.GetText(nrOfChanges);
            return result;
        }

        public void DiscardMerge()
        {
        }

        /// <summary>
        /// This function is called to figure out if a merge provider should be used for the given target and source
        /// </summary>
        /// <param name="target">the target data element for the merge operation</param>
        /// <param name="source">the source data element for the merge operation</param>
        /// <returns>A structure containing the availability with optional reason strings</returns>
        public AvailabilityData IsAvailable(object target, object source)
        {
            IDeviceController targetController = target as IDeviceController;
            IDeviceController sourceController = source as IDeviceController;

            // Both sides must be controllers; the target also needs a firmware version before the
            // merge is offered.
            if (targetController == null || sourceController == null)
            {
                return new AvailabilityData
                       {
                           Available = false,
                           NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoControllers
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

            return new AvailabilityData {Available = true};
        }

        public void PrepareMerge(object target, object source)
        {
        }

        public bool ShowOnlyChanges
        {
            get { return showOnlyChanges; }
            set
            {
                // Skips notification when the value is unchanged; otherwise PlcNodeViewModels is
                // also raised because its filtered content depends on this flag.
                if (showOnlyChanges == value)
                    return;

                showOnlyChanges = value;
                FirePropertyChanged(() => ShowOnlyChanges);
                FirePropertyChanged(() => PlcNodeViewModels);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the merge provider supports <c>select source</c> operations (master-clone mode). Default is <c>true</c>
        /// </summary>
        /// <remarks>ignored in bidirectional merge mode. In bidirectional merge mode all lines will automatically be selected to be taken from the source (NOT cloned)</remarks>
        public bool SupportsSelectSource
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the merge provider supports <c>select target</c> operations (clone-master mode). Default is <c>true</c>
        /// </summary>
        /// <remarks>ignored in bidirectional merge mode. In bidirectional merge mode all lines will automatically be selected to be taken from the target (NOT cloned)</remarks>
        public bool SupportsSelectTarget
        {
            get { return true; }
        }

        public bool SupportsShowOnlyChanges
        {
            get { return true; }
        }

        /// <summary>
        /// If <c>SupportsSelectSource</c> returns <c>true</c>, this function is invoked when the <c>select source</c> command is triggered
        /// </summary>
        /// <remarks>Causes all properties that can be changed to take the value from the source and not the target</remarks>
        public void SelectSource()
        {
            // Rows without differences keep their selection; see UpdatePlcViewModels.
            UpdatePlcViewModels(true);
        }

        /// <summary>
        /// If <c>SupportsSelectTarget</c> returns <c>true</c>, this function is invoked when the <c>select target</c> command is triggered
        /// </summary>
        /// <remarks>Causes all properties that can be changed to take the value from the target and not the source</remarks>
        public void SelectTarget()
        {
            UpdatePlcViewModels(false);
        }

        [UsedImplicitly]
        public IList<PlcNodeViewModel> PlcNodeViewModels
        {
            // The filtered branch returns a new list on every read, so edits to it do not reach
            // the complete list, while the unfiltered branch returns the live list.
            get { return !ShowOnlyChanges ? plcViewModelCompletList : plcViewModelCompletList.Where(node => node.MergeAction != MergeAction.NoAction).ToList(); }
        }

        /// <summary>
        /// Lazily evaluated: managers only create rows when the sequence is enumerated, which
        /// AddRange in ComputePreview does once.
        /// </summary>
        private IEnumerable<PlcNodeViewModel> GatherPlcNodeViewModels(IDeviceController targetController, IDeviceController sourceController)
        {
            foreach (KeyValuePair<ManagerType, IPlcMergeManager> manager in mergeManagers)
            {
                PlcNodeViewModel plcNode = manager.Value.CreateViewModel(targetController, sourceController);
                plcNode.ManagerType = manager.Key;

                yield return plcNode;
            }
        }

        private void UpdatePlcViewModels(bool sourceSelected)
        {
            // Rows with NoAction are skipped, so bulk selection never marks an unchanged row for
            // merging.
            foreach (PlcNodeViewModel plcViewModel in plcViewModelCompletList.Where(x => x.MergeAction != MergeAction.NoAction))
            {
                plcViewModel.SourceSelected = sourceSelected;
            }

            // Notifies the view so rows show the new selection.
            FirePropertyChanged(() => PlcNodeViewModels);
        }

        private readonly List<PlcNodeViewModel> plcViewModelCompletList = new List<PlcNodeViewModel>();
        private readonly IDictionary<ManagerType, IPlcMergeManager> mergeManagers;
        private bool showOnlyChanges;
    }
}
