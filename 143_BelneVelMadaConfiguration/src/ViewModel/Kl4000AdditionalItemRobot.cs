using BelneVel.CoreUtil.Windows;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Provides functionality of an additional item robot for Kl4000ComposedDescriptionViewModel.
  /// </summary>
  public class Kl4000AdditionalItemRobot : Kl4000AdditionalItemWeightBase, IKl4000AdditionalLoadWeight, IKl4000AdditionalWeight
  {
    private DirtyFloatValue loadWeight;

    /// <summary>
    /// Initializes a new instance of the <see cref="Kl4000AdditionalItemRobot"/> class.
    /// </summary>
    /// <param name="weight">The weight [kg].</param>
    /// <param name="loadWeight">The load weight [kg].</param>
    /// <param name="caption">The caption.</param>
    /// <param name="hasRobot">Defines if a robot is attatched or not.</param>
    public Kl4000AdditionalItemRobot(
      float weight,
      float loadWeight,
      LinearUnitParameterViewModelCaptions caption,
      bool hasRobot) : base(
                            null,
                            Kl4000AdditionalItemType.Robot,
                            caption,
                            weight,
                            hasRobot)
    {
      // The load weight always starts dirty, so a new robot item is dirty on creation.
      LoadWeight = new DirtyFloatValue(loadWeight, true);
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
    public override bool CanRemoveItem => false;

    public override Kl4000AdditionalItemBase Clone()
    {
      // Unlike the other clones, this one is not forced dirty; its state comes from the new load
      // weight, which starts dirty.
      return new Kl4000AdditionalItemRobot(
        Weight.Value, 
        loadWeight.Value,
        Captions,
        HasRobot);
    }

    /// <summary>
    /// Gets the dirty state of the item.
    /// </summary>
    /// <returns>Returns true if any portion of item is dirty.</returns>
    protected sealed override bool GetDirty()
    {
      // There is no initial flag here; dirtiness comes only from the wrapped values.
      return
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
      return string.Format("{0}", Captions.Carriage);
    }

    /// <summary>
    /// Resets the dirty state of all wrapped parameters.
    /// </summary>
    protected override void ResetDirty()
    {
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
