using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Merge;
using System.Windows.Input;

namespace BelneVel.MergeComponent.ViewModel
{
  /// <summary>
  /// Binds the optional merge options and filters to the view; either may be null, and every
  /// property falls back to false or does nothing then.
  /// </summary>
  internal class MergeOptionsViewModel : NotifyPropertyChanged
  {
    private IMergeFilters mergeFilters;
    private IMergeOptions options;
    private ICommand selectSourceDataCommand;
    private ICommand selectTargetDataCommand;

    public MergeOptionsViewModel(IMergeOptions options, IMergeFilters mergeFilters)
    {
      this.options = options;
      MergeFilters = mergeFilters;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the merge filters interface.
    /// </summary>
    public IMergeFilters MergeFilters
    {
      get { return mergeFilters; }
      set
      {
        if (ReferenceEquals(mergeFilters, value))
          return;

        mergeFilters = value;
        // Raised together with the dependent flags because all of them are computed from the
        // filters and have no fields of their own.
        FirePropertyChanged("MergeFilters", "SupportsFiltering", "SupportsShowOnlyChanges");

        FirePropertyChanged("ShowEqualItems", "CanShowEqualItems", "ShowItemsToAdd", "CanShowItemsToAdd", "ShowItemsToChange",
                            "CanShowItemsToChange", "ShowItemsToDelete", "CanShowItemsToDelete");
      }
    }


    /// <summary>
    /// Gets or sets the merge options.
    /// </summary>
    public IMergeOptions MergeOptions
    {
      get { return options; }
      set
      {
        if (ReferenceEquals(options, value))
          return;

        options = value;
        FirePropertyChanged("MergeOptions", "ShowMergeOptions");
        // SupportsShowOnlyChanges depends on both options and filters, so it is raised from both
        // setters.
        FirePropertyChanged("SupportsSelectSource", "SupportsSelectTarget", "SupportsShowOnlyChanges");
      }
    }

    public ICommand SelectSourceDataCommand
    {
      get
      {
        // The command is created once and reused; its CanExecute reads the current options on each
        // query.
        return selectSourceDataCommand ??
               (selectSourceDataCommand = new RelayCommand(o => SelectSource(), o => SupportsSelectSource));
      }
    }

    public ICommand SelectTargetDataCommand
    {
      get
      {
        return selectTargetDataCommand ??
               (selectTargetDataCommand = new RelayCommand(o => SelectTarget(), o => SupportsSelectTarget));
      }
    }

    /// <summary>
    /// Gets whether a merge option instance is available.
    /// </summary>
    public bool ShowMergeOptions
    {
      get { return options != null; }
    }

    /// <summary>
    /// Gets or sets whether only changes should be shown/merged.
    /// </summary>
    public bool ShowOnlyChanges
    {
      get { return options != null && options.ShowOnlyChanges; }
      set
      {
        if (options == null)
          return;

        options.ShowOnlyChanges = value;
        FirePropertyChanged(() => ShowOnlyChanges);
      }
    }

    /// <summary>
    /// Gets whether filtering is supported.
    /// </summary>
    public bool SupportsFiltering
    {
      get { return MergeFilters != null; }
    }

    public bool SupportsSelectSource
    {
      get { return options != null && options.SupportsSelectSource; }
    }

    public bool SupportsSelectTarget
    {
      get { return options != null && options.SupportsSelectTarget; }
    }

    /// <summary>
    /// Gets or sets whether non-changed items should be shown.
    /// </summary>
    public bool ShowEqualItems
    {
      // Checks CanShowEqualItems first, which also guards against null filters before ShowNone is
      // read.
      get { return CanShowEqualItems && MergeFilters.ShowNone; }
      set
      {
        if (MergeFilters == null)
          return;

        // The setter does not check CanShowNone, so the value is stored even when the view cannot
        // change it.
        MergeFilters.ShowNone = value;
        FirePropertyChanged(() => ShowEqualItems);
      }
    }

    /// <summary>
    /// Gets or sets whether deleted items should be shown.
    /// </summary>
    public bool ShowItemsToDelete
    {
      get { return CanShowItemsToDelete && MergeFilters.ShowDelete; }
      set
      {
        if (MergeFilters == null)
          return;

        MergeFilters.ShowDelete = value;
        FirePropertyChanged(() => ShowItemsToDelete);
      }
    }

    /// <summary>
    /// Gets or sets whether new items should be shown.
    /// </summary>
    public bool ShowItemsToAdd
    {
      get { return CanShowItemsToAdd && MergeFilters.ShowAdd; }
      set
      {
        if (MergeFilters == null)
          return;

        MergeFilters.ShowAdd = value;
        FirePropertyChanged(() => ShowItemsToAdd);
      }
    }

    /// <summary>
    /// Gets or sets whether changed items should be shown.
    /// </summary>
    public bool ShowItemsToChange
    {
      get { return CanShowItemsToChange && MergeFilters.ShowChange; }
      set
      {
        if (MergeFilters == null)
          return;

        MergeFilters.ShowChange = value;
        FirePropertyChanged(() => ShowItemsToChange);
      }
    }

    /// <summary>
    /// Gets whether it is allowed to override the ShowEqualItems flag.
    /// </summary>
    public bool CanShowEqualItems
    {
      get { return MergeFilters != null && MergeFilters.CanShowNone; }
    }

    /// <summary>
    /// Gets whether it is allowed to override the ShowItemsToAdd flag.
    /// </summary>
    public bool CanShowItemsToAdd
    {
      get { return MergeFilters != null && MergeFilters.CanShowAdd; }
    }

    /// <summary>
    /// Gets whether it is allowed to override the ShowItemsToChange flag.
    /// </summary>
    public bool CanShowItemsToChange
    {
      get { return MergeFilters != null && MergeFilters.CanShowChange; }
    }

    /// <summary>
    /// Gets whether it is allowed to override the ShowItemsToDelete flag.
    /// </summary>
    public bool CanShowItemsToDelete
    {
      get { return MergeFilters != null && MergeFilters.CanShowDelete; }
    }


    /// <summary>
    /// Gets whether showing only changed items is available.
    /// </summary>
    public bool SupportsShowOnlyChanges
    {
      // Only offered when no filters exist, since the filters replace the single show-only-changes
      // switch.
      get { return MergeFilters == null && options != null && options.SupportsShowOnlyChanges; }
    }

    #endregion

    #region Private Methods

    private void SelectSource()
    {
      options?.SelectSource();
    }

    private void SelectTarget()
    {
      options?.SelectTarget();
    }

    #endregion
  }
}
