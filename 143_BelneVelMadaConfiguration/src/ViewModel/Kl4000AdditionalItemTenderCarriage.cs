using BelneVel.CoreUtil.Windows;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Provides functionality of an additional item tender carriages for Kl4000ComposedDescriptionViewModel.
  /// </summary>
  public class Kl4000AdditionalItemTenderCarriage : Kl4000AdditionalItemWeightBase, IKl4000AdditionalLoadWeight, IKl4000AdditionalWeight
  {
    private DirtyFloatValue loadWeight;

    /// <summary>
    /// Initializes a new instance of the <see cref="Kl4000AdditionalItemTenderCarriage" /> class.
    /// </summary>
    /// <param name="removeItem">Action to be called when item shall be removed.</param>
    /// <param name="weight">The weight [kg].</param>
    /// <param name="loadWeight">The load weight [kg].</param>
    /// <param name="caption">The caption.</param>
    /// <param name="hasRobot">Defines if a robot is attatched or not.</param>
    /// <param name="initialDirty">Sets the initial value for the item if it is Dirty in the beginning or not.</param>
    public Kl4000AdditionalItemTenderCarriage(
      Action<Kl4000AdditionalItemBase> removeItem,
      float weight,
      float loadWeight,
      LinearUnitParameterViewModelCaptions caption,
      bool hasRobot,
      bool initialDirty) : base(
                                removeItem,
                                Kl4000AdditionalItemType.TenderCarriage,
                                caption,
                                weight,
                                hasRobot)
    {
      // Set before LoadWeight is assigned, because subscribing to it can start a GetDirty call
      // that reads InitialDirty.
      InitialDirty = initialDirty;
      // The load weight always starts dirty, whether or not a robot is attached.
      LoadWeight = new DirtyFloatValue(loadWeight, true);
      // Called again here because the base constructor computed the dirty state before the load
      // weight existed.
      IsDirty = GetDirty();
    }

    /// <summary>
    /// Gets or sets the load weight.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Property has to be changed, because selected station should not be trigger a property changed event every time an item is added or removed.")]
    public DirtyFloatValue LoadWeight
    {
      get
      {
        return loadWeight;
      }

      set
      {
        if (ReferenceEquals(value, loadWeight))
        {
          return;
        }

        if (loadWeight != null)
        {
          loadWeight.IsDirtyChanged -= UpdateDirty;
          loadWeight.PropertyChanged -= LoadWeightPropertyChanged;
        }

        loadWeight = value;

        if (loadWeight != null)
        {
          loadWeight.IsDirtyChanged += UpdateDirty;
          loadWeight.PropertyChanged += LoadWeightPropertyChanged;
        }

        FirePropertyChanged(() => LoadWeight);
      }
    }

    /// <summary>
    /// Gets a value indicating whether [can remove item].
    /// </summary>
    public override bool CanRemoveItem => true;

    /// <summary>
    /// Gets or sets a value indicating whether the object is Dirty from the start or not.
    /// </summary>
    public bool InitialDirty
    {
      get; set;
    }

    public override Kl4000AdditionalItemBase Clone()
    {
      // The clone is forced dirty with true, so a copied carriage always counts as an unsaved
      // change.
      return new Kl4000AdditionalItemTenderCarriage(
        RemoveItem,
        Weight.Value,
        loadWeight.Value,
        Captions,
        HasRobot,
        true);
    }

    /// <summary>
    /// Gets the dirty state of the item.
    /// </summary>
    /// <returns>Returns true if any portion of item is dirty.</returns>
    protected sealed override bool GetDirty()
    {
      // While InitialDirty stays true the item remains dirty; ResetDirty clears InitialDirty.
      return InitialDirty ||
             loadWeight.IsDirty ||
             base.GetDirty();
    }

    /// <summary>
    /// Gets the name of the inherited additional item.
    /// </summary>
    /// <returns>
    /// Gets the name of the inherited additional item.
    /// </returns>
    protected override string GetName()
    {
      return string.Format("{0}", Captions.TenderCarriages);
    }

    /// <summary>
    /// Resets the dirty state of all wrapped parameters.
    /// </summary>
    protected override void ResetDirty()
    {
      // The own values are reset before the base weight; each reset can start UpdateDirty.
      InitialDirty = false;
      if (loadWeight.IsDirty)
      {
        loadWeight.IsDirty = false;
      }

      base.ResetDirty();
    }

    private void LoadWeightPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (string.Equals(e.PropertyName, "Value"))
      {
        FirePropertyChanged(() => LoadWeight);
      }
    }
  }
}
