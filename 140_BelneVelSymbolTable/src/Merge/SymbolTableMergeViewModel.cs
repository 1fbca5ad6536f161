/*
 * Backs the symbol table merge view with the rows held by the merge context. MergeDataInfos
 * returns all rows or, when ShowOnlyChanges is set, a fresh filtered list. SelectSource and
 * SelectTarget tick or untick every mergeable changed row. Each of these raises a notification for
 * MergeDataInfos so the view rereads the list.
 */
using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.SymbolTable.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SymbolTable.Merge
{
  public class SymbolTableMergeViewModel : NotifyPropertyChanged, IMergeOptions
  {
    public SymbolTableMergeViewModel([NotNull] ISymbolTableMergeContext symbolTableMergeContext)
    {
      if (symbolTableMergeContext == null)
      {
        throw new ArgumentNullException("symbolTableMergeContext");
      }

      this.SymbolTableMergeContext = symbolTableMergeContext;
    }

    private bool showOnlyChanges;

    public bool ShowOnlyChanges
    {
      get
      {
        return this.showOnlyChanges;
      }
      set
      {
        if (showOnlyChanges == value) { return; }
        showOnlyChanges = value;

        FirePropertyChanged(() => this.ShowOnlyChanges);
        // MergeDataInfos depends on this flag, so its change is announced too.
        FirePropertyChanged(() => this.MergeDataInfos);
      }
    }

    public bool SupportsShowOnlyChanges
    {
      get { return true; }
    }

    public bool SupportsSelectSource
    {
      get { return true; }
    }

    public bool SupportsSelectTarget
    {
      get { return true; }
    }

    public void SelectSource()
    {
      UpdateMergeDataInfos(true);
    }

    public void SelectTarget()
    {
      UpdateMergeDataInfos(false);
    }

    public IList<ResourcesViewModel> MergeDataInfos
    {
      get
      {
        if (!this.ShowOnlyChanges)
        {
          return this.SymbolTableMergeContext.ResourceDifferenceInfos;
        }

        // A new list is built on each read, so changes to the list itself do not reach the
        // context's collection, though the rows are the same objects.
        IList<ResourcesViewModel> filteredDifferenceInfos = this.SymbolTableMergeContext.ResourceDifferenceInfos.Where(x => x.MergeAction != MergeAction.Unchanged).ToList();

        return filteredDifferenceInfos;
      }
    }

    public ISymbolTableMergeContext SymbolTableMergeContext { get; }

    private void UpdateMergeDataInfos(bool sourceSelected)
    {
      // Unchanged and non-mergeable rows, such as one-sided lists and the IO-count row, keep their
      // current selection.
      var listToSelect = SymbolTableMergeContext
                  .ResourceDifferenceInfos
                  .Where(x => x.MergeAction != MergeAction.Unchanged && x.MergeAllowed);

      foreach (ResourcesViewModel x in listToSelect)
      {
        // Only SourceSelected is set; choosing the target clears it, and
        // CopySelectedResourcesToTarget then skips those rows.
        x.SourceSelected = sourceSelected;
      }

      FirePropertyChanged(() => this.MergeDataInfos);
    }    
  }
}
