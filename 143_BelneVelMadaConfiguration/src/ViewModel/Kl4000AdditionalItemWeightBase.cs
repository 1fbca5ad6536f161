using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using System;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Input;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Base class for additional items in the Kl4000ComposedDescriptionViewModel that have a name and only weight as a dynamic and dirty parameter.
  /// </summary>
  public abstract class Kl4000AdditionalItemWeightBase : Kl4000AdditionalItemBase, ICanSave
  {
    /// <summary>
    /// Removes this instance from its parent.
    /// </summary>
    protected readonly Action<Kl4000AdditionalItemBase> RemoveItem;

    /// <summary>
    /// Cached aggregate dirty state; it changes only through the IsDirty setter, which also raises
    /// IsDirtyChanged.
    /// </summary>
    private bool isDirty;
    private DirtyFloatValue weight;

    /// <summary>
    /// Initializes a new instance of the <see cref="Kl4000AdditionalItemWeightBase"/> class.
    /// </summary>
    /// <param name="removeItem">The removeItem action.</param>
    /// <param name="additionalItemType">The additional item type.</param>
    /// <param name="caption">The caption.</param>
    /// <param name="weight">The weight [kg].</param>
    /// <param name="hasRobot">Defines if a robot is attatched or not.</param>
    protected Kl4000AdditionalItemWeightBase(Action<Kl4000AdditionalItemBase> removeItem,
      Kl4000AdditionalItemType additionalItemType,
      LinearUnitParameterViewModelCaptions caption,
      float weight,
      bool hasRobot) : base(additionalItemType, caption)
    {
      RemoveAdditionalItemCommand = new RelayCommand(RemoveItemFromList);
      AdditionalItemType = additionalItemType;
      RemoveItem = removeItem;
      // The weight is flagged dirty from the start only when no robot is attached; with a robot it
      // starts clean.
      Weight = new DirtyFloatValue(weight, !hasRobot);
      HasRobot = hasRobot;
    }

    /// <summary>
    /// Triggers if IsDirty changes.
    /// </summary>
    public event EventHandler IsDirtyChanged;

    /// <summary>
    /// Gets or sets a value indicating whether this is dirty.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsDirty
    {
      get
      {
        return isDirty;
      }

      set
      {
        if (isDirty != value)
        {
          isDirty = value;

          // Clearing IsDirty also clears every wrapped value; setting it true leaves the values
          // untouched.
          if (!value)
          {
            ResetDirty();
          }

          // Raised only on an actual change, after any reset, so listeners see the final state.
          OnIsDirtyChanged();
        }
      }
    }

    /// <summary>
    /// Saves the object, but does nothing.
    /// </summary>
    public void Save()
    {
    }

    /// <summary>
    /// Gets a value indicating whether [can remove item].
    /// </summary>
    public virtual bool CanRemoveItem
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets a value indicating whether [has robot].
    /// </summary>
    /// <value>
    ///   <c>true</c> if a robot is attached; otherwise, <c>false</c>.
    /// </value>
    public bool HasRobot
    {
      get;
    }

    /// <summary>
    /// Gets the name of this additional item.
    /// </summary>
    public string Name
    {
      get
      {
        return GetName();
      }
    }

    /// <summary>
    /// Gets the remove additional item command.
    /// </summary>
    public ICommand RemoveAdditionalItemCommand
    {
      get; private set;
    }

    /// <summary>
    /// Gets or sets the weight.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Property has to be changed, because selected station should not be trigger a property changed event every time an item is added or removed.")]
    public DirtyFloatValue Weight
    {
      get
      {
        return weight;
      }

      set
      {
        // Reassigning the same instance keeps the existing subscriptions and raises nothing.
        if (ReferenceEquals(value, weight))
        {
          return;
        }

        if (weight != null)
        {
          // Unsubscribes from the old value so that it no longer drives this item's dirty state.
          weight.IsDirtyChanged -= UpdateDirty;
          weight.PropertyChanged -= WeightPropertyChanged;
        }

        weight = value;

        if (weight != null)
        {
          weight.IsDirtyChanged += UpdateDirty;
          weight.PropertyChanged += WeightPropertyChanged;
        }

        FirePropertyChanged(() => Weight);
        // Name is notified as well because bindings may depend on it together with the weight.
        FirePropertyChanged(() => Name);
      }
    }

    /// <summary>
    /// Gets the dirty state of the item.
    /// </summary>
    /// <returns>Returns true if any portion of item is dirty.</returns>
    protected virtual bool GetDirty()
    {
      // Derived classes widen this with their own values and must not return the base result
      // alone.
      return Weight.IsDirty;
    }

    /// <summary>
    /// Resets the dirty state of all wrapped parameters.
    /// </summary>
    protected virtual void ResetDirty()
    {
      // Only values that are actually dirty are reset, so values that are already clean raise no
      // extra events.
      if (Weight.IsDirty)
      {
        Weight.IsDirty = false;
      }
    }

    /// <summary>
    /// Updates the dirty state of the this additional item.
    /// </summary>
    /// <param name="sender">The sender parameter.</param>
    /// <param name="e">The event args.</param>
    protected void UpdateDirty(object sender, EventArgs e)
    {
      // Called by every wrapped value's dirty event; it recomputes the whole state, so one clean
      // value cannot hide another dirty one.
      IsDirty = GetDirty();
    }

    /// <summary>
    /// Gets the name of the inherited additional item.
    /// </summary>
    /// <returns>Gets the name of the inherited additional item.</returns>
    protected abstract string GetName();

    /// <summary>
    /// Triggers the IsDirtyChanged event.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Method designed as wrapper")]
    private void OnIsDirtyChanged()
    {
      IsDirtyChanged?.Invoke(this, EventArgs.Empty);
    }

    private void RemoveItemFromList(object obj)
    {
      // Items built without a remove action, such as pedestal and robot, ignore the command.
      if(RemoveItem != null)
      {
        RemoveItem(this);
      }
    }

    private void WeightPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only Value changes are forwarded; other property changes on the wrapped value are not
      // passed on.
      if (string.Equals(e.PropertyName, "Value"))
      {
        FirePropertyChanged(() => Weight);
      }
    }

    /// <summary>
    /// Returns a new item with the current values that is registered as dirty.
    /// </summary>
    public abstract Kl4000AdditionalItemBase Clone();
  }
}
