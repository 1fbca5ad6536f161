namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows.Data;

  using Syritia.ObjectStore.DomainObjects;
  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.Properties;

  /// <summary>
  /// View model that handles a collection of another view model.
  /// </summary>
  public abstract class ItemsPropertyViewModel : PropertyViewModel, ICanFilter, IDisposable
  {
    #region Fields

    /// <summary>
    /// Flag indicating whether this instance is disposed
    /// </summary>
    private bool disposed;

    /// <summary>
    /// A collection of items that are part of this instance.
    /// </summary>
    private ObservableCollection<PropertyViewModel> items;

    /// <summary>
    /// The collection view
    /// </summary>
    private ListCollectionView collectionView;

    /// <summary>
    /// The filter text
    /// </summary>
    private string filterText;

    /// <summary>
    /// If false, does filtering this item
    /// </summary>
    private bool filterOnChilds;
    #endregion

    #region Construction and Destruction
    /// <summary>
    /// Initializes a new instance of the <see cref="ItemsPropertyViewModel"/> class.
    /// </summary>
    /// <param name="propertyOwner">The property owner.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    protected ItemsPropertyViewModel([NotNull] IDomainObject propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // By default the item is filtered through its children's collection view. Derived classes
      // can switch this off through FilterOnChilds.
      this.disposed = false;
      this.filterOnChilds = true;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="ItemsPropertyViewModel"/> class.
    /// </summary>
    ~ItemsPropertyViewModel()
    {
      // The object went out of scope and finalization is necessary for memory cleanup
      this.Dispose(false);
    }
    #endregion

    #region Properties

    /// <inheritdoc />
    public override bool IsDirty
    {
      // Reading IsDirty builds the items if they do not exist yet.
      get { return this.Items.Any(p => p.IsDirty); }
    }

    /// <summary>
    /// Gets or sets the sorting description.
    /// <example>
    /// This descibes the way items are sorted. This sorting is automatically applied to the collection view.
    /// </example>
    /// </summary>
    public SortDescription? SortingDescription { get; protected set; }

    /// <summary>
    /// Gets a collection of contained items.
    /// </summary>
    public ObservableCollection<PropertyViewModel> Items
    {
      get
      {
        // Items are built once, on first access. InitializeItems is never called again after that.
        if (this.items == null)
        {
          this.items = new ObservableCollection<PropertyViewModel>();
          var initializeItems = this.InitializeItems();
          if (initializeItems != null)
          {
            foreach (var item in initializeItems)
            {
              // Null and invisible items are dropped, and visibility is only checked at this
              // point. Each kept item is subscribed so that its dirty changes bubble up.
              if (item != null && item.IsVisible)
              {
                item.IsDirtyChanged += this.OnDirtyChanged;
                this.items.Add(item);
              }
            }
          }
        }

        return this.items;
      }
    }

    /// <summary>
    /// Gets a collection view.
    /// </summary>
    public ICollectionView CollectionView
    {
      get
      {
        if (this.collectionView == null)
        {
          // SortingDescription is only read when the view is first created, so it must be set
          // before that.
          this.collectionView = new ListCollectionView(this.Items) { Filter = this.FilterCallback };
          if (this.SortingDescription.HasValue)
          {
            this.collectionView.SortDescriptions.Add(this.SortingDescription.Value);
          }
        }

        return this.collectionView;
      }
    }

    /// <inheritdoc />
    /// <remarks>
    /// Validates all child items, and if they are filtered, the parent node.
    /// </remarks>
    public virtual bool IsFiltered
    {
      get
      {
        // Without child filtering, the item is matched by its own name. Otherwise it counts as
        // filtered when no child passes the view filter.
        if(!this.filterOnChilds)
        {

          return IsParameterFiltered(this, this.filterText);
        }
        else
        {
          return this.CollectionView.IsEmpty;
        }
      }
    }
    #endregion

    #region Properties
    /// <inheritdoc />
    public override bool IsVisible
    {
      // An item with no visible children is itself invisible, so a parent's Items skips it.
      get { return this.Items.Any(a => a.IsVisible); }
    }

    /// <summary>
    /// The filter status of the item. If true, the item childs will be filtered,
    /// otherwise just the item itself.
    /// </summary>
    public bool FilterOnChilds
    {
      get { return this.filterOnChilds; }
      set { this.filterOnChilds = value; }
    }

    /// <inheritdoc />
    /// <remarks>
    /// Validates all child items before validating itself.
    /// </remarks>
    public override string Error
    {
      get
      {
        // The item's own error wins; otherwise the first child error in item order is returned.
        var ownError = base.Error;
        if (!string.IsNullOrEmpty(ownError))
        {
          return ownError;
        }

        foreach (var item in this.Items)
        {
          if (!string.IsNullOrEmpty(item.Error))
          {
            return item.Error;
          }
        }

        return null;
      }
    }

    /// <inheritdoc />
    /// <remarks>
    /// This implementation gives the result of <see cref="ItemsPropertyViewModel.Items" />.
    /// </remarks>
    public override object GetValue()
    {
      return this.Items;
    }
    #endregion
    #region Methods

    /// <inheritdoc />
    /// <remarks>
    /// Saves all contained items.
    /// </remarks>
    public override void Save()
    {
      // Every item is asked to save, and each decides for itself whether to write.
      foreach (var item in this.Items)
      {
        item.Save();
      }
    }

    /// <inheritdoc />
    public virtual void Dispose()
    {
      this.Dispose(true);
      // Disposal already ran, so the finalizer is not needed.
      GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public virtual void RefreshFilter(string filter)
    {
      // The filter text is always stored. Without child filtering there is no view to refresh,
      // because IsFiltered reads the text directly.
      this.filterText = filter;
      if (this.filterOnChilds)
      {
        this.CollectionView.Refresh();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the displayed Name is filtered
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    /// <param name="filter">The filter.</param>
    /// <returns>
    /// True if the Name does not match any part of the filter, false otherwise
    /// </returns>
    protected static bool IsParameterFiltered(PropertyViewModel parameter, string filter)
    {
      // Only the name is lowercased, so the filter text is expected in lower case. For example,
      // "Axis 1" matches "axis". A null or empty filter hides nothing.
      return !string.IsNullOrEmpty(filter) && !parameter.Name.ToLower().Contains(filter);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls do nothing.
      if (this.disposed)
      {
        return;
      }

      if (disposing)
      {
        //// Get rid of managed resources
        if (this.items != null)
        {
          foreach (var item in this.items)
          {
            // Unsubscribing first stops a disposed child from raising dirty changes on this item.
            item.IsDirtyChanged -= this.OnDirtyChanged;
            var disposable = item as IDisposable;
            if (disposable != null)
            {
              disposable.Dispose();
            }
          }
        }
      }

      this.disposed = true;
    }

    /// <summary>
    /// Called when sub items dirty have changed.
    /// </summary>
    /// <param name="sender">The sub item.</param>
    /// <param name="e">Additional arguments.</param>
    protected void OnDirtyChanged(object sender, EventArgs e)
    {
      this.RaiseIsDirtyChanged();
    }

    /// <summary>
    /// Notifies the clients to update UI text which depend of the culture var.
    /// </summary>
    public override void UpdateCultureDependentValues()
    {
      base.UpdateCultureDependentValues();
      // Only items that already exist are updated, so a culture change does not force them to be
      // built.
      if (this.items != null)
      {
        foreach (var item in this.items)
        {
          item.UpdateCultureDependentValues();
        }
      }
    }

    /// <summary>
    /// Default method for the filtering
    /// </summary>
    /// <param name="obj">The object which is checked for filtering</param>
    /// <returns>true if item does not match the current filter</returns>
    private bool FilterCallback(object obj)
    {
      // Returning true keeps the item in the view.
      if (!this.filterOnChilds)
      {
        return true;
      }
      var viewModel = obj as PropertyViewModel;
      if (viewModel == null)
      {
        return true;
      }

      var filterableParameter = viewModel as ICanFilter;
      if (filterableParameter != null)
      {
        // The filter is passed down before IsFiltered is read, so nested items are judged against
        // the current text.
        filterableParameter.RefreshFilter(this.filterText);
        return !filterableParameter.IsFiltered;
      }

      return !IsParameterFiltered(viewModel, this.filterText);
    }
    #endregion

    #region Abstract Members
    /// <summary>
    /// Initializes the items of this instance.
    /// </summary>
    /// <returns>A list of view models</returns>
    protected abstract IEnumerable<PropertyViewModel> InitializeItems();
    #endregion
  }
}
