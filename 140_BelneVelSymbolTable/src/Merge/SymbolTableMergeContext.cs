/*
 * Plugs the symbol table into the generic merge flow. IsAvailable checks for controllers, and
 * ComputePreview asks the manager for comparison rows and summarizes them. CompleteMerge hands the
 * rows back to the manager, which copies the selected ones, and then clears them. The row list is
 * shared state: ComputePreview replaces it, view models from GetViewModel read it, and
 * CompleteMerge and DiscardMerge empty it, so a merge acts only on rows from the latest preview.
 */
using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.Merge;
using BelneVel.Merge.Properties;
using BelneVel.Merge.UI;
using BelneVel.SymbolTable.Interfaces;
using BelneVel.SymbolTable.Resources;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SymbolTable.Merge
{
  [View(typeof(SymbolTableMergeView))]
  public class SymbolTableMergeContext : IMergeContext, IViewModelProvider, ISymbolTableMergeContext
  {
    private readonly ISymbolTableLogger logger;
    private readonly ISymbolTableMergeManager symbolTableMergeManager;

    public SymbolTableMergeContext([NotNull] ISymbolTableMergeManager symbolTableMergeManager, [NotNull] ISymbolTableLogger logger)
    {
      if (symbolTableMergeManager == null)
      {
        throw new ArgumentNullException("symbolTableMergeManager");
      }

      if (logger == null)
      {
        throw new ArgumentNullException("logger");
      }

      // Starts empty, so the view model and CompleteMerge can run before any preview.
      this.ResourceDifferenceInfos = new List<ResourcesViewModel>();
      this.symbolTableMergeManager = symbolTableMergeManager;
      this.logger = logger;
    }

    public string Description
    {
      get { return LocalResources.SymboTableDescription; }
    }

    public string DisplayName
    {
      get { return LocalResources.UserTexts; }
    }

    public object Icon
    {
      get { return LocalResources.SymbolTableIco; }
    }

    public IList<ResourcesViewModel> ResourceDifferenceInfos { get; private set; }

    public bool CanCompleteMerge()
    {
      return true;
    }

    public void CompleteMerge()
    {
      symbolTableMergeManager.CopySelectedResourcesToTarget(this.ResourceDifferenceInfos);
      this.ResourceDifferenceInfos.Clear();
    }

    public PreviewData ComputePreview(object target, object source)
    {
      PreviewData previewData = new PreviewData
      {
        ChangeType = MergeChangeType.NoChanges,
        Text = BelneVel.Merge.Properties.Resources.PreviewNoModifications,
      };
      // Old rows are dropped first, so the early returns below leave no stale rows for
      // CompleteMerge to copy.
      this.ResourceDifferenceInfos.Clear();

      var targetController = target as IDeviceController;
      var sourceController = source as IDeviceController;

      if (sourceController == null && targetController == null) { return previewData; }

      // Only the target is a controller, so the change is reported as Added with no rows.
      if (sourceController == null)
      {
        previewData.ChangeType = MergeChangeType.Added;
        return previewData;
      }

      if (targetController == null)
      {
        previewData.ChangeType = MergeChangeType.Deleted;
        return previewData;
      }

      this.ResourceDifferenceInfos = this.symbolTableMergeManager.CreateResourcesViewModels(sourceController, targetController);

      // Only mergeable rows that differ are counted. For example, a deleted row and the IO-count
      // row both have MergeAllowed false, so one changed text list alongside them gives Modified
      // with a count of 1.
      int countOfChangedResources = this.ResourceDifferenceInfos.Count(x => x.MergeAllowed && x.MergeAction != MergeAction.Unchanged);

      previewData.ChangeType = countOfChangedResources > 0 ? MergeChangeType.Modified : MergeChangeType.NoChanges;
      previewData.Text = PreviewData.GetText(countOfChangedResources);
      return previewData;
    }

    public void DiscardMerge()
    {
      this.ResourceDifferenceInfos.Clear();
    }

    public AvailabilityData IsAvailable(object target, object source)
    {
      var targetController = target as IDeviceController;
      var sourceController = source as IDeviceController;

      // Either controller alone is enough, because ComputePreview reports a one-sided pair as
      // added or deleted.
      if (targetController != null || sourceController != null) { return new AvailabilityData { Available = true }; }

      this.logger.WriteInfo("Controllers are missing");

      return new AvailabilityData { Available = false, NotAvailableReason = BelneVel.Merge.Properties.Resources.AvailabilityNoControllers };
    }

    public void PrepareMerge(object target, object source) { }
   
    public object GetViewModel()
    {
      // A new view model is created on each call, and every one reads this context's current row
      // list.
      return new SymbolTableMergeViewModel(this);
    }
  }
}
