namespace BelneVel.WorkVisualCommonUI.TreeList
{
  using System.Collections.ObjectModel;
  using System.Linq;

  using BelneVel.Common.ViewModel;

  using CoreUtil.ExtensionMethods;

  /// <summary>
  /// Base class for the items of a checkable hierarchy.
  /// </summary>
  public abstract class CheckableHierarchicalItemBase : PropertyChangedNotifier
  {
    /// <summary>
    /// The checked state of the node.
    /// </summary>
    private bool? isChecked = false;

    private bool isLoading;

    private bool isVisible;

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckableHierarchicalItemBase"/> class.
    /// </summary>
    protected CheckableHierarchicalItemBase()
    {
      this.CheckableChildren = new ObservableCollection<CheckableHierarchicalItemBase>();
      this.IsVisible = true;
    }

    /// <summary>
    /// Gets the text message of the node.
    /// </summary>
    public abstract string DisplayName { get; }

    /// <summary>
    /// Gets or sets the parent of the node.
    /// </summary>
    public abstract CheckableHierarchicalItemBase CheckableParent { get; protected set; }

    /// <summary>
    /// Gets a value indicating whether this item can be checked.
    /// </summary>
    public virtual bool CanBeChecked => true;

    /// <summary>
    /// Gets or sets the checkable child nodes.
    /// </summary>
    public ObservableCollection<CheckableHierarchicalItemBase> CheckableChildren { get; protected set; }

    /// <summary>
    /// Gets the number of checked leaf nodes.
    /// </summary>
    public int CheckedCount
    {
      // Counts checked leaves only. A parent with two leaves, one checked, and one subfolder with
      // three checked leaves gives 4.
      get
      {
        if (this.CheckableChildren.Any())
        {
          return this.CheckableChildren.Sum(children => children.CheckedCount);
        }

        return this.IsChecked == true ? 1 : 0;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is checked.
    /// When you value a node parent true(set property), it also values all its children for true.
    /// Before evaluating the parent node in this property, check all the child nodes.
    /// </summary>
    /// <value>
    ///   <c>true</c> (check) if this instance is checked; otherwise, <c>false</c> (uncheck).
    /// </value>
    public virtual bool? IsChecked
    {
      get => this.isChecked;

      set
      {
        // A request to uncheck an indeterminate node becomes a check in this case. Unchecking
        // cascades only to visible children, so the hidden checked child would leave the node
        // indeterminate and the click would change nothing.
        if (this.CheckIfParentInThreeStateHasAnInvisibleCheckedChildAndOnlyUnselectedVisibleChildren(value))
        {
          value = true;
        }

        // The equality check also ends the recursion between parent and child updates.
        if (!this.CanBeChecked || this.isChecked == value)
        {
          return;
        }

        this.isChecked = value;
        // An indeterminate value is never pushed down. Only visible, checkable children follow a
        // true or false value.
        if (value != null)
        {
          this.CheckableChildren.Where(x => x.CanBeChecked && x.IsVisible).ToList().ForEach(delegate(CheckableHierarchicalItemBase c) { c.IsChecked = value; });
        }

        this.FirePropertyChanged(() => this.IsChecked);
        // Children that did not follow, such as hidden or non-checkable ones, may put the node
        // back to its state derived from them, so setting true can end as null.
        if (this.CheckableChildren.Any(c => c.IsChecked != true))
        {
          this.VerifyCheckedState();
        }

        // The root has no parent to recount, so it raises CheckedCount itself.
        if (this.CheckableParent != null)
        {
          this.NotifyChildCheckedChanged();
        }
        else
        {
          this.FirePropertyChanged(() => this.CheckedCount);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this item is loading.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is loading; otherwise, <c>false</c>.
    /// </value>
    public bool IsLoading
    {
      get => this.isLoading;

      set
      {
        if (this.isLoading == value)
        {
          return;
        }

        this.isLoading = value;
        this.FirePropertyChanged(() => this.IsLoading);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this item is usebale.In this case, we only display it in list.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible
    {
      get => this.isVisible;

      set
      {
        if (this.isVisible == value)
        {
          return;
        }

        this.isVisible = value;
        this.CheckableChildren.ForEach(delegate(CheckableHierarchicalItemBase c) { c.IsVisible = value; });
        this.FirePropertyChanged(() => this.IsVisible);
        // The parent is told only when this item's visibility now differs from the parent's.
        if (this.CheckableParent != null)
        {
          if (this.isVisible && this.CheckableParent.IsVisible)
          {
            return;
          }

          if (!this.isVisible && !this.CheckableParent.IsVisible)
          {
            return;
          }

          this.NotifyChildVisibilityChanged();
        }
      }
    }

    /// <summary>
    /// Called when [load finished].
    /// </summary>
    public void OnLoadFinished()
    {
      // While IsLoading is true, children do not notify this item, so the state is derived once
      // here after loading.
      this.OnChildCheckedChanged();
    }

    /// <summary>
    /// Running this method by the children of this item if any IsChecked change occurs.
    /// </summary>
    protected virtual void OnChildCheckedChanged()
    {
      // Allow the parent to modify the CheckedCount
      this.VerifyCheckedState();
      this.FirePropertyChanged(() => this.CheckedCount);
    }

    /// <summary>
    /// Called when [child visibility changed].
    /// </summary>
    protected virtual void OnChildVisibilityChanged()
    {
      if (!this.IsVisible)
      {
        // A hidden parent becomes visible again as soon as any child is visible.
        if (this.CheckableChildren.Any(c => c.IsVisible))
        {
          this.isVisible = true;
          this.FirePropertyChanged(() => this.IsVisible);
        }
      }
    }

    /// <summary>
    /// Whether the parent node is a three-way mode and there is a check but invisible node in his children, and contains the only node that did not select the visible children.
    /// </summary>
    private bool CheckIfParentInThreeStateHasAnInvisibleCheckedChildAndOnlyUnselectedVisibleChildren(bool? value)
    {
      bool hasInvisibleCheckedChild = this.CheckableChildren.Any(c => !c.IsVisible && c.IsChecked == true);
      bool anyVisibleChildrenAreUnchecked = this.CheckableChildren.Where(c => c.IsVisible).All(c => c.IsChecked == false);

      return hasInvisibleCheckedChild && anyVisibleChildrenAreUnchecked && this.isChecked == null && value == false;
    }

    private void VerifyCheckedState()
    {
      // True only if every child is true, false only if every child is false; any mix or null
      // child gives null. With no children both hold and the result is true.
      bool? state = null;
      bool allTrue = this.CheckableChildren.All(c => c.IsChecked != false);
      bool allFalse = this.CheckableChildren.All(c => c.IsChecked != true);
      bool hasAnyNull = this.CheckableChildren.Any(c => c.IsChecked == null);

      if (!hasAnyNull && (allTrue || allFalse))
      {
        state = allTrue;
      }

      this.IsChecked = state;
    }

    private void NotifyChildCheckedChanged()
    {
      // Suppressed while the parent is loading; OnLoadFinished catches up afterwards.
      if (!this.CheckableParent.IsLoading)
      {
        this.CheckableParent.OnChildCheckedChanged();
      }
    }

    private void NotifyChildVisibilityChanged()
    {
      if (!this.CheckableParent.IsLoading)
      {
        this.CheckableParent.OnChildVisibilityChanged();
      }
    }
  }
}
